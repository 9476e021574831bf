/*
 * Menu actions of the Companion form for data files and for telephone interviewing files such as
 * samples, quotas, sample indexes and QIF files. Most actions first check the project's state,
 * then open a file, and then write, show or turn into project entries what they read. Data is
 * reached in two ways. With OpenDataFileGeneral and a WhyOpeningDataFile reason, a method ending
 * in Continue later sets wodfInProgress back to None and works on the block in dfdGeneral. With
 * DataOpenThen, the data window passes the block it read to a callback and the file is released
 * afterwards. Results go to message boxes, owned log forms, modal WPF windows owned through
 * WindowInteropHelper, or to workbooks and CSV files, and most actions show a caught exception as
 * a message instead of passing it on.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Windows.Interop;

    public partial class Companion : Form
    {
        /// <summary>
        /// Turns the text answers in the open data into variables. Each character question with
        /// valid text answers gets a variable named "V" plus the question's name, with one response
        /// per distinct text, each tested by a character test on the question. A missing variable
        /// is made and inserted right after its question. An existing one only gains responses for
        /// texts that none of its responses already tests. At the end the selection holds the
        /// variables added, and those updated that were found in the list.
        /// </summary>
        private void DataTextToVariablesContinue()
        {
            QueVarEntry question;
            // Reset first, so the open-for-reason state ends even when the method shows an error
            // and returns early.
            this.wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock drbFile = this.dfdGeneral.drb;
            int characterCount = 0;
            // The selection only gates the action, since at least one selected character question
            // is needed. The loop below goes over every entry of the data, selected or not.
            foreach (EntryListInfo info in (List<EntryListInfo>)this.pdMain.Pdp.EntryListInfoSelected)
            {
                QuestionEntry selectedQuestion = info.EntryGet as QuestionEntry;
                if ((selectedQuestion != null) && (selectedQuestion.AnswerType == AnswerType.Character))
                {
                    characterCount++;
                }
            }
            if (characterCount == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                try
                {
                    // Selection is cleared in both the list view and the project so that, at the
                    // end, only the variables this run adds or updates are selected and
                    // highlighted.
                    this.listViewEntries.SelectedItems.Clear();
                    ((List<EntryListInfo>)this.pdMain.Pdp.EntryListInfoSelected).Clear();
                    // The loop below reads its answers from dracArray, so the responses are
                    // counted before it starts.
                    drbFile.CountDataResponses(DataCountType.OnlyHighestValidValue);
                    int added = 0;
                    int updated = 0;
                    // CheckBuildFilter writes its findings for each new response's test into this
                    // log.
                    EntryLog log = new EntryLog(AllTexts.INF_Log_Update, this.pdMain.Pdp.FullPath);
                    // The data's entries are indexed from a copy of their list, since it is
                    // pdMain's list that the new variables are inserted into.
                    List<Entry> dataEntries = new List<Entry>(drbFile.PdpForData.Entries);
                    for (int i = 0; i < dataEntries.Count; i++)
                    {
                        // ColumnsInData, dracArray and dataEntries share the index i. An entry
                        // with no positive column in the data is skipped.
                        if (drbFile.ColumnsInData[i] > 0)
                        {
                            Entry dataEntry = dataEntries[i];
                            question = dataEntry as QuestionEntry;
                            // Only character questions with some valid answer are used, and a null
                            // dracArray slot also skips the entry.
                            if (((question != null) && (question.AnswerType == AnswerType.Character)) && ((drbFile.dracArray[i] != null) && (drbFile.dracArray[i].AnyValidValue > 0L)))
                            {
                                List<DataRecordAnswerText> answerTexts = null;
                                // An entry with no text values gets no variable at all, neither
                                // made nor updated.
                                if (drbFile.dracArray[i].TextValues != null)
                                {
                                    answerTexts = new List<DataRecordAnswerText>(drbFile.dracArray[i].TextValues.Values);
                                    // Sorting here means new responses are appended in the order
                                    // that DataRecordAnswerText sorts.
                                    answerTexts.Sort();
                                    string key = "V" + question.Name;
                                    // The name decides reuse, so a "V" name already in the project
                                    // is updated and not made again.
                                    Entry existing = this.pdMain.Pdp.FindEntry(key);
                                    VariableEntry variable;
                                    if (existing == null)
                                    {
                                        variable = new VariableEntry();
                                        variable.Name = key;
                                        variable.Text = ((Entry)question).Text;
                                        variable.AnswerType = AnswerType.NumberOrText;
                                        // For a new variable no texts are removed by the matching
                                        // below, so every text found becomes a response.
                                        variable.ResponseListMake();
                                        variable.IgnoreCase = true;
                                        if (question.FiltersApplied != null)
                                        {
                                            variable.FiltersApplied = question.FiltersApplied.Clone();
                                        }
                                        // EntryFindEntryBase1 gives the question's 1-based
                                        // position, which as a 0-based index is the slot just
                                        // after it. For example, a question at 1-based 5 sits at
                                        // index 4, so the variable is inserted at index 5. The
                                        // variable then lives at 1-based 6, which is the position
                                        // + 1 used for selection and highlight.
                                        int position = this.pdMain.Pdp.EntryFindEntryBase1(question.Name);
                                        ((List<Entry>)this.pdMain.Pdp.Entries).Insert(position, variable);
                                        this.pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(position + 1, variable);
                                        this.SetHighlightedInEntryList(position + 1, true, true);
                                        added++;
                                    }
                                    else
                                    {
                                        // The found entry is cast to VariableEntry. A different
                                        // kind of entry under this name throws here, and the catch
                                        // below shows the message.
                                        variable = (VariableEntry)existing;
                                        foreach (VariableResponse response in (List<Response>)variable.ResponseList)
                                        {
                                            // Only responses with exactly one test, a character
                                            // test that is not negative, can match a text. Texts
                                            // that other responses might cover stay in the list
                                            // and are added below.
                                            if (((List<DefTest>)response.dtc).Count == 1)
                                            {
                                                DefTestCharacter character = ((List<DefTest>)response.dtc)[0] as DefTestCharacter;
                                                if (character != null)
                                                {
                                                    DataRecordAnswerText matched = null;
                                                    foreach (DataRecordAnswerText candidate in answerTexts)
                                                    {
                                                        // The compare ignores case, so a test for "Red"
                                                        // takes away a data text "red". Each response
                                                        // removes at most its first match.
                                                        if ((String.Compare(candidate.StrFirst, character.TestString, true) == 0) && !character.TestIsNegative)
                                                        {
                                                            matched = candidate;
                                                            break;
                                                        }
                                                    }
                                                    if (matched != null)
                                                    {
                                                        answerTexts.Remove(matched);
                                                    }
                                                }
                                            }
                                        }
                                        // For example, take responses that test "Red" and "Blue"
                                        // against data holding "red", "Blue" and "Green". The
                                        // first two are removed and "Green" stays, so one response
                                        // is added below and the variable counts as updated. With
                                        // nothing left, the variable is neither counted nor
                                        // selected.
                                        if (answerTexts.Count > 0)
                                        {
                                            int existingPosition = this.pdMain.Pdp.EntryFindEntryBase1(variable);
                                            // The variable is selected and highlighted only when
                                            // the search gives a positive position, but it counts
                                            // as updated either way.
                                            if (existingPosition > 0)
                                            {
                                                this.pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(existingPosition, variable);
                                                this.SetHighlightedInEntryList(existingPosition, true, true);
                                            }
                                            updated++;
                                        }
                                    }
                                    foreach (DataRecordAnswerText answerText in answerTexts)
                                    {
                                        VariableResponse newResponse = new VariableResponse();
                                        newResponse.Text = answerText.StrFirst;
                                        newResponse.dtc = new DefTestCollection();
                                        // The test is on the data entry's name, is not negative
                                        // and holds the text itself, which is the shape the
                                        // matching loop above looks for. A second run therefore
                                        // finds these texts already covered.
                                        DefTestCharacter test = new DefTestCharacter(dataEntry.Name, false, answerText.StrFirst);
                                        newResponse.dtc.Add(test);
                                        newResponse.dtc.ReplaceSyntax();
                                        CheckFilterClass.CheckBuildFilter(log, this.pdMain.Pdp, newResponse.dtc);
                                        variable.ResponseList.Add(newResponse);
                                    }
                                    // Response numbers are given once all new responses are in,
                                    // for new and existing variables alike.
                                    variable.AllocateResponseNumbers();
                                }
                            }
                        }
                    }
                    // When nothing was added or updated, the project is not marked changed.
                    if ((added == 0) && (updated == 0))
                    {
                        MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        this.SelectedHasChanged(false);
                        CompanionTools.ProjectHasBeenChanged(this.pdMain, this);
                        // Added and updated counts are reported in two separate messages.
                        if (added > 0)
                        {
                            MessageBox.Show(AllTexts.INF_Variables_Added + " = " + added.ToString(), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        if (updated > 0)
                        {
                            MessageBox.Show(AllTexts.INF_Variables_Updated + " = " + updated.ToString(), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception ends the loop, and variables inserted or updated before it stay
                    // in the project.
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Opens a data file with the combinations-report reason. The work on the data follows once
        /// the file is open.
        /// </summary>
        private void MultiCombinations()
        {
            if (!this.HasNoEntries() && !this.NotFitForData())
            {
                try
                {
                    this.OpenDataFileGeneral(WhyOpeningDataFile.ReportTableCombinations);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Shows the combinations window on the data block in dfdGeneral.
        /// </summary>
        private void MultiCombinationsContinue()
        {
            this.wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock drbFile = this.dfdGeneral.drb;
            this.listViewEntries.SelectedItems.Clear();
            // Selection is cleared in both the list view and the project before the window opens.
            if (this.pdMain.Pdp.EntryListInfoSelected != null)
            {
                ((List<EntryListInfo>)this.pdMain.Pdp.EntryListInfoSelected).Clear();
            }
            WpfCombinations combinations = new WpfCombinations(this, this.psMain, this.pdMain, drbFile);
            // WindowInteropHelper makes this form the owner of the WPF window, which ShowDialog
            // then shows modally.
            WindowInteropHelper helper = new WindowInteropHelper(combinations);
            helper.Owner = this.Handle;
            combinations.ShowDialog();
        }

        /// <summary>
        /// Refreshes data through DataRefresh. This is the same call CATICreateSample makes, but
        /// with both flags false, and it is blocked while the project needs saving.
        /// </summary>
        private void DataRefreshData()
        {
            if (!this.HasNoEntries() && (!this.NeedsSaving() && !this.NotFitForData()))
            {
                try
                {
                    DataRefresh refresh = new DataRefresh();
                    refresh.RefreshOpen(this, this.pdMain, false, false);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Reads a data file, scans all its records with the project's normal edit checks, and
        /// shows what the scan logged.
        /// </summary>
        private void DataCheckData()
        {
            if (!(this.HasNoEntries() || (this.NeedsSaving() || this.NotFitForData())))
            {
                try
                {
                    // The file is read without checks; the full check follows once it is open, so a
                    // file read earlier is checked again too.
                    this.DataOpenThen(new DataFileOptions(DataEditChecks.None, false, true), this.DataCheckDataContinue);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void DataCheckDataContinue(DataRecordBlock drb)
        {
            // A fresh log for each scan, so only this run's findings are shown.
            drb.dlLog = new DataLog(AllTexts.INF_Log_Scan, drb.DataName, 10000L);
            // The checks come from the project's RejectUnallocated setting, and preparation is
            // done before the scan.
            drb.CheckDataPrepare(false, false, DataGeneral.DataEditChecksNormal(this.pdMain.Pdp.RejectUnallocated), null);
            drb.CheckDataBackground();
            // The log form is not modal and is owned by this form, so it stays open beside it.
            if (drb.dlLog.HasContents)
            {
                FormDataLog logForm = new FormDataLog(this, drb.dlLog);
                base.AddOwnedForm(logForm);
                logForm.Show();
            }
            else
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Opens a data file and shows its records. With updateAllowed the file is opened for
        /// update and must not already be prepared, and the edits made in the window are written
        /// back.
        /// </summary>
        private void DataViewData(bool updateAllowed, bool selectedOnly)
        {
            // Viewing the selected entries needs a selection; SetSelectedList(true) gives 0 for none.
            if (!(this.HasNoEntries() || (this.NeedsSaving() || (this.NotFitForData() || (selectedOnly && (this.SetSelectedList(true) == 0))))))
            {
                try
                {
                    // The lambda captures both flags and passes them to DataViewDataContinue once
                    // the file is open.
                    this.DataOpenThen(new DataFileOptions(DataEditChecks.None, updateAllowed, true) { MustNotBePrepared = updateAllowed }, drb => this.DataViewDataContinue(drb, updateAllowed, selectedOnly));
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Shows the records in the data window, for the selected entries only when asked, and with
        /// update allowed writes them back to the data file once the window is closed.
        /// </summary>
        private void DataViewDataContinue(DataRecordBlock drb, bool updateAllowed, bool selectedOnly)
        {
            // drbShow is drb itself unless only the selected entries are shown.
            DataRecordBlock drbShow = drb;
            if (selectedOnly)
            {
                // The same records with the columns of the other entries left out, so an edit in
                // the window reaches the data read.
                drbShow = drb.CloneLayoutOnly();
                // The table is shared while the column map is cloned, so hiding columns below
                // leaves drb's own map as it was.
                drbShow.DataTable = drb.DataTable;
                drbShow.ColumnsInData = (int[])drb.ColumnsInData.Clone();
                // A data entry is hidden with column -1 when no selected EntryListInfo refers to
                // that same entry object.
                for (int i = 0; i < drb.PdpForData.Entries.Count; i++)
                {
                    Entry entry = drb.PdpForData.Entries[i];
                    if (!this.pdMain.Pdp.EntryListInfoSelected.Exists(info => info.EntryGet == entry))
                    {
                        drbShow.ColumnsInData[i] = -1;
                    }
                }
            }
            WpfDataDisplay display = new WpfDataDisplay(this.psMain, drbShow);
            WindowInteropHelper helper = new WindowInteropHelper(display);
            helper.Owner = this.Handle;
            display.ShowDialog();
            // For viewing only, the method ends here and nothing is written.
            if (!updateAllowed)
            {
                return;
            }
            long recordsWritten = 0L;
            DataLog log = new DataLog(AllTexts.INF_Log_Save, drb.DataName, 10000L);
            // Each kind of data file is written back over itself as Data > Refresh writes it.
            DataFileType kind = DataGeneral.GetFileTypeFromName(drb.DataName, out _);
            // The history line is added before any writing starts.
            new HistoryFileLine(drb.DataName, AllTexts.CON_Data_Save).HistoryFileAdd();
            // A workbook is rewritten whole from drb.DataSet, including the location columns, and
            // needs no lock.
            if (kind == DataFileType.OpenXMLType)
            {
                recordsWritten = OpenXMLHandling.CreateExcelDocument(new DataTableOptions { Dtos = DataTableOutputScope.WithLocationsAndTotals, ColumnsOut = drb.ColumnsWithLocations() }, drb.DataSet, drb.DataName);
            }
            else if (RawDataTools.LockRawFile(drb, kind, out _, out _))
            {
                // Other types are written only after LockRawFile succeeds; if it fails, nothing is
                // written and the message below reports 0 records. Unicode data is rebuilt into
                // drb.sfd as CSV and saved raw. Any other type first writes the preamble to its
                // first raw file, then outputs all records.
                if (kind == DataFileType.UnicodeType)
                {
                    drb.OutputCSVData(DataSelected.None, false, drb.sfd);
                    recordsWritten = HandleSpread.SaveDataToCSV(drb.sfd, CSVSaveType.RawData);
                }
                else
                {
                    RawDataDetails details = (RawDataDetails)drb.RawDataDetails;
                    details.RawDataWritePreamble(details.FirstRawFile(), log);
                    recordsWritten = RawDataTools.OutputRawDataPlus(this.psMain, drb, DataSelected.All, null, details, log);
                }
            }
            // Save problems are shown in a log form, and the record count is still reported after
            // it.
            if (log.HasContents)
            {
                FormDataLog logForm = new FormDataLog(this, log);
                base.AddOwnedForm(logForm);
                logForm.Show();
            }
            MessageBox.Show(recordsWritten.ToString() + AllTexts.INF_File_RecordsWritten + drb.DataName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Opens FormDataOpen for the user to choose and read a data file with the options in dfo,
        /// and hands the records read to next once the file is open.
        /// </summary>
        private void DataOpenThen(DataFileOptions dfo, Action<DataRecordBlock> next)
        {
            // The data window fills dfdl, and its first item is the key in dfdc of the file that
            // was read.
            DataFileDataList dfdl = new DataFileDataList();
            FormDataOpen formDO = new FormDataOpen(this, this.pdMain, dfdl, DataReadRequest.normal, dfo);
            base.AddOwnedForm(formDO);
            // Subscribed before Show, so the handler is in place whenever FormDataOpen raises
            // DataOpenFinished.
            formDO.DataOpenFinished += (sender, cea) =>
            {
                // A cancelled open, or one that read no block, returns at once. In that case next
                // is not called and the file is not released here.
                if (cea.Cancel || this.dfdc[dfdl[0]].drb == null)
                {
                    return;
                }
                try
                {
                    // An exception from next is shown here, so the release below still runs.
                    next(this.dfdc[dfdl[0]].drb);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // The file is released after next, and WillUpdate tells StopUsingFile whether it
                // was open for update.
                CompanionTools.StopUsingFile(this.dfdc[dfdl[0]], dfo.WillUpdate);
                // A file written back is dead, so it is read from scratch when next opened and left out
                // of the Ready list, since the records held no longer date from its last read; as after
                // Refresh, ClearDead frees them only once no other window (a Data summary) holds them.
                if (dfo.WillUpdate)
                    this.dfdc[dfdl[0]].drs = DataReadStatus.Dead;
                this.dfdc.ClearDead();
            };
            formDO.Show();
        }

        /// <summary>
        /// Opens the merge window, not modal, after the license check and the usual project checks.
        /// </summary>
        private void DataMergeData()
        {
            if (this.LicensedNumber(0xbd0))
            {
                if (!(this.HasNoEntries() || (this.NeedsSaving() || this.NotFitForData())))
                {
                    try
                    {
                        FormDataMerge f = new FormDataMerge(this, this.pdMain);
                        base.AddOwnedForm(f);
                        f.Show();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Weighting also asks RemindSortedOK before its window opens.
        /// </summary>
        private void DataWeight()
        {
            if (this.LicensedNumber(0xbec))
            {
                if (!(this.HasNoEntries() || (this.NeedsSaving() || this.NotFitForData())))
                {
                    if (this.RemindSortedOK(false))
                    {
                        try
                        {
                            FormWeighting f = new FormWeighting(this, this.pdMain);
                            base.AddOwnedForm(f);
                            f.Show();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a data file with the export-to-another-project reason, so the writing waits until
        /// the file is open.
        /// </summary>
        private void DataToAnother()
        {
            if (!(this.HasNoEntries() || (this.NeedsSaving() || this.NotFitForData())))
            {
                this.OpenDataFileGeneral(WhyOpeningDataFile.ExportedData_Data);
            }
        }

        /// <summary>
        /// Writes the open data in the layout of another project. The user picks that project and
        /// an output file, each of its entries takes the column of the same-named entry in this
        /// project, and the records are written as raw data. The other project is loaded into its
        /// own ProjectDistinct, separate from pdMain, and may be opened afterwards.
        /// </summary>
        private void DataToAnotherContinue()
        {
            ProjectDistinct pd;
            this.wodfInProgress = WhyOpeningDataFile.None;
            this.openFileDialogProject.InitialDirectory = this.GetProjectDirectory();
            if (this.openFileDialogProject.ShowDialog() == DialogResult.OK)
            {
                string fileName = this.openFileDialogProject.FileName;
                // The chosen project joins the recent list before it is loaded, even when loading
                // then fails.
                RecentList.AddToRecentList(this.psMain, fileName);
                string userName = Environment.UserName;
                pd = new ProjectDistinct(userName);
                // Loaded into pd rather than pdMain, so the open project stays as it is.
                if (this.LoadQDF(false, fileName, false, pd, false))
                {
                    string dataFile;
                    // The other project's BinaryDataFormat picks the save dialog, and both dialogs
                    // start in its folder.
                    if (pd.Pdp.BinaryDataFormat)
                    {
                        this.saveFileDialogDataBinary.InitialDirectory = pd.Pdp.ProjectDirectory;
                        if (this.saveFileDialogDataBinary.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        dataFile = this.saveFileDialogDataBinary.FileName;
                    }
                    else
                    {
                        this.saveFileDialogData.FilterIndex = 4;
                        this.saveFileDialogData.InitialDirectory = pd.Pdp.ProjectDirectory;
                        if (this.saveFileDialogData.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        dataFile = this.saveFileDialogData.FileName;
                    }
                    if (!String.IsNullOrWhiteSpace(dataFile))
                    {
                        // Writing over the data file being read is refused, and the compare
                        // ignores case.
                        if (String.Compare(dataFile, this.dfdGeneral.drb.DataName, true) == 0)
                        {
                            MessageBox.Show(AllTexts.ERR_File_SaveSame, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            ProjectDetailsPortable pdp = pd.Pdp;
                            DataReadFileSubType subType;
                            DataFileType fileTypeFromName = DataGeneral.GetFileTypeFromName(dataFile, out subType);
                            // Only type Other is written. Table and Compress show a message and
                            // return, and any other type writes nothing and goes on to the
                            // question below.
                            if (fileTypeFromName == DataFileType.Other)
                            {
                                long recordsWritten = 0L;
                                DataLog log = new DataLog(AllTexts.INF_Log_Save, dataFile, 10000L);
                                int[] savedColumns = null;
                                try
                                {
                                    RawDataDetails details = new RawDataDetails(pdp);
                                    // The column map of the open data is saved here and restored
                                    // after writing, because the writer reads the columns from the
                                    // shared block; the restore runs even when an exception occurs.
                                    savedColumns = (int[])this.dfdGeneral.drb.ColumnsInData.Clone();
                                    // A new block for the other project gives the starting column
                                    // map. Entries already at a negative column there are left as
                                    // they are.
                                    DataRecordBlock block = new DataRecordBlock(pdp);
                                    block.MakeDataSet();
                                    for (int i = 0; i < pdp.Entries.Count; i++)
                                    {
                                        if (block.ColumnsInData[i] >= 0)
                                        {
                                            block.ColumnsInData[i] = -1;
                                            string name = pdp.Entries[i].Name;
                                            // Matching is by name. For example, if the other
                                            // project's entry at index 2 has the name of this
                                            // project's entry at 1-based 7, it takes this data's
                                            // column at index 6, the position minus 1. A name not
                                            // found leaves -1, so that entry gets no data.
                                            int position = this.pdMain.Pdp.Entries.EntryFindEntryBase1(name, 0);
                                            if (position > 0)
                                            {
                                                block.ColumnsInData[i] = this.dfdGeneral.drb.ColumnsInData[position - 1];
                                            }
                                        }
                                    }
                                    // The shared block now maps the other project's entries, so
                                    // OutputRawDataPlus writes this data in that layout.
                                    this.dfdGeneral.drb.ColumnsInData = block.ColumnsInData;
                                    RawDataTypes types = new RawDataTypes();
                                    // When the file cannot be opened for writing, nothing is
                                    // written and the count stays 0.
                                    if (details.RawDataOpenWrite(dataFile, log, out types))
                                    {
                                        new HistoryFileLine(dataFile, AllTexts.CON_Data_Save).HistoryFileAdd();
                                        recordsWritten = RawDataTools.OutputRawDataPlus(this.psMain, this.dfdGeneral.drb, DataSelected.All, null, details, log);
                                        // details is disposed after the write that follows a
                                        // successful open.
                                        details.Dispose();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                finally
                                {
                                    if (savedColumns != null)
                                    {
                                        // A clone of the saved map is put back, so the open data
                                        // keeps its own columns after success or failure.
                                        this.dfdGeneral.drb.ColumnsInData = (int[])savedColumns.Clone();
                                    }
                                }
                                if (log.HasContents)
                                {
                                    FormDataLog logForm = new FormDataLog(this, log);
                                    base.AddOwnedForm(logForm);
                                    logForm.Show();
                                }
                                MessageBox.Show(String.Concat(new object[] { recordsWritten.ToString(), AllTexts.INF_File_RecordsWritten, dataFile }), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else if (fileTypeFromName == DataFileType.Table)
                            {
                                MessageBox.Show(AllTexts.ERR_Not_Implemented, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                            else if (fileTypeFromName == DataFileType.Compress)
                            {
                                MessageBox.Show(AllTexts.ERR_Not_Implemented, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                            // The question is asked after the write attempt, whether or not
                            // records were written.
                            if (MessageBox.Show(fileName + " " + AllTexts.QUE_Project_Open, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                this.OpenAnotherProject(fileName);
                            }
                        }
                    }
                }
            }
        }

        private void DataExportOnly()
        {
            if (!(this.HasNoEntries() || (this.NeedsSaving() || this.NotFitForData())))
            {
                try
                {
                    FormDataExport f = new FormDataExport(this, this.pdMain, null);
                    base.AddOwnedForm(f);
                    f.Show();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void DataExportCodeFile()
        {
            // Needs at least one selected entry with text responses before a data file is opened.
            // The same count is made again once the file is open.
            if (!(this.HasNoEntries() || (this.NeedsSaving() || (this.NotFitForData() || (this.SetSelectedList(true) == 0)))))
            {
                try
                {
                    int textCount = 0;
                    foreach (EntryListInfo info in (List<EntryListInfo>)this.pdMain.Pdp.EntryListInfoSelected)
                    {
                        if (info.EntryGet.HasResponseAsText)
                        {
                            textCount++;
                        }
                    }
                    if (textCount == 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        this.OpenDataFileGeneral(WhyOpeningDataFile.ExportedCodingSelected);
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Once the data is open, asks where to save a coding file for the selected text entries.
        /// It then hands their names, in the order of the selected list, to CodeExportCoding
        /// together with the data block.
        /// </summary>
        private void DataExportCodeFileContinue()
        {
            this.wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock drbFile = this.dfdGeneral.drb;
            List<string> lstEntries = new List<string>();
            string path = null;
            int textCount = 0;
            foreach (EntryListInfo info in (List<EntryListInfo>)this.pdMain.Pdp.EntryListInfoSelected)
            {
                if (info.EntryGet.HasResponseAsText)
                {
                    textCount++;
                    // The suggested name carries the first text entry's name, with "_Plus" added
                    // once when there are more.
                    if (textCount == 1)
                    {
                        path = info.EntryGet.Name;
                    }
                    else if (textCount == 2)
                    {
                        path = path + "_Plus";
                    }
                    lstEntries.Add(info.EntryGet.Name);
                }
            }
            if (textCount == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                try
                {
                    // For example, data Survey.dat with text entries Q5 and Q9 selected suggests
                    // "Survey Q5_Plus_Coding.csv" in the data's folder.
                    string fileName = Path.GetFileNameWithoutExtension(drbFile.DataName) + " " + path + "_Coding.csv";
                    fileName = Path.Combine(Path.GetDirectoryName(drbFile.DataName), fileName);
                    // The filter lists only files whose names end in Coding.csv.
                    SaveFileDialog dialog = new SaveFileDialog
                    {
                        Title = AllTexts.INF_Save_Coding,
                        Filter = "Coding file|*Coding.csv",
                        RestoreDirectory = true,
                        InitialDirectory = Path.GetDirectoryName(drbFile.DataName),
                        DefaultExt = "csv",
                        FileName = fileName
                    };
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        CodeExportCoding.ExportCodingFile(this, dialog.FileName, lstEntries, drbFile);
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void DataExportReflect()
        {
            // This menu path always uses the SSS reason.
            this.ReflectDataExport(WhyOpeningDataFile.ReflectIntegration_SSS);
        }

        private void DataEmptyList()
        {
            // Frees dead files, empties the data file list, and marks what dfdc holds as needing
            // to be read again, in that order.
            this.dfdc.ClearDead();
            this.dfdc.EmptyList();
            this.dfdc.AllNeedReloading();
        }

        /// <summary>
        /// Writes a control file beside the project, with the project's name and the extension
        /// .stp, then runs it through CodeRunCL as an STP run. The export line depends on wodf: sss
        /// for the SSS reason, spss for the three SPSS reasons, and none otherwise.
        /// </summary>
        private void ReflectDataExport(WhyOpeningDataFile wodf)
        {
            string path = Path.ChangeExtension(this.pdMain.Pdp.FullPath, ".stp");
            Cursor current = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            StreamWriter writer = null;
            try
            {
                // UTF8Encoding(true, false) writes a byte order mark and does not throw on invalid
                // characters.
                UTF8Encoding encoding = new UTF8Encoding(true, false);
                // With append set to false, any earlier file of that name is overwritten.
                writer = new StreamWriter(path, false, encoding);
                writer.WriteLine("start control,");
                writer.WriteLine("* QPSMR Companion export,");
                writer.WriteLine("unicode,");
                writer.WriteLine("x,");
                if (wodf == WhyOpeningDataFile.ReflectIntegration_SSS)
                {
                    writer.WriteLine("export=sss,");
                }
                else if (wodf == WhyOpeningDataFile.ReflectIntegration_SPSS_Variables_Values || (wodf == WhyOpeningDataFile.ReflectIntegration_SPSS_Values_Only || wodf == WhyOpeningDataFile.ReflectIntegration_SPSS_PPState))
                {
                    writer.WriteLine("export=spss,");
                }
                writer.WriteLine("finish control,");
                writer.WriteLine();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The writer is closed and the cursor restored whether or not writing failed.
                if (writer != null)
                {
                    writer.Close();
                }
                this.Cursor = current;
            }
            // The run has its own wait cursor and its own error message.
            current = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                new CodeRunCL().NowRunCL(this, this.psMain, null, this.pdMain.Pdp, PurposeOfSTP.STPRun, path, null);
            }
            catch (Exception exception2)
            {
                MessageBox.Show(exception2.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.Cursor = current;
            }
        }

        /// <summary>
        /// Writes the quota file: one row for each response of the entries marked for quota, with
        /// an empty target, saved where the user chooses and kept as the project's quota file.
        /// </summary>
        private void CATICreateQuota()
        {
            // Only entries and a project name are required here, so unsaved changes do not block
            // it.
            if (HasNoEntries() || HasNoName())
                return;

            try
            {
                DataTable dtQuota = new DataTable("Quota");
                dtQuota.Columns.Add("Entry", typeof(string));
                dtQuota.Columns.Add("Response", typeof(int));
                dtQuota.Columns.Add("Text", typeof(string));
                dtQuota.Columns.Add("Target", typeof(int));

                // Only QueVarEntry entries marked UseForQuota that have responses give rows, one
                // per response and in entry order, with Target set to 0.
                foreach (Entry entry in pdMain.Pdp.Entries)
                {
                    QueVarEntry qve = entry as QueVarEntry;
                    if (qve != null && qve.UseForQuota && qve.HasOnePlusResponses)
                        foreach (Response rs in qve.ResponseList)
                            dtQuota.Rows.Add(qve.Name, rs.ResponseNumber, rs.Text, 0);
                }

                // No rows means no entry qualified.
                if (dtQuota.Rows.Count == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // The name follows the quota file that the QIF window looks for.
                saveFileDialogQuota.InitialDirectory = GetProjectDirectory();
                // For example, with a dialler and a study name Wave1 the name is
                // "Wave1_Quota.csv". Otherwise a project named Brand gives "Brand Quota.csv".
                saveFileDialogQuota.FileName = pdMain.Pdp.NeedsDialler && !string.IsNullOrWhiteSpace(pdMain.Pdp.strStudyName)
                    ? pdMain.Pdp.strStudyName + "_Quota.csv" : pdMain.Pdp.ProjectName + " Quota.csv";
                if (saveFileDialogQuota.ShowDialog() != DialogResult.OK)
                    return;

                SpreadFileDetails sfd = new SpreadFileDetails(false)
                {
                    StrFullFileName = saveFileDialogQuota.FileName,
                    DtInUse = dtQuota
                };
                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);
                // The table is saved as a new CSV file.
                HandleSpread.SaveDataToCSV(sfd, CSVSaveType.NewFile);
                if (sfd.ElLogSpread.HasContents)
                {
                    // When saving logged anything, the log is shown and the path is not kept as
                    // the project's quota file.
                    FormLog frmLog = new FormLog(this, sfd.ElLogSpread, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                    return;
                }

                // Keeping the path changes the project, so it is marked changed.
                pdMain.Pdp.QuotaFullPath = sfd.StrFullFileName;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                MessageBox.Show(AllTexts.INF_File_Saved + " " + sfd.StrFullFileName, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the quota file, by default the project's. Viewing shows it in the spreadsheet
        /// program; editing reads it into the data window, which saves it back.
        /// </summary>
        private void CATIViewQuota(bool EditAllowed)
        {
            try
            {
                openFileDialogQuota.InitialDirectory = GetProjectDirectory();
                // The dialog starts at the project's quota path when one is set.
                openFileDialogQuota.FileName = pdMain.Pdp.QuotaFullPath;
                if (openFileDialogQuota.ShowDialog() != DialogResult.OK)
                    return;

                if (!EditAllowed)
                {
                    // Viewing opens the chosen file directly, without reading it here.
                    OpenXMLHandling.ViewFileInExcel(psMain, openFileDialogQuota.FileName);
                    return;
                }

                SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = openFileDialogQuota.FileName };
                // When the read fails, its log is shown and nothing else happens.
                if (!SpreadDataTools.ReadSpreadData(pdMain.Pdp, sfd))
                {
                    FormLog frmLog = new FormLog(this, sfd.ElLogSpread, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                    return;
                }
                // DataRawCSVView takes the details that were read, together with their table.
                DataRawCSVView(sfd);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads the sample source and writes it as a sample (" Sample.asc") with its index.
        /// </summary>
        private void CATICreateSample()
        {
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            try
            {
                DataRefresh refresh = new DataRefresh();
                // Both flags are true here, where DataRefreshData passes false.
                refresh.RefreshOpen(this, pdMain, true, true);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void CATIAddSample()
        {
        }

        /// <summary>
        /// Reads a sample index (.qsp) and writes its report as a workbook beside it.
        /// </summary>
        private void CatiSampleReport()
        {
            if (HasNoEntries())
                return;

            try
            {
                openFileDialogSampleIndex.InitialDirectory = GetProjectDirectory();
                if (openFileDialogSampleIndex.ShowDialog() != DialogResult.OK)
                    return;

                // SampleIndexGet also takes the settings, and a null result ends without a report.
                SampleIndexDetails sid = HandleSampleIndex.SampleIndexGet(psMain, pdMain.Pdp, openFileDialogSampleIndex.FileName);
                if (sid != null)
                    HandleSampleIndex.CreateSampleIndexReport(psMain, sid, sid.dsIndex);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void CatiCurrentCopy(bool export)
        {
        }

        private void CatiSerialList(bool errorsOnly)
        {
        }

        /// <summary>
        /// Lists the records of a sample index whose latest outcome is an appointment, in a
        /// workbook beside the index.
        /// </summary>
        private void CatiAppointmentList()
        {
            // Appointments are listed from the latest outcome, so allCalls stays false.
            CatiIndexWorkbook(false, true);
        }

        /// <summary>
        /// Counts the records of a sample index by their latest outcome, or by all their calls, in
        /// a workbook beside the index.
        /// </summary>
        private void CatiOutcomeReports(bool allCalls)
        {
            // Passes allCalls through with the appointment flag false.
            CatiIndexWorkbook(allCalls, false);
        }

        /// <summary>
        /// Shared by both reports. It reads a sample index and builds either the appointment table
        /// or the outcome table. It then writes that table as a workbook beside the index, named
        /// after the index and the table, and opens it.
        /// </summary>
        private void CatiIndexWorkbook(bool allCalls, bool appointments)
        {
            if (HasNoEntries())
                return;

            try
            {
                openFileDialogSampleIndex.InitialDirectory = GetProjectDirectory();
                if (openFileDialogSampleIndex.ShowDialog() != DialogResult.OK)
                    return;

                // SampleIndexRead, unlike SampleIndexGet in CatiSampleReport, takes no settings,
                // and a null result ends without a message.
                SampleIndexDetails sid = HandleSampleIndex.SampleIndexRead(pdMain.Pdp, openFileDialogSampleIndex.FileName);
                if (sid == null)
                    return;

                DataTable dt = appointments ? HandleSampleIndex.CreateAppointmentTable(pdMain.Pdp, sid.dsIndex)
                    : HandleSampleIndex.CreateOutcomeTable(pdMain.Pdp, sid.dsIndex, allCalls);
                // For example, an index Wave2.qsp and a table named Outcomes give Wave2
                // Outcomes.xlsx in the same folder.
                string strExcelOutput = Path.Combine(Path.GetDirectoryName(sid.StrFileName),
                    Path.GetFileNameWithoutExtension(sid.StrFileName) + " " + dt.TableName + ".xlsx");
                // The options keep texts as texts, so telephone numbers keep their leading zeros.
                if (OpenXMLHandling.CreateExcelDocument(new DataTableOptions { Dtos = DataTableOutputScope.AllCol }, dt, strExcelOutput) >= 0)
                    OpenXMLHandling.ViewFileInExcel(psMain, strExcelOutput);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Asks for a QIF file, from the project's Input folder when there is one, and reads its
        /// lines into the details; false when none is chosen or it cannot be read.
        /// </summary>
        private bool CatiOpenQif(out string strFileQIF, out QifDetails dqif)
        {
            // Outputs are set first, so they hold empty values when false is returned before
            // reading.
            strFileQIF = "";
            dqif = null;
            using (OpenFileDialog ofd = new OpenFileDialog { Title = AllTexts.INF_Open_Input, Filter = "Classic Input QIF file | *.qif", DefaultExt = "qif", CheckFileExists = true })
            {
                // The Input folder under the project folder is used when it exists.
                ofd.InitialDirectory = Directory.Exists(Path.Combine(GetProjectDirectory(), "Input")) ? Path.Combine(GetProjectDirectory(), "Input") : GetProjectDirectory();
                if (ofd.ShowDialog() != DialogResult.OK)
                    return false;
                strFileQIF = ofd.FileName;
            }

            try
            {
                dqif = new QifDetails();
                // Each line is matched by prefix, taking the first match in the order below, and
                // the text after the prefix is kept. A later line with the same prefix overwrites
                // an earlier one, and lines matching no prefix are ignored.
                foreach (string strLine in File.ReadAllLines(strFileQIF))
                {
                    if (strLine.StartsWith(QIFconstants.StrProjectFile)) dqif.strProjectFile = strLine.Substring(QIFconstants.StrProjectFile.Length);
                    else if (strLine.StartsWith(QIFconstants.StrInputType)) dqif.Type = strLine.Substring(QIFconstants.StrInputType.Length);
                    else if (strLine.StartsWith(QIFconstants.StrTitle)) dqif.Title = strLine.Substring(QIFconstants.StrTitle.Length);
                    else if (strLine.StartsWith(QIFconstants.StrMainDataFile)) dqif.DataFile = strLine.Substring(QIFconstants.StrMainDataFile.Length);
                    else if (strLine.StartsWith(QIFconstants.StrHasSample)) dqif.HasSample = strLine.Substring(QIFconstants.StrHasSample.Length);
                    else if (strLine.StartsWith(QIFconstants.StrSampleFile)) dqif.SampleFile = strLine.Substring(QIFconstants.StrSampleFile.Length);
                    else if (strLine.StartsWith(QIFconstants.StrHasQuotas)) dqif.HasQuotas = strLine.Substring(QIFconstants.StrHasQuotas.Length);
                    else if (strLine.StartsWith(QIFconstants.StrQuotaFile)) dqif.QuotaFile = strLine.Substring(QIFconstants.StrQuotaFile.Length);
                    else if (strLine.StartsWith(QIFconstants.StrSerialMethod)) dqif.SerialMethod = strLine.Substring(QIFconstants.StrSerialMethod.Length);
                    else if (strLine.StartsWith(QIFconstants.StrSerialFile)) dqif.SerialFile = strLine.Substring(QIFconstants.StrSerialFile.Length);
                    else if (strLine.StartsWith(QIFconstants.StrInputLocation)) dqif.InputLoc = strLine.Substring(QIFconstants.StrInputLocation.Length);
                }
                return true;
            }
            catch (Exception exception)
            {
                // On a read error dqif already exists and may be partly filled, so only the return
                // value tells success.
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Encrypts or decrypts the telephone numbers of a sample spreadsheet. Encrypting sets the
        /// password (and makes the project key when there is none); decrypting asks for it.
        /// </summary>
        private void CatiSampleEncrypt(bool Decrypt)
        {
            // Only entries are required, and the sample is read from a spreadsheet the user
            // chooses.
            if (HasNoEntries())
                return;

            try
            {
                ProjectDetailsPortable pdp = pdMain.Pdp;
                openFileDialogSampleData.InitialDirectory = GetProjectDirectory();
                if (openFileDialogSampleData.ShowDialog() != DialogResult.OK)
                    return;

                SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = openFileDialogSampleData.FileName };
                if (!SpreadDataTools.ReadSpreadData(pdp, sfd))
                {
                    FormLog frmLog = new FormLog(this, sfd.ElLogSpread, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                    return;
                }

                SampleDataColumns sdc = new SampleDataColumns();
                // Returns without a message of its own when the columns do not pass the check.
                if (!HandleSample.SampleDataCheckColumns(pdp, sfd, sdc))
                    return;

                // Decrypting needs the record key column, and a ColKey below 0 means it was not
                // found.
                if (Decrypt && sdc.ColKey < 0)
                {
                    MessageBox.Show(AllTexts.ERR_Sample_NoRecordKey, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // The keys are made ready before the password window opens: sample strings for
                // decrypting, a project key for encrypting.
                if (Decrypt)
                    HandleSample.CreateSampleStrings(pdp);
                else
                    HandleSample.MakeProjectKey(pdp);

                WpfPassword password = new WpfPassword(pdp, psMain, Decrypt);
                WindowInteropHelper helper = new WindowInteropHelper(password);
                helper.Owner = this.Handle;
                // WPF ShowDialog returns bool?, so only true goes on and a cancel or close stops
                // here.
                if (password.ShowDialog() != true)
                    return;

                DataTable dtOut = Decrypt ? HandleSample.MakeDecryptedSample(pdp, sfd, sdc) : HandleSample.MakeEncryptedSample(pdp, sfd, sdc);
                // Encrypting marks the project changed because its key or password may now be new,
                // even when no rows follow.
                if (!Decrypt)
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                // An empty result is neither saved nor reported.
                if (dtOut.Rows.Count == 0)
                    return;

                saveFileDialogSampleData.InitialDirectory = Path.GetDirectoryName(sfd.StrFullFileName);
                if (saveFileDialogSampleData.ShowDialog() != DialogResult.OK)
                    return;

                SpreadFileDetails sfdOut = new SpreadFileDetails(false)
                {
                    StrFullFileName = saveFileDialogSampleData.FileName,
                    DtInUse = dtOut
                };
                sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
                // The extension picks the writer: .xlsx, in any letter case, gets a workbook with
                // all columns, and anything else gets CSV.
                if (string.Compare(Path.GetExtension(sfdOut.StrFullFileName), ".xlsx", true) == 0)
                    OpenXMLHandling.CreateExcelDocument(new DataTableOptions { Dtos = DataTableOutputScope.AllCol }, dtOut, sfdOut.StrFullFileName);
                else
                    HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.NewFile);

                // The row count is reported only when the save log is empty.
                if (sfdOut.ElLogSpread.HasContents)
                {
                    FormLog frmLog = new FormLog(this, sfdOut.ElLogSpread, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                }
                else
                    MessageBox.Show(dtOut.Rows.Count + AllTexts.INF_File_RowsWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Gets the project its keys for encrypted samples: the project key, made when there is
        /// none, and the password key with its identifier, set in the password window. They are
        /// saved with the project.
        /// </summary>
        private void CatiGetKeys()
        {
            if (HasNoEntries())
                return;

            try
            {
                ProjectDetailsPortable pdp = pdMain.Pdp;
                // keyMade tells whether a key was made just now, so a cancel can undo only that.
                bool keyMade = HandleSample.MakeProjectKey(pdp);
                WpfPassword password = new WpfPassword(pdp, psMain, false);
                WindowInteropHelper helper = new WindowInteropHelper(password);
                helper.Owner = this.Handle;
                if (password.ShowDialog() != true)
                {
                    // Clearing the key made here leaves the project as before, while a key that
                    // already existed stays.
                    if (keyMade)
                        pdp.StrProjectKey = null;
                    return;
                }
                // Keys and password are saved with the project, so it is marked changed.
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The QIF window for the project: for telephone interviewing with its sample and quota,
        /// or for input.
        /// </summary>
        private void CatiCreateQIF(QifUsage quFor)
        {
            // Blocked while the project needs saving.
            if (HasNoEntries() || NeedsSaving())
                return;

            try
            {
                // The bool tells the window whether it is for telephone interviewing (ForCati) or
                // for input.
                WpfMakeQIF makeQIF = new WpfMakeQIF(pdMain.Pdp, psMain, quFor == QifUsage.ForCati);
                WindowInteropHelper helper = new WindowInteropHelper(makeQIF);
                helper.Owner = this.Handle;
                makeQIF.ShowDialog();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the data summary, not modal, and asks it to open its file.
        /// </summary>
        private void DataViewSummary()
        {
            try
            {
                if (!this.HasNoEntries() && (!this.NeedsSaving() && (!this.NotFitForData() && this.RemindSortedOK(false))))
                {
                    FormDataSummary owner = new FormDataSummary(this, this.pdMain, null);
                    base.AddOwnedForm(owner);
                    owner.Show();
                    // Invoke from the form's own thread runs FileToReadOpen at once, after Show,
                    // so the summary is already visible when it asks for the file.
                    base.Invoke(new MethodInvoker(owner.FileToReadOpen));
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void menuReportCombinations_Click(object sender, EventArgs e)
        {
            // Opens a data file with the ReportCrossTabTxt reason, and no project checks are made
            // first.
            this.OpenDataFileGeneral(WhyOpeningDataFile.ReportCrossTabTxt);
        }

        /// <summary>
        /// Once the data is open, lets the user choose multi entries and computes the combinations
        /// of each into a table named after the entry. All tables are then saved in one workbook,
        /// which is opened.
        /// </summary>
        private void DataViewCombinationsContinue()
        {
            this.wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock drbFile = this.dfdGeneral.drb;
            try
            {
                // AnyMulti limits the chooser to multi entries.
                FormEntryChoose choose = new FormEntryChoose(this, this.pdMain, FormEntryChoose.EntryChooseTypes.AnyMulti, null, null);
                if (choose.ShowDialog() == DialogResult.OK)
                {
                    DataSet set = new DataSet("Combinations");
                    ListView.SelectedListViewItemCollection selectedItems = choose.listViewEntryChoose.SelectedItems;
                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        // Each item's Tag is the entry's 1-based position in the project, so minus
                        // 1 gives its index in Entries and the index passed to Calculate.
                        int tag = (int)choose.listViewEntryChoose.SelectedItems[i].Tag;
                        Entry entry = this.pdMain.Pdp.Entries[((int)choose.listViewEntryChoose.SelectedItems[i].Tag) - 1];
                        QueVarEntry queVarEntry = (QueVarEntry)entry;
                        // Entries without responses get no table.
                        if (queVarEntry.HasOnePlusResponses)
                        {
                            set.Tables.Add(entry.Name);
                            CodeCombinations.Calculate(drbFile, queVarEntry, tag - 1, set.Tables[entry.Name]);
                        }
                    }
                    string name = Path.GetFileNameWithoutExtension(this.pdMain.Pdp.FullPath);
                    this.saveFileDialogOpenXML.InitialDirectory = this.GetProjectDirectory();
                    // For example, a project file named Brand suggests Brand Combinations.xlsx in
                    // the project folder.
                    this.saveFileDialogOpenXML.FileName = name + " Combinations.xlsx";
                    if (this.saveFileDialogOpenXML.ShowDialog() == DialogResult.OK)
                    {
                        string fileName = this.saveFileDialogOpenXML.FileName;
                        // Default DataTableOptions are used here, and the workbook is opened only
                        // on a non-negative result.
                        if (OpenXMLHandling.CreateExcelDocument(new DataTableOptions(), set, fileName) >= 0)
                        {
                            OpenXMLHandling.ViewFileInExcel(this.psMain, fileName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

    }
}
