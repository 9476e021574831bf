/*
 * Four small WPF dialogs that take project settings and a portable project details object, apply
 * the general font family and scaled font size from those settings, and send their help command to
 * a fixed topic key. Three of them edit a copy of the caller's data and write it back only on OK.
 * The table options dialog checks three significance levels; the group dialog copies hide flags
 * back by group name; the text chooser removes duplicates from a string array and returns the
 * picked entry in a public field. The password dialog either checks an entered password against
 * the stored key or stores a new key and identifier on the shared project details. Callers read
 * DialogResult and the public fields after ShowDialog returns.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Packaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Plain holder of a text and a response string with no behaviour of its own.
    /// </summary>
    public class ListViewSelectTestData
    {
        public string Text { get; set; }
        public string Response { get; set; }
    }

    public partial class WpfTablesGlobal : Window
    {
        readonly ProjectSettings psMain;
        readonly Companion mainClass;
        readonly ProjectDetailsPortable pdp;
        /// <summary>
        /// A clone of the caller's options; the window binds to it, so the caller reads the edited
        /// values from here after a true DialogResult and Cancel leaves the caller's instance
        /// unchanged.
        /// </summary>
        public TableOptionsSettings tos;

        #region Constructors and Control

        /// <summary>
        /// Loads the XAML-defined controls; the full constructor chains to it so the named elements
        /// exist before it assigns DataContext.
        /// </summary>
        public WpfTablesGlobal()
        {
            InitializeComponent();
        }

        public WpfTablesGlobal(ProjectSettings psMainIn, Companion mainClassIn, ProjectDetailsPortable PdpIn, TableOptionsSettings tosIn)
            : this()
        {
            psMain = psMainIn;
            mainClass = mainClassIn;
            pdp = PdpIn;

            tos = tosIn.Clone();

            TablesGlobalWindow.DataContext = tos;

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        /// <summary>
        /// Marking the event handled stops the routed help command from travelling further up the
        /// tree.
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            pdp.DoHelpCall("tables_global");
            rea.Handled = true;
        }
        #endregion

        #region Buttons

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            bool error = false;
            // Each level is read from the format array together with the clone's fsl; a value of
            // zero or less counts as unset and is left out of every comparison below.
            double dSig1 = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.fi_TablesSigLevel1, tos.fsl);
            double dSig2 = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.fi_TablesSigLevel2, tos.fsl);
            double dSig3 = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.fi_TablesSigLevel3, tos.fsl);

            // Set levels must strictly increase from 1 to 3: 0.01, 0.05, 0.1 passes, while 0.05,
            // 0, 0.01 fails on the third check even though level 2 is unset.
            if (dSig1 > 0 && dSig2 > 0 && dSig1 >= dSig2) error = true;
            if (dSig2 > 0 && dSig3 > 0 && dSig2 >= dSig3) error = true;
            if (dSig1 > 0 && dSig3 > 0 && dSig1 >= dSig3) error = true;
            // On error the dialog stays open with DialogResult unset so the user can correct the
            // levels.
            if (error)
            {
                MessageBox.Show(AllTexts.ERR_SigLevels_Order, AllTexts.INF_Banner_NoClose, MessageBoxButton.OK, MessageBoxImage.Error);
                e.Handled = true;
                return;
            }
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Setting Handled keeps the typed text out of the box; int.TryParse rejects a lone '-' or
        /// '.', so only digits get through one keystroke at a time.
        /// </summary>
        public void Preview_WholeNumbers(object sender, TextCompositionEventArgs e)
        {
            if (!int.TryParse(e.Text, out _)) e.Handled = true;
        }
        private void WpfTablesGlobal_Closing(object sender, System.ComponentModel.CancelEventArgs cea)
        {
        }

        /// <summary>
        /// Opens modally over this window with the same format array and the clone's fsl that
        /// OKButton_Click later reads the levels from.
        /// </summary>
        private void ButtonSigFormats_Click(object sender, RoutedEventArgs e)
        {
            WpfFormatsSig wfs = new WpfFormatsSig(psMain, pdp, AllTexts.INF_Global_Formats,
                TableWhereFormat.TablesGlobal, pdp.FiArray, tos.fsl)
            {
                Owner = this
            };
            wfs.ShowDialog();
        }
        #endregion
    }

    public partial class WpfHideGroups : Window
    {
        ProjectDetailsPortable Pdp;
        ProjectSettings psMain;
        /// <summary>
        /// The caller's collection; it changes only in SetHideInMain, so Cancel leaves it as it
        /// was.
        /// </summary>
        EntryGroupCollection egc;
        /// <summary>
        /// Clones of the caller's groups shown in the list; check box edits land here first.
        /// </summary>
        public ObservableCollection<EntryGroup> egList;

        public WpfHideGroups()
        {
            InitializeComponent();
        }

        public WpfHideGroups(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, EntryGroupCollection egcIn)
            : this()
        {
            Pdp = pdpIn;
            psMain = psMainIn;
            egc = egcIn;

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            this.Loaded += WpfHideGroups_Loaded;
        }

        void WpfHideGroups_Loaded(object sender, RoutedEventArgs e)
        {
            // With no groups there is nothing to show, so the window reports it and closes without
            // setting DialogResult.
            if (egc == null || egc.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Groups_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                Close();
                return;
            }

            Closing += Closing_Click;

            egList = new ObservableCollection<EntryGroup>();

            foreach (EntryGroup eg in egc)
            {
                EntryGroup egNew = eg.Clone();
                egList.Add(egNew);
            }

            GroupsList.ItemsSource = egList;
        }

        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }      

        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("hide_groups");
            rea.Handled = true;
        }

        #region Buttons
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            SetHideInMain();

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Copies each clone's HideGroup back to the original with the same strGroupName; if names
        /// repeat, every original with that name takes the flag of the last matching clone in
        /// egList.
        /// </summary>
        void SetHideInMain()
        {
            foreach (EntryGroup eg in egc)
            {
               foreach (EntryGroup egNEw in egList)
               {
                   if (eg.strGroupName == egNEw.strGroupName)
                       eg.HideGroup = egNEw.HideGroup;
               }
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void buttonShowAll_Click(object sender, RoutedEventArgs e)
        {
            ShowAllGroups();
        }

        /// <summary>
        /// Double-click form of show all: clears every flag, writes them back and accepts in one
        /// step.
        /// </summary>
        private void buttonShowDoubleAll_Click(object sender, MouseButtonEventArgs e)
        {
            ShowAllGroups();
            SetHideInMain();

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Refresh redraws the list from egList so the check boxes show the changed flags.
        /// </summary>
        void ShowAllGroups()
        {
            foreach (EntryGroup eg in egList)
            {
                eg.HideGroup = false;
            }
            GroupsList.Items.Refresh();
        }
        private void buttonHideAll_Click(object sender, RoutedEventArgs e)
        {
            HideAllGroups();
        }

        /// <summary>
        /// Double-click form of hide all: sets every flag, writes them back and accepts in one
        /// step.
        /// </summary>
        private void buttonHideDoubleAll_Click(object sender, MouseButtonEventArgs e)
        {
            HideAllGroups();
            SetHideInMain();

            DialogResult = true;
            Close();
        }

        void HideAllGroups()
        {
            foreach (EntryGroup eg in egList)
            {
                eg.HideGroup = true;
            }
            GroupsList.Items.Refresh();
        }
        #endregion
    }

    public partial class WpfPassword : Window
    {
        ProjectDetailsPortable Pdp;
        ProjectSettings psMain;
        /// <summary>
        /// True means checking an entered password against the stored key; false means setting a
        /// new key and identifier.
        /// </summary>
        bool decrypt;

        public WpfPassword(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, bool decryptIn)
        {
            InitializeComponent();
            Pdp = pdpIn;
            psMain = psMainIn;
            decrypt = decryptIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        /// <summary>
        /// In check mode the stored identifier is shown read-only so the user sees which password
        /// is asked for.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (decrypt)
            {
                WhichWanted.Text = AllTexts.INF_Sample_UsePassword;
                IdString.Text = Pdp.StrKeyIdentifier;
                IdString.IsReadOnly = true;
                return;
            }
            WhichWanted.Text = AllTexts.INF_Sample_PasswordSet;
        }
        /// <summary>
        /// Brings the owner window forward again when this dialog closes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Owner != null)
            {
                this.Owner.Activate();
            }
            return;
        }
            
        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("password_choose");
            rea.Handled = true;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Every '%' in the identifier becomes a space and the box shows the changed text;
            // 'a%b' becomes 'a b'.
            IdString.Text = IdString.Text.Replace('%', ' ');

            // Empty or whitespace-only password or identifier is refused and the dialog stays
            // open.
            if (string.IsNullOrWhiteSpace(PasswordString.Password) || string.IsNullOrWhiteSpace(IdString.Text))
            {
                MessageBox.Show(AllTexts.ERR_Sample_MustSet, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The typed password is turned into key form with Pdp, and that form, not the raw
            // text, is compared or stored.
            string strPasswordToUse = HandleSample.GetPasswordString(Pdp, PasswordString.Password);

            if (decrypt)
            {
                if (strPasswordToUse != Pdp.StrPasswordKey)
                {
                    MessageBox.Show(AllTexts.ERR_Sample_WrongPassword, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            else
            {
                // Set mode writes both values onto the shared Pdp, where the caller sees them
                // after a true DialogResult.
                Pdp.StrPasswordKey = strPasswordToUse;
                Pdp.StrKeyIdentifier = IdString.Text;
            }
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// The password shows in plain text only while the mouse button is held down.
        /// </summary>
        private void ShowPassword_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            PasswordShowing.Content = PasswordString.Password;
        }
        private void ShowPassword_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PasswordShowing.Content = "";
        }
    }

    public partial class WpfTextChoose : Window
    {
        ProjectDetailsPortable Pdp;
        ProjectSettings psMain;
        /// <summary>
        /// Replaced by a shorter array in RemoveDuplicates; ShowList adds its entries in order, so
        /// a list box index picks the same position here.
        /// </summary>
        string[] chooseList;
        /// <summary>
        /// The chosen text after OK or double-click, an empty string for a null entry, and null
        /// after Cancel.
        /// </summary>
        public string NewText;

        public WpfTextChoose(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, string strWhy, string[] ChooseListIn)
        {
            InitializeComponent();

            Pdp = pdpIn;
            psMain = psMainIn;
            chooseList = ChooseListIn;            

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            this.Loaded += WpfTextChoose_Loaded;
        }

        /// <summary>
        /// RemoveDuplicates runs before ShowList so the rows and chooseList line up from the first
        /// display.
        /// </summary>
        void WpfTextChoose_Loaded(object sender, RoutedEventArgs e)
        {
            Closing += Closing_Click;

            RemoveDuplicates();
            ShowList();

            listBoxTextChoose.MouseDoubleClick += listBoxTextChoose_DoubleClick;
        }

        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("text_choose");
            rea.Handled = true;
        }

        /// <summary>
        /// Same lookup as OK but closes without setting DialogResult; callers read NewText.
        /// </summary>
        void listBoxTextChoose_DoubleClick(object sender, RoutedEventArgs e)
        {
            int iIndex = listBoxTextChoose.SelectedIndex;
            if (iIndex < 0)
            {
                return;
            }
            // A null entry maps to an empty string, matching the empty row ShowList draws for it.
            NewText = chooseList[iIndex];
            if (NewText == null)
            {
                NewText = "";
            }
            Close();           
        }

        #region Buttons
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            int iIndex = listBoxTextChoose.SelectedIndex;
            if (iIndex < 0)
            {
                return;
            }
            NewText = chooseList[iIndex];
            if (NewText == null)
            {
                NewText = "";
            }
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Clears the result so the caller sees null.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            NewText = null;
        }
        #endregion

        /// <summary>
        /// Rebuilds every row from chooseList so rows match array positions after a sort or
        /// de-duplication.
        /// </summary>
        private void ShowList()
        {
            try
            {
                listBoxTextChoose.Items.Clear();
                foreach (string s in chooseList)
                {
                    if (s != null)
                    {
                        listBoxTextChoose.Items.Add(s);
                    }
                    else
                    {
                        listBoxTextChoose.Items.Add("");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps the first copy of each non-null string in original order and drops nulls; {"b",
        /// null, "a", "b"} gives {"b", "a"}. The unfilled tail of chooseListNew holds nulls, which
        /// never equal a non-null s, and the comparison is case-sensitive, so "A" and "a" both
        /// stay.
        /// </summary>
        private void RemoveDuplicates()
        {
            try
            {
                string[] chooseListNew = new string[chooseList.Length];
                int iListCount = 0;

                foreach (string s in chooseList)
                {
                    if (s != null)
                    {
                        if (Array.IndexOf(chooseListNew, s) < 0)
                        {
                            chooseListNew[iListCount++] = s;
                        }
                    }
                }
                chooseList = new string[iListCount];
                Array.Copy(chooseListNew, chooseList, iListCount);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sorts with the default string comparer, then redraws so indexes again match the
        /// reordered array.
        /// </summary>
        private void buttonSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Array.Sort(chooseList);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ShowList();
        }
    }
}
