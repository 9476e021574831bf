/*
 * Edits the settings that apply to a whole tables definition: sheet name, header, footer, overall
 * filter, global formats, respondent weight, spreadsheet options and the list of data files. All
 * edits go to tdcg, a clone of tdc.Tdcg, and SaveChanges copies it back only after GetContentOK
 * has checked the filter, formats, weight and data files. The filter, formats and weight text
 * boxes are checked as they change by CheckDefinitionOverall, CheckFormatsOverall and
 * CheckRespondentWeight, which rebuild the matching tdcg member and set a status image. The
 * drawing flag keeps the TextChanged handlers quiet while code itself writes to the boxes. The
 * changesMade flag decides whether closing asks to save.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfTablesOverall.xaml
    /// </summary>
    public partial class WpfTablesOverall : Window
    {
        #region Variables private
        private ProjectSettings psMain;
        private ProjectDetailsPortable Pdp;
        /// <summary>
        /// The caller's tables object; it is only written to in SaveChanges, by replacing its Tdcg.
        /// </summary>
        private TablesDetailsClassic tdc;
        /// <summary>
        /// Working copy that every control and dialog in this window edits; it is discarded if the
        /// window closes without a save.
        /// </summary>
        private TablesDetailsClassicGlobal tdcg;
        /// <summary>
        /// When true, an empty data file list blocks saving in GetContentOK.
        /// </summary>
        private bool beforeRun;
        /// <summary>
        /// Backing list for DataList; built from tdcg.StrRelativeDataNames in ShowContent and
        /// written back to it in GetContentOK. It is a plain List, so the data handlers rebind
        /// ItemsSource after each change.
        /// </summary>
        private List<DataFileListView> dflvList;
        /// <summary>
        /// Set while code fills controls, so the TextChanged and Click handlers skip their work and
        /// do not flag changes.
        /// </summary>
        private bool drawing;
        /// <summary>
        /// Set by ChangesMade and cleared only by a successful SaveChanges; Window_Closing reads
        /// it.
        /// </summary>
        private bool changesMade;
        #endregion

        #region Instantiation
        /// <summary>
        /// Takes the tables object and subscribes to its reload request; the subscription is
        /// removed in Window_Closing once the close goes ahead.
        /// </summary>
        public WpfTablesOverall(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, TablesDetailsClassic tdcIn, bool beforeRunIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            tdc = tdcIn;
            // Cloned so that Cancel or a refused save leaves tdc.Tdcg as it was.
            tdcg = tdc.Tdcg.Clone();
            beforeRun = beforeRunIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            // This handler is attached here and detached when the window closes.
            tdc.EhReloadTablesRequested += Tdc_EhReloadTablesRequested;
        }
        #endregion

        #region Form events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(tdc.StrGlobalName)) Title += " (" + tdc.StrGlobalName + ")";
            // Fills every control from tdcg; this has to run after InitializeComponent has created
            // the controls.
            ShowContent();
        }
        private void Tdc_EhReloadTablesRequested(object sender, EventArgs e)
        {
            // Reloads the tables file from tdc.StrFullPath into the same tdc object.
            TablesFile.LoadQTF(this, Pdp, psMain, tdc.StrFullPath, false, tdc);
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Yes saves and keeps the window open if the save fails validation; No closes and
            // discards tdcg; Cancel keeps the window open.
            if (changesMade)
            {
                MessageBoxResult r = MessageBox.Show(AllTexts.QUE_Closing_Changed + Environment.NewLine +
                  Path.GetFileName(tdc.StrFullPath), AllTexts.INF_Banner_Question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (r == MessageBoxResult.Cancel) { e.Cancel = true; return; }
                if (r == MessageBoxResult.Yes && SaveChanges() == false) { e.Cancel = true; return; }
            }
            // Reached only when the close is not cancelled, so a window that stays open keeps its
            // reload handler.
            tdc.EhReloadTablesRequested -= Tdc_EhReloadTablesRequested;
            if (Owner != null) Owner.Activate();
        }
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("tables_overall");
            e.Handled = true;
        }
        #endregion

        #region TextBox events
        private void TextSheet_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                // The caret is passed by reference so CorrectSheetName can move it to match the
                // corrected text.
                int iCaretNew = TextSheet.CaretIndex;
                // When the name needed correcting, the corrected text is written back under
                // drawing so this handler does not run again, and a beep tells the user the text
                // was changed.
                if (ClassSheetName.CorrectSheetName(TextSheet.Text, out string strNewSheet, ref iCaretNew))
                {
                    drawing = true;
                    TextSheet.Text = strNewSheet;
                    TextSheet.CaretIndex = iCaretNew;
                    drawing = false;
                    SystemSounds.Beep.Play();
                }
                // Stored even when blank; a blank sheet name leaves the single-sheet option as it
                // was.
                tdcg.StrGlobalSheet = TextSheet.Text;
                if (String.IsNullOrWhiteSpace(tdcg.StrGlobalSheet) == false)
                {
                    // A non-blank sheet name forces single-sheet output, and the options summary
                    // is redrawn to show it.
                    tdcg.Tos.SpreadSingleSheet = true;
                    ShowContentOptions();
                }
                ChangesMade();
            }
        }
        private void TextHeader_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                tdcg.StrGlobalHeader = TextHeader.Text;
                ChangesMade();
            }
        }
        private void TextFooter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                tdcg.StrGlobalFooter = TextFooter.Text;
                ChangesMade();
            }
        }
        private void TextFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                // The check rebuilds tdcg.DtcGlobalFilter from the text; only a valid filter flags
                // a change and updates the footer.
                if (CheckDefinitionOverall(out _))
                {
                    ChangesMade();
                    // The bracketed filter text at the end of the footer is replaced by the text
                    // from TestDefinitionToText; with no filter the empty string removes the
                    // bracketed part.
                    string strColumnsText = "";
                    if (tdcg.DtcGlobalFilter != null && tdcg.DtcGlobalFilter.Count > 0)
                        strColumnsText = Pdp.TestDefinitionToText(tdcg.DtcGlobalFilter);
                    tdcg.StrGlobalFooter = GetChangedFooter(strColumnsText);
                    // Written under drawing so TextFooter_TextChanged does not store the same
                    // footer a second time.
                    drawing = true; TextFooter.Text = tdcg.StrGlobalFooter; drawing = false;
                }
            }
        }
        private void TextFormats_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                // CheckFormatsOverall replaces tdcg.FsListGlobal with the parsed text either way;
                // only a valid list flags a change.
                if (CheckFormatsOverall(out _))
                    ChangesMade();
            }
        }
        private void TextRespondentWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing == false)
            {
                // On a valid weight the check box follows it: a resolved entry ticks it and sets
                // Unweighted false, while blank text clears the entry, unticks it and sets
                // Unweighted true.
                if (CheckRespondentWeight(out _))
                {
                    drawing = true;
                    CheckBoxUseWeight.IsChecked = (tdcg.EntryGlobalWeight != null);
                    tdcg.Unweighted = !(CheckBoxUseWeight.IsChecked == true);
                    drawing = false;
                    ChangesMade();
                }
            }
        }
        #endregion

        #region Button events
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (SaveChanges() == true)
            {
                DialogResult = true;
                Close();
            }
        }
        /// <summary>
        /// Returns false when validation fails, leaving tdc untouched. On success it sorts a valid
        /// format list, copies tdcg back only if something changed, and returns true even when
        /// nothing did.
        /// </summary>
        private bool SaveChanges()
        {
            if (GetContentOK() == true)
            {
                if (tdcg.FsListGlobal != null && tdcg.FsListGlobal.FormatStatus == DefStatus.DefinitionOk)
                    tdcg.FsListGlobal.Sort();
                if (changesMade)
                {
                    // Cloned again so later edits in this window do not reach the object now held
                    // by tdc.
                    tdc.Tdcg = tdcg.Clone();
                    TablesFile.TablesHaveBeenChanged(tdc, this);
                    // Cleared so a close after a successful save does not ask again.
                    changesMade = false;
                }
                return true;
            }
            return false;
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing still runs Window_Closing, so unsaved changes still raise the save question.
            DialogResult = false;
            Close();
        }
        private void ButtonOptionsSpread_Click(object sender, RoutedEventArgs e)
        {
            // The options dialog edits tdcg directly; only an OK result redraws the summary and
            // flags a change.
            if (new WpfSpreadOptions(psMain, Pdp, PurposeOfSTP.TablesOverall, tdcg) { Owner = this }.ShowDialog() == true)
            {
                ShowContentOptions();
                ChangesMade();
            }
        }
        private void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            GetFilterOverall();
        }
        private void ButtonFilterDef_Click(object sender, RoutedEventArgs e)
        {
            // The log window opens only when the filter check fails.
            if (CheckDefinitionOverall(out EntryLog elFilter) == false) new WpfLog(Pdp, psMain, elFilter, null) { Owner = this }.ShowDialog();
        }
        private void ButtonFormats_Click(object sender, RoutedEventArgs e)
        {
            GetFormatsOverall();
        }
        private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
        {
            if (CheckFormatsOverall(out EntryLog elFormats) == false) new WpfLog(Pdp, psMain, elFormats, null) { Owner = this }.ShowDialog();
        }
        private void ButtonWeight_Click(object sender, RoutedEventArgs e)
        {
            GetRespondentWeight();
        }
        /// <summary>
        /// With a weight entry set, the check box only toggles Unweighted. Without one, clicking it
        /// opens the entry chooser instead.
        /// </summary>
        private void CheckBoxUseWeight_Click(object sender, RoutedEventArgs e)
        {
            if (drawing == false)
            {
                if (tdcg.EntryGlobalWeight != null)
                {
                    tdcg.Unweighted = CheckBoxUseWeight.IsChecked == false;
                    ChangesMade();
                }
                else GetRespondentWeight();
            }
        }
        private void ButtonWeightDef_Click(object sender, RoutedEventArgs e)
        {
            if (CheckRespondentWeight(out EntryLog elWeight) == false) new WpfLog(Pdp, psMain, elWeight, null) { Owner = this }.ShowDialog();
        }
        private void DataAll_Click(object sender, RoutedEventArgs e)
        {
            DataList.SelectAll();
        }
        private void DataReplace_Click(object sender, RoutedEventArgs e)
        {
            // Replacing needs at least one selected item, since the new files go in at the first
            // selected position.
            if (DataList.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            try
            {
                // A cancelled file dialog returns before any item is removed, so the list is
                // unchanged.
                if (GetDataFiles(out string[] strOneOrMoreDataFiles) == false) return;
                // Taken before the removals. For example, with A, B, C, D listed, B and C selected
                // and SelectedIndex 1, removing leaves A, D and new files X and Y go in at 1 and
                // 2, giving A, X, Y, D.
                int iInsertAt = DataList.SelectedIndex;
                foreach (DataFileListView dflv in DataList.SelectedItems)
                    dflvList.Remove(dflv);
                foreach (string strOneDataFile in strOneOrMoreDataFiles)
                {
                    // After removals the insertion point can be past the end of the list, in which
                    // case the file is appended.
                    if (iInsertAt < dflvList.Count)
                        dflvList.Insert(iInsertAt++, GetListItem(GeneralProject.GetRelativeToProject(Pdp, strOneDataFile)));
                    else
                        dflvList.Add(GetListItem(GeneralProject.GetRelativeToProject(Pdp, strOneDataFile)));
                }
                LabelHowManyData.Content = dflvList.Count.ToString();
                ChangesMade();
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Runs after errors too, so the view always matches dflvList.
            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }
        private void DataRemove_Click(object sender, RoutedEventArgs e)
        {
            if (DataList.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            try
            {
                foreach (DataFileListView dflv in DataList.SelectedItems)
                    dflvList.Remove(dflv);
                // An empty list shows a blank count, matching ShowContent, which writes the count
                // only when it is above zero.
                if (dflvList.Count > 0)
                    LabelHowManyData.Content = dflvList.Count.ToString();
                else
                    LabelHowManyData.Content = "";
                ChangesMade();
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }
        private void DataAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (GetDataFiles(out string[] strOneOrMoreDataFiles) == false) return;
                foreach (string strOneDataFile in strOneOrMoreDataFiles)
                {
                    // Stored relative to the project, the same form ShowContent builds items from.
                    dflvList.Add(GetListItem(GeneralProject.GetRelativeToProject(Pdp, strOneDataFile)));
                }
                LabelHowManyData.Content = dflvList.Count.ToString();
                ChangesMade();
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }
        #endregion

        #region Support methods
        private void ChangesMade()
        {
            changesMade = true;
        }
        private void ShowContent()
        {
            // Held for the whole fill so setting the texts does not flag changes. The checks below
            // are called directly, so the status images are still set.
            drawing = true;
            try
            {
                ShowContentOptions();
                TextSheet.Text = tdcg.StrGlobalSheet;
                TextHeader.Text = tdcg.StrGlobalHeader;
                TextFooter.Text = tdcg.StrGlobalFooter;
                if (tdcg.DtcGlobalFilter != null && tdcg.DtcGlobalFilter.Count > 0)
                {
                    // Shown in ToStringQDF form and checked at once, so a faulty stored filter
                    // opens its log as soon as the window loads.
                    TextFilter.Text = tdcg.DtcGlobalFilter.ToStringQDF();
                    if (CheckDefinitionOverall(out EntryLog elFilter) == false)
                        new WpfLog(Pdp, psMain, elFilter, null) { Owner = this }.ShowDialog();
                }
                if (tdcg.FsListGlobal != null && tdcg.FsListGlobal.Count > 0)
                {
                    TextFormats.Text = tdcg.FsListGlobal.ToString();
                    if (CheckFormatsOverall(out EntryLog elFormats) == false)
                        new WpfLog(Pdp, psMain, elFormats, null) { Owner = this }.ShowDialog();
                }
                else TextFormats.Text = "";
                if (tdcg.EntryGlobalWeight != null)
                {
                    CheckBoxUseWeight.IsChecked = !tdcg.Unweighted;
                    TextRespondentWeight.Text = tdcg.EntryGlobalWeight.Name;
                    if (CheckRespondentWeight(out EntryLog elWeight) == false)
                        new WpfLog(Pdp, psMain, elWeight, null) { Owner = this }.ShowDialog();
                }
                else
                {
                    // With no weight stored, an entry named CON_Weight_Name is picked
                    // automatically and flags a change, so closing asks to save even without user
                    // edits.
                    Entry enWeight = Pdp.Entries.GetEntry(AllTexts.CON_Weight_Name);
                    if (enWeight != null)
                    {
                        tdcg.EntryGlobalWeight = enWeight;
                        tdcg.StrGlobalWeightName = enWeight.Name;
                        tdcg.Unweighted = false;
                        CheckBoxUseWeight.IsChecked = true;
                        TextRespondentWeight.Text = enWeight.Name;
                        ChangesMade();
                    }
                    else
                    {
                        CheckBoxUseWeight.IsChecked = false;
                        TextRespondentWeight.Text = "";
                    }
                }
                // Each stored relative name is split into folder and name by GetListItem.
                dflvList = new List<DataFileListView>();
                foreach (string strOneRelativeDataName in tdcg.StrRelativeDataNames)
                    dflvList.Add(GetListItem(strOneRelativeDataName));
                if (dflvList.Count > 0) LabelHowManyData.Content = dflvList.Count.ToString();
                DataList.ItemsSource = dflvList;
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reset after the catch as well, so an error while filling does not leave the handlers
            // switched off.
            drawing = false;
        }
        /// <summary>
        /// Builds the one-line summary in SpreadShow from tdcg's option flags, each followed by a
        /// space, with the last space trimmed. Decimal settings show only when above zero; for
        /// example DecimalsForFigures 2 and DecimalsForPercentages 1 give "{F2} {P1}".
        /// </summary>
        private void ShowContentOptions()
        {
            StringBuilder sbOptions = new StringBuilder();

            if (tdcg.Tos.SpreadSingleSheet)
                sbOptions.Append(AllTexts.INF_Tables_Single + " ");
            else sbOptions.Append(AllTexts.INF_Tables_Separate + " ");

            if (tdcg.Tos.OutputHideContentsLink) sbOptions.Append(AllTexts.INF_Tables_HideLink + " ");
            if (tdcg.Tos.OutputUseZeroFormats) sbOptions.Append(AllTexts.INF_Tables_ZeroFormats + " ");
            if (tdcg.BlankLinesBetweenRows) sbOptions.Append(AllTexts.INF_Tables_BlankLines + " ");

            if (tdcg.OutputRoundFigures) sbOptions.Append(AllTexts.INF_Tables_Round + " ");

            if (tdcg.Tos.OutputTXT) sbOptions.Append(AllTexts.INF_Tables_OutputTXT + " ");

            if (tdcg.Tos.OutputHeaderEvery) sbOptions.Append(AllTexts.INF_Tables_HeaderAll + " ");
            if (tdcg.Tos.OutputFooterEvery) sbOptions.Append(AllTexts.INF_Tables_FooterAll + " ");
            if (tdcg.Tos.OutputNoXLSX) sbOptions.Append(AllTexts.INF_Tables_OutputNoXLSX + " ");

            if (tdcg.OutputMarkersLabels) sbOptions.Append(AllTexts.INF_Tables_MarkerID + " ");
            if (tdcg.OutputMarkersColumn) sbOptions.Append(AllTexts.INF_Tables_MarkerColumns + " ");
            if (tdcg.OutputGlobalSig)   sbOptions.Append(AllTexts.INF_Tables_GlobalSig + " ");
            if (tdcg.OutputMarkersJoin) sbOptions.Append(AllTexts.INF_Tables_MarkerMerge + " ");
            if (tdcg.OutputInfoLine)    sbOptions.Append(AllTexts.INF_Tables_InfoLine + " ");
            if (tdcg.DecimalsForFigures > 0)
                sbOptions.Append("{F" + tdcg.DecimalsForFigures.ToString() + "} ");
            if (tdcg.DecimalsForPercentages > 0)
                sbOptions.Append("{P" + tdcg.DecimalsForPercentages.ToString() + "} ");
            if (tdcg.DecimalsForStats > 0)
                sbOptions.Append("{S" + tdcg.DecimalsForStats.ToString() + "} ");
            SpreadShow.Text = sbOptions.ToString().TrimEnd();
        }
        /// <summary>
        /// Checks the filter, then the formats, then the weight; the first failure shows its
        /// message and returns false. It then rebuilds tdcg.StrRelativeDataNames from dflvList and
        /// lets TablesFile.CheckDataFilesBeforeRun decide on the data files.
        /// </summary>
        private bool GetContentOK()
        {
            try
            {
                if (CheckDefinitionOverall(out EntryLog elFilter) == false) { MessageBox.Show(AllTexts.ERR_Filter_Faulty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); return false; }
                if (CheckFormatsOverall(out EntryLog elFormats) == false) { MessageBox.Show(AllTexts.ERR_Format_Syntax, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); return false; }
                if (CheckRespondentWeight(out EntryLog elWeight) == false) { MessageBox.Show(AllTexts.ERR_Faulty_RespondentWeight, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); return false; }
                // Rebuilt from scratch each time, so removed list items drop out of tdcg.
                tdcg.StrRelativeDataNames = new List<string>();
                tdcg.IsDataAsCSV = false;
                // An empty list is accepted unless the window was opened with beforeRun.
                if (dflvList.Count == 0)
                {
                    if (beforeRun)
                    {
                        MessageBox.Show(AllTexts.ERR_Data_NoFiles, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                {
                    foreach (DataFileListView dflv in dflvList)
                    {
                        // Items marked as being in the project folder are stored by bare name; any
                        // other item is rejoined and made relative again. For example, Folder
                        // "sub" and Name "a.csv" give "sub\a.csv" before GetRelativeToProject.
                        if (dflv.Folder == AllTexts.INF_Directory_Project)
                            tdcg.StrRelativeDataNames.Add(dflv.Name);
                        else
                        {
                            string strAbsData = Path.Combine(dflv.Folder, dflv.Name);
                            tdcg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strAbsData));
                        }
                    }
                    if (TablesFile.CheckDataFilesBeforeRun(Pdp, tdcg) == false) return false;
                }
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits a path into name and folder for the list. For example "sub\a.csv" gives Name
        /// "a.csv" and Folder "sub", while a bare "a.csv" gets the INF_Directory_Project marker
        /// that GetContentOK recognises.
        /// </summary>
        private DataFileListView GetListItem(string strDataFile)
        {
            string strName = Path.GetFileName(strDataFile);
            string strFolder = Path.GetDirectoryName(strDataFile);
            if (String.IsNullOrWhiteSpace(strFolder))
                strFolder = AllTexts.INF_Directory_Project;
            return new DataFileListView() { Name = strName, Folder = strFolder };
        }
        /// <summary>
        /// A blank filter is valid and clears tdcg.DtcGlobalFilter. Otherwise the text is parsed
        /// into a new collection and run through syntax, references, order and tidy checks in that
        /// order, all logging into elFilter. It passes only when the final status is RefsOK, and an
        /// exception counts as a failure.
        /// </summary>
        private bool CheckDefinitionOverall(out EntryLog elFilter)
        {
            elFilter = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
            try
            {
                if (String.IsNullOrWhiteSpace(TextFilter.Text))
                {
                    tdcg.DtcGlobalFilter = null;
                    ButtonFilterDefImage.Source = null;
                    return true;
                }
                tdcg.DtcGlobalFilter = new DefTestCollection(TextFilter.Text);
                CheckFilterClass.CheckBuildFilterSyntax(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdcg.DtcGlobalFilter);
                CheckFilterClass.CheckBuildFilterRefs(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdcg.DtcGlobalFilter, Pdp);
                CheckFilterClass.CheckBuildFilterOrder(elFilter, Pdp, "", Pdp.Entries.Count + 1, false, tdcg.DtcGlobalFilter);
                CheckFilterClass.CheckBuildFilterTidy(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdcg.DtcGlobalFilter);
                if (tdcg.DtcGlobalFilter.DefinitionStatus == DefStatus.RefsOK)
                {
                    ButtonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                    return true;
                }
                else
                {
                    ButtonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                    return false;
                }
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
        /// <summary>
        /// A blank text is valid and clears tdcg.FsListGlobal. Otherwise the text is parsed into a
        /// new list and checked for use on all tables; only DefinitionOk passes, and an exception
        /// counts as a failure.
        /// </summary>
        private bool CheckFormatsOverall(out EntryLog elFormats)
        {
            elFormats = new EntryLog(AllTexts.INF_Global_Formats, null);
            try
            {
                if (String.IsNullOrWhiteSpace(TextFormats.Text))
                {
                    tdcg.FsListGlobal = null;
                    ButtonFormatsDefImage.Source = null;
                    return true;
                }
                tdcg.FsListGlobal = new FormatSettingList(TextFormats.Text);
                CheckTablesClass.CheckFormats(elFormats, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.TableAll, 0, tdcg.FsListGlobal);
                if (tdcg.FsListGlobal.FormatStatus == DefStatus.DefinitionOk)
                {
                    ButtonFormatsDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                    return true;
                }
                ButtonFormatsDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                return false;
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
        /// <summary>
        /// A blank name is valid and clears the weight. Otherwise the named entry must exist and
        /// have an integer or float answer type, and each failure logs its own reason: a missing
        /// entry or the wrong response type.
        /// </summary>
        private bool CheckRespondentWeight(out EntryLog elWeight)
        {
            elWeight = new EntryLog(AllTexts.INF_Global_Weight, null);
            try
            {
                if (String.IsNullOrWhiteSpace(TextRespondentWeight.Text))
                {
                    tdcg.StrGlobalWeightName = "";
                    tdcg.EntryGlobalWeight = null;
                    ButtonWeightDefImage.Source = null;
                    return true;
                }
                Entry enTmp = Pdp.Entries.GetEntry(TextRespondentWeight.Text);
                if (enTmp != null)
                {
                    if (enTmp.AnswerType == AnswerType.AsInteger || enTmp.AnswerType == AnswerType.AsFloat)
                    {
                        tdcg.StrGlobalWeightName = enTmp.Name;
                        tdcg.EntryGlobalWeight = enTmp;
                        ButtonWeightDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                        return true;
                    }
                    elWeight.AddFault(TextRespondentWeight.Text, AllTexts.ERR_Entry_ResponseType);
                    ButtonWeightDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                    return false;
                }
                elWeight.AddFault(TextRespondentWeight.Text, AllTexts.ERR_Entry_Missing);
                ButtonWeightDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                return false;
            }
            catch (Exception eTmp)
            {
                MessageBox.Show(eTmp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
        /// <summary>
        /// Returns the index of the last '[' when the footer ends with ']', and the text between
        /// them; otherwise -1. For example "Base: all [Q1=1]" gives 10 and "Q1=1".
        /// </summary>
        private int FindFilterText(out string strFilterText)
        {
            strFilterText = "";
            if (tdcg.StrGlobalFooter.EndsWith("]"))
            {
                int iFind = tdcg.StrGlobalFooter.LastIndexOf('[');
                if (iFind < 0) return -1;
                strFilterText = tdcg.StrGlobalFooter.Substring(iFind + 1).TrimEnd(']');
                return iFind;
            }
            return -1;
        }
        /// <summary>
        /// Opens the filter dialog on the current filter, or an empty one, through an
        /// EntryUpdateInfo that the dialog fills in place. On OK it stores the definition text,
        /// shows the filter in QDF form and updates the footer if the filter checks out.
        /// </summary>
        private void GetFilterOverall()
        {
            FormEntryUpdate.EntryUpdateInfo euiTmp = new FormEntryUpdate.EntryUpdateInfo();
            euiTmp.euib.StrNameForEntry = AllTexts.CON_Filter_Overall;
            euiTmp.formOwner = null;    // Signifies that this is not an entry define
            if (tdcg.DtcGlobalFilter != null)
            {
                euiTmp.euib.Dtc = tdcg.DtcGlobalFilter;
                euiTmp.euib.DefinitionText = tdcg.StrGlobalFilterText;
            }
            else
            {
                euiTmp.euib.Dtc = new DefTestCollection();
                euiTmp.euib.DefinitionText = "";
            }
            WpfFilterDefinition wfd = new WpfFilterDefinition(psMain, null, Pdp, euiTmp) { Owner = this };
            wfd.ShowDialog();
            if (wfd.DialogResult != true) return;
            tdcg.StrGlobalFilterText = euiTmp.euib.DefinitionText;
            drawing = true;
            // Written under drawing so TextFilter_TextChanged does not also run; the check below
            // does its work instead.
            TextFilter.Text = euiTmp.euib.Dtc.ToStringQDF();
            drawing = false;
            string strFilterText = euiTmp.euib.DefinitionText;      // Save since definition check can overwrite
            if (CheckDefinitionOverall(out _))
            {
                ChangesMade();
                tdcg.StrGlobalFooter = GetChangedFooter(strFilterText);
                drawing = true; TextFooter.Text = tdcg.StrGlobalFooter; drawing = false;
            }
        }
        /// <summary>
        /// Gives the dialog a list to edit, creating an empty one if there is none, and drops that
        /// new list again on cancel.
        /// </summary>
        private void GetFormatsOverall()
        {
            bool NewFormatSetting = false;
            if (tdcg.FsListGlobal == null)
            {
                tdcg.FsListGlobal = new FormatSettingList();
                NewFormatSetting = true;
            }
            // The table format array is refilled from the questionnaire formats before every
            // opening of the format dialog.
            Pdp.FiArrayTables = HandleFormats.CopyFormatArray(Pdp.FiArray);         // From the questionnaire formats
            WpfFormats wf = new WpfFormats(psMain, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.TableAll, tdcg.FsListGlobal) { Owner = this };
            wf.ShowDialog();
            if (wf.DialogResult != true)
            {
                if (NewFormatSetting) tdcg.FsListGlobal = null;
                return;
            }
            // Written without drawing, so TextFormats_TextChanged reparses and checks the list; a
            // blank text makes the check set tdcg.FsListGlobal to null.
            if (tdcg.FsListGlobal.Count == 0) { TextFormats.Text = ""; return; }
            TextFormats.Text = tdcg.FsListGlobal.ToString();
        }
        /// <summary>
        /// Works out the footer's filter part. An empty footer becomes "[text]", or stays empty
        /// without a filter or text. A footer ending in a bracketed part has that part replaced:
        /// "Base: all [Q1=1]" with "Q2=3" gives "Base: all [Q2=3]", and with empty text gives
        /// "Base: all". Any other footer gets " [text]" appended.
        /// </summary>
        private string GetChangedFooter(string strNewText)
        {
            if (String.IsNullOrWhiteSpace(tdcg.StrGlobalFooter))
            {
                if (tdcg.DtcGlobalFilter == null || tdcg.DtcGlobalFilter.Count == 0 ||
                    String.IsNullOrWhiteSpace(strNewText)) return "";
                return "[" + strNewText + "]";
            }
            int iFind = FindFilterText(out string _);
            if (iFind >= 0)
            {
                string strBefore = tdcg.StrGlobalFooter.Substring(0, iFind).TrimEnd();
                if (String.IsNullOrWhiteSpace(strNewText)) return strBefore;
                return strBefore + " [" + strNewText + "]";
            }
            else
                return tdcg.StrGlobalFooter + " [" + strNewText + "]";
        }
        /// <summary>
        /// The chooser offers only integer or float entries and starts at the current weight name.
        /// The first selected entry is used.
        /// </summary>
        private void GetRespondentWeight()
        {
            WpfEntryChoose.EntryChooseTypes eTypes = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;
            string strStart = tdcg.StrGlobalWeightName;
            WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, eTypes, 0, strStart, null) { Owner = Window.GetWindow(this) };
            if (wec.ShowDialog() != true) return;
            ListViewEntryChooseData simple = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
            drawing = true;
            // Written under drawing, so the check below is called directly, then the check box and
            // Unweighted are set as in TextRespondentWeight_TextChanged.
            TextRespondentWeight.Text = simple.Entry_Name;
            drawing = false;
            if (CheckRespondentWeight(out EntryLog elWeight))
            {
                drawing = true;
                CheckBoxUseWeight.IsChecked = (tdcg.EntryGlobalWeight != null);
                tdcg.Unweighted = !(CheckBoxUseWeight.IsChecked == true);
                drawing = false;
                ChangesMade();
            }
        }
        /// <summary>
        /// Returns false when the dialog is cancelled; otherwise it returns the chosen full paths.
        /// Reflect projects offer only Reflect databases.
        /// </summary>
        private bool GetDataFiles(out string[] addDataFiles)
        {
            addDataFiles = new string[0];
            Microsoft.Win32.OpenFileDialog dlg;
            if (Pdp.ProjectIsReflect == true)
            {
                dlg = new Microsoft.Win32.OpenFileDialog
                {
                    Title = AllTexts.INF_Data_SelectFiles,
                    CheckFileExists = true,
                    Multiselect = true,
                    InitialDirectory = Pdp.ProjectDirectory,
                    Filter = "Reflect database|*.qrfx;*.qrf",
                    DefaultExt = "qrfx"
                };
            }
            else
            {
                bool bHasCSV = false;
                // The match is case-sensitive, so only a lower-case ".csv" extension counts.
                foreach (DataFileListView dflv in dflvList)
                {
                    if (String.Compare(Path.GetExtension(dflv.Name), ".csv") == 0)
                        bHasCSV = true;
                }
                dlg = new Microsoft.Win32.OpenFileDialog
                {
                    Title = AllTexts.INF_Data_SelectFiles,
                    CheckFileExists = true,
                    Multiselect = true,
                    InitialDirectory = Pdp.ProjectDirectory,
                    Filter = "Raw data|*.csv;*.asc;*.uni|Portable CSV data|*.csv|Character data|*.uni;*.asc|Binary data|*.cba;*.cbe;*.csi",
                    FilterIndex = 1,
                    DefaultExt = "asc"
                };
                // FilterIndex is 1-based. Binary projects open on the binary filter (4), lists
                // already holding a CSV file on the CSV filter (2), other non-empty lists on the
                // character filter (3), and empty lists on the combined filter (1).
                if (Pdp.BinaryDataFormat)
                {
                    dlg.FilterIndex = 4;
                    dlg.DefaultExt = "cba";
                }
                else if (bHasCSV)
                {
                    dlg.FilterIndex = 2;
                    dlg.DefaultExt = "csv";
                }
                else if (dflvList.Count > 0)
                {
                    dlg.FilterIndex = 3;
                    dlg.DefaultExt = "asc";             // For fixed length file
                }
                else
                {
                    dlg.FilterIndex = 1;
                    dlg.DefaultExt = "csv";             // For CSV file
                }
            }
            if (dlg.ShowDialog() == true)
            {
                addDataFiles = new string[dlg.FileNames.Length];
                for (int i = 0; i < dlg.FileNames.Length; i++)
                {
                    string strTmp = dlg.FileNames[i];
                    // Names ending in " Partial.asc" get CON_Data_FixedLen appended before they
                    // are returned.
                    if (strTmp.EndsWith(" Partial.asc") == true) strTmp += AllTexts.CON_Data_FixedLen;
                    addDataFiles[i] = strTmp;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
