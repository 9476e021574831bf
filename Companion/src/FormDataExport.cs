/*
 * Runs a four-step export wizard (data file, record filter, output type, entry list) and writes
 * the chosen entries of the chosen records to an xlsx spreadsheet, to a CSV view or to a data
 * listing. The data file is either passed in through the constructor or read by the embedded
 * UserControlDataRead, whose new-file and finished events set dfd. Filter changes restart
 * timerFilter, whose tick recounts the matching records; only after that count does SetButtons
 * enable Finish. Entry changes in the project restart timerReload, which rereads the data. The
 * export list lives in ded.elec: MakeEntryListUse builds it from elicSelected and the type
 * settings in eti, and the move, remove and AsText handlers edit it in place. The flags
 * showInProgress, loadDetailsInProgress and dataFileOutBusy are saved and restored around updates
 * made by code, so that control events raised during those updates do not re-enter the same
 * routines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;

using static VeldaTro.Britenix.Program.FormEntryUpdate;

namespace VeldaTro.Britenix.Program
{
    public partial class FormDataExport : Form
    {
        /// <summary>
        /// Application object. The form takes fonts, the help provider, the entry-type image list,
        /// the shared data file collection dfdc and the main window's entry selection from it.
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// Project whose Pdp supplies the entries, the serial entry, name-to-position lookups and
        /// the ClassicInput switch, which is changed for as long as the form is open.
        /// </summary>
        private readonly ProjectDistinct pdMain;
#pragma warning disable 414
        /// <summary>
        /// Data file supplied by the caller. When it is non-null, the read control is disabled,
        /// this file is used directly, and its HowManyViewing count is left alone on closing.
        /// </summary>
        private readonly DataFileData dfdAtStart;
#pragma warning restore 414
        /// <summary>
        /// ClassicInput value found at construction. Closing_Click writes it back after the form
        /// has kept the switch off.
        /// </summary>
        private readonly bool keepClassicInput;
        //|
        private readonly string strRecordsIn;
        /// <summary>
        /// These templates hold the designer texts of their labels, such as "? records to use". The
        /// leading character is dropped with Substring(1) and replaced by a count, and the whole
        /// template is shown again whenever the count is unknown.
        /// </summary>
        private readonly string strRecordsUse;
        private readonly string strEntriesOut;
        /// <summary>
        /// Prefixes read from the folder and file labels before those labels are blanked. They are
        /// put back in front of the path of a saved or loaded details file.
        /// </summary>
        private readonly string strDetailsFolder;
        private readonly string strDetailsFile;
        private readonly string strEntriesSelected;
        //|
        private DataFileDataList dfdl;
        /// <summary>
        /// Data file currently in use. It is null until a read finishes (or when no file was passed
        /// in), and Finish does nothing while it is null.
        /// </summary>
        private DataFileData dfd;
        /// <summary>
        /// Holds the filter definition (euib.Dtc and DefinitionText). It is shared with
        /// userControlFilterExport and used both for counting records and for exporting them.
        /// </summary>
        private EntryUpdateInfo eui;
        /// <summary>
        /// Entry-type switches (etei) and format settings (ethi) for the current overall type. The
        /// object is replaced whenever the overall type changes or a details file loads.
        /// </summary>
        private ExportTypeInfo eti;
        /// <summary>
        /// Entries picked as the source of the export list, filled from the whole project or from
        /// the main window selection. SetButtons treats a non-empty source as a usable list.
        /// </summary>
        private EntryListInfoCollection elicSelected;
        /// <summary>
        /// Indexed by zero-based entry position. A columnInData of zero or less means the entry has
        /// no column in the data and is never exported.
        /// </summary>
        private EntryDataInfoCollection edic;
        /// <summary>
        /// Export definition. ded.elec is the ordered list of EntryListExport rows shown in the
        /// list view, and CreateExportDetails copies the filter and format settings into the same
        /// object. This object is what a details file saves and loads.
        /// </summary>
        private DataExportDetails ded;
        /// <summary>
        /// Overall output type chosen by the radio buttons. It selects the export path in
        /// buttonFinish_Click and in CreateDataNow.
        /// </summary>
        private ExportOverall eoNow;
        /// <summary>
        /// Rows selected in the list view, rebuilt by GetSelectedEntries. It is used to select the
        /// same rows again after ShowEntriesToExport redraws the list.
        /// </summary>
        private EntryListExportCollection elecSelected;
        //|
        private TabPage tabpageLast;
        /// <summary>
        /// Step label fonts. MoveToTab turns the current step's label bold and sets the previous
        /// one back to normal.
        /// </summary>
        private Font fontNormal;
        private Font fontBold;
        /// <summary>
        /// Index of the list row to scroll into view after the next redraw. A value of -1 means
        /// none, and values past the end are clamped to the last row when the list is drawn.
        /// </summary>
        private int keepEntryVisible;
        /// <summary>
        /// True while an export runs. It blocks Cancel, the reload timer and the Finish button.
        /// </summary>
        private bool dataFileOutBusy;
        /// <summary>
        /// True during a count, so that a timer tick arriving meanwhile restarts the timer instead
        /// of counting twice.
        /// </summary>
        private bool countingRecords;
        /// <summary>
        /// Cleared whenever a recount is scheduled, so a stale record count can never enable
        /// Finish.
        /// </summary>
        private bool countedRecords;
        /// <summary>
        /// Set while a details file loads. It stops the output-type radio buttons and the export
        /// type control's events from rebuilding the list that the file has just supplied.
        /// </summary>
        private bool loadDetailsInProgress;
        /// <summary>
        /// Set while code changes the list view or the AsText checkbox, so their event handlers
        /// skip their work. Each routine saves and restores the previous value, so nested calls
        /// keep the flag set until the outermost call ends.
        /// </summary>
        private bool showInProgress;
        /// <summary>
        /// Full path of the last saved or loaded details file. Its file name is offered as the
        /// default the next time details are saved.
        /// </summary>
        private string strDetailsFull;

        // Data Export form.
        public FormDataExport(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileData dfdAtStartIn)
        {
            // The designer must build the labels first, because their texts are captured as
            // templates below.
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfdAtStart = dfdAtStartIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            //
            keepClassicInput = pdMain.Pdp.ClassicInput;
            // Kept off while this form is open; Closing_Click restores the saved value.
            pdMain.Pdp.ClassicInput = false;
            //
            strRecordsIn = labelRecordsIn.Text;
            strRecordsUse = labelRecordsUse.Text;
            strEntriesOut = labelEntriesOut.Text;
            strEntriesSelected = labelSelectedEntries.Text;
            strDetailsFolder = labelDetailsFolder.Text;
            strDetailsFile = labelDetailsFile.Text;
            // The folder and file labels stay blank until a details file is saved or loaded.
            labelDetailsFolder.Text = "";
            labelDetailsFile.Text = "";
        }

        private void FormDataExport_Load(object sender, EventArgs e)
        {
            // Reset before any handler is attached, so the first list build starts with no
            // selection, no scroll target and no export running.
            keepEntryVisible = -1;
            showInProgress = false;
            elecSelected = null;
            dataFileOutBusy = false;
            //
            dfd = null;
            //
            listViewExportEntries.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            // With no sorter, the rows keep the order of ded.elec, which is the export order.
            listViewExportEntries.ListViewItemSorter = null;
            listViewExportEntries.SmallImageList = mainClass.imageListEntryType;
            // Cloned so that the normal font is its own object, separate from the label's font;
            // the bold font is derived from this clone.
            fontNormal = (Font)labelData.Font.Clone();
            fontBold = new Font(fontNormal, FontStyle.Bold);
            tabpageLast = null;
            // Hidden until Selected records is chosen, to match the designer default of all
            // records.
            userControlFilterExport.Visible = false;
            //
            eui = new EntryUpdateInfo();
            eui.formOwner = this;
            eui.euib.Dtc = new DefTestCollection();
            eui.euib.FilterIsData = true;
            //
            eoNow = ExportOverall.ReadableOpenXML;
            eti = new ExportTypeInfo(this, eoNow);
            // When a data file is passed in, the general ZZZ entry group starts checked.
            if (dfdAtStart != null) eti.etei.csGeneralZZZ = CheckState.Checked;
            //
            userControlFilterExport.UserControlFilterStart(mainClass, pdMain, eui);
            userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
            //
            edic = new EntryDataInfoCollection(pdMain.Pdp);
            //
            pdMain.Pdp.GetEntryListInfoAll(ref elicSelected);
            MakeEntryListUse();
            //
            dfdl = new DataFileDataList();
            DataFileOptions dfo = new DataFileOptions();
            dfo.MayNeedReload = true;
            // NotUsed starts the control without reading. The read happens later through
            // AutomaticLoad, when the user leaves the data step.
            userControlDataReadExport.DataReadStart(mainClass, pdMain, this, dfdl, DataReadRequest.NotUsed, dfo);
            //
            MoveToTab(tabPageData);
            //
            tabControlExport.SelectedIndexChanged += tabControlExport_SelectedIndexChanged;
            // These handlers, and the tab handler above them, are attached only after the first
            // MoveToTab, so selecting the data tab at start does not run the file-name check.
            userControlFilterExport.FilterChanged += userControlFilterExport_FilterChanged;
            userControlExportTypeGlobal.ExportTypesChanged += userControlExportTypeGlobal_ExportTypesChanged;
            userControlExportTypeGlobal.ExportHowChanged += userControlExportTypeGlobal_ExportHowChanged;
            // An entry marked in the main window can change what a data read produces, so such
            // changes schedule a reread.
            pdMain.Pdp.EhEntryChanged += pdMain_ehEntryChanged;
            Closing += Closing_Click;
            // With a passed-in file there is no read to wait for, so the record count and the
            // filter count start at once. Otherwise both wait for the read control's events.
            if (dfdAtStart != null)
            {
                dfd = dfdAtStart;
                // Disabled so that the user cannot pick a different file.
                userControlDataReadExport.Enabled = false;   //==>
                int intRecords = 0;
                if (dfd.drb != null && dfd.drb.DataTable != null)
                {
                    intRecords = dfd.drb.DataTable.Rows.Count;
                    // ded already exists at this point because MakeEntryListUse ran above. The
                    // data file path is stored relative to the project.
                    ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
                    ded.UsingVerbatimFile = dfd.drb.UsingVerbatimFile;
                }
                // Example: 250 rows and the template "? records in file" give "250 records in
                // file". A file without a data table shows 0.
                labelRecordsIn.Text = intRecords.ToString() + strRecordsIn.Substring(1);
                StartTimerFilter();
            }
            else
            {
                // Needed only when this form drives the read; Closing_Click detaches them under
                // the same condition.
                userControlDataReadExport.DataReadNewFile += userControlDataReadExport_DataReadNewFile;
                userControlDataReadExport.DataReadFinished += userControlDataReadExport_DataReadFinished;
            }
        }

        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The viewing count is given back only for a file this form obtained itself. A
            // passed-in file belongs to the caller.
            if (dfdAtStart == null)
            {
                userControlDataReadExport.DataReadNewFile -= userControlDataReadExport_DataReadNewFile;
                userControlDataReadExport.DataReadFinished -= userControlDataReadExport_DataReadFinished;
                if (dfd != null)
                {
                    dfd.HowManyViewing--;
                    // Runs after the decrement, so the shared collection sees this form's hold
                    // already released.
                    mainClass.dfdc.ClearDead();
                }
            }
            // Every handler attached in FormDataExport_Load is detached here, including this
            // Closing handler itself.
            tabControlExport.SelectedIndexChanged -= tabControlExport_SelectedIndexChanged;
            userControlFilterExport.FilterChanged -= userControlFilterExport_FilterChanged;
            userControlExportTypeGlobal.ExportTypesChanged -= userControlExportTypeGlobal_ExportTypesChanged;
            userControlExportTypeGlobal.ExportHowChanged -= userControlExportTypeGlobal_ExportHowChanged;
            pdMain.Pdp.EhEntryChanged -= pdMain_ehEntryChanged;
            Closing -= Closing_Click;
            //
            pdMain.Pdp.ClassicInput = keepClassicInput;
            //
            Owner.Activate();
        }

        // If main window marks an entry as used with data read triggered timer for rereading the data file.
        private void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            // Only if data has already been read.
            if (dfd != null && dfd.drp == DataReadProgress.DataScanned) StartTimerReload();
        }
        /// <summary>
        /// Stopping before starting restarts the interval. A burst of entry changes therefore leads
        /// to one reread, one interval (200 ms in the designer) after the last change.
        /// </summary>
        private void StartTimerReload()
        {
            if (timerReload.Enabled)
            {
                timerReload.Stop();
            }
            timerReload.Start();
        }
        private void timerReload_Tick(object sender, EventArgs e)
        {
            // The timer keeps running while a read, an export, a details load or a list update is
            // under way, so the reread is retried on each tick until all of them are idle.
            if (userControlDataReadExport.IsBusyNow() || dataFileOutBusy)
            {
                return;
            }
            if (loadDetailsInProgress || showInProgress)
            {
                return;
            }
            //
            timerReload.Stop();
            //
            userControlDataReadExport.ReadAgainLoad();
        }

        // Timer for updating summary extract details.
        private void StartTimerFilter()
        {
            // Clearing countedRecords before SetButtons disables Finish until the tick has
            // recounted.
            countedRecords = false;
            if (timerFilter.Enabled)
            {
                timerFilter.Stop();
            }
            SetButtons();
            timerFilter.Start();
        }

        // Choose a different tab.
        void tabControlExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Async read of data file.
            if (tabControlExport.SelectedTab != tabPageData && dfdAtStart == null)
            {
                // The tab has already switched by the time this check runs. Returning here skips
                // both the load and MoveToTab.
                if (String.IsNullOrWhiteSpace(userControlDataReadExport.strFullDataName))
                {
                    DialogResult drErr = MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Starts reading the chosen file; completion arrives through DataReadFinished.
                // MoveToTab below sets the tab that is already selected, so this handler is not
                // raised again.
                userControlDataReadExport.AutomaticLoad();
            }
            //
            MoveToTab(tabControlExport.SelectedTab);
        }

        // New data file name selected.
        private void userControlDataReadExport_DataReadNewFile(object sender, EventArgs e)
        {
            // Releases this form's hold on the previous file before a new one is read. With dfd
            // null, the count label returns to its template and Finish is disabled.
            if (dfd != null)
            {
                dfd.HowManyViewing--;
            }
            dfd = null;
            labelRecordsIn.Text = strRecordsIn;
            SetButtons();
        }

        // Read of data file completed (or cancelled).
        private void userControlDataReadExport_DataReadFinished(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            // A cancelled read leaves no data file, so every value that depends on dfd is reset.
            if (cea.Cancel)
            {
                dfd = null;
                labelRecordsIn.Text = strRecordsIn;
                SetButtons();
                return;
            }
            try
            {
                // The read control leaves the file's index in the shared collection mainClass.dfdc
                // as the first element of dfdl.
                int indexDF = dfdl[0];
                dfd = mainClass.dfdc[indexDF];
                int intRecords = 0;
                // A file without a data table counts as 0 records and leaves the data file fields
                // of ded unchanged.
                if (dfd != null && dfd.drb != null && dfd.drb.DataTable != null)
                {
                    intRecords = dfd.drb.DataTable.Rows.Count;
                    ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
                    ded.UsingVerbatimFile = dfd.drb.UsingVerbatimFile;
                }
                labelRecordsIn.Text = intRecords.ToString() + strRecordsIn.Substring(1);
                // Counting of filtered records can start only now that rows exist.
                StartTimerFilter();
            }
            catch (Exception ex)
            {
                DialogResult dr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        // Change to filter definition.
        private void userControlFilterExport_FilterChanged(object sender, EventArgsFilterUpdated eafu)
        {
            // Changes reported as FilterWhatChanged.FilterIndex are ignored; every other change
            // schedules a recount.
            if (eafu.fcw != FilterWhatChanged.FilterIndex) StartTimerFilter();
        }

        // Changes to types of entry or option checkboxes.
        private void userControlExportTypeGlobal_ExportTypesChanged(object sender, EventArgsExportType eaet)
        {
            // A change in entry types rebuilds the whole list. It is skipped while a details load
            // is setting these controls.
            if (!loadDetailsInProgress) MakeEntryListUse();
        }
        // Changes to global options.
        private void userControlExportTypeGlobal_ExportHowChanged(object sender, EventArgsExportType eaet)
        {
            // A format-only change keeps the list's membership and order and reapplies the
            // settings to every row.
            if (!loadDetailsInProgress) EntryListHowChanged();
        }

        // Timer try. Count records using filter.
        private void timerFilter_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it is stopped first, so each scheduled change produces one
            // count.
            timerFilter.Stop();
            // Restart if in routine.
            if (countingRecords)
            {
                // If a count is still flagged as running (for example while its error box pumps
                // messages), the count is postponed by a fresh interval.
                StartTimerFilter();
                return;
            }
            //
            countedRecords = false;
            // These flags surround ShowRecordsToUse. countedRecords becomes true even when the
            // count was skipped for lack of data or an unaccepted filter, because SetButtons
            // checks those conditions separately.
            countingRecords = true;
            ShowRecordsToUse();
            countingRecords = false;
            countedRecords = true;
            SetButtons();
        }
        // Load export definition for checking.
        private void buttonLoadList_Click(object sender, EventArgs e)
        {
            // The flag keeps the output-type radio buttons and the type control's events from
            // rebuilding the list while the loaded file sets them. LoadDataExportDetails catches
            // its own exceptions, so the flag is always cleared afterwards.
            loadDetailsInProgress = true;
            LoadDataExportDetails();
            loadDetailsInProgress = false;
        }

        // Cancel
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Closing is refused while the data file is being read or an export is running.
            if (userControlDataReadExport.IsBusyNow())
            {
                return;
            }
            if (dataFileOutBusy)
            {
                return;
            }
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        // Controlling whether we are on a particular tab.
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            // The steps run Data, Filter, Output, Entries. On the first step Previous does
            // nothing, and SetButtons disables it there.
            if (tabControlExport.SelectedTab == tabPageFilter)
            {
                MoveToTab(tabPageData);
                return;
            }
            if (tabControlExport.SelectedTab == tabPageOutput)
            {
                MoveToTab(tabPageFilter);
                return;
            }
            if (tabControlExport.SelectedTab == tabPageEntries)
            {
                MoveToTab(tabPageOutput);
            }
        }
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (tabControlExport.SelectedTab == tabPageData)
            {
                // Leaving the data step requires a chosen file name. Reading starts here, and the
                // filter step is shown before the read completes.
                if (dfdAtStart == null)
                {
                    // Enforce read of chosen DataFile.
                    if (String.IsNullOrWhiteSpace(userControlDataReadExport.strFullDataName))
                    {
                        DialogResult drErr = MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    userControlDataReadExport.AutomaticLoad();
                }
                //
                MoveToTab(tabPageFilter);
                return;
            }
            if (tabControlExport.SelectedTab == tabPageFilter)
            {
                MoveToTab(tabPageOutput);
                return;
            }
            // Next has no target on the Entries step; SetButtons disables it there.
            if (tabControlExport.SelectedTab == tabPageOutput)
            {
                MoveToTab(tabPageEntries);
            }
        }

        // Data exported.
        private void buttonFinish_Click(object sender, EventArgs e)
        {
            // Finish acts only when a data file is in use.
            if (dfd != null)
            {
                // Check if we need to reload original data.
                if (dfd.drft == DataFileType.PortableMd && 
                    !dfd.drb.UsingVerbatimFile)
                {
                    // For a PortableMd file read without its verbatim file, any included entry
                    // with a Verbatim answer type raises a question. Yes starts a reload for
                    // output and ends this click, Cancel ends the click, and No exports as things
                    // are.
                    bool blLoadNow = false;
                    foreach (EntryListExport ele in ded.elec)
                    {
                        if (ele.includeEntry && ele.GetEntry.AnswerType == AnswerType.Verbatim) blLoadNow = true;
                    }
                    if (blLoadNow)
                    {
                        DialogResult dr = MessageBox.Show(AllTexts.QUE_Data_NoVerbatim, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dr == System.Windows.Forms.DialogResult.Yes)
                        {
                            DataFileOptions dfo = new DataFileOptions();
                            dfo.MayNeedReload = true;
                            userControlDataReadExport.DataReadStart(mainClass, pdMain, this, dfdl, DataReadRequest.ReloadForOutput, dfo);
                            return;
                        }
                        if (dr == System.Windows.Forms.DialogResult.Cancel) return;
                    }
                }
                //
                UseDataAnswer uda = dfd.UseDataNow(false);
                // UseDataNow chooses between cancelling, going ahead and rereading. AskAgain
                // restarts the read with ReloadForOutput and exports nothing on this click.
                if (uda == UseDataAnswer.Cancel)
                {
                    return;
                }
                if (uda == UseDataAnswer.GoAhead)
                {
                    // CreateExportDetails copies the filter and format settings into ded before
                    // ScanDataForSizes reads ded, so these two calls must stay in this order.
                    Cursor c = Cursor;
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        CreateExportDetails();
                        CodeRunDataExport.ScanDataForSizes(dfd, ded, eui.euib.Dtc);
                    }
                    catch (Exception ex)
                    {
                        DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Cursor = c;
                    //
                    dataFileOutBusy = true;
                    // dataFileOutBusy is already true here, so Cancel, the reload timer and Finish
                    // stay blocked until the export ends.
                    if (eoNow == ExportOverall.DataListing)
                    {
                        c = Cursor;
                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            // A data listing bypasses CreateDataNow and works directly from the
                            // data block, the filter tests and ded.
                            CodeRunDataList.MakeList(pdMain.Pdp, dfd.drb, eui.euib.Dtc, ded);
                        }
                        catch (Exception ex)
                        {
                            DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        Cursor = c;
                    }
                    else
                    {
                        c = Cursor;
                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            CreateDataNow();
                        }
                        catch (Exception ex)
                        {
                            DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        Cursor = c;
                    }
                    SetButtons();
                    dataFileOutBusy = false;
                    return;  //==>
                }
                if (uda == UseDataAnswer.AskAgain)
                {
                    DataFileOptions dfo = new DataFileOptions();
                    dfo.MayNeedReload = true;
                    userControlDataReadExport.DataReadStart(mainClass, pdMain, this, dfdl, DataReadRequest.ReloadForOutput, dfo);
                }
            }
        }

        // Save definition for export.
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveDataExportDetails();
        }

        // Change to filter output option.
        private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button that turns off and for the one that turns
            // on. Only the button turning on acts, so each switch triggers exactly one recount.
            if (radioButtonAll.Checked)
            {
                userControlFilterExport.Visible = false;
                StartTimerFilter();
            }
        }
        private void radioButtonFilter_CheckedChanged(object sender, EventArgs e)
        {
            // Shows the filter editor and recounts. Finish stays off until IsFilterOK accepts the
            // definition.
            if (radioButtonFilter.Checked)
            {
                userControlFilterExport.Visible = true;
                userControlFilterExport.SetFocusToDefinition();
                StartTimerFilter();
            }
        }

        // Overall output type changed.
        private void radioButtonReadableOpenXML_CheckedChanged(object sender, EventArgs e)
        {
            // All five output-type handlers follow the same pattern. Each is ignored during a
            // details load; otherwise it creates a fresh ExportTypeInfo for the new type, restarts
            // the type control and fully rebuilds the entry list. The rebuild discards earlier
            // manual moves, removals and AsText changes.
            if (loadDetailsInProgress) return;
            if (radioButtonReadableOpenXML.Checked)
            {
                eoNow = ExportOverall.ReadableOpenXML;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                MakeEntryListUse();
                SetButtons();
            }
        }
        private void radioButtonPortableOpenXML_CheckedChanged(object sender, EventArgs e)
        {
            // Same steps as the readable xlsx handler, for the portable xlsx type.
            if (loadDetailsInProgress) return;
            if (radioButtonPortableOpenXML.Checked)
            {
                eoNow = ExportOverall.PortableOpenXML;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                MakeEntryListUse();
                SetButtons();
            }
        }
        private void radioButtonReadableCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Same steps, for readable CSV; this type ends in the FormRawCSV view.
            if (loadDetailsInProgress) return;
            if (radioButtonReadableCSV.Checked)
            {
                eoNow = ExportOverall.ReadableCSV;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                MakeEntryListUse();
                SetButtons();
            }
        }
        private void radioButtonPortableCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Same steps, for portable CSV; this type also ends in the FormRawCSV view.
            if (loadDetailsInProgress) return;
            if (radioButtonPortableCSV.Checked)
            {
                eoNow = ExportOverall.PortableCSV;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                MakeEntryListUse();
                SetButtons();
            }
        }
        private void radioButtonDataListingCSV_CheckedChanged(object sender, EventArgs e)
        {
            // DataListing is later exported by CodeRunDataList in buttonFinish_Click rather than
            // by CreateDataNow.
            if (loadDetailsInProgress) return;
            if (radioButtonDataListingCSV.Checked)
            {
                eoNow = ExportOverall.DataListing;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                MakeEntryListUse();
                SetButtons();
            }
        }

        // Entries to export buttons.
        private void buttonAll_Click(object sender, EventArgs e)
        {
            // Replaces the source with every project entry and rebuilds ded.elec from it.
            pdMain.Pdp.GetEntryListInfoAll(ref elicSelected);
            MakeEntryListUse();
            SetButtons();
        }
        private void buttonMainSelected_Click(object sender, EventArgs e)
        {
            // Replaces the source with the main window's selection. The rebuilt list drops any
            // entry outside that selection.
            mainClass.SetSelectedList(true, out elicSelected);
            MakeEntryListUse();
            SetButtons();
        }
        private void buttonMainAdd_Click(object sender, EventArgs e)
        {
            // Takes the main window selection as the source but only appends entries not already
            // in ded.elec, keeping the current order and the per-row settings.
            mainClass.SetSelectedList(true, out elicSelected);
            MakeEntryListAdd();
            SetButtons();
        }

        // Move around entries in the to export list.
        private void listViewExportEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during updates made by code, because ShowEntriesToExport rebuilds the list
            // and selects the rows again itself.
            if (!showInProgress)
            {
                GetSelectedEntries();
                ShowEntrySettings();
            }
        }
        private void checkBoxAsText_CheckedChanged(object sender, EventArgs e)
        {
            // Without this guard, setting the checkbox in ShowEntrySettings would loop back into
            // ChangeAsText.
            if (!showInProgress)
            {
                ChangeAsText();
            }
        }
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (!showInProgress)
            {
                // The selection is read again before moving, so that elecSelected matches the rows
                // highlighted now.
                GetSelectedEntries();
                MoveUpOrDown(false);
            }
        }
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (!showInProgress)
            {
                GetSelectedEntries();
                MoveUpOrDown(true);
            }
        }
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (!showInProgress)
            {
                GetSelectedEntries();
                RemoveEntriesFromList();
            }
        }
        //
        #region Input/Output Routines

        // Move to given tab - use this for all tab moves.
        private void MoveToTab(TabPage tabpageNew)
        {
            // Highlight page in progress.
            if (tabpageLast != null)
            {
                // Only the label of the step being left returns to normal. On the first call
                // tabpageLast is null and nothing is reset.
                if (tabpageLast == tabPageData) labelData.Font = fontNormal;
                else if (tabpageLast == tabPageFilter) labelFilter.Font = fontNormal;
                else if (tabpageLast == tabPageOutput) labelOutput.Font = fontNormal;
                else if (tabpageLast == tabPageEntries) labelEntries.Font = fontNormal;
            }
            // Once the tab handler is attached, selecting a different tab here raises
            // SelectedIndexChanged. That handler runs the file check and calls MoveToTab again for
            // the same tab.
            tabControlExport.SelectedTab = tabpageNew;
            // Runs after the tab is set, because the Previous and Next states depend on the
            // selected tab.
            SetButtons();
            if (tabControlExport.SelectedTab == tabPageData) labelData.Font = fontBold;
            else if (tabControlExport.SelectedTab == tabPageFilter) labelFilter.Font = fontBold;
            else if (tabControlExport.SelectedTab == tabPageOutput) labelOutput.Font = fontBold;
            else if (tabControlExport.SelectedTab == tabPageEntries) labelEntries.Font = fontBold;
            tabpageLast = tabpageNew;
        }

        // Control buttons.
        private void SetButtons()
        {
            // The list counts as usable when the source entries are non-empty; the count of
            // ded.elec is not checked.
            bool blListOK = elicSelected != null && elicSelected.Count > 0;
            buttonPrevious.Enabled = tabControlExport.SelectedTab != tabPageData;
            buttonNext.Enabled = tabControlExport.SelectedTab != tabPageEntries;
            //
            if (dfdAtStart != null)
            {
                // With a passed-in file the data is already present, so only the filter, a
                // finished count, the busy flag and the list decide.
                buttonFinish.Enabled = IsFilterOK() && countedRecords && !dataFileOutBusy && blListOK;
            }
            else
            {
                buttonFinish.Enabled = userControlDataReadExport.IsDataAvailable() && IsFilterOK()
                    && countedRecords && !dataFileOutBusy && blListOK;
            }
            // Saving details needs neither a data file nor a count, only an accepted filter and a
            // source list.
            buttonSave.Enabled = IsFilterOK() && blListOK;
        }

        // Check filter passed okay.
        private bool IsFilterOK()
        {
            // All records needs no definition. Selected records needs the filter control to accept
            // its definition.
            if (radioButtonAll.Checked) return true;
            return radioButtonFilter.Checked && userControlFilterExport.IsDefinitionOK();
        }

        // Make list of entries to export from lists of essential and generic entries.
        private void MakeEntryListUse()
        {
            // The count label shows its template until ShowHowManyEntries fills it in.
            labelEntriesOut.Text = strEntriesOut;
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                elicSelected.RemoveAllNonData();
                //
                ded = new DataExportDetails();
                ded.elec = new EntryListExportCollection();
                ExportTypeEntryInfo etei = eti.etei;
                ExportTypeHowInfo ethi = eti.ethi;
                //
                if (etei.csGeneralSerial == CheckState.Checked)
                {
                    // When serial output is checked, a serial entry made by the project heads the
                    // list. It uses data column 1, and its text and name come from the configured
                    // header.
                    VariableEntry vbC = pdMain.Pdp.MakeSerialEntry();
                    vbC.Text = eti.etei.strSerialHeader;
                    // Each row gets its own clone of the global how settings, so a later per-row
                    // edit such as AsText affects only that row.
                    ExportTypeHowInfo ethiF = ethi.Clone();
                    EntryListExport eleC = new EntryListExport(DataConstants.Serial, vbC, 1, ethiF);
                    eleC.strEntryName = vbC.Text;
                    ded.elec.Add(eleC);
                }
                //
                for (int tt = 0; tt < elicSelected.Count; tt++)
                {
                    // Check index is okay.
                    elicSelected[tt].LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(elicSelected[tt].EntryGet,
                        elicSelected[tt].LastKnownBase1);
                    // LastKnownBase1 is refreshed by looking up the entry or its name first, since
                    // entries may have moved; 0 or less means the entry is gone, and it is
                    // skipped. Positions are 1-based, hence the -1 when indexing Entries and edic.
                    int intSequence = elicSelected[tt].LastKnownBase1;
                    if (intSequence > 0)
                    {
                        Entry etThis = pdMain.Pdp.Entries[intSequence - 1];
                        // Entries without a data column (columnInData of 0 or less) are never
                        // exported.
                        int intFilterColumn = edic[intSequence - 1].columnInData;
                        if (intFilterColumn > 0)
                        {
                            ExportTypeHowInfo ethiF = ethi.Clone();
                            bool blBreakdown = false;
                            // A question is included only when two switches agree: the group
                            // switch (ZZZ or question) and the switch for its answer type.
                            // Example: a non-ZZZ Single question needs both csGeneralQuestion and
                            // csQSingle checked. Any answer type not listed below leaves the entry
                            // excluded.
                            if (etThis.EntryType == EntryTypes.Question)
                            {
                                if (etThis.IsZZZ) blBreakdown = etei.csGeneralZZZ == CheckState.Checked;
                                else blBreakdown = etei.csGeneralQuestion == CheckState.Checked;
                                if (blBreakdown)
                                {
                                    blBreakdown = false;
                                    if (etThis.AnswerType == AnswerType.Single) blBreakdown = etei.csQSingle == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Multi) blBreakdown = etei.csQMulti == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Integer) blBreakdown = etei.csQInteger == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Float) blBreakdown = etei.csQFloat == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Character) blBreakdown = etei.csQCharacter == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Verbatim) blBreakdown = etei.csQVerbatim == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Date) blBreakdown = etei.csQDate == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Time) blBreakdown = etei.csQTime == CheckState.Checked;
                                }
                            }
                            else if (etThis.EntryType == EntryTypes.Variable)
                            {
                                // Variables can be included only with Single, Multi, Integer or
                                // Float answer types; any other answer type is excluded.
                                blBreakdown = etei.csGeneralVariable == CheckState.Checked;
                                if (blBreakdown)
                                {
                                    blBreakdown = false;
                                    if (etThis.AnswerType == AnswerType.Single) blBreakdown = etei.csVSingle == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Multi) blBreakdown = etei.csVMulti == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Integer) blBreakdown = etei.csVInteger == CheckState.Checked;
                                    else if (etThis.AnswerType == AnswerType.Float) blBreakdown = etei.csVFloat == CheckState.Checked;
                                }
                            }
                            else if (etThis.EntryType == EntryTypes.Filter)
                            {
                                // Filter entries depend on one switch: csGeneralHold for
                                // FilterHold entries and csGeneralFilter for all others. Entry
                                // types not handled here stay excluded.
                                if (((FilterEntry)(etThis)).FilterEntryType == FilterEntryTypes.FilterHold)
                                {
                                    blBreakdown = etei.csGeneralHold == CheckState.Checked;
                                }
                                else
                                {
                                    blBreakdown = etei.csGeneralFilter == CheckState.Checked;
                                }
                            }
                            //
                            if (blBreakdown)
                            {
                                // The per-row column count and digit widths are derived before the
                                // row is stored.
                                SetColumnsForEntry(etThis, ethiF);
                                EntryListExport ele = new EntryListExport(DataConstants.Nothing, etThis, intFilterColumn, ethiF);
                                ded.elec.Add(ele);
                            }
                        }
                    }
                }
                //
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = c;
            //
            ShowHowManyEntries();
            //
            keepEntryVisible = -1;
            // Redraws the list with no scroll target. The caller's showInProgress value is
            // restored only after the redraw.
            ShowEntriesToExport();
            showInProgress = blShow;
        }

        // Add columns from main window to list.
        private void MakeEntryListAdd()
        {
            labelEntriesOut.Text = strEntriesOut;
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                keepEntryVisible = -1;
                elicSelected.RemoveAllNonData();
                //
                ExportTypeEntryInfo etei = eti.etei;
                ExportTypeHowInfo ethi = eti.ethi;
                //
                for (int tt = 0; tt < elicSelected.Count; tt++)
                {
                    // Check index is okay.
                    elicSelected[tt].LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(elicSelected[tt].EntryGet, 
                        elicSelected[tt].LastKnownBase1);
                    int intSequence = elicSelected[tt].LastKnownBase1;
                    if (intSequence > 0)
                    {
                        Entry etThis = pdMain.Pdp.Entries[intSequence - 1];
                        // Duplicates are detected by object identity against the rows already in
                        // ded.elec. An entry already listed keeps its place and its settings.
                        bool blFound = false;
                        foreach (EntryListExport ele in ded.elec)
                        {
                            if (ele.GetEntry == etThis)
                            {
                                blFound = true;
                                break;
                            }
                        }
                        if (blFound) continue;  //==>
                        // Same filter accepted rules as above.
                        int intFilterColumn = edic[intSequence - 1].columnInData;
                        if (intFilterColumn > 0)
                        {
                            ExportTypeHowInfo ethiF = ethi.Clone();
                            SetColumnsForEntry(etThis, ethiF);
                            EntryListExport ele = new EntryListExport(DataConstants.Nothing, etThis, intFilterColumn, ethiF);
                            ded.elec.Add(ele);
                            // The scroll target is the last row appended; for example, adding 3
                            // rows to a list of 10 gives index 12.
                            keepEntryVisible = ded.elec.Count - 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            ShowEntriesToExport();
            Cursor = c;
            showInProgress = blShow;
        }

        // Changes to overall options.
        private void EntryListHowChanged()
        {
            labelEntriesOut.Text = strEntriesOut;
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Every row, the serial row included, gets a fresh clone of the new global
                // settings. SetColumnsForEntry then redoes the derived widths, and per-row AsText
                // choices are overwritten.
                ExportTypeHowInfo ethi = eti.ethi;
                foreach (EntryListExport ele in ded.elec)
                {
                    ele.ethi = ethi.Clone();
                    if (ele.GetEntry != null) SetColumnsForEntry(ele.GetEntry, ele.ethi);
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            //
            keepEntryVisible = -1;
            ShowEntriesToExport();
            Cursor = c;
            showInProgress = blShow;
        }

        // Set columns for the given Entry (Question or Variable).
        private void SetColumnsForEntry(Entry entry, ExportTypeHowInfo ethi)
        {
            // Works out multiColumns and the response and value digit widths for one entry,
            // writing into the given clone. An entry that is neither a question nor a variable, or
            // that has no response list, ends with multiColumns set to 1.
            int intUseColumns = 1;
            // Check on if Question or Variable Entry with response list.
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)(entry);
                if (qve.HasResponseFromList)
                {
                    // The response width is derived only when the user has not fixed it.
                    if (ethi.csResponseSize != CheckState.Checked) ethi.responseDigits = EntryExportLength(qve);
                    // A Multi entry that is not written as one column chooses its column count in
                    // this order: a fixed count, one column per countable response, the question's
                    // DataRepeats, or else -1 when none of these applies.
                    if (qve.AnswerType == AnswerType.Multi && ethi.csMultiOne == CheckState.Unchecked)
                    {
                        if (ethi.csMultiSetColumns == CheckState.Checked) intUseColumns = ethi.multiColumns;
                        else if (ethi.csMultiEach == CheckState.Checked)
                        {
                            // Example: five responses, one of them PrintOnly and one with blank
                            // text, with unallocated responses not included, give 3 columns; with
                            // unallocated included they give 4.
                            intUseColumns = 0;
                            foreach (Response rsp in qve.ResponseList)
                            {
                                // When unallocated responses are included (csResponseUnallocated
                                // is checked), responses without text are counted too.
                                if (!rsp.PrintOnly && (ethi.csResponseUnallocated == CheckState.Checked ||
                                    !String.IsNullOrWhiteSpace(rsp.Text))) intUseColumns++;
                            }
                        }
                        else if (entry.EntryType == EntryTypes.Question && qve.DataRepeats > 0)
                        {
                            intUseColumns = qve.DataRepeats;
                        }
                        else
                        {
                            // -1 is passed on unchanged; only 0 is turned into 1 below.
                            intUseColumns = -1;
                        }
                    }
                    // If multiColumns == 0 left for edited settings assumed to be 1.
                    if (intUseColumns == 0) intUseColumns = 1;
                }
            }
            // Written for every entry, so an entry without a list goes back to 1 even if the
            // cloned settings held another count.
            ethi.multiColumns = intUseColumns;
            // Max / min digits for values.
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)(entry);
                if (qve.HasResponseAsValue)
                {
                    // Integer values take their width from the entry unless the user has set the
                    // digits.
                    if (qve.AnswerType == AnswerType.Integer && ethi.csValueSetDigits != CheckState.Checked)
                    {
                        ethi.valueDigits = EntryExportLength(qve);
                    }
                    if (qve.AnswerType == AnswerType.Float)
                    {
                        if (ethi.csValueSetDigits != CheckState.Checked)
                        {
                            ethi.valueDigits = EntryExportLength(qve);
                            // For floats, a derived width of at least 3 loses 2. For example, a
                            // width of 6 gives 4 digits, while a width of 2 stays 2.
                            if (ethi.valueDigits >= 3) ethi.valueDigits -= 2;
                        }
                        if (ethi.csValueSetDecimals != CheckState.Checked) ethi.valueDecimals = -1;
                    }
                }
            }
        }

        // Numbers in text box.
        private void ShowHowManyEntries()
        {
            // The serial row adds a short prefix instead of being counted. Example: a serial row
            // plus 12 included entries gives the serial text, " + " and then "12 entries" from the
            // "? entries" template.
            string strOut = "";
            // Check for Serial separately.
            int intDataOnly = 0;
            foreach (EntryListExport ele in ded.elec)
            {
                if (ele.dc == DataConstants.Serial)
                {
                    strOut += AllTexts.INF_Serial_Short + " + ";
                    continue;
                }
                if (ele.includeEntry) intDataOnly++;
            }
            //
            labelEntriesOut.Text = strOut + intDataOnly.ToString() + strEntriesOut.Substring(1);
        }

        // Length for data for an entry.
        private int EntryExportLength(Entry entry)
        {
            // A question with a positive DataWidth uses it. Otherwise an entry with a response
            // list uses the digits needed for its highest response number, and everything else
            // gives -1.
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)(entry);
                if (qve.EntryType == EntryTypes.Question && qve.DataWidth > 0) return qve.DataWidth;
                if (qve.HasResponseFromList) return General.DigitsNeeded(qve.ResponseList.HighestResponseNumber);
            }
            return -1;
        }

        // Show entries to export in list view.
        private void ShowEntriesToExport()
        {
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            // Items are cleared before BeginUpdate. Any selection events this raises are ignored
            // by the handlers, because showInProgress is set.
            listViewExportEntries.Items.Clear();
            listViewExportEntries.BeginUpdate();
            try
            {
                // First make items with current sort order.
                foreach (EntryListExport eleThis in ded.elec)
                {
                    // Rows with includeEntry false stay in ded.elec but are not listed.
                    if (eleThis.includeEntry)
                    {
                        Entry etThis = eleThis.GetEntry;
                        ListViewItem lviTemp = new ListViewItem(etThis.Name, 0);
                        lviTemp.Tag = eleThis;
                        if (eleThis.dc == DataConstants.Serial)
                        {
                            // The serial row uses a fixed image. Other rows use the numeric value
                            // of their entry type as the index into the main image list.
                            lviTemp.ImageIndex = 26;
                        }
                        else
                        {
                            lviTemp.ImageIndex = (int)etThis.EntryType;
                        }
                        // Seq shows the entry's current 1-based position in the project, found by
                        // name.
                        lviTemp.SubItems.Add(pdMain.Pdp.EntryFindEntryBase1(etThis.Name).ToString());
                        lviTemp.SubItems.Add(CompanionTools.TextToDisplay(etThis.Text));
                        // The Type column shows Text or Value only for entries with a response
                        // list.
                        if (etThis.HasResponseFromList)
                        {
                            if (eleThis.ethi.csResponseAsText == CheckState.Checked)
                            {
                                lviTemp.SubItems.Add(AllTexts.INF_Export_Text);
                            }
                            else
                            {
                                lviTemp.SubItems.Add(AllTexts.INF_Export_Value);
                            }
                        }
                        else
                        {
                            lviTemp.SubItems.Add("");
                        }
                        // Selection for already selected items.
                        if (elecSelected != null)
                        {
                            // Rows that were selected before the redraw are selected again,
                            // matched by object identity, so moved rows stay highlighted.
                            foreach (EntryListExport eleC in elecSelected)
                            {
                                if (eleC == eleThis) lviTemp.Selected = true;
                            }
                        }
                        listViewExportEntries.Items.Add(lviTemp);
                    }
                }
                // Keeping wanted entries visible.
                if (keepEntryVisible >= listViewExportEntries.Items.Count)
                {
                    // Clamped to the last row; for example, a target of 12 in a 10-row list
                    // becomes 9.
                    keepEntryVisible = listViewExportEntries.Items.Count - 1;
                }
                // Only indices above 0 are scrolled to; row 0 is already at the top after a
                // redraw.
                if (keepEntryVisible > 0)
                {
                    listViewExportEntries.Items[keepEntryVisible].EnsureVisible();
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            listViewExportEntries.EndUpdate();
            // The selection is read back from the view after the redraw. ShowEntrySettings then
            // returns at once because showInProgress is still set, so the move buttons and the
            // AsText box are refreshed by the selection-change handler instead.
            GetSelectedEntries();
            ShowEntrySettings();
            Cursor = c;
            showInProgress = blShow;
        }

        // Change AsText for all selected entries.
        private void ChangeAsText()
        {
            // Indeterminate is the mixed state shown by ShowEntrySettings. Clicking through to it
            // changes no row.
            if (elecSelected == null) return;
            if (checkBoxAsText.CheckState == System.Windows.Forms.CheckState.Indeterminate) return;
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (EntryListExport eleC in elecSelected)
                {
                    Entry entryThis = eleC.GetEntry;
                    // Only rows with a response list take the new setting; other rows keep theirs.
                    if (entryThis != null && entryThis.HasResponseFromList)
                    {
                        eleC.ethi.csResponseAsText = checkBoxAsText.CheckState;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Redrawn so that the Type column shows Text or Value for the changed rows.
            keepEntryVisible = -1;
            ShowEntriesToExport();
            Cursor = c;
            showInProgress = blShow;
        }

        // Move up or down in export list - actually bubbling.
        private void MoveUpOrDown(bool ifDown)
        {
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                keepEntryVisible = -1;
                if (elecSelected != null)
                {
                    if (ifDown)
                    {
                        // Moving down walks the selection bottom-first: it is reversed, and it
                        // arrives in list order from SelectedItems. intLimit is the first index a
                        // row may not move into, either the list end or the slot of the row
                        // handled just before. Example: [A,B,C,D] with B and D selected. D at
                        // index 3 cannot move and sets the limit to 3; B at index 1 swaps with C,
                        // giving [A,C,B,D].
                        elecSelected.Reverse();
                        int intLimit = ded.elec.Count;
                        foreach (EntryListExport eleM in elecSelected)
                        {
                            int indexM = ded.elec.IndexOf(eleM);
                            // The scroll target ends up two rows below the old index of the
                            // topmost selected row; it is clamped when the list is drawn.
                            keepEntryVisible = indexM + 2;
                            if (indexM < intLimit - 1)
                            {
                                EntryListExport eleI = ded.elec[indexM];
                                ded.elec[indexM] = ded.elec[indexM + 1];
                                ded.elec[indexM + 1] = eleI;
                                intLimit = indexM + 1;  // Ok since sorted in reverse order.
                            }
                            else
                            {
                                intLimit = indexM;
                            }
                        }
                    }
                    else
                    {
                        // Moving up walks the selection top-first, with intLimit as the last
                        // blocked index. Example: [A,B,C,D] with A and C selected. A at index 0
                        // cannot move, so the limit becomes 0; C at index 2 swaps with B, giving
                        // [A,C,B,D]. Selected rows already stacked at the top stay together.
                        int intLimit = -1;
                        foreach (EntryListExport eleM in elecSelected)
                        {
                            int indexM = ded.elec.IndexOf(eleM);
                            // The scroll target is the old index of the first selected row.
                            if (keepEntryVisible < 0) keepEntryVisible = indexM;
                            if (indexM > intLimit + 1)
                            {
                                EntryListExport eleI = ded.elec[indexM];
                                ded.elec[indexM] = ded.elec[indexM - 1];
                                ded.elec[indexM - 1] = eleI;
                                intLimit = indexM - 1;  // Due for next in list, because we moved.
                            }
                            else
                            {
                                intLimit = indexM;      // No move, so next must not move.
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            // The redraw selects the moved rows again, because elecSelected still holds them.
            ShowEntriesToExport();
            Cursor = c;
            showInProgress = blShow;
        }

        // Remove entries from export list.
        private void RemoveEntriesFromList()
        {
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                keepEntryVisible = -1;
                if (elecSelected != null)
                {
                    foreach (EntryListExport eleM in elecSelected)
                    {
                        // Rows no longer in the list are skipped. The scroll target ends up two
                        // past the old index of the last removed row.
                        if (ded.elec.Contains(eleM))
                        {
                            keepEntryVisible = ded.elec.IndexOf(eleM) + 2;
                            ded.elec.Remove(eleM);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            ShowEntriesToExport();
            Cursor = c;
            showInProgress = blShow;
        }

        // Get selected entries from list and show in label.
        private void GetSelectedEntries()
        {
            // Replaces elecSelected with the rows highlighted now, leaving out rows without a Tag.
            // The label then shows, for example, "3 selected:" from the "? selected:" template,
            // and it is hidden when the list is empty.
            elecSelected = new EntryListExportCollection();
            foreach (ListViewItem lvi in listViewExportEntries.SelectedItems)
            {
                if (lvi.Tag != null) elecSelected.Add((EntryListExport)(lvi.Tag));
            }
            labelSelectedEntries.Visible = listViewExportEntries.Items.Count > 0;
            labelSelectedEntries.Text = elecSelected.Count.ToString() + strEntriesSelected.Substring(1);
        }

        // If any entries are selected then show the first entry's settings.
        private void ShowEntrySettings()
        {
            // Returns at once when called inside another update, so it acts only on direct
            // selection changes by the user.
            if (showInProgress) return;
            bool blShow = showInProgress;
            showInProgress = true;
            //
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                bool blItem = false;
                bool blFirst = false;
                // The checkbox shows the common AsText value of the selected rows that have
                // response lists. Example: rows holding Checked and Unchecked give Indeterminate.
                // Rows without lists are ignored; if no selected row has a list, the box is
                // disabled and shows Indeterminate.
                CheckState csAll = System.Windows.Forms.CheckState.Indeterminate;
                if (elecSelected != null)
                {
                    foreach (EntryListExport eleC in elecSelected)
                    {
                        blItem = true;
                        Entry entryThis = eleC.GetEntry;
                        if (entryThis != null && entryThis.HasResponseFromList)
                        {
                            if (blFirst)
                            {
                                if (eleC.ethi.csResponseAsText != csAll)
                                {
                                    csAll = System.Windows.Forms.CheckState.Indeterminate;
                                }
                            }
                            else
                            {
                                csAll = eleC.ethi.csResponseAsText;
                                blFirst = true;
                            }
                        }
                    }
                }
                //
                buttonRemove.Enabled = blItem;
                // Moving and removing need at least one selected row.
                buttonMoveUp.Enabled = blItem;
                buttonMoveDown.Enabled = blItem;
                labelMove.Enabled = blItem;
                //
                checkBoxAsText.Enabled = blFirst;
                checkBoxAsText.CheckState = csAll;
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = c;
            showInProgress = blShow;
        }

        // Records to output.
        private void ShowRecordsToUse()
        {
            // The label keeps its "?" template whenever counting is skipped, either because there
            // is no data yet or because the filter is not accepted.
            labelRecordsUse.Text = strRecordsUse;
            if (dfdAtStart == null)
            {
                if (!userControlDataReadExport.IsDataAvailable()) return;
            }
            if (!IsFilterOK()) return;
            //
            int intUsed = 0;
            if (dfd != null && dfd.drb != null && dfd.drb.DataTable != null)
            {
                Cursor c = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    DataRecordBlock drbTemp = dfd.drb;
                    DataTable dtTemp = drbTemp.DataTable;
                    // For selected records, every row is tested against the filter definition; for
                    // all records, the row count is used directly.
                    if (radioButtonFilter.Checked)
                    {
                        // Use the standard IsDefinitionTrue routine.
                        DataLog dlOut = new DataLog("", "", 100);
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            // Columns 1 and 2 of each row are unboxed as long and int, so the
                            // table must hold exactly those types there. Any other type throws;
                            // the error is shown, and the label then reports the rows counted
                            // before the failure.
                            RawSerialDetail rsd = new RawSerialDetail((long)(dr[1]), (int)(dr[2]));
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec,
                                null, rsd, dr, dlOut);
                            DataLogItemTypes dlt = DataLogItemTypes.NoProblem;
                            bool blComment = false;
                            if (drbTemp.IsDefinitionTrue(drqc, "", eui.euib.Dtc, ref blComment, ref dlt)) intUsed++;
                        }
                    }
                    else
                    {
                        intUsed = dtTemp.Rows.Count;
                    }
                }
                catch (Exception ex)
                {
                    DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Cursor = c;
            }
            //
            labelRecordsUse.Text = intUsed.ToString() + strRecordsUse.Substring(1);
        }

        // Create data.
        private void CreateDataNow()
        {
            // If CreateExportedData throws, intNow stays 0 and dlErrors stays the log created
            // here. The user then sees the error followed by the INF_Log_Nothing message.
            int intNow = 0;
            DataLog dlErrors = new DataLog("", "", 100);
            SpreadFileDetails sfd = new SpreadFileDetails(true);
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                intNow = CodeRunDataExport.CreateExportedData(ded, dfd, eui.euib.Dtc, out dlErrors, out sfd);
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = c;
            // Problems logged during the export open in a modeless log window owned by this form.
            if (dlErrors.HasContents)
            {
                FormDataLog fdlNow = new FormDataLog(mainClass, dlErrors);
                AddOwnedForm(fdlNow);
                fdlNow.Show();
            }
            // A result of 0 or less from CreateExportedData ends here with an information message,
            // and no file is written.
            if (intNow <= 0)
            {
                DialogResult drOver = MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Create export by Excel type XLSX output.
            if (eoNow == ExportOverall.PortableOpenXML || eoNow == ExportOverall.ReadableOpenXML)
            {
                string strOpenXML = null;
                try
                {
                    // The save dialog starts in the data file's folder, falling back to the
                    // project folder when the path has no directory part.
                    if (Path.GetDirectoryName(dfd.strFullName) != null)
                    {
                        saveFileDialogOpenXML.InitialDirectory = Path.GetDirectoryName(dfd.strFullName);
                    }
                    else
                    {
                        saveFileDialogOpenXML.InitialDirectory = mainClass.GetProjectDirectory();
                    }
                    // The default name comes from the passed-in file's own base name, or otherwise
                    // from the exported table's name. Either is followed by the INF_Data_Exported
                    // text and ".xlsx".
                    if (dfdAtStart != null)
                    {
                        string strName = Path.GetFileNameWithoutExtension(dfd.strFullName);
                        saveFileDialogOpenXML.FileName = strName + " " + AllTexts.INF_Data_Exported + ".xlsx";
                    }
                    else
                    {
                        saveFileDialogOpenXML.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".xlsx";
                    }
                    // Cancelling the dialog ends the export without writing a file.
                    if (saveFileDialogOpenXML.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    //==>
                    strOpenXML = saveFileDialogOpenXML.FileName;
                }
                catch (Exception ex)
                {
                    DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;  //==>
                }
                if (String.IsNullOrWhiteSpace(strOpenXML)) return;  //==>
                //
                c = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Extract and organise columns to export.
                    DataTableOptions dto = new DataTableOptions();
                    // Every column of the exported table is written in table order (indices 0 to
                    // Count-1), with StringsToNumbers set.
                    dto.Dtos = DataTableOutputScope.All;
                    dto.ColumnsOut = new List<int>();
                    dto.StringsToNumbers = true;
                    for (int inObj = 0; inObj < sfd.DtInUse.Columns.Count; inObj++) dto.ColumnsOut.Add(inObj);
                    OpenXMLHandling.CreateExcelDocument(dto, sfd.DsSpread, strOpenXML);
                    OpenXMLHandling.ViewFileInExcel(mainClass.psMain, strOpenXML);
            }
            catch(Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = c;
            }
            else
            {
                // The CSV types and the other non-xlsx types are shown in a modeless FormRawCSV
                // owned by this form, built from the spreadsheet details.
                FormRawCSV frcsvNow = new FormRawCSV(mainClass, pdMain, sfd);
                AddOwnedForm(frcsvNow);
                frcsvNow.Show();
            }
        }
        //
        // Save export definition.
        private void SaveDataExportDetails()
        {
            // The dialog opens in the project folder and offers the file name of the last saved or
            // loaded details file.
            saveFileDialogList.InitialDirectory = mainClass.GetProjectDirectory();
            // Only save name, not full name.
            saveFileDialogList.FileName = Path.GetFileName(strDetailsFull);
            if (saveFileDialogList.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Cursor c = Cursor;
                Cursor = Cursors.WaitCursor;
                // The labels are blanked first and refilled only after a successful write, so a
                // failed save leaves them empty.
                labelDetailsFolder.Text = "";
                labelDetailsFile.Text = "";
                // ded is brought up to date with the current filter and format settings before it
                // is serialised.
                CreateExportDetails();
                XmlTextWriter xtr = null;
                try
                {
                    // When the data file was passed in, its path is left out of the saved XML and
                    // put back afterwards, so a details file saved in this mode carries no data
                    // file name.
                    string strFullData = ded.StrDataFile;   // Because if linked to data file, do not save main data name.
                    if (dfdAtStart != null) ded.StrDataFile = null;
                    //
                    xtr = new XmlTextWriter(saveFileDialogList.FileName, Encoding.UTF8);
                    xtr.Formatting = System.Xml.Formatting.Indented;
                    XmlSerializer x = new XmlSerializer(typeof(DataExportDetails));
                    x.Serialize(xtr, ded);
                    // Put things back as they were.
                    if (dfdAtStart != null) ded.StrDataFile = strFullData;
                    //
                    strDetailsFull = saveFileDialogList.FileName;
                    labelDetailsFolder.Text = strDetailsFolder + Path.GetDirectoryName(strDetailsFull);
                    labelDetailsFile.Text = strDetailsFile + Path.GetFileName(strDetailsFull);
                }
                catch (Exception ex)
                { 
                    DialogResult dr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Cursor = c;
                if (xtr != null) xtr.Close();
            }
        }
        // Creates content - used in save and export.
        private void CreateExportDetails()
        {
            // Copies the current wizard state into ded: filter on or off, the tests in their
            // ToStringQDF form and as text, the overall type and the question-text option. The
            // data file path is stored relative to the project, or as null when there is no file.
            ded.useFilter = radioButtonFilter.Checked;
            ded.strFilterSyntax = eui.euib.Dtc.ToStringQDF();
            ded.strFilterText = eui.euib.DefinitionText;
            ded.eo = eoNow;
            ded.AddQuestionText = checkBoxIncludeQuestions.Checked;
            if (dfd == null || String.IsNullOrWhiteSpace(dfd.strFullName))
            {
                ded.StrDataFile = null;
            }
            else
            {
                ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
            }
            // Cloned, so later edits in the type control do not alter the copy held in ded.
            ded.etei = eti.etei.Clone();
            ded.ethi = eti.ethi.Clone();
        }
        // Load export definition.
        private void LoadDataExportDetails()
        {
            try
            {
                // Filled by ReadExportFile; it stays empty if the user cancels the dialog.
                DefTestCollection dtc = new DefTestCollection();
                //
                openFileDialogList.InitialDirectory = mainClass.GetProjectDirectory();
                if (openFileDialogList.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    labelDetailsFolder.Text = "";
                    labelDetailsFile.Text = "";
                    //
                    string strLoadFile = openFileDialogList.FileName;
                    EntryLog elog;
                    // ReadExportFile replaces ded, including its entry list, and returns the
                    // filter tests. eti then takes clones of the file's settings.
                    CodeRunDataExport.ReadExportFile(true, pdMain, strLoadFile, out ded, out dtc, out elog);
                    eti.etei = ded.etei.Clone();
                    eti.ethi = ded.ethi.Clone();
                }
                else
                {
                    return;
                }
                //
                if (ded.useFilter) radioButtonFilter.Checked = true; else radioButtonAll.Checked = true;
                // The filter radio buttons are not guarded by loadDetailsInProgress, so setting
                // them above toggles the filter editor and schedules a recount. The loaded tests
                // and text then replace the filter container's contents before that count runs.
                eui.euib.Dtc = dtc;
                eui.euib.DefinitionText = ded.strFilterText;
                // Redraws the filter control from the loaded definition.
                userControlFilterExport.EntryUpdateShowFilter(EntryParts.WholeText, true, true);
                StartTimerFilter();
                //
                if (ded.eo == ExportOverall.ReadableOpenXML)
                {
                    // The output-type handlers return at once during a load, so eoNow is set here
                    // directly, next to its radio button.
                    eoNow = ExportOverall.ReadableOpenXML;
                    radioButtonReadableOpenXML.Checked = true;
                }
                else if (ded.eo == ExportOverall.PortableOpenXML)
                {
                    eoNow = ExportOverall.PortableOpenXML;
                    radioButtonPortableOpenXML.Checked = true;
                }
                else if (ded.eo == ExportOverall.ReadableCSV || ded.eo == ExportOverall.Spreadsheet)
                {
                    // The older Spreadsheet type maps onto ReadableCSV here, and Classic maps onto
                    // PortableCSV below.
                    eoNow = ExportOverall.ReadableCSV;
                    radioButtonReadableCSV.Checked = true;
                }
                else if (ded.eo == ExportOverall.PortableCSV || ded.eo == ExportOverall.Classic)
                {
                    eoNow = ExportOverall.PortableCSV;
                    radioButtonPortableCSV.Checked = true;
                }
                else if (ded.eo == ExportOverall.DataListing)
                {
                    eoNow = ExportOverall.DataListing;
                    radioButtonDataListingCSV.Checked = true;
                }
                //
                checkBoxIncludeQuestions.Checked = ded.AddQuestionText;
                //
                strDetailsFull = openFileDialogList.FileName;
                // Shows where the details came from; the same path is offered again on the next
                // save.
                labelDetailsFolder.Text = strDetailsFolder + Path.GetDirectoryName(strDetailsFull);
                labelDetailsFile.Text = strDetailsFile + Path.GetFileName(strDetailsFull);
                //
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                ShowHowManyEntries();
                keepEntryVisible = -1;
                ShowEntriesToExport();
                //
                SetButtons();
            }
            catch (Exception ex)
            {
                DialogResult drErr = MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
