using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace VeldaTro.Britenix.Program
    {
/// <summary>Prepare one data file from file(s)</summary>
    public partial class FormDataPrepare : Form
        {
        // References to owner
        // Whole program
        private readonly Companion mainClass;
        // Project to produce
        private readonly ProjectDistinct pdMain;
        // Data files to receive results
        private readonly DataFileDataList dfdl;

        // Filter to caller's filter
        private FormEntryUpdate.EntryUpdateInfo eui = null;
        // One data file to prepare from others
        private DataFileData dfdPrepare = null;
        // List of data files to add when initialising
        private DataFileDataList dfdlAdd = null;

        // List of data files to prepare
        private DataFileDataList dfdlPrepare = null;

        // True if preparing or counting is still working
        private Boolean doingPrepare = false;

        /// <summary ></summary>
        /// <param name="mainClassIn"></param>
        /// <param name="pdMainIn"></param>
        /// <param name="dfdlIn"></param>
        public FormDataPrepare(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileDataList dfdlIn)
            {
            InitializeComponent();
            // Copy some things for later use
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfdl = dfdlIn;
            // Font to use
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // Help library
            helpProviderCompanion = mainClass.helpProviderCompanion;

            } // End of constructor

/// <summary>
/// Control window's creation
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
        private void FormDataPrepare_Load(Object sender, EventArgs e)
            {
            // Create list of data files to be prepared
            dfdlPrepare = new DataFileDataList();
            // Start list of data files empty
            listViewPrepareFiles.Items.Clear();

            // Filter to apply to open
            eui = new FormEntryUpdate.EntryUpdateInfo() { formOwner = this };
            // Starts with no tests, which the count and merge treat as "take every record".
            eui.euib.Dtc = new DefTestCollection();
            eui.euib.FilterIsData = true;
            // Start user control filter updater
            userControlFilterPrepare.UserControlFilterStart(mainClass, pdMain, eui);
            // Show the filter
            userControlFilterPrepare.EntryUpdateShowFilter(EntryParts.TestsFilter, true, true);
            // Hooked after the filter is shown so the setup itself does not start a count.
            userControlFilterPrepare.FilterChanged += userControlFilterPrepare_FilterChanged;

            // The closing event
            Closing += new CancelEventHandler(Closing_Click);

            // Make sure the window pops up at the top
            BringToFront();
            
            } // End of FormDataPrepare_Load()


/// <summary>
/// Form is closing event
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
        private void Closing_Click(Object sender, CancelEventArgs e)
            {
            // Every file added here was counted as viewed when opened, so closing by any route
            // must release them or they would stay loaded in the program's list.
            StopUsingFiles();
            } // End of Closing_Click()


/// <summary>
/// Start timer for something to do
/// </summary>
        private void StartTimerFilter()
            {
            // Clear that timer
            if (timerFilter.Enabled)
                timerFilter.Stop(); // Stop it if going
            // Restart it
            timerFilter.Start();
            } // End of StartTimerFilter()


/// <summary>
/// Timer event to do something
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
        private void timerFilter_Tick(Object sender, EventArgs e)
            {
            // Stopped first so each burst of filter edits gives one count; a timer left running
            // would recount every 200 ms.
            timerFilter.Stop();
            // Must not cause another event while doing it
            if (doingPrepare)
                {
                // While a prepare or count is running the tick only reschedules itself, so the
                // count happens once the busy flag clears and the last filter edit is never lost.
                StartTimerFilter();
                return;
                }
            CountSelected();
            } // End of timerFilter_Tick()


/// <summary>
/// Response from data file opening window
/// </summary>
/// <param name="sender">Standard event paramater</param>
/// <param name="cea">Standard event paramater</param>
       private void formDO_DataOpenFinished(object sender, CancelEventArgs cea)
            {
            // There will be just one data file chosen
            Int32 i = dfdlAdd[0];
            // The file read, maybe
            DataFileData dfd = mainClass.dfdc[i];
            // Hope it worked
            if (cea.Cancel)
                {
                // The opening failed, so give up with this one
                // Stop viewing it
                if (dfd != null)
                    {
                    // The opening window has already counted this file as viewed; the count is
                    // given back so ClearDead can drop a file nobody uses.
                    dfd.HowManyViewing--;
                    dfd = null;
                    }

                // Remove any dead data files from Companion's list
                mainClass.dfdc.ClearDead();

                return;
                } // End of failure

            // Show the program/file that this came from
            try
                {
                ListViewItem lvi = new ListViewItem(System.IO.Path.GetFileName(dfd.strFullName));
                // Show where it acame from
                String s = System.IO.Path.GetDirectoryName(dfd.strFullName);
                // Files from the project folder show a short label instead of the full path; the
                // comparison ignores case to suit Windows file names.
                if (String.Compare(s, pdMain.Pdp.ProjectDirectory, ignoreCase:true) == 0)
                    lvi.SubItems.Add(AllTexts.INF_Project_Folder);
                else
                    lvi.SubItems.Add(s);

                // Show how many records
                lvi.SubItems.Add(dfd.drb.DataTable.Rows.Count.ToString());

                // And display it at the end
                listViewPrepareFiles.Items.Add(lvi);

                // And add it to prepare list
                dfdlPrepare.Add(i);

                // Update counters
                PrepareRefreshCounts();
                // Counting again here lets the selected total include the records of the file just
                // added, under the current filter.
                CountSelected();
                }

            catch (Exception ex)
                {
                // If the file cannot be shown it was not yet added to the prepare list, so the
                // counters stay as they were.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } // End of formDO_DataOpenFinished()


/// <summary>
/// Event when filter changed in a significant way
/// </summary>
/// <param name="sender">Standard parameter</param>
/// <param name="eafu">Standard parameter</param>
        private void userControlFilterPrepare_FilterChanged(object sender, EventArgsFilterUpdated eafu)
            {
            // Just count and do not rebuild form
            if (eafu.fcw == FilterWhatChanged.UserClear)
                return;

            // Restarting the timer on every change debounces typing: a count runs only after 200
            // ms with no further filter change.
            StartTimerFilter();
            } // End of userControlFilterPrepare_FilterChanged()


/// <summary>
/// Add a file to prepare into one
/// </summary>
/// <param name="sender">Standard event parameter</param>
/// <param name="e">Standard event parameter</param>
        private void buttonAdd_Click(object sender, EventArgs e)
            {
            // Not when busy
            if (doingPrepare)
                return;
            // Add a data file to be prepared
            AddDataFile();
            } // End of buttonAdd_Click()


/// <summary >
/// Save one data file of file just prepared
/// </summary >
/// <param name="sender" ></param >
/// <param name="e" ></param >
        private void buttonSaveAs_Click(object sender, EventArgs e)
            {
            // Not when busy
            if (doingPrepare)
                return;
            PrepareSaveAs();
            } // End of buttonSaveAs_Click()


/// <summary>
/// Use the data file just prepared
/// </summary>
/// <param name="sender">Standard event paramater</param>
/// <param name="e">Standard event paramater</param>
        private void buttonUse_Click(Object sender, EventArgs e)
            {
            // Not when busy
            if (doingPrepare)
                return;
            // Make the one data file
            if (!CombineIntoOneFile())
                return;

            // Hope we succeeded
            DialogResult = DialogResult.OK;
            Close();

            } // End of buttonUse_Click()


/// <summary>
/// Cancel
/// </summary>
/// <param name="sender">Standard event parameter</param>
/// <param name="e">Standard event parameter</param>
        void ButtonCancel_Click(object sender, EventArgs e)
            {
            // Not when busy
            if (doingPrepare)
                return;
            DialogResult = DialogResult.Cancel;
            Close();

            } // End of ButtonCancel_Click()


/// <summary>
/// Open a data file, add it to list of files to use for building the final one
/// </summary>
        void AddDataFile()
            {
            // Set up new list of what was opened
            dfdlAdd = new DataFileDataList();

            // Files must be read whole; a partial read would make the merged record counts wrong.
            DataFileOptions dfo = new DataFileOptions(DataEditChecks.None, false, true)
                {
                MustBeWhole = true,
                };

            // Open one selected data file; pass on filter
            FormDataOpen formDO = new FormDataOpen(mainClass, pdMain, dfdlAdd, DataReadRequest.Selected, dfo);
            // Connect ends of child window to pass on result
            AddOwnedForm(formDO);
            formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);
            // Shown modally, and its finish event runs before ShowDialog returns, so the new file
            // is listed when this method ends.
            formDO.ShowDialog();
            
            } // End of AddDataFile()


/// <summary>
/// Update totals and display
/// </summary>
        void PrepareRefreshCounts()
            {
            Int32 iFileCnt = 0;
            // Int64 so the sum across many large files cannot overflow an Int32.
            Int64 iCntTest = 0;

            // Totals every listed file with no filter, so the records selected box holds the raw
            // sum; for example files of 120 and 80 records show 200.
            foreach(Int32 i in dfdlPrepare)
                {
                DataFileData dfd = mainClass.dfdc[i];
                iFileCnt++;
                iCntTest += dfd.drb.DataTable.Rows.Count;
                } // End of first loop

            textBoxFilesSelected.Text = iFileCnt.ToString();

            textBoxRecordsSelected.Text = iCntTest.ToString();

            } // End of PrepareRefreshCounts()


/// <summary>
/// Count amount seleted to use in final file
/// </summary>
        private void CountSelected()
            {
            // A definition still being edited or invalid leaves the previous total on screen
            // rather than showing a count from a half-built filter.
            if (userControlFilterPrepare.IsDefinitionOK() == false)
                return;

            // Set before any record is read so that timer ticks and button clicks arriving during
            // the count are deferred or ignored rather than starting a second pass over the same
            // lists.
            doingPrepare = true;

            Int64 iCntSelected = 0;

            try
                {
                DataLog dl = new DataLog("", "", 1000L);

                // do a file at once
                foreach (Int32 i in dfdlPrepare)
                    {
                    DataFileData dfd = mainClass.dfdc[i];

                    // All rows in file
                    foreach (DataRow dr in dfd.drb.DataTable.Rows)
                        {
                        // Apply any filter
                        if (eui.euib.Dtc.Count > 0)
                            {
                            // A fresh checker per row ties the filter test to that record; the
                            // same log collects messages for all rows.
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dr, dl);
                            DataLogItemTypes dlit = DataLogItemTypes.None;
                            Boolean boolQM = false;
                            if (dfd.drb.IsDefinitionTrue(drqc, "", eui.euib.Dtc, ref boolQM, ref dlit) == false)
                                continue;
                            }

                        iCntSelected++;
                        } // End of one file of records

                    } // End of all data files

                } // End try -- no exception expected

            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            // Show the summary totals
            textBoxTotalSelected.Text = iCntSelected.ToString();

            // Cleared after the try/catch so that a thrown filter test still releases the busy
            // flag; if it stayed true, the timer would keep rescheduling itself and Add, Save as,
            // Use and Cancel would all return at once.
            doingPrepare = false;

           } // End of CountSelected()


/// <summary>
/// Use those found to make one data file
/// </summary>
/// <returns>true if succeed</returns>
         Boolean CombineIntoOneFile()
            {

            // Must have a name
            if (String.IsNullOrWhiteSpace(textBoxTitle.Text))
                {
                MessageBox.Show(AllTexts.ERR_Prepare_Name, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
                }

            // Apply filters
            if (userControlFilterPrepare.IsDefinitionFaulty(true))
                return false;

            // Not now
            buttonAdd.Enabled = false;
            // The filter must not change while records are copied, otherwise early and late rows
            // could be tested against different definitions.
            userControlFilterPrepare.Enabled = false;

            // Count copied
            Int64 iCntSelected = 0;

            // Not when busy
            doingPrepare = true;
            // Repeated after raising the busy flag so the control is disabled whatever path led
            // here.
            userControlFilterPrepare.Enabled = false;

            // The outer try ensures the counters and busy flag below are always reset, even if
            // building the new data file throws.
            try
                {
                // Remove any existing entries from caller's list
                dfdl.Clear();

                // The index of the data file to add
                Int32 i = mainClass.dfdc.Count;

                // Set up new data file for output
                dfdPrepare = new DataFileData(textBoxTitle.Text, DataEditChecks.None)
                    {
                    IsLoadingNow = true,
                    drs = DataReadStatus.LoadedOK,
                    rdp = RawDataProgress.None,
                    drp = DataReadProgress.PreparingDataFile,
                    dcp = DataCheckProgress.RunningOverallViolations,
                    };
                // First say caller has opened it
                try
                    {
                    // Say it is being used
                    dfdPrepare.HowManyViewing++;

                    // Add to list of files
                    mainClass.dfdc.Add(dfdPrepare);

                    // Add to caller's list
                    dfdl.Add(i);

                    // Create the empty new structure, elements not known yet
                    dfdPrepare.drb = new DataRecordBlock(pdMain.Pdp) { DataName = textBoxTitle.Text };
                    // Just the columns
                    dfdPrepare.drb.MakeDataSet();

                    // Take the one selected
                    DataLog dl = new DataLog("", "", 1000L);

                    // do a file at once
                    foreach (Int32 j in dfdlPrepare)
                        {
                        // Each source file keeps its own record block; the filter is then judged
                        // by the new file's block, which shares the project definition, so all
                        // sources are tested against the same question layout.
                        DataFileData dfd = mainClass.dfdc[j];
                        // All rows in file
                        foreach (DataRow dr in dfd.drb.DataTable.Rows)
                            {
                            // Apply any filter
                            if (eui.euib.Dtc.Count > 0)
                                {
                                DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dr, dl);
                                DataLogItemTypes dlit = DataLogItemTypes.None;
                                Boolean boolQM = false;
                                // With no filter tests at all every record is copied; the check is
                                // skipped rather than run on an empty collection.
                                if (dfdPrepare.drb.IsDefinitionTrue(drqc, "", eui.euib.Dtc, ref boolQM, ref dlit) == false)
                                    continue;
                                }

                            // Output the one record
                            dfdPrepare.drb.DataTable.Rows.Add(dr.ItemArray);
                            // Counts only records actually added, so the total shown matches the
                            // rows in the prepared file, not the sum of source rows.
                            iCntSelected++;
                            } // End of one file of records

                        } // End of all data files

                    } // End of union test success

                catch (Exception ex)
                    {
                    // A failure part way leaves the new file in the list with the rows copied so
                    // far; it is still marked as no longer loading below.
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                // No longer "loading"
                dfdPrepare.IsLoadingNow = false;

                } // End try -- no exception expected

            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            // Show the summary totals
            textBoxTotalSelected.Text = iCntSelected.ToString();

            // The filter control is enabled again here, but the Add button disabled above stays
            // disabled for the life of the dialog.
            doingPrepare = false;
            userControlFilterPrepare.Enabled = true;

            // Returns true even when a copy failed and a message was shown, so callers go on to
            // close or save with whatever rows were copied; false comes only from the title and
            // filter checks above.
            return true;

            } // End of CombineIntoOneFile()


/// <summary>
/// Save final prepared data file
/// </summary>
        void PrepareSaveAs()
            {
            // Saving is a licensed feature; without the licence the method returns with nothing
            // written or asked.
            if (mainClass.LicensedNumber(3023) == false)
                return;
            Boolean boolSaved = false;
            // Great command to ask about raw file
            Boolean boolBinary = pdMain.Pdp.BinaryDataFormat;
            SaveFileDialog sfd = null;
            RawDataDetails rdd = null;
            RawDataTypes rdt = RawDataTypes.None;

            try
                {
                // Some formats are binary
                if (boolBinary)
                    sfd = saveFileDialogRawBinary;
                else
                    sfd = saveFileDialogRawCharacter;

                sfd.InitialDirectory = mainClass.GetProjectDirectory();

                // Ask user a file name, exit if cancel
                if (sfd.ShowDialog() != DialogResult.OK)
                    return;

                // Exit if bad name received
                if (sfd.FileName == null || sfd.FileName.Length == 0)
                    return;

                rdd = new RawDataDetails(pdMain.Pdp);

                // Do the writing of the data
                DataLog dl = new DataLog(AllTexts.INF_Log_Save, sfd.FileName, 10000L);

                // Opening the output decides the raw data type from the chosen file name; a type
                // that does not match the project's binary or character setting only produces a
                // warning, and saving still goes on.
                if (rdd.RawDataOpenWrite(sfd.FileName, dl, out rdt))
                    {
                    // Create file for 
                    if (boolBinary)
                        {
                        if (rdt != RawDataTypes.CompanionBinary &&
                            rdt != RawDataTypes.Quantum_cbe &&
                            rdt != RawDataTypes.IBM_csi)
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    else
                        {
                        if (rdt != RawDataTypes.CharacterCNP &&
                            rdt != RawDataTypes.Unicode)
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    // OK so far
                    boolSaved = true;
                    }
                // The open log is shown even when opening failed, so the user sees why.
                if (dl.HasContents)
                    {
                    FormDataLog fdl = new FormDataLog(mainClass, dl);
                    AddOwnedForm(fdl);
                    fdl.Show();
                    }
                } // End of outer try, exception to show in message

            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any error while choosing or opening the output stops the save before the merge,
                // so no prepared file is created for a file that could not be opened.
                return;
                }

            // Exit if failed creating data file
            if (!boolSaved)
                return;

            // Make prepared data final one, exit if fail
            if (!CombineIntoOneFile())
                {
                rdd.Dispose();
                return;
                }

            // Now save that data file
            // Where send write messages
            DataLog dlSaved = new DataLog(AllTexts.INF_Log_Save, rdd.FullFileName, 10000L);

            // The wait icon
            Cursor cCurrent = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Number of records writen
            Int64 l = 0;

            try
                {
                // Keep history of files used
                new HistoryFileLine(rdd.FullFileName, AllTexts.CON_Data_Save).HistoryFileAdd();

                // Records are written from the merged block just built, so rows dropped by the
                // filter never reach the file.
                l = RawDataTools.OutputRawDataPlus(mainClass.psMain, dfdPrepare.drb, 
                    DataSelected.None, null, rdd, dlSaved);
                }
            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            finally
                {
                // Restored in finally so a write failure does not leave the wait cursor showing.
                this.Cursor = cCurrent;
                }

            // Show log of bad records
            if (dlSaved.HasContents)
                {
                FormDataLog fdl = new FormDataLog(mainClass, dlSaved);
                AddOwnedForm(fdl);
                fdl.Show();
                }

            // The record count is reported even after an exception, in which case it stays at
            // zero.
            MessageBox.Show(
                l.ToString() + AllTexts.INF_File_RecordsWritten + rdd.FullFileName,
                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            // Close the writer
            rdd.Dispose();
            // The writer is closed here or on the failed-merge return above; other early returns
            // leave it to the garbage collector.
            rdd = null;

            } // End of PrepareSaveAs()


/// <summary>
/// Let go of any marked files
/// </summary>
        void StopUsingFiles()
            {
            // False keeps a file that another window is still viewing; only files nothing else
            // uses are released.
            const Boolean cboEvenIfViewed = false;
            foreach (Int32 i in dfdlPrepare)
                {
                DataFileData dfd = mainClass.dfdc[i];
                // The index may point to a file already dropped from the program's list.
                if (dfd != null)
                    {
                    CompanionTools.StopUsingFile(dfd, cboEvenIfViewed);
                    }
                }
            // Remove any dead data files from Companion's list
            mainClass.dfdc.ClearDead();

            } // End of StopUsingFiles()

        } // End of FormDataPrepare

    } // End of namespace
