/*
 * Displays one log entry in a dialog: its occasion, its details, a time span and a list of faults,
 * with a button to copy all of it to the clipboard as text. The constructor fills the view at once
 * through ShowLog. When a reason string is supplied the dialog becomes an OK/Cancel question;
 * without one it offers only Close. On closing, ShowWarnings asks about each warning the entry
 * marks as active and stores the answers on the project details object, so they outlive the
 * dialog.
 */
using System;
using System.IO;

using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    // ##############################################################################################################################
    /// <summary>
    /// Interaction logic for WpfLog.xaml
    /// </summary>
    public partial class WpfLog : Window
    {
        // ProjectDetails
        private ProjectDetailsPortable Pdp;
        // ProjectSettings
        private ProjectSettings psMain = null;
        // Entry Details
        private EntryLog elLog;
        // Reason for log if set
        string sLogWhy;
        // Are we drawing already
        private bool drawing;
        // Data to show when and if in use
        DateTime dtShow;
        // ##############################################################################################################################
        /// <summary>
        /// Empty constructor
        /// </summary>
        public WpfLog()
        {
            // The parameterless constructor only builds the UI; it sets no entry, project details
            // or settings.
            InitializeComponent();
        }
        /// <summary>
        /// Log dialog
        /// </summary>
        public WpfLog(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, EntryLog elLogIn, string sLogWhyIn) : this()
        {
            this.Pdp = pdpIn;
            this.psMain = psMainIn;
            this.elLog = elLogIn;
            this.sLogWhy = sLogWhyIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
            // With a reason the user accepts or cancels; without one the Cancel button is
            // relabelled Close and OK is hidden, so only that button remains.
            if (this.sLogWhy != null)
            {
                this.labelLogWhy.Text = this.sLogWhy;
            }
            else
            {
                this.buttonCancel.Content = AllTexts.INF_Button_Close;
                this.buttonOK.Visibility = Visibility.Hidden;
            }
            // Recorded in UTC when the dialog is built and shown in local time as the end of the
            // span in WhenBox.
            this.dtShow = DateTime.UtcNow;
            this.ShowLog();
        }
        // ##############################################################################################################################
        // Program supplied events
        // ##############################################################################################################################
        /// <summary>
        /// Asks about warnings before closing
        /// </summary>
       private void Closing_Click(object sender, CancelEventArgs e)
        {
            // Takes CancelEventArgs but never sets Cancel, so the close always goes ahead after
            // the questions; the owner is then reactivated so focus returns to it.
            this.ShowWarnings();
            if (this.Owner !=null)
            {
                this.Owner.Activate();
            }
        }
        /// <remarks>
        /// Handles the help button on the keyboard.
        /// </remarks>
        private void Help_Executed(object sender, RoutedEventArgs rea)
        {
            WpfHelp.ContextHelpShow("log");
            rea.Handled = true;
        }
        /// <summary>
        /// Copy is clicked
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            this.LogCopy();
        }
        /// <summary>
        /// OK is clicked
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// Cancel is clicked
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        // #############################################################################################################################
        /// <summary>
        /// Displays log error
        /// </summary>
        private void ShowLog()
        {
            // The drawing flag stops a nested call from refilling the view while a fill is under
            // way; it is cleared in finally so a failure does not block later calls.
            if (this.drawing == true)
            {
                return;
            }
            this.drawing = true;

            Cursor crsrPrevious = this.Cursor;
            try
            {
                this.OccasionBox.Text = this.elLog.Occasion;
                this.DetailsBox.Text = this.elLog.Details;
                // Both times are converted to local time and joined by the separator text, giving
                // a span from when the entry was made to when the dialog opened.
                this.WhenBox.Text = this.elLog.DateTime.ToLocalTime().ToString() + AllTexts.INF_Separator_To + this.dtShow.ToLocalTime().ToString();
                this.listViewDataLog.ItemsSource = this.elLog.EntryLogFaults;
            }
            catch (Exception eX)
            {
                // A failure while filling is reported in a message box instead of propagating out
                // of the constructor.
                MessageBox.Show(eX.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // ##########################################################
                this.Cursor = crsrPrevious;
                this.drawing = false;
            }
        }
        // #############################################################################################################################
        /// <summary>
        /// Asks whether active warnings should stay on
        /// </summary>
        private void ShowWarnings()
        {
            // Only warnings marked Active are asked about, and the answer is written to Pdp, not
            // to the entry; Yes sets On and any other answer sets Off.
            if (this.elLog.WarningSupplemental == WarningsToShow.Active)
            {
                if (MessageBox.Show(AllTexts.QUE_Warning_Supplemental, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    this.Pdp.WarningSupplemental = WarningsToShow.Off;
                }
                else
                {
                    this.Pdp.WarningSupplemental = WarningsToShow.On;
                }
            }
            if (this.elLog.WarningVerbatim == WarningsToShow.Active)
            {
                if (MessageBox.Show(AllTexts.QUE_Warning_Verbatim, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    this.Pdp.WarningVerbatim = WarningsToShow.Off;
                }
                else
                {
                    this.Pdp.WarningVerbatim = WarningsToShow.On;
                }
            }
        }
        // #############################################################################################################################
        // ############################################################################################################################
        /// <summary>
        /// Copies the log to the clipboard
        /// </summary>
        private void LogCopy()
        {
            // Builds plain text: three header lines (occasion, details, local time), then one
            // tab-separated line per fault with five columns.
            string sSeparator = "\t";
            StringWriter sw = new StringWriter();
            sw.WriteLine(this.elLog.Occasion);
            sw.WriteLine(this.elLog.Details);
            sw.WriteLine(this.elLog.DateTime.ToLocalTime());
           foreach(EntryLog.EntryLogFault elf in this.elLog.EntryLogFaults)
            {
                // When Item is null the position and item columns are left empty, so a row like
                // "\t\tdetail\tproblem\texception" still lines up with rows such as
                // "3\titem\tdetail\tproblem\texception".
                if (elf.Item!=null)
                {
                sw.WriteLine(elf.Position.ToString() + sSeparator + elf.Item + sSeparator + elf.Detail + sSeparator + elf.Problem + sSeparator + elf.ExceptionText);
                }
                else
                {
                sw.WriteLine(sSeparator + sSeparator + elf.Detail + sSeparator + elf.Problem + sSeparator + elf.ExceptionText);
                }
            }
            // Passing true asks the clipboard to keep the text after this program exits.
            System.Windows.Clipboard.SetDataObject(sw.ToString(), true);
        }
    }
}
