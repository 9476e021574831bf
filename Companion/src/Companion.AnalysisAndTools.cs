/*
 * Carries out the Companion form's menu actions: analysis tables and default formats, data drill
 * and analysis files, scripts run through the pre-processor and runner, CSV conversion, licences,
 * options, help, project load and save, and the entry list. Many actions first pass guards such as
 * HasNoEntries, NeedsSaving, NotFitForData and LicensedNumber, then open a WinForms dialog or a
 * WPF window whose owner is set to this form's handle through WindowInteropHelper. The actions
 * share pdMain, the project, and psMain, the settings. Loading a project builds its definitions
 * and starts a FileSystemWatcher, and isAskingReloadQDF with dtAskedReloadQDF keep this form's own
 * saves apart from outside changes. CSV conversion passes strCSVToConvert and tdcToConvert to a
 * BackgroundWorker through fields, so both must be set before the worker starts.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;

using XmlN = System.Xml.Linq;

namespace VeldaTro.Britenix.Program {
    #region Companion
    /// <summary>
    /// Form used to create Companion file
    /// </summary>
    public partial class Companion : System.Windows.Forms.Form {
        #region AnalysisDetails
        /// <summary>
        /// Lets the user edit the project's global formats in a modal WPF window and reports the
        /// result. The text from before the dialog is kept so that the project is marked changed,
        /// and a message shown, only when the text really differs. FiArrayTables is set from
        /// FiArray through CopyFormatArray before the window is built with the format list fslList.
        /// </summary>
        private void AnalysisDefaultFormats() {
            string strTestFormat = pdMain.Pdp.StrGlobalFormats;
            FormatSettingList fslList = CheckTablesClass.GetProjectFormats(pdMain.Pdp);
            pdMain.Pdp.FiArrayTables = HandleFormats.CopyFormatArray(pdMain.Pdp.FiArray);
            WpfFormats wdfTables = new WpfFormats(psMain, pdMain.Pdp, AllTexts.INF_Global_Formats, 0, fslList);
            System.Windows.Interop.WindowInteropHelper wdfHelper = new System.Windows.Interop.WindowInteropHelper(wdfTables);
            wdfHelper.Owner = Handle;

            // The dialog's result is not checked; what counts is fslList as it stands once the
            // window has closed.
            wdfTables.ShowDialog();

            pdMain.Pdp.StrGlobalFormats = fslList.ToString();       // so always updated

            // see if anything changed
            if (strTestFormat != pdMain.Pdp.StrGlobalFormats) {
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                
                // A blank text after a change means every global format was removed, so the "none"
                // message is shown. Any other text is listed after the default-formats message.
                if (string.IsNullOrWhiteSpace(pdMain.Pdp.StrGlobalFormats))
                    MessageBox.Show(AllTexts.INF_Formats_None, AllTexts.INF_Banner_Information,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(AllTexts.INF_Formats_Default + " " + pdMain.Pdp.StrGlobalFormats, 
                        AllTexts.INF_Banner_Information,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the tables window modeless, so the main form stays usable. The guards
        /// short-circuit left to right, so at most one of them tells the user why nothing opened. A
        /// passing guard leads on to the licence check for the module number given. summary is
        /// passed straight to the window.
        /// </summary>
        private void AnalysisTablesOpen(bool summary) {
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            if (!LicensedNumber(3064))
                return;

            // Runs before the tables window is constructed from pdMain.
            SetSelectedList(false);

            WpfTablesWindow twTables = new WpfTablesWindow(this, pdMain, psMain, summary);
            System.Windows.Interop.WindowInteropHelper twHelper = new System.Windows.Interop.WindowInteropHelper(twTables);
            twHelper.Owner = Handle;

            // A WPF window shown modeless from a WinForms message loop needs this call to receive
            // keyboard input, such as typing into its text boxes.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(twTables);
            // Sleep(0) only gives up the rest of the thread's time slice before the window is
            // shown.
            System.Threading.Thread.Sleep(0);

            twTables.Show();
        }

        /// <summary>
        /// Runs a chosen tables file end to end. The file is loaded into tdcForm and checked, then
        /// confirmed in a modal overview. Changes are saved if there are any, the global check is
        /// passed, and a script is written beside the file. The runner is called with purpose
        /// Review only when writing the script left nothing in its log. Each early return leaves
        /// the run undone without a message from this method.
        /// </summary>
        private void AnalysisTablesRun() {
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            if (!LicensedNumber(3064))
                return;

            openFileDialogTables.InitialDirectory = GetProjectDirectory();

            if (openFileDialogTables.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = openFileDialogTables.FileName;
            if (string.IsNullOrWhiteSpace(sFileName))
                return;

            // save it as temperary .stp
            string strSetup = Path.ChangeExtension(sFileName, ".stp");
            TablesDetailsClassic tdcForm = new TablesDetailsClassic();

            // A failed load goes on to the overview unless tdcForm.DoNotOpen was set, so a partly
            // read file can still be reviewed.
            if (!TablesFile.LoadQTF(this, pdMain.Pdp, psMain, sFileName, false, tdcForm)) {
                if (tdcForm.DoNotOpen)
                    return;
            }

            // only correct old ones in case need to run with .stp
            TablesFile.CheckClassicTables(this, pdMain.Pdp, psMain, true, tdcForm);

            // now window me
            WpfTablesOverall qvlForm = new WpfTablesOverall(psMain, pdMain.Pdp, tdcForm, true);
            System.Windows.Interop.WindowInteropHelper qvlHelper = new System.Windows.Interop.WindowInteropHelper(qvlForm);
            qvlHelper.Owner = Handle;

            // ShowDialog returns a nullable bool; both null and false count as not confirmed.
            bool? result = qvlForm.ShowDialog();
            if (result != true) {
                // Only this path passes tdcForm to CloseTheQTF before leaving.
                TablesFile.CloseTheQTF(tdcForm);
                return;
            }

            // see if save changed data
            if (tdcForm.HasBeenChanged) {
                if (!CodeSaveQTF.NowSaveQTF(this, psMain, pdMain.Pdp, PurposeOfSTP.Review, tdcForm))
                    return;
            }
            // The same global check as the tables window's Run all, which sets the CSV data flag.
            if (!TablesFile.CheckGlobalBeforeRun(pdMain.Pdp, tdcForm.Tdcg))
                return;

            // Collects faults from building the script; its contents decide further down whether
            // the runner is called.
            EntryLog elSTP = new EntryLog(AllTexts.INF_Log_Save, strSetup);
            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try {
                string strScript;
                // The script is built as one string and written in a single call. With
                // Encoding.UTF8, WriteAllText puts a byte order mark first.
                CreateSTP.SaveScriptAsString(elSTP, strSetup, pdMain.Pdp, PurposeOfSTP.Review, tdcForm, out strScript);
                Encoding encTest = Encoding.UTF8;

                File.WriteAllText(strSetup, strScript, encTest);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                // Restored in finally, so an exception from writing cannot leave the wait cursor
                // on.
                this.Cursor = cOld;
            }
            // Any logged fault ends the run here. The log is shown modeless and owned by this
            // form, so it stays above the form and closes with it.
            if (elSTP.HasContents) {
                FormLog lvlForm = new FormLog(this, elSTP, null);
                this.AddOwnedForm(lvlForm);
                lvlForm.Show();
                return;
            }

            cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try {
                // A new runner is made for each run.
                CodeRunCL crclForm = new CodeRunCL();

                crclForm.NowRunCL(this, psMain, null, pdMain.Pdp, PurposeOfSTP.Review, strSetup, tdcForm);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                this.Cursor = cOld;
            }
        }
        #endregion

        #region DataDetails
        /// <summary>
        /// Opens the data drill window for a record block. The guards are inside the try, so an
        /// exception they raise is also shown as a message.
        /// </summary>
        private void DataDrill(DataRecordBlock drbIn) {
            try {
                if (HasNoEntries() || NeedsSaving() || NotFitForData())
                    return;

                WpfDataDrill wdd = new WpfDataDrill(this, this, pdMain, psMain, drbIn);
                System.Windows.Interop.WindowInteropHelper wddHelper = new System.Windows.Interop.WindowInteropHelper(wdd);
                wddHelper.Owner = Handle;

                // With this form on screen the drill window is modeless beside it. With the form
                // hidden, the drill window shows in the taskbar so it can be found, runs modally,
                // and the form is closed once the window closes.
                if (Visible) {
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(wdd);
                    wdd.Show();
                } else {
                    wdd.ShowInTaskbar = true;
                    wdd.ShowDialog();
                    this.Close();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes an analysis file from the general data record block and offers to open it. The
        /// file name chosen, without its extension, becomes afo.StrFileName before the header is
        /// built, so the header is built with that name. For example "D:\Jobs\Study.xml" gives
        /// "Study".
        /// </summary>
        private void AnalysisFileMakeContinue() {
            // Set before any dialog, so every path through the method, cancel included, leaves
            // wodfInProgress at DoNotOpen.
            wodfInProgress = WhyOpeningDataFile.DoNotOpen;
            try {
                DataRecordBlock drbUnknownUnweighted = dfdGeneral.drb;

                saveFileDialogAnalysis.InitialDirectory = GetProjectDirectory();

                if (saveFileDialogAnalysis.ShowDialog() == DialogResult.OK) {
                    string sFileName = saveFileDialogAnalysis.FileName;
                    Cursor cOld = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try {
                        pdMain.Pdp.afo.StrFileName = Path.GetFileNameWithoutExtension(sFileName);
                        AnalysisFileHeader afhFile = CompanionTools.CreateAnalysisFileHeader(pdMain, drbUnknownUnweighted);

                        // now Save it
                        XmlTextWriter xtwXml = new XmlTextWriter(sFileName, Encoding.UTF8);
                        xtwXml.Formatting = Formatting.Indented;
                        // now the rest of it
                        XmlSerializer xmlstrAF = new XmlSerializer(typeof(AnalysisFileHeader));
                        xmlstrAF.Serialize(xtwXml, afhFile);
                        // Closing flushes the XML and releases the file before it goes on the
                        // recent list and may be opened as a project.
                        xtwXml.Close();

                        RecentList.AddToRecentList(psMain, sFileName);

                        // The cursor is restored on both the success path and the catch path,
                        // since there is no finally here.
                        this.Cursor = cOld;
                    }
                    catch (Exception ex) {
                        this.Cursor = cOld;
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // now use it?
                    if (MessageBox.Show(sFileName + AllTexts.QUE_File_UseNow, AllTexts.INF_Banner_Question,
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                        // Opens the file just written in place of the current project when the
                        // user answers Yes.
                        OpenAnotherProject(sFileName);
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ClassicDetails
        /// <summary>
        /// Runs only the pre-processor on a chosen script and reports the output file it names.
        /// CLRunInternalPP assigns its out value before anything can fail, so cldTest can be read
        /// in both the success and the failure message. No licence check is made here.
        /// </summary>
        private void CLChooseAndRunPP() {
            openFileDialogCL.InitialDirectory = GetProjectDirectory();

            if (openFileDialogCL.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = openFileDialogCL.FileName;
            if (string.IsNullOrWhiteSpace(sFileName))
                return;

            CLDetails cldTest;
            if (CLRunInternalPP(sFileName, out cldTest))
                MessageBox.Show(AllTexts.INF_File_Saved + cldTest.StrPPOutFullName,
                                         AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(AllTexts.ERR_File_Failed + cldTest.StrPPOutFullName,
                                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Builds the details for the pre-processor from the main project and runs it without
        /// compiling. The out value is assigned first, so callers always get an object holding the
        /// script path. PP_Initialise runs outside the try, so an exception from it reaches the
        /// caller. An exception from PP_NoCompile is shown, the cursor is restored, and false is
        /// returned.
        /// </summary>
        private bool CLRunInternalPP(string strSetup, out CLDetails clDetails) {
            clDetails = new CLDetails() {
                Pdp = pdMain.Pdp,
                StrScriptFullName = strSetup
            };

            // Only BigEndianUnicode data sets IsUnicode; any other file type leaves it at the
            // value CLDetails starts with.
            if (pdMain.Pdp.ftiu == FileTypeInUse.BigEndianUnicode)
                clDetails.IsUnicode = true;


            VeldaTro.Britenix.CL.PP_Main.PP_Initialise(clDetails, false);

            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            bool result = false;
            try {
                result = VeldaTro.Britenix.CL.PP_Main.PP_NoCompile(clDetails);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                this.Cursor = cOld;
            }
            return result;
        }

        /// <summary>
        /// Runs a chosen script after the licence check. A ".stpn" file goes straight to the
        /// runner. Any other file is first put through the pre-processor, and the runner then gets
        /// the pre-processor's output file in place of the chosen one. A pre-processor failure is
        /// reported with that output name and nothing runs.
        /// </summary>
        private void CLChooseAndRunCL() {
            if (!LicensedNumber(3066))
                return;

            openFileDialogCL.InitialDirectory = GetProjectDirectory();

            if (openFileDialogCL.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = openFileDialogCL.FileName;
            if (string.IsNullOrWhiteSpace(sFileName))
                return;

            // The comparison ignores case, so "Job.STPN" matches, while "Job.stp" and
            // "Job.stpn.bak" do not.
            if (string.Compare(Path.GetExtension(sFileName), ".stpn", true) == 0) {
                // just run Checking script first
                CLRunCL(sFileName);
                return;
            }
            CLDetails cldTest;
            if (!CLRunInternalPP(sFileName, out cldTest)) {
                MessageBox.Show(AllTexts.ERR_File_Failed + cldTest.StrPPOutFullName,
                                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // CLRunCL checks the licence once more before running.
            CLRunCL(cldTest.StrPPOutFullName);
        }

        /// <summary>
        /// Runs the script named in strFullPathStart. The overload repeats the check, and a failure
        /// here returns before that overload is reached.
        /// </summary>
        private void CLRunCL() {
            if (!LicensedNumber(3066))
                return;

            CLRunCL(strFullPathStart);
        }

        /// <summary>
        /// Calls the runner with purpose CommentaryListing and a new, empty TablesDetailsClassic
        /// for each run, unlike AnalysisTablesRun, which passes the details it loaded with purpose
        /// Review. An exception from the run is shown, and finally restores the cursor.
        /// </summary>
        private void CLRunCL(string strSetup) {
            if (!LicensedNumber(3066))
                return;

            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try {
                TablesDetailsClassic tdcForm = new TablesDetailsClassic();

                CodeRunCL crclForm = new CodeRunCL();

                crclForm.NowRunCL(this, psMain, null, pdMain.Pdp, PurposeOfSTP.CommentaryListing, strSetup, tdcForm);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                this.Cursor = cOld;
            }
        }

        // CSV
        private void CLConvertCSV() {
            // Converts a chosen CSV file on a background worker while a progress window is shown.
            // The formats are gathered on the UI thread into tdcToConvert before the worker
            // starts. The method returns as soon as the worker is started, and the completed
            // handler detaches the handlers and closes the progress window.
            if (!LicensedNumber(3065))
                return;

            openFileDialogConvertCSV.InitialDirectory = GetProjectDirectory();

            if (openFileDialogConvertCSV.ShowDialog() != DialogResult.OK)
                return;

            strCSVToConvert = openFileDialogConvertCSV.FileName;
            if (string.IsNullOrWhiteSpace(strCSVToConvert))
                return;

            // Both fields are read by BwConvertCSV_DoWork on the worker thread, so they are set
            // before RunWorkerAsync.
            tdcToConvert = new TablesDetailsClassic();
            CodeTablesCSV.GetFormatsForCSV(this, psMain, pdMain.Pdp, PurposeOfSTP.CommentaryListing, tdcToConvert);

            // A new worker is made for each conversion, with progress reports and cancellation
            // turned on for the progress window.
            bwConvertCSV = new BackgroundWorker();
            bwConvertCSV.WorkerReportsProgress = true;
            bwConvertCSV.WorkerSupportsCancellation = true;
            bwConvertCSV.DoWork += new DoWorkEventHandler(BwConvertCSV_DoWork);
            bwConvertCSV.ProgressChanged += new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
            bwConvertCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

            // Held in a field because the progress and completed handlers update and close it.
            // Topmost keeps it above the main form while the work runs.
            WpfP = new WpfProgress(psMain, AllTexts.INF_Progress_TablesConvert);
            WpfP.Topmost = true;
            System.Windows.Interop.WindowInteropHelper wdfHelper = new System.Windows.Interop.WindowInteropHelper(WpfP);
            wdfHelper.Owner = Handle;
            WpfP.Show();

            // DoWork runs on a thread-pool thread. Because the worker is started from the UI
            // thread, ProgressChanged and RunWorkerCompleted are raised back on the UI thread and
            // may touch WpfP.
            bwConvertCSV.RunWorkerAsync();
        }
        /// <summary>
        /// Runs a chosen script through the pre-processor only, without running it, and shows the
        /// log of what it found.
        /// </summary>
        private void CLCheckSTP() {
            // CLRunInternalPP assigns cldTest on every path, so the log path can be read even
            // after a failed check, and the log is opened in both cases.
            openFileDialogCL.InitialDirectory = GetProjectDirectory();

            if (openFileDialogCL.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = openFileDialogCL.FileName;
            if (string.IsNullOrWhiteSpace(sFileName))
                return;

            CLDetails cldTest;
            if (!CLRunInternalPP(sFileName, out cldTest))
                MessageBox.Show(AllTexts.ERR_Check_Fail, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            CLShowLog(cldTest.StrLogFullName);
        }

        /// <summary>
        /// Shows the errors log "&lt;script&gt; Log.txt" that the last run of a chosen script left.
        /// </summary>
        private void CLViewErrors() {
            // Only a script has to be chosen; the log beside it is opened, or reported missing, by
            // CLShowLog.
            openFileDialogCL.InitialDirectory = GetProjectDirectory();

            if (openFileDialogCL.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = openFileDialogCL.FileName;
            if (string.IsNullOrWhiteSpace(sFileName))
                return;

            // ChangeExtension with null strips the extension, so "C:\Scripts\Job.stp" gives
            // "C:\Scripts\Job Log.txt".
            CLShowLog(Path.ChangeExtension(sFileName, null) + " Log.txt");
        }

        /// <summary>
        /// Opens a CL log with the program the system has for it.
        /// </summary>
        private void CLShowLog(string strLog) {
            // A missing log is reported with its full path and nothing is started.
            if (!File.Exists(strLog)) {
                MessageBox.Show(AllTexts.ERR_File_NotFound + " " + strLog, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try {
                // Quoted so a path with spaces is opened as one file.
                System.Diagnostics.Process.Start("\"" + strLog + "\"");
            }
            catch (Exception ex) {
                // Shows any failure to start a program for the file, for example when no program
                // is set for its type.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// ask worker to convert CSV file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BwConvertCSV_DoWork(object sender, DoWorkEventArgs e) {
            // Runs on the worker thread and passes the worker on, so the conversion can report
            // progress through it. If an exception ends the work, RunWorkerCompleted is still
            // raised, so the progress window is closed either way.
            CodeTablesCSV.ConvertCSV(this, psMain, pdMain.Pdp, PurposeOfSTP.CommentaryListing, strCSVToConvert, tdcToConvert, bwConvertCSV);
        }

        /// <summary>
        /// after worker has finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BwConvertCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Removing with a new delegate for the same method and target detaches the handler
            // added in CLConvertCSV, so the finished worker no longer refers back to this form.
            bwConvertCSV.DoWork -= new DoWorkEventHandler(BwConvertCSV_DoWork);
            bwConvertCSV.ProgressChanged -= new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
            bwConvertCSV.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

            WpfP.Close();
        }
        /// <summary>
        /// update progress with worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BwConvertCSV_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            // The percentage is passed on as reported. Cancel in the progress window is only seen
            // when a report arrives, and CancelAsync only sets CancellationPending, so the work
            // stops where the conversion reads that flag.
            WpfP.SetProgress(e.ProgressPercentage);
            if (WpfP.Cancelled)
                bwConvertCSV.CancelAsync();
        }
        #endregion


        #region DataRaw
        /// <summary>
        /// Shows a data file as raw CSV when no project is open. It is typed QPSMR and given its
        /// own data log and entry log, both titled with the file's path. The window is modeless and
        /// owned by this form.
        /// </summary>
        private void OpenQPSMRdaWithNoProject(string strDataFileName) {
            try {
                SpreadFileDetails sfdSPSSDim = new SpreadFileDetails(false);
                sfdSPSSDim.StrFullFileName = strDataFileName;
                sfdSPSSDim.CftSpread = CSVFileType.QPSMR;
                sfdSPSSDim.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdSPSSDim.StrFullFileName, 10000L);
                sfdSPSSDim.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdSPSSDim.StrFullFileName);
                FormRawCSV frdForm = new FormRawCSV(this, pdMain, sfdSPSSDim);

                this.AddOwnedForm(frdForm);
                frdForm.Show();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the raw data view of the main project modeless and owned by this form, so it
        /// closes with the form. null is passed as the view's third argument.
        /// </summary>
        private void DataRawView() {
            try {
                FormRawData frdForm = new FormRawData(this, pdMain, null);

                this.AddOwnedForm(frdForm);
                frdForm.Show();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the raw CSV view for details the caller has already filled in, modeless and owned
        /// by this form.
        /// </summary>
        private void DataRawCSVView(SpreadFileDetails sfd) {
            try {
                FormRawCSV frdForm = new FormRawCSV(this, pdMain, sfd);

                this.AddOwnedForm(frdForm);
                frdForm.Show();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ToolsDetails
        /// <summary>
        /// Reads a licence packet file chosen by the user and shows it in a modal window.
        /// FormLicencePacket gets the dealer key list ldvc. The licence list is shown afterwards
        /// whether or not a file was chosen. Any read or deserialisation error is shown as a
        /// message, and the licence list is then skipped.
        /// </summary>
        private void ToolsActivate() {
            // open activation key
            try {
                if (openFileDialogActivate.ShowDialog() == DialogResult.OK) {
                    string sFileName = openFileDialogActivate.FileName;

                    LicencePacket lpWrap = new LicencePacket();

                    XmlTextReader xtrXml = new XmlTextReader(sFileName);
                    // Prohibit makes a DTD in the file raise an XmlException rather than be
                    // processed, and a null resolver means no external resource is fetched.
                    xtrXml.DtdProcessing = DtdProcessing.Prohibit;
                    xtrXml.XmlResolver = null;
                    XmlSerializer xmlstr = new XmlSerializer(typeof(LicencePacket));
                    // The packet made above is replaced by the one read from the file.
                    lpWrap = (LicencePacket)xmlstr.Deserialize(xtrXml);
                    xtrXml.Close();

                    FormLicencePacket flpDetails = new FormLicencePacket(this, sFileName, lpWrap, ldvc);
                    flpDetails.ShowDialog();
                }
                ToolsViewLicences();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the licences the program holds (none read yet is an empty list), to check or delete.
        /// </summary>
        internal void ToolsViewLicences() {
            // Creating an empty collection when none is held means the check window always gets a
            // list. It also means that later calls to LicensedNumber see an empty list rather than
            // null.
            try {
                if (ldc == null)
                    ldc = new LicenceDetailsCollection();
                FormLicenceCheck flc = new FormLicenceCheck(this, ldc);
                flc.ShowDialog();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Shows the options window modally. On OK, the settings are read back from storage in
        /// place of psMain. psMain is replaced before the column widths, fonts and entry list are
        /// set up again, so all three use the new settings. Any other result leaves everything as
        /// it was.
        /// </summary>
        private void ToolsOptions(bool setClassic) {
            try {
                System.Windows.Window wdo = new WpfOptions(pdMain.Pdp, psMain, setClassic);
                System.Windows.Interop.WindowInteropHelper wHelper = new System.Windows.Interop.WindowInteropHelper(wdo);
                wHelper.Owner = Handle;
                bool? result = wdo.ShowDialog();

                if (result == true) {
                    //  options have changed; the folder and scale are not saved, so they are kept
                    ProjectSettings psRead = WpfHandleProjectSettings.LoadSettings();
                    psRead.ProgramExecutingFolder = psMain.ProgramExecutingFolder;
                    psRead.DpiScale = psMain.DpiScale;
                    psMain = psRead;
                    HandleProjectSettings.SetMainWindowWidths(this.listViewEntries, psMain.MainWindowColumnWidths);
                    SetMainFonts();
                    EntryList();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Keeps the entry list's current column widths in the settings and saves them at once.
        /// SaveSettings returns the exception instead of throwing it, so a failed save is shown
        /// here and psMain still holds the new widths.
        /// </summary>
        private void ToolsMainWidths() {
            psMain.MainWindowColumnWidths = HandleProjectSettings.GetMainWindowWidths(listViewEntries);
            Exception ex = WpfHandleProjectSettings.SaveSettings(psMain);
            if (ex != null) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion

        #region HelpDetails
        /// <summary>
        /// Shows the About window modally, with any error shown as a message.
        /// </summary>
        private void HelpAbout() {
            try {
                FormHelpAbout fhaDetails = new FormHelpAbout(this);
                fhaDetails.ShowDialog();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the help file named by the form's help provider at its table of contents. An error
        /// such as a missing help file is shown as a message.
        /// </summary>
        private void HelpContents() {
            try {
                Help.ShowHelp(this, helpProviderCompanion.HelpNamespace, HelpNavigator.TableOfContents);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        #endregion

        #region OtherDetails

        /// <summary>
        /// get the data file name from user
        /// </summary>
        private string GetDataFileName() {
            // Asks for a data file, starting in the project folder. When the project's current
            // data file exists, its name is filled in. Cancel or a blank name returns null.
            openFileDialogDataChoose.InitialDirectory = GetProjectDirectory();
            if (pdMain.Pdp.DataFullPath != null) {
                if (File.Exists(pdMain.Pdp.DataFullPath)) {
                    openFileDialogDataChoose.FileName = Path.GetFileName(pdMain.Pdp.DataFullPath);
                    // The == test is case sensitive, so "data.csv" selects the second filter but
                    // "DATA.CSV" does not. FilterIndex counts from 1, so 2 is the second filter in
                    // the dialog's list.
                    if (Path.GetExtension(pdMain.Pdp.DataFullPath) == ".csv")
                        openFileDialogDataChoose.FilterIndex = 2;
                }
            }
            if (openFileDialogDataChoose.ShowDialog() != DialogResult.OK)
                return null;

            if (string.IsNullOrWhiteSpace(openFileDialogDataChoose.FileName))
                return null;

            return openFileDialogDataChoose.FileName;
        }
        /// <summary>
        /// Finds how a data file is encoded and whether it is a CSV file. A ".asc" name, in any
        /// case, gives ASCII without opening the file. Any other file is opened with byte order
        /// mark detection, and the reader's encoding is read after the first character. For
        /// example, "x.csv" starting with FF FE gives isCSV true and little-endian Unicode. If an
        /// error occurs, UTF-8 and whatever isCSV was already set to are returned.
        /// </summary>
        private void GetFileEncoding(string strFileName,
                                     out System.Text.Encoding encoded, out bool isCSV) {
            encoded = Encoding.UTF8;            // generic
            isCSV = false;
            try {
                // Upper-casing makes the test ignore case, so "Data.Csv" counts as CSV.
                isCSV = strFileName.ToUpper().EndsWith(".CSV");

                if (strFileName.ToUpper().EndsWith(".ASC")) {
                    encoded = Encoding.ASCII;
                    return;
                }
                System.IO.StreamReader srReader = new StreamReader(strFileName, true);
                // CurrentEncoding only reflects the byte order mark once the reader has filled its
                // buffer. An empty file is never read and keeps the reader's UTF-8 default.
                if (srReader.Peek() >= 0) // force it
                    srReader.Read();
                // and read current
                encoded = srReader.CurrentEncoding;
                srReader.Close();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// save project to Plain Markup File
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="Pdp"></param>
        private bool SaveQDF(string sFileName, ProjectDetailsPortable Pdp) {
            // Writes the whole project to a project file, with UTF-8 plus a byte order mark and no
            // exception on invalid characters. The only false return is when the file cannot be
            // opened, and then nothing is changed. Once the file is open, the project name follows
            // the file name, faults while writing go to a log window, and true is returned.
            StreamWriter swQDF;
            try {
                swQDF = new StreamWriter(sFileName, false, new UTF8Encoding(true, false));
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFileName);
            // to stop reload
            this.isAskingReloadQDF = true;
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Save, sFileName);
            try {
                QDFParsingClass.SaveToProjectFile(swQDF, Pdp, 0);
            }
            catch (Exception ex) {
                elLog.AddFault(sFileName, AllTexts.ERR_Save_Fail, ex);
            }
            // Closing flushes the file before its time is read, so dtAskedReloadQDF holds the time
            // of the finished file.
            swQDF.Close();

            // The same field that LoadQDF sets from the file's time when the project is opened.
            dtAskedReloadQDF = System.IO.File.GetLastWriteTimeUtc(sFileName);
            // allow ask reload
            this.isAskingReloadQDF = false;

            if (elLog.HasContents) {
                FormLog lvlForm = new FormLog(this, elLog, null);
                this.AddOwnedForm(lvlForm);
                lvlForm.Show();
            }
            return true;
        }

        /// <summary>
        /// save 1..LastQust, including screens
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="Pdp"></param>
        /// <param name="LastQ"></param>
        internal bool SaveAnotherQDF(string sFileName, ProjectDetailsPortable Pdp, int LastQ, EntryLog elLog) {
            // Writes the project to another file up to the entry limit given in LastQ. Faults go
            // into the caller's elLog rather than a window. The writer starts as null so it is
            // closed only if it was opened. The project name is set before the file is opened, so
            // it changes even when opening fails, and true is returned in every case.
            StreamWriter swQDF = null;
            try {
                Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFileName);
                swQDF = new StreamWriter(sFileName, false, new UTF8Encoding(true, false));
                QDFParsingClass.SaveToProjectFile(swQDF, Pdp, LastQ);
            }
            catch (Exception ex) {
                elLog.AddFault(sFileName, AllTexts.ERR_Save_Fail, ex);
            }
            if (swQDF != null)
                swQDF.Close();

            return true;
        }
        #endregion

        #region EntryDetails
        /// <summary>
        /// Rebuilds the entry list from the project, keeping the selection and the highlight.
        /// inEntryList guards against a call made while a rebuild is already under way. The sorter
        /// is removed during the fill and put back in finally. BeginUpdate and EndUpdate hold back
        /// redrawing until all items are in.
        /// </summary>
        internal void EntryList() {
            if (inEntryList)
                return;
            inEntryList = true;
            listViewEntries.BeginUpdate();
            listViewEntries.ListViewItemSorter = null;

            Cursor cOld = listViewEntries.Cursor;
            listViewEntries.Cursor = Cursors.WaitCursor;
            try {
                listViewEntries.Items.Clear();

                int baseQ = 0;
                // doesn't like system going which it isn't
                if (pdMain.Pdp.Entries.Count > 0) {
                    // i runs from 1 to Count, so it is the entry's base-1 number. The third entry
                    // is passed as 3 even when the first two are hidden and not listed.
                    for (int i = 1; i <= pdMain.Pdp.Entries.Count; i++) {
                        Entry eShow = pdMain.Pdp.Entries[i - 1];
                        if (pdMain.Pdp.IsEntryHidden(eShow))
                            continue;

                        ListViewItem lviItem = new ListViewItem(eShow.Name, 0);
                        EntryListItem(eShow, i, lviItem);
                        listViewEntries.Items.Add(lviItem);
                    }
                    if (pdMain.Pdp.EntryListInfoSelected != null) {
                        foreach (EntryListInfo eliCheck in pdMain.Pdp.EntryListInfoSelected) {
                            // Entries skipped as hidden have no item, so they give -1 and stay
                            // unselected.
                            int iSelected = FindEntryInMainList(eliCheck.EntryGet);
                            if (iSelected >= 0)
                                listViewEntries.Items[iSelected].Selected = true;
                        }
                    }
                }
                // last one is in real focus
                int c = listViewEntries.SelectedItems.Count;
                if (c > 0) {
                    ListViewItem lvi = listViewEntries.SelectedItems[c - 1];
                    lvi.Focused = true;
                    // The second column holds the base-1 number as text. A value that is not a
                    // number throws, and the catch below shows the message.
                    baseQ = System.Convert.ToInt32(lvi.SubItems[1].Text);  // get base 1 number
                } else if (entryInListViewHighlightedBase1 > 0)
                    baseQ = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1);

                // The earlier highlight is cleared so that SetHighlightedInEntryList starts fresh
                // from baseQ.
                entryInListViewHighlighted = null;
                entryInListViewHighlightedBase1 = 0;
                lviEntryInListViewHighlighted = null;
                SetHighlightedInEntryList(baseQ, true, false);

            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                // Putting back the sorter makes the ListView sort the new items, once, before
                // redrawing resumes.
                listViewEntries.ListViewItemSorter = lveis;
                listViewEntries.EndUpdate();
                listViewEntries.Cursor = cOld;
            }
            // The status bar is refreshed after the try, so it reflects the list as rebuilt, or as
            // far as the rebuild got.
            SelectedToStatus();
            ChangedToStatus();
            inEntryList = false;
        }
        /// <summary>
        /// Returns the index of the item whose Tag is the entry, in the list's current sorted
        /// order, or -1 if no listed item has it. The search is linear over all items.
        /// </summary>
        internal int FindEntryInMainList(Entry entry) {
            for (int i = 0; i < listViewEntries.Items.Count; i++) {
                if (listViewEntries.Items[i].Tag as Entry == entry)
                    return i;
            }
            return -1;
        }
        #endregion

        #region SharedDetails
        /// <summary>
        /// Whether module number may run: only a loaded licence that is in force today and lists the
        /// module, or a module that comprises it in the module list, lets it run. Otherwise the user
        /// is told and false is returned.
        /// </summary>
        internal bool LicensedNumber(int number) {
            if (ldc != null) {
                // Local time is used, and both ends are inclusive: a licence stopping at 17:00
                // still passes at 17:00 exactly. The first licence that matches ends the search; a
                // null ldc, or no match at all, leads to the warning with the module number.
                DateTime now = DateTime.Now;
                foreach (LicenceDetails ld in ldc) {
                    if ((ld.lv == LicenceValidities.Valid || ld.lv == LicenceValidities.Valid_Evaluation || ld.lv == LicenceValidities.Valid_Archive)
                        && ld.Starts <= now && now <= ld.Stops && ld.Numbers != null) {
                        foreach (int licensed in ld.Numbers) {
                            if (licensed == number || ModuleComprises(licensed, number))
                                return true;
                        }
                    }
                }
            }
            MessageBox.Show(AllTexts.ERR_Licence_Fail + " " + number.ToString(), AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Whether module lists number in its Comprises, directly or through a module it comprises.
        /// Only higher numbers are followed, as in the module list view, so the search always ends.
        /// </summary>
        private bool ModuleComprises(int module, int number) {
            // Returns false when the module list holds no "Module" table. Tokens are split on
            // single spaces, so an empty token from a double space fails to parse and is skipped.
            // Numbers at or below the module itself are ignored. For example, module 5 with
            // Comprises "7 3" and module 7 with Comprises "9" give true for 9 through 7, while 3
            // is never followed.
            System.Data.DataTable dtModules = dsModuleList.Tables["Module"];
            if (dtModules == null)
                return false;
            foreach (System.Data.DataRow dr in dtModules.Rows) {
                if (Convert.ToInt32(dr["Value"]) != module || dr["Comprises"] == DBNull.Value)
                    continue;
                foreach (string s in ((string)dr["Comprises"]).Split(' ')) {
                    int within;
                    if (int.TryParse(s, out within) && within > module && (within == number || ModuleComprises(within, number)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dealer's public key that signs licence packets of this version, from those already
        /// read or else from the dealer's key file (Dealer_LicenceVersion.xml) in the program
        /// folder. Null, with the fault logged, when there is none.
        /// </summary>
        internal static System.Security.Cryptography.DSACryptoServiceProvider GetDealerKey(string sLicenceFile, LicencePacket lp,
            EntryLog elLog, LicenceDealerVersionCollection ldvcKnown, string sFolder) {
            // A key already read for the same dealer and version text is returned at once.
            // Otherwise "<Dealer>_<LicenceVersion>.xml" is read from sFolder; for example, dealer
            // "Abc" at version 2 gives "Abc_2.xml". A key read from a file is added to ldvcKnown,
            // so the next packet from that dealer and version does not read the file again. A
            // missing file or bad key XML is logged against the licence file, and null is
            // returned.
            string sVersion = lp.LicenceVersion.ToString();
            foreach (LicenceDealerVersion ldv in ldvcKnown) {
                if (ldv.Dealer == lp.Dealer && ldv.Version == sVersion)
                    return ldv.dcsp;
            }
            string sKeyFile = Path.Combine(sFolder, lp.Dealer + "_" + sVersion + ".xml");
            try {
                System.Security.Cryptography.DSACryptoServiceProvider dcsp = new System.Security.Cryptography.DSACryptoServiceProvider();
                dcsp.FromXmlString(File.ReadAllText(sKeyFile));
                ldvcKnown.Add(new LicenceDealerVersion(sVersion, lp.Dealer, dcsp));
                return dcsp;
            }
            catch (Exception ex) {
                elLog.AddFault(sLicenceFile, AllTexts.ERR_Licence_File + " " + sKeyFile, ex);
                return null;
            }
        }

        /// <summary>
        /// The module numbers of a licence, read from its space or comma separated list. A token
        /// that is no number, or a number the module list does not hold, is logged and left out.
        /// </summary>
        internal static void GetNumbers(EntryLog elLog, string sLicenceFile, System.Data.DataTable dtModules, string sNumbers, out int[] licenceNumbers) {
            // A null list is treated as empty. Runs of spaces, commas and semicolons count as one
            // break, so "10, 20;;30" gives three tokens. Semicolons are also accepted. Duplicates
            // are kept, so "10 10" gives two entries. For example, with only 10 in the module
            // list, "10,x 99" gives [10] and logs "x" and "99".
            System.Collections.Generic.List<int> numbers = new System.Collections.Generic.List<int>();
            foreach (string s in (sNumbers ?? "").Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                int number;
                bool known = false;
                if (int.TryParse(s, out number)) {
                    foreach (System.Data.DataRow dr in dtModules.Rows) {
                        if (Convert.ToInt32(dr["Value"]) == number) {
                            known = true;
                            break;
                        }
                    }
                }
                if (known)
                    numbers.Add(number);
                else
                    elLog.AddFault(sLicenceFile, AllTexts.ERR_Licence_File + " " + s);
            }
            licenceNumbers = numbers.ToArray();
        }

        /// <summary>
        /// Shows or hides the top level menus of a main menu; the items below keep their own state.
        /// </summary>
        internal static void MakeMainMenuVisible(Menu menuMain, bool visible) {
            // Only the top-level items are changed; hiding one hides its whole menu from view.
            foreach (MenuItem mi in menuMain.MenuItems)
                mi.Visible = visible;
        }

        /// <summary>
        /// The general font for the window and the list font for the entry list, from the settings.
        /// </summary>
        private void SetMainFonts() {
            // Controls that have no font of their own take the form's font, so the list view gets
            // its own font afterwards.
            Font = HandleProjectSettings.GetFontGeneral(psMain);
            listViewEntries.Font = HandleProjectSettings.GetFontListView(psMain);
        }

        /// <summary>
        /// True, after telling the user, when the project has no file yet or holds unsaved changes.
        /// </summary>
        internal bool NeedsSaving() {
            // A project that has never been saved counts as needing a save even when nothing in it
            // has changed.
            if (pdMain.Pdp.HasChanged || string.IsNullOrWhiteSpace(pdMain.Pdp.FullPath)) {
                MessageBox.Show(AllTexts.ERR_Save_Please, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the answer given in a log about supplemental warnings in the project.
        /// </summary>
        internal void WarningSupplemental(WarningsToShow wts) {
            // Marks the project changed, since the choice is stored in the project file.
            pdMain.Pdp.WarningSupplemental = wts;
            pdMain.Pdp.HasChanged = true;
            ChangedToStatus();
        }

        /// <summary>
        /// Keeps the answer given in a log about verbatim warnings in the project.
        /// </summary>
        internal void WarningVerbatim(WarningsToShow wts) {
            // Marks the project changed, since the choice is stored in the project file.
            pdMain.Pdp.WarningVerbatim = wts;
            pdMain.Pdp.HasChanged = true;
            ChangedToStatus();
        }

        /// <summary>
        /// Reads a project file into pd, replacing what pd held. bIsExport: started for an export,
        /// so faults are not shown in a log window. bIntoCopy: pd is a copy beside the main project,
        /// so the main window does not watch its file. False when the file could not be read.
        /// </summary>
        private bool LoadQDF(bool bIsExport, string sFullPath, bool bIntoCopy, ProjectDistinct pd, bool bIsReflect) {
            // The steps run in order: pd is cleared, the path, name and Reflect mark are set, the
            // file is parsed with byte order mark detection, the definitions are built, and the
            // file time is taken. HasChanged is reset last, so anything the load or the checks
            // mark as changed is cleared. On an exception, pd has already been cleared and holds
            // only what was read before the failure.
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Load, sFullPath);
            Cursor cOld = Cursor;
            Cursor = Cursors.WaitCursor;
            try {
                pd.ClearAll();
                GeneralProject.SetProjectFullPath(pd.Pdp, sFullPath);
                pd.Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFullPath);
                // Set before reading: a Reflect project takes its data from "C F" and its Reflect mark
                pd.Pdp.ProjectIsReflect = bIsReflect;
                // The reader is disposed by using, so the file is closed before the checks run and
                // before any watcher starts.
                using (StreamReader srQDF = new StreamReader(sFullPath, true)) {
                    QDFParsingClass.LoadFromProjectFile(elLog, srQDF, pd);
                }
                // Build the definitions, so that rename and remove find the references at once
                pd.Pdp.Entries.AddAllToDict();
                CheckDefinitionsClass.CheckBuildDefsAll(elLog, pd.Pdp);
                pd.Pdp.DtLastChangedQDF = File.GetLastWriteTimeUtc(sFullPath);
                pd.Pdp.HasChanged = false;
            }
            catch (Exception ex) {
                Cursor = cOld;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Cursor = cOld;
            // Only the main project is watched. The watcher looks at one file name in the file's
            // folder and at write-time changes only. SynchronizingObject makes fswQDF_Changed run
            // on this form's UI thread.
            if (!bIntoCopy) {
                dtAskedReloadQDF = pd.Pdp.DtLastChangedQDF;
                fswQDF = new FileSystemWatcher(Path.GetDirectoryName(sFullPath), Path.GetFileName(sFullPath));
                fswQDF.NotifyFilter = NotifyFilters.LastWrite;
                fswQDF.SynchronizingObject = this;
                fswQDF.Changed += new FileSystemEventHandler(fswQDF_Changed);
                fswQDF.EnableRaisingEvents = true;
            }
            // An export run keeps its faults in the log without opening a window.
            if (elLog.HasContents && !bIsExport) {
                FormLog flView = new FormLog(this, elLog, null);
                AddOwnedForm(flView);
                flView.Show();
            }
            return true;
        }

        /// <summary>
        /// Opens a project file as pd, after releasing the lock held on the file pd had before.
        /// </summary>
        private bool OpenQDF(bool bIsExport, string sFullPath, ProjectDistinct pd, bool bIsReflect) {
            // Whether pd is a copy is decided by reference: any ProjectDistinct other than pdMain
            // is loaded without a watcher.
            CompanionTools.CloseTheQDF(pd);
            return LoadQDF(bIsExport, sFullPath, pd != pdMain, pd, bIsReflect);
        }

        /// <summary>
        /// Opens a packed project (.qpsmrpr) as the main project, moving the event handlers over.
        /// </summary>
        private bool OpenQPSMRpr(string sProjectToOpen) {
            // Loads a packed project into a new ProjectDistinct, so a failed load returns false
            // and leaves pdMain untouched. The four handlers are removed from the old project
            // before pdMain is replaced and added to the new one afterwards, so events from the
            // old project no longer reach this form. The change time is taken from the packed file
            // itself.
            ProjectDistinct pdLoaded;
            if (!CompanionTools.LoadQPSMRpr(sProjectToOpen, out pdLoaded))
                return false;
            CompanionTools.CloseTheQDF(pdMain);
            pdMain.Pdp.EhEntryChanged -= new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            pdMain.Pdp.EhReloadRequested -= new ProjectDetailsPortable.EventHandlerReloadRequested(pdMain_ehReloadRequested);
            pdMain.Pdp.EhProjectChanged -= new EventHandler(pdMain_ehProjectChanged);
            pdMain.Pdp.EhHelpCall -= new ProjectDetailsPortable.EventHandlerHelpCall(pdp_ehHelpCall);
            pdMain = pdLoaded;
            pdMain.Pdp.DtLastChangedQDF = File.GetLastWriteTimeUtc(sProjectToOpen);
            pdMain.Pdp.EhEntryChanged += new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            pdMain.Pdp.EhReloadRequested += new ProjectDetailsPortable.EventHandlerReloadRequested(pdMain_ehReloadRequested);
            pdMain.Pdp.EhProjectChanged += new EventHandler(pdMain_ehProjectChanged);
            pdMain.Pdp.EhHelpCall += new ProjectDetailsPortable.EventHandlerHelpCall(pdp_ehHelpCall);
            return true;
        }

        /// <summary>
        /// Scans the project before it is saved or written out, unless noScan; faults are shown in a
        /// log. False only when the scan itself fails.
        /// </summary>
        private bool PrepareForSave(bool noScan) {
            if (noScan)
                return true;
            try {
                // The log is named after the project's full path.
                EntryLog eLog = new EntryLog(AllTexts.INF_Log_ScanBefore, pdMain.Pdp.FullPath);
                CheckEntryClass.CheckBuildAll(false, eLog, pdMain.Pdp);
                if (eLog.HasContents) {
                    FormLog flView = new FormLog(this, eLog, null);
                    AddOwnedForm(flView);
                    flView.Show();
                }
                return true;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// For a project with classic input, checks the classic limits; entries that break them are
        /// selected and logged, and false is returned.
        /// </summary>
        private bool CheckClassic() {
            // Projects without classic input pass at once. For a project with faults, the flagged
            // list, when there is one, becomes the selection: the same list object is assigned,
            // not a copy. The selection change is then passed on to the form before the log is
            // shown modeless.
            if (!pdMain.Pdp.ClassicInput)
                return true;
            EntryLog el = new EntryLog(AllTexts.INF_Log_Classic, pdMain.Pdp.FullPath);
            CheckEntryClass.CheckClassicAll(el, pdMain.Pdp);
            if (!el.HasContents)
                return true;
            if (pdMain.Pdp.EntryListInfoFlagged != null) {
                pdMain.Pdp.EntryListInfoSelected = pdMain.Pdp.EntryListInfoFlagged;
                SelectedHasChanged(false);
            }
            FormLog frmLog = new FormLog(this, el, null);
            AddOwnedForm(frmLog);
            frmLog.Show();
            return false;
        }

        /// <summary>
        /// Start request /export: with an export file named, that export is run on the opened
        /// project and the program closes; without one, the export dialog opens.
        /// </summary>
        private void DoExport() {
            // With no export file named, the export dialog opens and the program stays open.
            if (strExtraFileStart == null) {
                DataExportOnly();
                return;
            }
            CodeRunDataExport.DoExportNow(true, pdMain, strExtraFileStart);
            Close();
        }

        /// <summary>
        /// A project opened for data entry only starts the data input of all entries.
        /// </summary>
        private void DoDataEntry() {
            // false is passed on to TestDataInputFromMain unchanged.
            TestDataInputFromMain(false);
        }

        /// <summary>
        /// A project opened for analysis only opens the tables.
        /// </summary>
        private void DoAnalysis() {
            // Passes the same guards and licence check as the tables menu action, with the summary
            // flag off.
            AnalysisTablesOpen(false);
        }

        /// <summary>
        /// For a ClickOnce install: fetches and installs an available update, then restarts.
        /// </summary>
        private void InstallUpdateSyncWithInfo() {
            try {
                // CurrentDeployment throws when the program was not installed through ClickOnce,
                // and that exception is shown by the catch below. Update downloads and installs
                // the new version synchronously before Restart starts it.
                System.Deployment.Application.ApplicationDeployment ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
                if (ad.CheckForUpdate()) {
                    ad.Update();
                    Application.Restart();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
    #endregion
}
