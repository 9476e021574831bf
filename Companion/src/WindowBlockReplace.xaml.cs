/*
 * Runs a modal dialog to edit the search text, the replacement text and the regex and ignore-case
 * options of a BlockReplaceInfo. Values are copied into the controls on Loaded and written back
 * only on OK. Switching the regex option converts both texts between literal and escaped form.
 */
namespace VeldaTro.Britenix.Program {
    using System.Windows;
    using System;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Text.RegularExpressions;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Wordprocessing;
    using VeldaTro.Britenix.Portable.Library;
    using VeldaTro.Britenix.Library;
    using Microsoft.Win32;

    /// <summary>
    /// Logique d'interaction pour WpfBlockReplace.xaml
    /// </summary>
    public partial class WpfBlockReplace : Window {
        readonly ProjectDetailsPortable Pdp;
        readonly ProjectSettings psMain;

        readonly BlockReplaceInfo bri;
        /// <summary>
        /// True while Loaded fills the controls, so that setting IsChecked does not make the check
        /// box handler escape the stored texts.
        /// </summary>
        bool inShow;

        public WpfBlockReplace(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, BlockReplaceInfo briIn) {
            InitializeComponent();

            Pdp = pdpIn;
            psMain = psMainIn;
            bri = briIn;

            FontFamily= WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize= WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            Loaded += WpfTextChoose_Loaded;
        }

        private void WpfTextChoose_Loaded(object sender, RoutedEventArgs e) {
            inShow = true;
            CheckBoxRegular.IsChecked = bri.IsRegular;
            CheckBoxIgnoreCase.IsChecked = bri.IgnoreCase;

            TextBoxSearch.Text = bri.StrSearch;
            TextBoxReplace.Text = bri.StrReplace;
            inShow = false;
        }

        void Help_Executed(object sender, ExecutedRoutedEventArgs rea) {
            Pdp.DoHelpCall("block_replace");
            rea.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            // An empty search text is refused and focus goes back to its box; an empty replacement
            // is accepted.
            if (TextBoxSearch.Text.Length == 0) {
                MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_User,
                    MessageBoxButton.OK, MessageBoxImage.Error);

                TextBoxSearch.Focus();
                return;
            }

            // IsChecked is nullable, so comparing it with true maps null to false.
            bri.IsRegular = CheckBoxRegular.IsChecked == true;
            bri.IgnoreCase = CheckBoxIgnoreCase.IsChecked == true;

            bri.StrSearch = TextBoxSearch.Text;
            bri.StrReplace = TextBoxReplace.Text;

            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult on a window shown with ShowDialog closes it, and bri keeps its
            // old values.
            DialogResult = false;
        }

        private void Window_Closing(object sender, CancelEventArgs e) { }

        /// <summary>
        /// Handles both states. Turning the option on escapes the texts so they still match
        /// literally, e.g. "a.b" becomes "a\.b" and "$1" becomes "\$1"; turning it off reverses
        /// this.
        /// </summary>
        private void CheckBoxRegular_Checked(object sender, RoutedEventArgs e) {
            if (!inShow) {
                if (CheckBoxRegular.IsChecked == true) {
                    if (TextBoxSearch.Text.Length > 0) {
                        TextBoxSearch.Text = Regex.Escape(TextBoxSearch.Text);
                    }

                    if (TextBoxReplace.Text.Length > 0) {
                        TextBoxReplace.Text = TextBoxReplace.Text.Replace("$", @"\$");
                    }

                    return;
                }

                // Regex.Unescape also turns other escapes into characters, e.g. "\t" becomes a
                // tab.
                if (TextBoxSearch.Text.Length > 0) {
                    try {
                        TextBoxSearch.Text = Regex.Unescape(TextBoxSearch.Text);
                    } catch (ArgumentException) {
                        // The text holds escapes that are not character escapes; keep it as typed.
                    }
                }

                if (TextBoxReplace.Text.Length > 0) {
                    TextBoxReplace.Text = TextBoxReplace.Text.Replace(@"\$", "$");
                }
            }
        }
    }
}
