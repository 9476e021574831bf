/*
 * Shows a modal font chooser that opens on a given family and size and hands the choice back
 * through read-only properties. The constructor stores the caller's family and size and styles the
 * dialog itself from the project settings. The Loaded handler then moves the family list and size
 * slider to the stored values. After OK sets DialogResult to true, the caller reads the Text
 * properties, all taken from the SampleText element.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    //  #############################################################################################################################
    /// <summary>
    /// Interaction logic
    /// </summary>
    public partial class WpfFontPicker : Window
    {
        // #######################################################################################################################
        // Details
        private ProjectDetailsPortable Pdp;
        /// <summary>
        /// Family and size to preselect; they are kept until Loaded because the selection is
        /// applied there, not in the constructor.
        /// </summary>
        private FontFamily ff;
        private double fs;
        // ProjectSettings
        private ProjectSettings psMain = null;
        // #######################################################################################################################
        /// <summary>
        /// Used to pick a font
        /// </summary>
        public WpfFontPicker(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, FontFamily ffIn, double fsIn)
        {
            this.InitializeComponent();
            this.Pdp = pdpIn;
            this.psMain = psMainIn;
            this.ff = ffIn;
            this.fs = fsIn;
            // These style the dialog's own text from the project settings; they do not affect the
            // font being picked, which lives in ff and fs.
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
            // Both start collapsed, and nothing in this class shows them again.
            familyTypefacesList.Visibility = Visibility.Collapsed;
            TypeText.Visibility = Visibility.Collapsed;
            this.Loaded += WpfFontPicker_Loaded;
        }
        // #######################################################################################################################
        /// <summary>
        /// Loaded
        /// </summary>
        private void WpfFontPicker_Loaded(object sender, RoutedEventArgs e)
        {
            // Any failure while preselecting is swallowed so the dialog still opens; the list
            // selects ff only if it matches one of its items.
            try
            {
                ListOfFamilies.SelectedItem = ff;
                ListOfFamilies.ScrollIntoView(ff);
                fontSizeSlider.Value = fs;
            }
            catch { };
        }
        // #######################################################################################################################
        /// <summary>
        /// Returns the selected font family.
        /// </summary>
        public FontFamily TextFontFamily
        {
            // The family is read from and written to SampleText, so whatever that element shows
            // when the dialog closes is the result.
            get
            {
                return (SampleText.FontFamily);
            }
            set
            {
                SampleText.FontFamily = value;
            }
        }

        /// <summary>
        /// Returns the selected font style.
        /// </summary>
        public FontStyle TextFontStyle
        {
            get { return SampleText.FontStyle; }
        }

        /// <summary>
        /// Returns the selected font weight.
        /// </summary>
        public FontWeight TextFontWeight
        {
            get { return SampleText.FontWeight; }
        }

        /// <summary>
        /// Returns the selected font size.
        /// </summary>
        public double TextFontSize
        {
            get { return SampleText.FontSize; }
        }
        // #############################################################################################################################
        /// <summary>
        /// Defaults button in dialog was clicked.
        /// </summary>
        private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Defaults are the system message font family and size 9, applied through the same
                // list and slider the user works with.
                FontFamily fontFamilyNeeded = SystemFonts.MessageFontFamily;
                ListOfFamilies.SelectedItem = fontFamilyNeeded;
                ListOfFamilies.ScrollIntoView(ListOfFamilies.SelectedItem);
                fontSizeSlider.Value = 9;   // Default size
            }
            catch { };
        }

        /// <summary>
        /// If OK button in dialog was clicked, store the selected values.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true marks the pick as accepted; the caller should read the
            // Text properties only in that case.
            DialogResult = true;
            Close();
        }
        // #############################################################################################################################
        /// <remarks>
        /// Handles the help button on the keyboard.
        /// </remarks>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs erea)
        {
            // Passes the topic key to the project's help handler and marks the command handled so
            // it does not route further.
            Pdp.DoHelpCall("font_picker");
            erea.Handled = true;
        }
    }
}
