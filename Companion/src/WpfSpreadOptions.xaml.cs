/*
 * A modal WPF dialog that edits spreadsheet output options held in tdcg and its Tos member.
 * Window_Loaded copies the current settings into check boxes, three decimal-place string
 * properties and a rounding mode. The radio handlers change that mode, and ShowRounding redraws
 * the radio buttons and decimal-place panels to match. This dialog's own control values reach tdcg
 * only in ButtonOK_Click; Cancel or closing the window discards them. When the purpose is
 * TemplateCreator, rounding is forced to none and several output options are disabled.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfSpreadOptions : Window
    {
        /// <summary>
        /// Supplies the window font and is passed on to the visuals dialog.
        /// </summary>
        VeldaTro.Britenix.Portable.Library.ProjectSettings psMain;
        VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable Pdp;
        VeldaTro.Britenix.Portable.Library.PurposeOfSTP pos;
        /// <summary>
        /// The settings being edited; ButtonOK_Click writes the dialog's values into it and into
        /// its Tos member.
        /// </summary>
        VeldaTro.Britenix.Portable.Library.TablesDetailsClassicGlobal tdcg;

        /// <summary>
        /// None means no rounding, AsTables means OutputRoundFigures with zero decimals, and Chosen
        /// means the three decimal counts typed by the user.
        /// </summary>
        enum RoundType { None, AsTables, Chosen };
        RoundType roundT;
        /// <summary>
        /// True while Window_Loaded fills the controls, so the radio Checked handlers ignore
        /// changes made by code and keep the roundT value computed there.
        /// </summary>
        bool drawing;

        int figuresDP;
        /// <summary>
        /// Text view of figuresDP, readable by bindings after the DataContext assignment in the
        /// constructor.
        /// </summary>
        public string StrFiguresDP
        {
            get { return figuresDP.ToString(); }
            set
            {
                // Text that is not a whole number is ignored and the previous count is kept: "2"
                // stores 2, while "x" leaves it unchanged. The change event is raised only when
                // the stored number actually differs.
                if (int.TryParse(value, out int result))
                {
                    if (figuresDP != result)
                    {
                        figuresDP = result;
                        OnPropertyChanged("StrFiguresDP");
                    }
                }
            }
        }

        int percentagesDP;
        /// <summary>
        /// Same parse-and-notify pattern as StrFiguresDP, for percentage decimals.
        /// </summary>
        public string StrPercentagesDP
        {
            get { return percentagesDP.ToString(); }
            set
            {
                if (int.TryParse(value, out int result))
                {
                    if (percentagesDP != result)
                    {
                        percentagesDP = result;
                        OnPropertyChanged("StrPercentagesDP");
                    }
                }
            }
        }

        int statsDP;
        /// <summary>
        /// Same parse-and-notify pattern as StrFiguresDP, for statistics decimals.
        /// </summary>
        public string StrStatsDP
        {
            get { return statsDP.ToString(); }
            set
            {
                if (int.TryParse(value, out int result))
                {
                    if (statsDP != result)
                    {
                        statsDP = result;
                        OnPropertyChanged("StrStatsDP");
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public WpfSpreadOptions(VeldaTro.Britenix.Portable.Library.ProjectSettings psMainIn,
            VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable pdpIn,
            VeldaTro.Britenix.Portable.Library.PurposeOfSTP posIn,
            VeldaTro.Britenix.Portable.Library.TablesDetailsClassicGlobal tdcgIn)
        {
            InitializeComponent();

            // Copy to internal
            psMain = psMainIn;
            Pdp = pdpIn;
            pos = posIn;
            tdcg = tdcgIn;

            // Makes this window the binding source for SpreadsheetOptions and its children, so the
            // Str properties can be bound there.
            SpreadsheetOptions.DataContext = this;

            this.FontFamily = Library.WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = Library.WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            drawing = true;
            // The settings store single-sheet output, so the separate-sheets box shows the
            // inverse.
            CheckSeparateSheets.IsChecked = !tdcg.Tos.SpreadSingleSheet;
            CheckOutputHideLink.IsChecked = tdcg.Tos.OutputHideContentsLink;
            CheckHeaderEvery.IsChecked = tdcg.Tos.OutputHeaderEvery;
            CheckFooterEvery.IsChecked = tdcg.Tos.OutputFooterEvery;
            CheckMarkersMerge.IsChecked = tdcg.OutputMarkersJoin;

            // Goes through the string setters so the counts are parsed and change notifications
            // are raised.
            StrFiguresDP = tdcg.DecimalsForFigures.ToString();
            StrPercentagesDP = tdcg.DecimalsForPercentages.ToString();
            StrStatsDP = tdcg.DecimalsForStats.ToString();

            // set the rounding type
            roundT = RoundType.None;
            // OutputRoundFigures takes priority over HasDecimalsCSV. For example, false and true
            // gives Chosen, and both false gives None. A template creator always stays None.
            if (pos != VeldaTro.Britenix.Portable.Library.PurposeOfSTP.TemplateCreator)
            {
                if (tdcg.OutputRoundFigures)
                    roundT = RoundType.AsTables;
                else if (tdcg.HasDecimalsCSV)
                    roundT = RoundType.Chosen;
            }
            ShowRounding();

            CheckOutputText.IsChecked = tdcg.Tos.OutputTXT;
            CheckOutputNoXLSX.IsChecked = tdcg.Tos.OutputNoXLSX;
            CheckRowForID.IsChecked = tdcg.OutputMarkersLabels;
            CheckUseZeroFormats.IsChecked = tdcg.Tos.OutputUseZeroFormats;
            CheckBlankLines.IsChecked = tdcg.BlankLinesBetweenRows;
            CheckGlobalSig.IsChecked = tdcg.OutputGlobalSig;
            CheckExtraCol.IsChecked = tdcg.OutputMarkersColumn;
            CheckInformation.IsChecked = tdcg.OutputInfoLine;

            // These options are not offered when creating a template; the box values loaded above
            // still stand and are saved on OK.
            if (pos == VeldaTro.Britenix.Portable.Library.PurposeOfSTP.TemplateCreator)
            {
                CheckOutputText.IsEnabled = false;
                CheckOutputNoXLSX.IsEnabled = false;
                CheckRowForID.IsEnabled = false;
                CheckUseZeroFormats.IsEnabled = false;
                CheckGlobalSig.IsEnabled = false;
                CheckExtraCol.IsEnabled = false;
                CheckInformation.IsEnabled = false;
            }
            // From here on, user clicks on the rounding radios update roundT.
            drawing = false;
        }

        /// <summary>
        /// Syncs the three radios and the decimal-place panels with roundT. The panels are visible
        /// only for Chosen, and a template creator always shows No Round with the other two radios
        /// disabled.
        /// </summary>
        private void ShowRounding()
        {
            if (pos == VeldaTro.Britenix.Portable.Library.PurposeOfSTP.TemplateCreator)
            {
                RadioNoRound.IsChecked = true;
                RadioRound.IsEnabled = false;
                RadioRoundPlaces.IsEnabled = false;
            }
            else
            {
                if (roundT == RoundType.AsTables)
                {
                    RadioNoRound.IsChecked = false;
                    RadioRoundPlaces.IsChecked = false;
                    RadioRound.IsChecked = true;
                    StackRoundFigures.Visibility = Visibility.Collapsed;
                    StackRoundPercentages.Visibility = Visibility.Collapsed;
                    StackRoundStats.Visibility = Visibility.Collapsed;
                }
                else if (roundT == RoundType.Chosen)
                {
                    RadioNoRound.IsChecked = false;
                    RadioRound.IsChecked = false;
                    RadioRoundPlaces.IsChecked = true;
                    // Refreshes the text boxes from the stored counts so that the panels show
                    // current values when they appear.
                    TextBoxFigures.Text = StrFiguresDP;
                    TextBoxPercentages.Text = StrPercentagesDP;
                    TextBoxStats.Text = StrStatsDP;
                    StackRoundFigures.Visibility = Visibility.Visible;
                    StackRoundPercentages.Visibility = Visibility.Visible;
                    StackRoundStats.Visibility = Visibility.Visible;
                }
                else
                {
                    RadioRoundPlaces.IsChecked = false;
                    RadioRound.IsChecked = false;
                    RadioNoRound.IsChecked = true;
                    StackRoundFigures.Visibility = Visibility.Collapsed;
                    StackRoundPercentages.Visibility = Visibility.Collapsed;
                    StackRoundStats.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the owning window as this dialog closes.
            if (this.Owner != null)
                this.Owner.Activate();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handles the bound help command by opening the help topic for this dialog.
            Pdp.DoHelpCall("spreadsheet_options");
            e.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Sheets and labels
            tdcg.Tos.SpreadSingleSheet = !(CheckSeparateSheets.IsChecked == true);
            // Each check box is read with == true, so an unchecked or indeterminate (null) box
            // saves as false.
            tdcg.OutputMarkersLabels = CheckRowForID.IsChecked == true;
            tdcg.OutputMarkersJoin = CheckMarkersMerge.IsChecked == true;
            tdcg.OutputMarkersColumn = CheckExtraCol.IsChecked == true;
            tdcg.OutputGlobalSig = CheckGlobalSig.IsChecked == true;
            tdcg.OutputInfoLine = CheckInformation.IsChecked == true;

            // Blanks
            tdcg.BlankLinesBetweenRows = CheckBlankLines.IsChecked == true;

            // decimals
            if (roundT == RoundType.AsTables)
            {
                // Rounding as tables saves zero for all three decimal counts, so any typed counts
                // are dropped.
                tdcg.OutputRoundFigures = true;
                tdcg.DecimalsForFigures = 0;
                tdcg.DecimalsForPercentages = 0;
                tdcg.DecimalsForStats = 0;
            }
            else if (roundT == RoundType.Chosen)
            {
                tdcg.OutputRoundFigures = false;

                // The Str properties return int.ToString() of their stored counts, so these parses
                // recover the numbers last accepted by the setters.
                int.TryParse(StrFiguresDP, out int figs);
                tdcg.DecimalsForFigures = figs;

                int.TryParse(StrPercentagesDP, out int pcts);
                tdcg.DecimalsForPercentages = pcts;

                int.TryParse(StrStatsDP, out int stats);
                tdcg.DecimalsForStats = stats;
            }
            else
            {
                // No rounding also resets the counts to zero.
                tdcg.OutputRoundFigures = false;
                tdcg.DecimalsForFigures = 0;
                tdcg.DecimalsForPercentages = 0;
                tdcg.DecimalsForStats = 0;
            }

            tdcg.Tos.OutputTXT = CheckOutputText.IsChecked == true;
            tdcg.Tos.OutputNoXLSX = CheckOutputNoXLSX.IsChecked == true;
            tdcg.Tos.OutputHideContentsLink = CheckOutputHideLink.IsChecked == true;
            tdcg.Tos.OutputUseZeroFormats = CheckUseZeroFormats.IsChecked == true;

            tdcg.Tos.OutputHeaderEvery = CheckHeaderEvery.IsChecked == true;
            tdcg.Tos.OutputFooterEvery = CheckFooterEvery.IsChecked == true;

            // Lets the ShowDialog caller see true, which tells it the settings were accepted.
            DialogResult = true;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // False tells the caller nothing was saved; tdcg keeps its previous values, apart from
            // anything the visuals dialog may have changed.
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Blocks typed text that does not parse as an int, so "5" is accepted while ".", "a" and a
        /// lone "-" are rejected.
        /// </summary>
        public void Preview_WholeNumbers(object sender, TextCompositionEventArgs e)
        {
            if (!int.TryParse(e.Text, out int result))
                e.Handled = true;
        }


        private void ButtonVisuals_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the visuals dialog modally over this one with the same tdcg and the
                // ChangeView purpose. Any exception it throws is caught and ignored, so this
                // dialog stays open.
                var ww = new WpfSpreadVisuals(psMain, Pdp, VeldaTro.Britenix.Portable.Library.PurposeOfSTP.ChangeView, tdcg);
                ww.Owner = this;
                ww.ShowDialog();
            }
            catch
            {
            }
        }

        private void CheckMarkersMerge_Click(object sender, RoutedEventArgs e)
        {
            // Merging markers excludes the extra marker column. It also selects Round, whose
            // Checked handler then sets roundT to AsTables and hides the decimal panels.
            if (CheckMarkersMerge.IsChecked == true)
            {
                CheckExtraCol.IsChecked = false;
                RadioRound.IsChecked = true;
            }
        }

        private void CheckExtraCol_Click(object sender, RoutedEventArgs e)
        {
            // The reverse rule: an extra marker column turns merging off.
            if (CheckExtraCol.IsChecked == true)
            {
                CheckMarkersMerge.IsChecked = false;
            }
        }

        private void RadioNoRound_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped while drawing, so that setting the radios from the loaded settings does not
            // overwrite roundT.
            if (!drawing)
            {
                roundT = RoundType.None;
                ShowRounding();
            }
        }

        private void RadioRound_Checked(object sender, RoutedEventArgs e)
        {
            // Selecting Round switches the mode to AsTables and redraws the rounding controls.
            if (!drawing)
            {
                roundT = RoundType.AsTables;
                ShowRounding();
            }
        }

        private void RadioRoundPlaces_Checked(object sender, RoutedEventArgs e)
        {
            // Selecting Round Places switches the mode to Chosen and shows the three decimal
            // panels, filled from the stored counts.
            if (!drawing)
            {
                roundT = RoundType.Chosen;
                ShowRounding();
            }
        }
    }
}
