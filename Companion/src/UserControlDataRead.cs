using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// class to read raw or CSV data or load a pre-loaded file and read it
    /// </summary>
    public class UserControlDataRead : UserControl
    {
        internal string strFullDataName;    //full name of data file being read

        #region --------------------------variables

        Companion mainClass;            // parent of the control and host of main variables
        ProjectDistinct pdMain;         // project or selection whose data next used
        Form formOwner;                 // form on which a progress window is based
        DataFileDataList dfdl;          // input list of files to read
        DataReadRequest drr;            // what is being asked to read
        DataFileOptions dfo;            // options for reading and what is done after
        DataFileData dfd;               // number in list of the file being read
        VerbatimInfo vi;                // information about the table of verbatim data

        RawDataDetails rdd;             // details of the raw data background read
        SpreadFileDetails sfd;          // details of data in CSV type Spread background read

        bool couldReadData;             // able to read data later
        bool ownerClosing;              // set when the owner is closing
        bool stopUsed;                  // set when Stop has been used
        int verbatimNoMatch;            // count how many unmatched Verbatim details
        string strProgress;             // original progress area text in which % is shown
        string strFullVerbatim;         // file name for Verbatim details

        #endregion

        #region --------------------------new and event actions

        /// <summary>
        /// needed as a start
        /// </summary>
        public UserControlDataRead()
        {
            InitializeComponent();
        }

        /// <summary>
        /// set handling for the class
        /// </summary>
        private void UserControlDataRead_Load(object sender, System.EventArgs e)
        {
            // The designer's progress text is saved, so it can be put back after the stage texts
            // have replaced it.
            strProgress = labelProgress.Text;
            backgroundWorkerCSV.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerCSV_ProgressChanged);
            backgroundWorkerCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerCSV_RunWorkerCompleted);
            backgroundWorkerCSVColumns.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerCSVColumns_ProgressChanged);
            backgroundWorkerCSVColumns.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerCSVColumns_RunWorkerCompleted);
            backgroundWorkerCSVData.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerCSVData_ProgressChanged);
            backgroundWorkerCSVData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerCSVData_RunWorkerCompleted);
            backgroundWorkerRaw.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerRaw_ProgressChanged);
            backgroundWorkerRaw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerRaw_RunWorkerCompleted);
            backgroundWorkerData.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerData_ProgressChanged);
            backgroundWorkerData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerData_RunWorkerCompleted);
            backgroundWorkerCheck.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerCheck_ProgressChanged);
            backgroundWorkerCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerCheck_RunWorkerCompleted);
            backgroundWorkerVerbatimCSV.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerVerbatimCSV_ProgressChanged);
            backgroundWorkerVerbatimCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerVerbatimCSV_RunWorkerCompleted);
        }

        public delegate void DataReadNewFileDelegate(object sender, EventArgs ea);
        ///<summary>
        ///Informing the parent that a new file will be read
        ///</summary>
        public event DataReadNewFileDelegate DataReadNewFile;

        public delegate void DataReadInProgressDelegate(object sender, EventArgs ea);
        ///<summary>
        ///Informing the parent that what is in the user control has changed
        ///</summary>
        public event DataReadInProgressDelegate DataReadInProgress;

        public delegate void DataReadFinishedDelegate(object sender, CancelEventArgs cea);
        ///<summary>
        ///Informing the parent that what is in the user control has changed
        ///</summary>
        public event DataReadFinishedDelegate DataReadFinished;

        #endregion

        #region --------------------------open or re-open a data file

        /// <summary>
        /// set paremeters for opening the data file by use of 'drr' and 'dfo'
        /// </summary>
        public void DataReadStart(Companion mainClassIn, ProjectDistinct pdMainIn, Form formOwnerIn,
            DataFileDataList dfdlIn, DataReadRequest drrIn, DataFileOptions dfoIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            formOwner = formOwnerIn;
            dfdl = dfdlIn;
            drr = drrIn;
            dfo = dfoIn;

            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;

            if (dfo.BuildingSampleForCATI)
            { // available only for Sample Source file for a CATI system
                buttonOpen.Visible = false;
                buttonNew.Visible = false;
                checkBoxNewAsCSV.Visible = false;
                buttonPrepare.Visible = false;
                checkBoxFromRaw.Visible = false;
            }

            // The layout is refreshed after the control has finished resizing, not during this
            // call.
            BeginInvoke(new MethodInvoker(RefreshLayoutNow));
            buttonPrepare.Enabled = !dfo.MustNotBePrepared;
            ownerClosing = false;
            // The state left from any earlier request is reset, because the same control is used
            // again for each request.
            stopUsed = false; strFullDataName = null;

            vi = new VerbatimInfo();           
            ToolStripProgress(false);           // set not visible for progress
            labelProgress.Text = strProgress;   // normal data count wanted

            if (drr == DataReadRequest.PrepareFile || drr == DataReadRequest.ChooseFileToRead)
            {
                checkBoxFromRaw.Checked = false; checkBoxFromRaw.Visible = true;
                // Choosing or preparing starts with an empty list. A file is added only when it is
                // opened.
                dfdl.Clear(); // none as yet
                if (dfo.ForInputData)
                {     // source file loaded now
                    // is from "Specify File to Prepare For Reading" - NOT Unknown "Browse"
                    strFullDataName = Path.Combine(pdMain.Pdp.ProjectDirectory, pdMain.Pdp.ProjectName + " " + pdMain.Pdp.strUserName);
                    if (pdMain.Pdp.BinaryDataFormat)
                        strFullDataName = Path.ChangeExtension(strFullDataName, ".cba");
                    else strFullDataName = Path.ChangeExtension(strFullDataName, ".asc");
                    couldReadData = true; buttonOpen.Visible = true;
                }
                else if(pdMain.Pdp.DataFullPath!=null && File.Exists(pdMain.Pdp.DataFullPath))
                {
                    strFullDataName = pdMain.Pdp.DataFullPath;
                    couldReadData = true; buttonOpen.Visible = true;
                }
                else
                {
                    couldReadData = true; buttonOpen.Visible = false;
                }
            }
            else if (drr == DataReadRequest.StartLoadingThese ||
                drr == DataReadRequest.MakeResultsFiles || drr == DataReadRequest.OneFileFromOnline
                || drr == DataReadRequest.OfficeMoving || drr == DataReadRequest.VerbatimCheck)
            {
                checkBoxFromRaw.Checked = true; checkBoxFromRaw.Visible = false;
                // file already in list - select it now
                int iLoc = dfdl[0]; dfd = mainClass.dfdc[iLoc];
                dfd.IsLoadingNow = true; dfd.dec = dfo.Dec;
                strFullDataName = dfd.strFullName;                      // name for later
                couldReadData = false; buttonBrowse.Enabled = false; buttonOpen.Visible = false;
            }
            else if (drr == DataReadRequest.NamedFileToLoad)
            {
                strFullDataName = dfo.StrReadNamedFile; //  name to open
                couldReadData = false; buttonBrowse.Enabled = false; buttonOpen.Visible = false;
                FileToReadWhereInList();  // check if already read
            }
            else
            {
                // Any other request type is not handled here and throws.
                throw new ArgumentException(AllTexts.ERR_Program_Arg + " - DataReadStart");
            }

            if (strFullDataName != null)
            {
                labelFolder.Text = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar;
                labelFile.Text = Path.GetFileName(strFullDataName);
            }
            else {  labelFolder.Text = ""; labelFile.Text = ""; }

            if (drr == DataReadRequest.StartLoadingThese)
            { // come from timer, after the file details are collected
                if (dfd.drft == DataFileType.raw) FileToReadGetRaw();
                else if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel) FileToReadCSVGet();
            }
            else if (drr == DataReadRequest.MakeResultsFiles)
            { // from timer
                ReadAgainLoad();
            }
            else if (drr == DataReadRequest.OfficeMoving)
            { // from timer
                FileToReadCheck();
            }
            else if (drr == DataReadRequest.OneFileFromOnline)
            { // not yet read in
                FileToReadWhereInList();
            }
            else if (drr == DataReadRequest.VerbatimCheck)
            { // not yet read in
                CheckForVerbatimFile();
            }
        }

        /// <summary>
        /// timer tick to start reload
        /// </summary>
        private void timerReload_Tick(object sender, EventArgs e)
        {
            // Each tick cancels every worker except the raw reader and the first CSV workers. The
            // restart below waits until nothing at all is busy, so two workers never share
            // dfd.drb.
            StopAllButRawNow();     // stop all background operations

            // The timer keeps ticking every 200 ms until every worker has finished cancelling.
            // Only then does it stop and start the reload once.
            if (AnyBackgroundRunning() == false)
            {
                timerReload.Stop();
                // A reload of raw data goes straight to loading the questions. The raw scan is
                // already done, because ReadAgainLoad only starts the timer after ReadDone or
                // Stopped. Spreadsheet data is loaded again from the file.
                if (dfd.drft == DataFileType.raw) FileToReadGetQuestions();
                else if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel) FileToReadCSVGet();
            }
        }

        /// <summary>
        /// timer tick to test if file details being loaded - 
        /// display the progress text if loading
        /// </summary>
        private void timerWait_Tick(object sender, EventArgs e)
        {
            // Another user of the same file details is still loading them. The progress label
            // blinks every 500 ms until that load ends, then this control takes up the loaded
            // data.
            if (dfd.IsLoadingNow)
            {
                labelProgress.Visible = !labelProgress.Visible;
            }
            else
            {
                timerWait.Stop();
                UsePreLoaded();
            }
        }

        /// <summary>
        /// make sure the control has completed its resizing
        /// and now correct all labels
        /// </summary>
        private void RefreshLayoutNow()
        {
            panelRead.PerformLayout();
        }

        #endregion

        #region --------------------------user control wanted

        /// <summary>
        /// open file button wanted - just open the file you are ready to read
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            FileToReadWhereInList();          // get details to read file
        }

        /// <summary>
        /// browse for file - to be prepared and then read
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (IsBusyNow()) return;
            FileToReadOpen();
        }

        /// <summary>
        /// reready list wanted - show the browser with them
        /// </summary>
        private void buttonReadyList_Click(object sender, EventArgs e)
        {
            if (IsBusyNow()) return;
            FileUsedList();     // ready list wanted
        }

        /// <summary>
        /// new data file wanted - create a new raw or CSV data file
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            CreateNewDataFileToRead();
        }

        /// <summary>
        /// change of CSV to new file
        /// </summary>
        private void checkBoxNewAsCSV_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// prepare file wanted only
        /// </summary>
        private void buttonPrepare_Click(object sender, EventArgs e)
        {
            if (IsBusyNow()) return;
            FilePrepare();
        }

        private void checkBoxFromRaw_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// stop button wanted
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            StopReadingNow();
        }

        #endregion

        #region --------------------------background controls

        /// <summary>
        /// stop the background readers
        /// </summary>
        private void StopReadingNow()
        {
            if (backgroundWorkerCSV.IsBusy) backgroundWorkerCSV.CancelAsync();
            if (backgroundWorkerCSVColumns.IsBusy) backgroundWorkerCSVColumns.CancelAsync();
            if (backgroundWorkerCSVData.IsBusy) backgroundWorkerCSVData.CancelAsync();
            if (backgroundWorkerRaw.IsBusy) backgroundWorkerRaw.CancelAsync();
            if (backgroundWorkerData.IsBusy) backgroundWorkerData.CancelAsync();
            if (backgroundWorkerCheck.IsBusy) backgroundWorkerCheck.CancelAsync();
            if (backgroundWorkerVerbatimCSV.IsBusy) backgroundWorkerVerbatimCSV.CancelAsync();
        }

        /// <summary>
        /// stop the background readers but not the raw file
        /// </summary>
        private void StopAllButRawNow()
        {
            if (backgroundWorkerCSVData.IsBusy) backgroundWorkerCSVData.CancelAsync();
            if (backgroundWorkerData.IsBusy) backgroundWorkerData.CancelAsync();
            if (backgroundWorkerCheck.IsBusy) backgroundWorkerCheck.CancelAsync();
            if (backgroundWorkerVerbatimCSV.IsBusy) backgroundWorkerVerbatimCSV.CancelAsync();
        }

        /// <summary>
        /// stop the background readers  - true if any still running
        /// </summary>
        private bool AnyBackgroundRunning()
        {
            if (backgroundWorkerCSV.IsBusy) return true;
            if (backgroundWorkerCSVColumns.IsBusy) return true;
            if (backgroundWorkerCSVData.IsBusy) return true;
            if (backgroundWorkerRaw.IsBusy) return true;
            if (backgroundWorkerData.IsBusy) return true;
            if (backgroundWorkerCheck.IsBusy) return true;
            if (backgroundWorkerVerbatimCSV.IsBusy) return true;
            return false;           // all finished
        }

        /// <summary>
        /// owner closing so closing now 
        /// </summary>
        internal void ClosingOwner()
        {
            // This flag makes each completion handler finish at once, without going on to dialogs
            // or further stages.
            ownerClosing = true;            // general use 
            StopReadingNow();
        }

        internal bool IsDataAvailable()
        {
            if (dfd == null) return false;
            if (dfd.IsDataAvailable(true) == true) return true;
            else return false;
        }

        #endregion

        #region --------------------------common file reading steps

        /// <summary>
        /// automatically try to read the file if called for
        /// </summary>
        internal void AutomaticLoad()
        {
            if (couldReadData)      // requested on the close and need to load
            {
                FileToReadWhereInList();
            }
        }

        /// <summary>
        /// read the file again - go back and read it again
        /// </summary>
        internal void ReadAgainLoad()
        {
            // Only a finished or stopped load is reloaded. While a read is still in progress
            // nothing happens, so a worker is never restarted while it is busy.
            if (dfd.drft == DataFileType.raw)     // can only go back for raw data
            {
                if (dfd.rdp == RawDataProgress.ReadDone || dfd.rdp == RawDataProgress.Stopped)
                { // not checked the file if no data so no checks in list
                    // The read and check states are reset first, so that the later steps run again
                    // and no earlier result is reused.
                    dfd.dcp = DataCheckProgress.Unknown;
                    dfd.drp = DataReadProgress.Unknown;
                    StopAllButRawNow();
                    timerReload.Start();
                }
            }
            else if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel)
            {
                // For spreadsheet files the data set must exist or have been stopped before the
                // reload can begin again.
                if (dfd.csvdp == CSVDataProgress.DataSet || dfd.csvdp == CSVDataProgress.Stopped)
                { // data part already re-read
                    dfd.dcp = DataCheckProgress.Unknown;
                    dfd.drp = DataReadProgress.Unknown;
                    StopAllButRawNow();
                    timerReload.Start();
                }
            }
        }

        /// <summary>
        /// the list of files created wanted - read in the chosen file
        /// </summary>
        private void FileUsedList()
        {
            try
            {
                FormDataOpenUsed fDataUsed = new FormDataOpenUsed(mainClass, pdMain.Pdp, dfo);
                if (fDataUsed.ShowDialog() == DialogResult.Cancel) return;
                strFullDataName = fDataUsed.strFullFileName;
                pdMain.Pdp.DataFullPath = strFullDataName;
                labelFolder.Text = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar;
                labelFile.Text = Path.GetFileName(strFullDataName);
                FileToReadWhereInList();            // get the data read in
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// file prepare wanted - give the options available
        /// </summary>
        private void FilePrepare()
        {
            try
            {
                FormDataPrepare fDataPrep = new FormDataPrepare(mainClass, pdMain, dfdl);
                formOwner.AddOwnedForm(fDataPrep);
                if (fDataPrep.ShowDialog() == DialogResult.Cancel || dfdl.Count==0) return;
                int iLoc = dfdl[0];
                dfd = mainClass.dfdc[iLoc];
                labelProgress.Text = AllTexts.INF_File_Records + " " + dfd.drb.DataTable.Rows.Count.ToString();
                if (DataReadNewFile != null) DataReadNewFile(this, new EventArgs());
                FileToReadFinished(true);
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// choose a file to use on which to check readable
        /// </summary>
        private void FileToReadOpen()
        {
            try
            {
                if (dfo.BuildingSampleForCATI)
                {
                    openFileDialogForSample.InitialDirectory = mainClass.GetProjectDirectory();
                    if (openFileDialogForSample.ShowDialog() != DialogResult.OK) return;    // show the open dialogue
                    strFullDataName = openFileDialogForSample.FileName;
                }
                else
                {
                    openFileDialogDataRead.InitialDirectory = mainClass.GetProjectDirectory();
                    if (pdMain.Pdp.DataFullPath != null && File.Exists(pdMain.Pdp.DataFullPath)) openFileDialogDataRead.FileName = pdMain.Pdp.DataFullPath;
                    if (openFileDialogDataRead.ShowDialog() != DialogResult.OK) return;
                    strFullDataName = openFileDialogDataRead.FileName;
                }
                if (string.IsNullOrWhiteSpace(strFullDataName)) return;                // nothing available
                if (strFullDataName.Length == 0) { strFullDataName = null; return; }                // nothing available
                pdMain.Pdp.DataFullPath = strFullDataName;
                labelFolder.Text = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar;
                labelFile.Text = Path.GetFileName(strFullDataName);
                FileToReadWhereInList();            // get the data read in
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// find details of file in list if available or build new details
        /// in list - may be asked to change certain files
        /// </summary>
        private void FileToReadWhereInList()
        {
            int iLoc; 
            string strSearchFileName;
            // Once a read has been started here, AutomaticLoad will not start a second one.
            couldReadData = false;              // so cannot be loaded later if requested
            buttonOpen.Visible = false;         // unnecessary now
            labelPreloaded.Visible = false;     // may be visible if reselect what's on list
            strSearchFileName = strFullDataName;        // name of the data file

            try
            {
                // Dead entries are removed before the search, so the loop never matches a file
                // whose details are no longer valid.
                mainClass.dfdc.ClearDead();             // remove any deead brokered ones 
                // search all the list of data file details that exist to see if this is one of them
                for (iLoc = mainClass.dfdc.Count - 1; iLoc >= 0; iLoc--)
                {
                    DataFileData dfdOne = mainClass.dfdc[iLoc];
                    if (dfdOne.strFullName == strSearchFileName)
                    {
                        // A file being updated elsewhere may not be opened for update again. A
                        // file that is only viewed may be shared.
                        if (dfo.WillUpdate)
                        {   // not allowed to update whan we may also update in the count
                            if (dfdOne.HowManyUpdating > 0) 
                            {
                                MessageBox.Show(AllTexts.ERR_File_OpenUpdate, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                return;
                            }
                        }
                        // A prepare request always forces the full set of checks, even for a file
                        // that has already been read.
                        if (drr == DataReadRequest.PrepareFile) dfdOne.drs = DataReadStatus.AllChecksToDo;
                        // These statuses mean the data must be read again from scratch. The loop
                        // is left and a new entry is made below.
                        if (dfdOne.drs == DataReadStatus.DetailsForEnquiries || dfdOne.drs == DataReadStatus.AllChecksToDo) break;
                        // A file whose records were freed (as Refresh leaves the file it wrote) is read anew too.
                        if (dfdOne.drs == DataReadStatus.Dead) break;
                        // When the user asks for the raw file, a new entry is built. The existing
                        // one is marked as needing its details again.
                        if (checkBoxFromRaw.Checked)
                        {
                            dfdOne.drs = DataReadStatus.DetailsForEnquiries;
                            break;                      // need raw file from scratch
                        }
                        // can now start to use this file contents
                        labelPreloaded.Visible = true;  // tell user what is happening
                        buttonOpen.Visible = false;     // in case a file opened then wanted again
                        labelFile.Visible = false;
                        labelFolder.Visible = false;
                        this.Update();
                        // The pause gives the preloaded label time to be painted before any
                        // further work runs on the UI thread.
                        System.Threading.Thread.Sleep(100);    // make sure the label is seen
                        // ready to count usage to tell if still needed if told to be deleted
                        if (dfo.WillUpdate) dfdOne.HowManyUpdating++;
                        else dfdOne.HowManyViewing++;
                        // make sure only this file is in the list, as it may have been set for another file
                        dfdl.Clear(); dfdl.Add(iLoc);
                        dfd = dfdOne;
                        if (DataReadNewFile != null) DataReadNewFile(this, new EventArgs());
                        // A load that is still running on these details is not started again. The
                        // wait timer takes over until it finishes.
                        if (dfd.IsLoadingNow)           // being prepared so wait for it to finish
                        {
                            labelProgress.Visible = true;
                            labelProgress.Text = AllTexts.PRO_Raw_Busy;
                            timerWait.Start();
                            return;
                        }
                        UsePreLoaded();                 // data already there - check the progress of the preparation
                        return;
                    }
                }

                // make new entry for this read-in file record
                dfdl.Clear();                   // before the new one - as is the only one for this file
                // The index is taken before the Add below, so it equals the position the new entry
                // will get, counted from 0.
                iLoc = mainClass.dfdc.Count;
                // IsLoadingNow is set from the start. IsBusyNow and other users of the list then
                // treat the file as busy until FileToReadFinished clears it.
                dfd = new DataFileData(strFullDataName, dfo.Dec) { IsLoadingNow = true };
                if (dfo.WillUpdate) dfd.HowManyUpdating++;
                else dfd.HowManyViewing++;
                dfd.GetFileTypeFromSuffix();
                CSVFileType cftTrial = HandleSpread.GetSpreadFileType(dfd.strFullName);
                vi = new VerbatimInfo();                // new Verbatim type file details
                // When the suffix does not settle the type, the user chooses. Yes means
                // spreadsheet, No means raw, and Cancel leaves the list unchanged.
                if (dfd.drft == DataFileType.Unknown)          // have to work out whether raw or csv type file from its content
                {
                    DialogResult drWhat = MessageBox.Show(AllTexts.QUE_Data_Spread, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (drWhat == DialogResult.Cancel) { dfd.IsLoadingNow = false; return; }    // no prepare done
                    else if (drWhat == DialogResult.Yes) dfd.drft = DataFileType.spreadsheet;
                    else dfd.drft = DataFileType.raw;
                }
                else if (dfd.drft == DataFileType.excel && cftTrial == CSVFileType.unknown)
                {
                    if (MessageBox.Show(AllTexts.WAR_Spreadsheet_Text, AllTexts.INF_Banner_Warning,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) { dfd.IsLoadingNow = false; return; }
                }

                mainClass.dfdc.Add(dfd);    // now put in list at end
                dfdl.Add(iLoc);             // as base 0
                // The record block is created after the entry is in the list. DataReadNewFile can
                // then tell the host about a complete entry.
                dfd.drb = new DataRecordBlock(pdMain.Pdp);       // all details of the data and write name and verbatim names
                if (DataReadNewFile != null) DataReadNewFile(this, new EventArgs());
                if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel) FileToReadCSVGet();
                else FileToReadGetRaw();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);                
            }
        }

        /// <summary>
        /// start loading a CSV type data file in the background
        /// </summary>
        private void FileToReadCSVGet()
        {
            try
            {
                // Resetting the stage and the checks first means a failed open leaves no stale
                // progress from an earlier load.
                dfd.csvdp = CSVDataProgress.SeparatorCheck;
                dfd.drb.ClearChecks();
                // Earlier spreadsheet details on this block are closed before they are replaced,
                // so their files do not stay open.
                if (dfd.drb.sfd != null) dfd.drb.sfd.CloseAll();     // close any earlier spreadsheet details
                sfd = new SpreadFileDetails(false) { StrFullFileName = dfd.strFullName };
                dfd.drb.DataName = sfd.StrFullFileName;
                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
                sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName);
                sfd.BwSpread = backgroundWorkerCSV;
                dfd.drb.sfd = sfd;
                // Only the text formats are opened here. Other formats are left for the background
                // loader to open.
                if (sfd.CftSpread == CSVFileType.flatcomma || sfd.CftSpread == CSVFileType.extendedcomma
                    || sfd.CftSpread == CSVFileType.tabbed)
                {   // text type spreadsheet to be opened first
                    if (SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfd) == false)
                    {
                        FileToReadFinished(false);
                        return;
                    }
                    // An empty text file ends the load with no checks, before any worker is
                    // started.
                    if (sfd.MessageEmpty)
                    {
                        dfd.dcp = DataCheckProgress.NoChecks;
                        FileToReadFinished(false);
                        return;
                    }
                }
                ToolStripProgress(true);
                // The write time is recorded when the load starts. Later changes to the file can
                // then be compared against it.
                dfd.dtLastWritten = File.GetLastWriteTime(strFullDataName);
                backgroundWorkerCSV.RunWorkerAsync();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                FileToReadFinished(false);
            }
        }

        /// <summary>
        /// start checking the columns of the CSV data in the background
        /// </summary>
        private void FileToReadCSVColumns()
        {
            // A new log is made for each stage, so messages from earlier stages are not mixed in.
            // 1000 is passed as the log limit here, and raw loads pass 10000.
            dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Load, sfd.StrFullFileName, 1000L);
            dfd.drb.bwData = backgroundWorkerCSVColumns;
            ToolStripWait();
            backgroundWorkerCSVColumns.RunWorkerAsync();
        }

        /// <summary>
        /// check the CSV content and start getting the data - false if not started
        /// </summary>
        private bool FileToReadCSVContent()
        {
            try
            {
                EntryLog elCheck = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
                // This first checks the CSV content. Any warnings or errors must be accepted in
                // the log dialog before the data set is built.
                if (CodeReadData.CheckCSVContent(false, pdMain, elCheck, dfd, !dfo.BuildingSampleForCATI, true, false) == false) return false;
                if (elCheck.HasWarningsOrErrors &&
                    new FormLog(mainClass, elCheck, AllTexts.QUE_Ask_Proceed).ShowDialog() != DialogResult.OK) return false;
                // When a CATI sample is being built, only the entries up to the last one used in
                // the file are kept.
                if (dfo.BuildingSampleForCATI) dfd.drb.UsedEntriesOnly(dfd.drb.sfd.LastEntryUsedBase1);
                dfd.drb.MakeDataSet();
                dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Load, sfd.StrFullFileName, 1000L);
                dfd.drb.bwData = backgroundWorkerCSVData;
                ToolStripWait();
                backgroundWorkerCSVData.RunWorkerAsync();
                return true;
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// start reading a raw data file in the background
        /// </summary>
        private void FileToReadGetRaw()
        {
            try
            {
                dfd.rdp = RawDataProgress.ReadSet;
                dfd.drb.ClearChecks();
                // The files of earlier raw details on this block are closed before new details
                // replace them.
                if (dfd.drb.RawDataDetails != null) dfd.drb.RawDataDetails.ClearAllFiles();
                rdd = new RawDataDetails(pdMain.Pdp);
                dfd.drb.RawDataDetails = rdd;
                dfd.drb.DataName = dfd.strFullName;
                RawFileDetails rfdRead = new RawFileDetails(dfd.strFullName);
                // Opening and preparing must both succeed before the worker starts. If either
                // fails, the load is ended with no data.
                if (RawDataTools.OpenRawData(pdMain, rfdRead, dfo.ForInputData) == false)
                {
                    FileToReadFinished(false);
                    return;
                }
                rdd.DataLogCurrent = new DataLog(AllTexts.INF_Log_Scan, dfd.strFullName, 10000L);
                if (rdd.RawDataOpenReadPrepare(true, rfdRead, true, true, backgroundWorkerRaw) == false)
                {
                    FileToReadFinished(false);
                    return;
                }
                ToolStripProgress(true);
                dfd.dtLastWritten = File.GetLastWriteTime(strFullDataName);
                backgroundWorkerRaw.RunWorkerAsync();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                FileToReadFinished(false);
            }
        }

        /// <summary>
        /// start loading the questions from the raw data in the background
        /// </summary>
        private bool FileToReadGetQuestions()
        {
            try
            {
                // The block is reset for the project's current settings before the questions are
                // loaded again. This is why a reload can reflect changed options.
                dfd.drb.PrepareForReload(pdMain.Pdp);
                dfd.drp = DataReadProgress.SetRead;
                dfd.dcp = DataCheckProgress.Unknown;
                dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Scan, strFullDataName, 10000L);
                // The list holds exactly one index here, set by FileToReadWhereInList or
                // FilePrepare.
                int iLoc = dfdl[0];
                dfd.drb.LoadDataPrepare(iLoc, dfo.Dnr, backgroundWorkerData);
                ToolStripWait();
                backgroundWorkerData.RunWorkerAsync(true);
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        /// <summary>
        /// start checking the data in the background
        /// </summary>
        private bool FileToReadCheck()
        {
            try
            {
                dfd.dcp = DataCheckProgress.CheckSet;
                // The log title shows what kind of check this is. Cleaned data comes first, then
                // the before-cleaning flag in dec, then the normal scan.
                if (dfo.IsCleaned)
                    dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_ScanCleaned, dfd.drb.DataName, 10000L);
                else if ((dfd.dec & DataEditChecks.Clean) != 0)
                    dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_ScanBefore, dfd.drb.DataName, 10000L);
                else
                    dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Scan, dfd.drb.DataName, 10000L);
                dfd.drb.CheckDataPrepare(dfd.MainWindowSelected, dfd.CheckZZZ, dfd.dec, backgroundWorkerCheck);
                ToolStripWait();
                backgroundWorkerCheck.RunWorkerAsync(false);
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        /// <summary>
        /// create new data file - got the name and was asked to create it
        /// </summary>
        private void CreateNewDataFileToRead()
        {
            SaveFileDialog sfdBox = null; 
            SpreadFileDetails sfdOut;
            SpreadFileDetails sfdVerbatim;
            DataLog dlData;
            RawDataTypes rdtIn = RawDataTypes.None;
            
            try
            {
                if (checkBoxNewAsCSV.Checked) sfdBox = saveFileDialogCSV;
                else if (pdMain.Pdp.BinaryDataFormat) sfdBox = saveFileDialogRawBinary;
                else sfdBox = saveFileDialogRawCharacter;
                sfdBox.InitialDirectory = mainClass.GetProjectDirectory();
                if (sfdBox.ShowDialog() != DialogResult.OK) return;
                // The save dialog can return OK with an empty name. Nothing is created in that
                // case.
                if (sfdBox.FileName == null || sfdBox.FileName.Length == 0) return;

                strFullDataName = sfdBox.FileName;    // name of the data file
                // The new file is recorded in history along with the machine and project path
                // before it is written.
                new HistoryFileLine(strFullDataName, AllTexts.CON_Data_New)
                {
                    strExtra2 = Environment.MachineName,
                    strExtra3 = pdMain.Pdp.FullPath
                }.HistoryFileAdd();

                if (checkBoxNewAsCSV.Checked)
                {   // spreadsheet to be written
                    // Data locations are fixed for CSV before the header is written, so the
                    // headings match the project's current entries.
                    CompanionTools.FixForCSVData(pdMain, formOwner);
                    // make empty data spreadsheet - no later header lines to write
                    sfdOut = new SpreadFileDetails(false) { CftSpread = CSVFileType.extendedcomma, StrFullFileName = strFullDataName };
                    sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000L);
                    sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
                    DataRecordBlock drbLocal = new DataRecordBlock(pdMain.Pdp); drbLocal.MakeDataSet();
                    sfdOut.DtInUse = new DataTable(sfdOut.StrFullFileName);    // overall table
                    drbLocal.OutputCSVHeader(sfdOut);      // add in logical column headings
                    // write out in overal table form to add NewLine as first row
                    HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.ExportTable); sfdOut.CloseAll();
                }
                else
                {
                    CompanionTools.FixDataLocations(pdMain, formOwner);
                    RawDataDetails rddLocal = new RawDataDetails(pdMain.Pdp);
                    dlData = new DataLog(AllTexts.INF_Log_Save, sfdBox.FileName, 10000L);
                    if (rddLocal.RawDataOpenWrite(sfdBox.FileName, dlData, out rdtIn))
                    {
                        // A binary project must get one of the binary raw types from the chosen
                        // extension, and a character project one of the character types. A
                        // mismatch only warns, and the file is still used.
                        if (pdMain.Pdp.BinaryDataFormat)
                        {
                            if (rdtIn != RawDataTypes.BibBinary && rdtIn != RawDataTypes.BibScrambled
                                && rdtIn != RawDataTypes.BibZip)
                                MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                        else if (rdtIn != RawDataTypes.Character && rdtIn != RawDataTypes.ACECompressed)
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    if (dlData.HasContents)
                    {
                        FormDataLog fDataLog = new FormDataLog(mainClass, dlData);
                        formOwner.AddOwnedForm(fDataLog);
                        fDataLog.Show();
                    }
                    rddLocal.Dispose();
                    // check if any Verbatim details involved - if produce a new blank file
                    if (pdMain.Pdp.Entries.HasVerbatimEntries() == true)
                    {
                        sfdVerbatim = new SpreadFileDetails(false) { CftSpread = CSVFileType.extendedcomma };
                        sfdVerbatim.StrFullFileName = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar +
                            Path.GetFileNameWithoutExtension(sfdBox.FileName) + " " + AllTexts.CON_File_Verbatim + ".csv";
                        sfdVerbatim.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdVerbatim.StrFullFileName, 10000L);
                        sfdVerbatim.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdVerbatim.StrFullFileName);
                        new HistoryFileLine(sfdVerbatim.StrFullFileName, AllTexts.CON_Data_New)
                        {
                            strExtra2 = Environment.MachineName,
                            strExtra3 = pdMain.Pdp.FullPath
                        }.HistoryFileAdd();

                        DataRecordBlock drbLocal = new DataRecordBlock(pdMain.Pdp);
                        // The list of verbatim columns must be built first, because the new table
                        // takes its headings from it.
                        drbLocal.VerbatimEntriesList(null);         // we need the list of verbatim columns first
                        drbLocal.MakeNewVerbatimTable(sfdVerbatim);  // make table with dummy headings and empty rows
                        HandleSpread.SaveDataToCSV(sfdVerbatim, CSVSaveType.ExportTable); sfdVerbatim.CloseAll();
                    }
                }
                pdMain.Pdp.DataFullPath = strFullDataName;
                labelFolder.Text = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar;
                labelFile.Text = Path.GetFileName(strFullDataName);
                // The new file then goes through the same search and load as a file that was
                // chosen.
                FileToReadWhereInList();            // get the data read in
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// check initial the Verbatim details file - set up task to read the file if it exists
        /// </summary>
        private bool CheckForVerbatimFile()
        {
            try
            {
                // A fresh collection is made every time. Details from an earlier verbatim load
                // cannot then be applied a second time.
                dfd.drb.vdcVerbatim = new VerbatimDetailsCollection();
                dfd.drb.VerbatimEntriesList(null);     // create new collection of Verbatim details
                // For an explicit verbatim check, the verbatim columns already in the data are
                // cleared first. Only the file's details will then remain.
                if (drr == DataReadRequest.VerbatimCheck) EmptyVerbatim();
                // The verbatim file name is derived from the data file. For example
                // "C:\p\Survey.asc" gives "C:\p\Survey <verbatim text>.csv", the same form as when
                // the file is created.
                strFullVerbatim = Path.GetDirectoryName(strFullDataName) + Path.DirectorySeparatorChar + 
                    Path.GetFileNameWithoutExtension(strFullDataName) + " " + AllTexts.CON_File_Verbatim + ".csv";
                if (File.Exists(strFullVerbatim))
                {   // the verbatim details file already exists
                    // ask to use it unless asked to check it again
                    if (drr != DataReadRequest.VerbatimCheck &&
                        MessageBox.Show(AllTexts.QUE_Verbatim_Wanted, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return false;
                    labelFile.Text = Path.GetFileName(strFullVerbatim);
                    // file name accepted so start loading and read in the file
                    dfd.drb.sfdVerbatim = new SpreadFileDetails(false) { 
                        CftSpread = CSVFileType.extendedcomma, StrFullFileName = strFullVerbatim };
                    dfd.drb.sfdVerbatim.HasBeenChanged = false;
                    dfd.drb.sfdVerbatim.Extracted = false;
                    dfd.drb.sfdVerbatim.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, dfd.drb.sfdVerbatim.StrFullFileName);
                    dfd.drb.sfdVerbatim.CftSpread = HandleSpread.GetSpreadFileType(dfd.drb.sfdVerbatim.StrFullFileName);   // might not be determined - only extended or flat
                    dfd.drb.sfdVerbatim.BwSpread = backgroundWorkerVerbatimCSV;
                    if (SpreadDataTools.OpenSpreadData(pdMain.Pdp, dfd.drb.sfdVerbatim) == false) return false;
                    // remember that this file type to be used
                    new HistoryFileLine(strFullDataName, AllTexts.CON_Verbatim_Requested).HistoryFileAdd();
                    // The method returns true only when the worker has been started. The caller
                    // then waits for it and does not go straight on to checking.
                    backgroundWorkerVerbatimCSV.RunWorkerAsync();
                    return true;
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_Verbatim_NoFile + strFullVerbatim, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        /// <summary>
        /// load data from verbatim data details into existing data
        /// </summary>
        private bool VerbatimLoadData()
        {
            // The counts for replaced and unmatched details start at zero on each load, because
            // the rejected-details message reports them.
            vi = new VerbatimInfo() { Dfd = dfd, VerbatimReplaced = 0 };    // with update list
            verbatimNoMatch = 0;
            // read verbatim details hopefully just loaded
            dfd.drb.sfdVerbatim.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, dfd.drb.sfdVerbatim.StrFullFileName);
            if (CodeReadData.CheckVerbatimColumns(false, vi) == false) return false;    // keep on table copy
            
            // make rejected table once only to avoid table column duplication - also rejected over and above any duplicated details
            CodeReadData.MakeVerbatimRejected(false, vi);                          // ready for details
            if (CodeReadData.MakeVerbatimList(false, vi, pdMain.Pdp) == false) return false;
            CodeReadData.MoveVerbatimToData(false, vi);       // put into data parts
            // This must run after the details are moved into the data, because only then is the
            // Used flag set on the details that matched.
            CheckUnusedVerbatim();                  // Verbatim details that do not match data

            SeeVerbatimRejected();                  // ask user if rejected details to be viewed

            dfd.drb.VerbatimTidy();                 // as not needed as of now

            return true;                            // all done
        }

        /// <summary>                       
        /// empty the verbatim column details in the opened data file as some wrong details could be present
        /// </summary>
        private void EmptyVerbatim()
        {
            try
            {
                foreach(DataRow drData in dfd.drb.DataTable.Rows)
                {
                    // Columns 1 and 2 hold the serial and rerun. The serial names the row in the
                    // log if clearing it fails.
                    long lSerial = (long)drData[1]; int iRerun = (int)drData[2];
                    try
                    {
                        foreach (int iColBase1 in dfd.drb.cintVerbatimBase1)
                        {
                            // The verbatim columns are counted from 1. The data column is found at
                            // that position less one in ColumnsInData.
                            int iCol = dfd.drb.ColumnsInData[iColBase1 - 1];
                            drData[iCol] = System.DBNull.Value;
                        }
                    }
                    catch (Exception exg)    // just the bad nmbere value
                    {
                        dfd.drb.sfdVerbatim.ElLogSpread.AddFault(0, lSerial.ToString(), null, AllTexts.ERR_Verbatim_Fail, exg);
                    }
                }
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// look at the verbatim details that were not used to check they became rejected
        /// </summary>
        private void CheckUnusedVerbatim()
        {
            try
            {
                foreach (VerbatimDetails vd in dfd.drb.vdcVerbatim.Values)
                {
                    if (vd.Used == false)
                    {
                        // Each verbatim detail that matched no data row is copied to the rejected
                        // table with a reason, and it is counted.
                        vi.DtVerbatimRejected.Rows.Add(vd.drOriginal.ItemArray)[AllTexts.CON_Verbatim_RejectWhy]
                                = AllTexts.INF_Verbatim_NoMatch;
                        verbatimNoMatch++;
                    }
                }
                                
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// see the rejected verbatim details if requested
        /// </summary>
        private void SeeVerbatimRejected()
        {
            try
            {
                // The rejected details are offered only if the options ask for them and there is
                // at least one row.
                if (vi.UseVerbatimRejected && vi.DtVerbatimRejected.Rows.Count > 0)
                {   // need to see problems
                    string strMessage = AllTexts.QUE_Verbatim_Rejected + "\n";
                    if (vi.VerbatimReplaced > 0)
                        strMessage += AllTexts.INF_Separator_Text + AllTexts.INF_Verbatim_Replaced + " " + vi.VerbatimReplaced.ToString();
                    if (vi.VerbatimDuplicated > 0)
                        strMessage += AllTexts.INF_Separator_Text + AllTexts.INF_Verbatim_Duplicated + " " + vi.VerbatimDuplicated.ToString();
                    if (verbatimNoMatch > 0)
                        strMessage += AllTexts.INF_Separator_Text + AllTexts.INF_Verbatim_NoMatch + " " + verbatimNoMatch.ToString();
                    if (MessageBox.Show(strMessage, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                    SpreadFileDetails sfdRejected = new SpreadFileDetails(false) { CftSpread = CSVFileType.extendedcomma, 
                        DsSpread = new DataSet(AllTexts.CON_Author_XML), Extracted = true };
                    sfdRejected.DsSpread.Tables.Add(vi.DtVerbatimRejected);
                    sfdRejected.DtInUse = vi.DtVerbatimRejected;
                    FormRawCSV fRawCSV = new FormRawCSV(mainClass, pdMain, sfdRejected);
                    formOwner.AddOwnedForm(fRawCSV);
                    fRawCSV.Show();
                }
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// check readable data for data already loaded and use it
        /// </summary>
        private void UsePreLoaded()
        {
            labelProgress.Visible = true;                       // back on the progress display
            labelProgress.Text = strProgress;                   // normal data display format
            try
            {
                // This decides from the file's stored progress whether the data can be used as it
                // is. MustBeWhole controls whether a partial sample is accepted.
                UseDataAnswer udaWhat = dfd.UseDataNow(dfo.MustBeWhole);    // check if partial sample is acceptable  
                if (udaWhat == UseDataAnswer.UseNow)            // data fully checked and created so nothing to do
                {
                    FileToReadFinished(true);
                    return;
                }
                else if (udaWhat == UseDataAnswer.ReadRawAgain) // read the raw data file again as the write options have changed
                {
                    // A spreadsheet file is read again from the start as a spreadsheet.
                    if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel)
                    {
                        FileToReadCSVGet();
                        return;
                    }
                    // The first stage not yet done is resumed, in order: raw read, then data load,
                    // then check.
                    if (dfd.rdp != RawDataProgress.ReadDone) FileToReadGetRaw();
                    else if (dfd.drp != DataReadProgress.OkayRead) ReadAgainLoad();
                    else if (dfd.dcp != DataCheckProgress.Checked) FileToReadCheck();
                    return;
                }
                else if (udaWhat == UseDataAnswer.UseFiledataList)
                {   // use the data that is available but may not be what is wanted now
                    if (dfd.drft == DataFileType.raw)
                    {
                        if (dfd.rdp != RawDataProgress.ReadDone && dfd.rdp != RawDataProgress.Stopped) { FileToReadGetRaw(); return; }
                    }
                    else if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel)
                    {
                        // Spreadsheet data that is neither set up nor stopped is loaded again from
                        // the file.
                        if (dfd.csvdp != CSVDataProgress.DataSet && dfd.rdp != RawDataProgress.Stopped) { FileToReadCSVGet(); return; }
                    }
                    else
                    {
                        if (dfd.drp != DataReadProgress.OkayRead && dfd.drp != DataReadProgress.Unneeded) { ReadAgainLoad(); return; }
                        if (dfd.dcp != DataCheckProgress.Checked && dfd.dcp != DataCheckProgress.Unneeded) { FileToReadCheck(); return; }
                    }
                }
                labelProgress.Text = AllTexts.INF_File_Records + " " + dfd.drb.DataTable.Rows.Count.ToString();
                FileToReadFinished(true);
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// test if the rawdataprogress is not ready - ask user to stop it for his new use
        /// </summary>
        internal bool IsBusyNow()
        {
            // A file still loading blocks the action. Cancel in the message stops the workers, but
            // the action still does not run this time, so the user must try again.
            if (dfd != null && dfd.IsLoadingNow == true)
            {    // need to stop it before doing anything
                if (MessageBox.Show(AllTexts.ERR_Busy_Background, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == DialogResult.Cancel) StopReadingNow();
                return true;        // sayt it is busy
            }
            return false;           // is not busy
        }

        #endregion

        #region  --------------------------background delegates for more reading

        /// <summary>
        /// background CSV reading file content wanted - need to get header lines and separator
        /// </summary>
        private void backgroundWorkerCSV_DoWork(object sender, DoWorkEventArgs e)
        {
            // The workers run below normal priority so that the UI stays responsive during long
            // reads.
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            // get the raw data and write the scan results
            SpreadDataTools.LoadSpreadFileToDataSet(sfd);
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)    ShowCSVDataProgress(e);
        }

        /// <summary>
        /// set label when loading of CSV details background worker completed
        /// </summary>
        private void backgroundWorkerCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                sfd.BwSpread = null;            // not needed any more
                ToolStripWait();
                // When the owner is closing, no dialogs are shown. The load just ends with no
                // data.
                if (ownerClosing == true) { FileToReadFinished(false); return; }    // owner closing already
                if (sfd.WasStopped) { dfd.csvdp = CSVDataProgress.Stopped; stopUsed = true; }
                else dfd.csvdp = CSVDataProgress.DataSet;       // just to have a status
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try
            {       // go on the read the file
                // Any load messages must be accepted before going on. Refusing ends the load with
                // no data.
                if (sfd.ElLogSpread.HasContents == true)
                {
                    FormLog flLog = new FormLog(mainClass, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                    if (flLog.ShowDialog() != DialogResult.OK)
                    {
                        FileToReadFinished(false);
                        return;
                    }
                }
                // There is no table at all, so the file was not a spreadsheet. The message is
                // shown only when not combining files.
                if (sfd.DtInUse == null)
                {   // file wrongly said to be CSV
                    dfd.dcp = DataCheckProgress.NoChecks;
                    if (dfo.ForCombine == false)
                    {
                        MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + Path.GetFileName(sfd.StrFullFileName),
                            AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    FileToReadFinished(false);
                    return;
                }
                if (sfd.DtInUse.Rows.Count <= 0)
                {   // nothing to use to make sample or data set
                    // An empty table is reported only when a new CSV is not being made. Both ways
                    // still go on to the column check.
                    if (checkBoxNewAsCSV.Checked == false)      // new empty CSV file is understandable
                    {
                        dfd.dcp = DataCheckProgress.NoChecks;
                        if (dfo.ForCombine == false)
                        {
                            MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + Path.GetFileName(sfd.StrFullFileName),
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                }

                FileToReadCSVColumns();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// background raw data file columns check 
        /// </summary>
        private void backgroundWorkerCSVColumns_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            dfd.drb.CSVCheckColumns(dfo.BuildingSampleForCATI);
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerCSVColumns_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null) ShowDataReadProgress(e);
        }

        /// <summary>
        /// set label when check CSV columns has completed
        /// </summary>
        private void backgroundWorkerCSVColumns_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                dfd.drb.bwData = null;
                ToolStripWait();
                // The check is stopped here when the user used Stop, not only when the owner is
                // closing.
                if (ownerClosing == true || dfd.drb.WasStopped)
                {
                    FileToReadFinished(false);      // wait for tasks to stop - progress bar off
                    return;
                }

                if (sfd.ElLogSpread.HasContents == true)
                {                   // report back on any errors - but only if okay not to proceed so get same message twice
                    FormLog flLog = new FormLog(mainClass, sfd.ElLogSpread, null);
                    formOwner.AddOwnedForm(flLog);
                    flLog.Show();
                }

                if (!FileToReadCSVContent())     // finish loading it, check it and present progress again
                {
                    FileToReadFinished(false);
                }
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// background CSV data file get content wanted
        /// </summary>
        private void backgroundWorkerCSVData_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            dfd.drb.CSVGetData();
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerCSVData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null) ShowDataReadProgress(e);
        }

        /// <summary>
        /// CSV content getting is done now - finished but files left open till gone again
        /// </summary>
        private void backgroundWorkerCSVData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DataLoadCompleted();
        }

        /// <summary>
        /// background raw data file reader
        /// </summary>
        private void backgroundWorkerRaw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            rdd.RawDataBackground();
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerRaw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)    ShowRawDataProgress(e);
        }

        /// <summary>
        /// set label when loading of raw data background worker completed
        /// </summary>
        private void backgroundWorkerRaw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                ToolStripWait();
                if (ownerClosing == true) { FileToReadFinished(false); return; }    // owner closing already
                // A stopped raw read still goes on to load the questions, so that whatever was
                // read can be used. stopUsed tells the user later.
                if (rdd.WasStopped) { dfd.rdp = RawDataProgress.Stopped; stopUsed = true; } // open when completed
                else dfd.rdp = RawDataProgress.ReadDone;       // just to have a status
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try
            {       // go on the read the questions
                if (rdd.DataLogCurrent.HasContents)
                {
                    FormDataLog fDataLog = new FormDataLog(mainClass, rdd.DataLogCurrent);
                    formOwner.AddOwnedForm(fDataLog);
                    fDataLog.Show();
                }
                FileToReadGetQuestions();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// background data file reader
        /// </summary>
        private void backgroundWorkerData_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            dfd.drb.LoadDataBackground();
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null) ShowDataReadProgress(e);
        }

        /// <summary>
        /// set label when loading of raw data background worker completed
        /// </summary>
        private void backgroundWorkerData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DataLoadCompleted();
        }

        /// <summary>
        /// background raw data file reader for Verbatim CSV
        /// </summary>
        private void backgroundWorkerVerbatimCSV_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            SpreadDataTools.LoadSpreadFileToDataSet(dfd.drb.sfdVerbatim);
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerVerbatimCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)    ShowVerbatimProgress(e);
        }

        /// <summary>
        /// set label when loading of raw data background worker completed
        /// </summary>
        private void backgroundWorkerVerbatimCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ToolStripWait();
            // When the owner is closing, the load ends here without going on to the checks.
            if (ownerClosing == true) return;
            try
            {
                if (dfd.drb.sfdVerbatim.WasStopped)
                {
                    MessageBox.Show(AllTexts.INF_Stopped_File, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (dfd.drb.sfdVerbatim.ElLogSpread.HasContents == true)
                {   // report back on any errors
                    FormLog flLog = new FormLog(mainClass, dfd.drb.sfdVerbatim.ElLogSpread, null);
                    // Refusing the log ends the chain here, so the data is not checked.
                    if (flLog.ShowDialog() != DialogResult.OK) { FileToReadFinished(false); return; }    // stop everything
                }
                if (dfd.drb.sfdVerbatim.LinesShort > 0)
                { // had to make up lines
                    MessageBox.Show(TextHandle.OccurrencesDot(dfd.drb.sfdVerbatim.LinesShort) + AllTexts.WAR_File_Short,
                        AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // The file is marked as using verbatim only if the merge succeeded. Checking goes
                // on either way.
                if (VerbatimLoadData()) dfd.drb.UsingVerbatimFile = true;        // allowed to be used
                DataLoadCompletedExtra();                                        // go on to the next process
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// background data file checker
        /// </summary>
        private void backgroundWorkerCheck_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            dfd.drb.CheckDataBackground();
        }

        /// <summary>
        /// report progress in raw data loading and checking
        /// </summary>
        private void backgroundWorkerCheck_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null) ShowDataCheckProgress(e);
        }

        /// <summary>
        /// set label when checking raw data background worker completed
        /// </summary>
        private void backgroundWorkerCheck_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                ToolStripWait();
                if (ownerClosing == true) 
                {
                    // When the owner is closing, the check state is left Unknown, so the check is
                    // run again next time.
                    dfd.dcp = DataCheckProgress.Unknown;    // cannot check now owner going
                }
                else
                {
                    DataRecordBlock drb = dfd.drb;
                    if (drb.WasStopped) stopUsed = true;    // open when completed
                    if (dfd.drb.dlLog.HasContents == true)
                    {
                        FormDataLog fDataLog = new FormDataLog(mainClass, dfd.drb.dlLog);
                        formOwner.AddOwnedForm(fDataLog);
                        fDataLog.Show();
                    }

                    if(drb!=null && drb.DataTable!=null)
                    {
                        labelProgress.Text = AllTexts.INF_File_Records + " " + drb.DataTable.Rows.Count.ToString();
                        // Stopped or partial data is marked as not needing reading or checks, and
                        // as having internal errors. This does not apply when details are still
                        // being collected for enquiries.
                        if(drb.WasStopped || dfd.drp==DataReadProgress.Unneeded)
                        {
                            dfd.drp = DataReadProgress.Unneeded;
                            dfd.dcp = DataCheckProgress.Unneeded;
                            if(dfd.drs!=DataReadStatus.DetailsForEnquiries) 
                                dfd.drs = DataReadStatus.HasInternalErrors;
                        }
                        else if(drb.DataTable.Rows.Count<=0)
                        {
                            dfd.dcp = DataCheckProgress.NoChecks;
                            if (dfd.drs != DataReadStatus.DetailsForEnquiries) 
                                dfd.drs = DataReadStatus.NoDataAtAll;
                        }
                        else
                        {
                            dfd.dcp = DataCheckProgress.Checked;
                            if (dfd.drs != DataReadStatus.DetailsForEnquiries) 
                                dfd.drs = DataReadStatus.AllChecksDone;
                        }
                    }
                    else 
                    {
                        labelProgress.Text = AllTexts.INF_File_Records + " 0";
                        dfd.dcp = DataCheckProgress.Unknown;    // never checked out
                        if (dfd.drs != DataReadStatus.DetailsForEnquiries) dfd.drs = DataReadStatus.NoDataAtAll;
                    }
                    // The Open button is shown again, so the same file can be opened after
                    // checking.
                    buttonOpen.Visible = true;
                }
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try
            {
                FileToReadFinished(true);
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the raw data progress 
        /// </summary>
        private void ShowRawDataProgress(ProgressChangedEventArgs e)
        {
            try
            {
                // The stage reported by the worker is stored on the shared file details before it
                // is shown. Other users of the same file can then see how far the read has got.
                dfd.rdp = (RawDataProgress)e.UserState;
                if ((RawDataProgress)e.UserState == RawDataProgress.TypeCheck)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 0, 1, AllTexts.PRO_Raw_Type);
                    // The message is shown only once the type check reaches 100% and no type could
                    // be settled from the extension, and only if the raw details ask for it.
                    if (e.ProgressPercentage == 100 && rdd.ShowHowType && rdd.RawDataTypeExtension == RawDataTypes.None)
                    { // check if cannot determine file type
                        MessageBox.Show(AllTexts.INF_Raw_Determined, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if ((RawDataProgress)e.UserState == RawDataProgress.AllDataScan)
                {
                    // The raw scan takes bar positions 2 to 19. It follows the type check at 0 to
                    // 1, and collate and sort take 20 to 39. Later stages pick up from 40, so the
                    // slices must not overlap if the bar is to move only forwards.
                    FileToReadShowProgress(e.ProgressPercentage, 2, 19, AllTexts.PRO_Raw_Scan);
                }
                else if ((RawDataProgress)e.UserState == RawDataProgress.CollateDone)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 20, 29, AllTexts.PRO_Raw_Collate);
                }
                else if ((RawDataProgress)e.UserState == RawDataProgress.SortDone)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 30, 39, AllTexts.PRO_Raw_Sort);
                }
                else ToolStripWait();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the CSV data progress 
        /// </summary>
        private void ShowCSVDataProgress(ProgressChangedEventArgs e)
        {
            try
            {
                dfd.csvdp = (CSVDataProgress)e.UserState;
                if ((CSVDataProgress)e.UserState == CSVDataProgress.SeparatorCheck)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 0, 1, AllTexts.PRO_CSV_Separator);
                }
                else if ((CSVDataProgress)e.UserState == CSVDataProgress.DataLoad)
                {
                    // The CSV load ends at 29 so that the column check can start at 30 and the
                    // data get at 32. The slices stay in order along the bar.
                    FileToReadShowProgress(e.ProgressPercentage, 2, 29, AllTexts.PRO_CSV_Load);
                }
                else ToolStripWait();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the data read progress 
        /// </summary>
        private void ShowDataReadProgress(ProgressChangedEventArgs e)
        {
            try
            {
                dfd.drp = (DataReadProgress)e.UserState;
                if ((DataReadProgress)e.UserState == DataReadProgress.ColumnCheck)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 30, 31, AllTexts.PRO_CSV_Columns);
                }
                else if ((DataReadProgress)e.UserState == DataReadProgress.CSVDone)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 32, 59, AllTexts.PRO_CSV_DataGet);
                }
                else if ((DataReadProgress)e.UserState == DataReadProgress.SetRead)
                {
                    // Preparing the raw questions starts at 40, just after the raw sort finished
                    // at 39.
                    FileToReadShowProgress(e.ProgressPercentage, 40, 41, AllTexts.PRO_Raw_Prepare);
                }
                else if ((DataReadProgress)e.UserState == DataReadProgress.AllDataRead)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 42, 59, AllTexts.PRO_Raw_Load);
                }
                else ToolStripWait();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the verbatim details list read progress 
        /// </summary>
        private void ShowVerbatimProgress(ProgressChangedEventArgs e)
        {
            try
            {
                // This handler does not store the stage in dfd, unlike the other progress
                // handlers. The verbatim load runs alongside data that has already been read, and
                // the data's own progress state must stay as it is.
                if ((CSVDataProgress)e.UserState == CSVDataProgress.SeparatorCheck)
                {
                    // The verbatim file has its own slice from 60 to 69. It sits between data
                    // reading, which ends at 59, and data checking, which runs from 70 to 99.
                    FileToReadShowProgress(e.ProgressPercentage, 60, 61, AllTexts.PRO_CSV_Verbatim + ": " + AllTexts.PRO_Raw_Type);
                }
                else if ((CSVDataProgress)e.UserState == CSVDataProgress.DataLoad)
                {
                    FileToReadShowProgress(e.ProgressPercentage, 62, 69, AllTexts.PRO_CSV_Verbatim + ": " + AllTexts.PRO_Raw_Scan);
                }
                else ToolStripWait();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the check reading data progress 
        /// </summary>
        private void ShowDataCheckProgress(ProgressChangedEventArgs e)
        {
            try
            {
                dfd.dcp = (DataCheckProgress)e.UserState;
                if ((DataCheckProgress)e.UserState == DataCheckProgress.AllDataCheck)       
                {
                    // Checking takes the last slice, 70 to 99. The bar reaches 100 only through
                    // FileToReadFinished, which hides it.
                    FileToReadShowProgress(e.ProgressPercentage, 70, 99, AllTexts.PRO_Raw_Check);
                }
                else ToolStripWait();
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// complete the loading of the major data parts
        /// </summary>
        private void DataLoadCompleted()
        {
            try
            {
                ToolStripWait();
                if (ownerClosing == true) { FileToReadFinished(false); return; }    // owner closing already
                // The raw files are kept open only if a reload may be needed. Otherwise they are
                // closed now.
                if (dfo.MayNeedReload == false && dfd.drb.RawDataDetails != null)
                {
                    dfd.drb.RawDataDetails.CloseAllFiles();         // not needed any more
                }
                // just in case the user stopped it - do not do more work in this case
                if (dfd.drb.WasStopped) stopUsed = true;                            // tell user it was stopped
                // The scan log is kept on the block so that it can be shown again later.
                dfd.drb.dlOpenScanLog = dfd.drb.dlLog;                            // show the log now or later after check - mainclass.dfo info

                if (dfd.drb.dlOpenScanLog.HasContents == true)
                {
                    FormDataLog fDataLog = new FormDataLog(mainClass, dfd.drb.dlOpenScanLog);
                    formOwner.AddOwnedForm(fDataLog);
                    fDataLog.Show();
                }
                DataRecordBlock drb = dfd.drb;

                if (drb != null && drb.DataTable != null)
                {
                    labelProgress.Text = AllTexts.INF_File_Records + " " + drb.DataTable.Rows.Count.ToString();
                    // An empty table counts as no data. A stopped read counts as partial, and only
                    // a full read counts as OkayRead. The verbatim step below needs OkayRead.
                    if (drb.DataTable.Rows.Count <= 0)
                    {   
                        dfd.drp = DataReadProgress.NoData;      // not checked out as yet
                    }
                    else if (drb.WasStopped || dfd.rdp==RawDataProgress.Stopped)
                    {
                        dfd.drp = DataReadProgress.Unneeded;      // is still outstanding at this stage
                    }
                    else
                    {
                        dfd.drp = DataReadProgress.OkayRead;       // is still outstanding at this stage
                    }
                }
                else
                {
                    labelProgress.Text = AllTexts.INF_File_Records + " 0";
                    dfd.drp = DataReadProgress.Unknown;    // never checked out
                    dfd.dcp = DataCheckProgress.Unknown;
                }

            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try
            {    // go on the read the verbatim list file
                // The verbatim file is merged only into a raw file that was read in full. When its
                // load starts, checking waits for it to finish.
                if (pdMain.Pdp.Entries.HasVerbatimEntries() && dfd.drft == DataFileType.raw && dfd.drp == DataReadProgress.OkayRead &&
                    CheckForVerbatimFile() == true) return;         // correct load verbatim details if available
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (dfd.drb != null && dfd.drb.DataTable != null)
            {
                if (dfd.drft == DataFileType.spreadsheet || dfd.drft == DataFileType.excel)
                {
                    // The spreadsheet rows are sorted by serial into a new table. Columns 0 to 2
                    // then form the primary key for lookups later.
                    dfd.drb.DataTable.DefaultView.Sort = AllTexts.CON_Serial_Show + " ASC";     // restore expected order
                    dfd.drb.DataTable = dfd.drb.DataTable.DefaultView.ToTable();
                    dfd.drb.DataSet.Tables.Clear(); dfd.drb.DataSet.Tables.Add(dfd.drb.DataTable);     // the data set the writers save holds the sorted table
                    dfd.drb.DataTable.PrimaryKey = new DataColumn[]{ dfd.drb.DataTable.Columns[0], 
                        dfd.drb.DataTable.Columns[1], dfd.drb.DataTable.Columns[2] };
                }
            }

            DataLoadCompletedExtra();       // go on to check the data
        }

        /// <summary>
        /// complete the loading of the major data parts
        /// </summary>
        private void DataLoadCompletedExtra()
        {
            // display the warnings and check that are being done
            try
            {   // ask about whether to check data for validity
                if (drr == DataReadRequest.PrepareFile)                  // just asked to be prepared not check
                {
                    // For a prepare request the user can skip checking. The data still counts as
                    // read.
                    if (MessageBox.Show(AllTexts.QUE_Raw_Check, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                            != DialogResult.Yes) {FileToReadFinished(true); return; }
                }
                FileToReadCheck();                                      // go on to check the data
            }
            catch (Exception exg)
            {
                MessageBox.Show(exg.Message, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// show the raw data progress in the panel
        /// </summary>
        private void FileToReadShowProgress(int percentage, int start, int end, string strWhat)
        {
            labelProgress.Text = strWhat;                                               // what task is being used
            // Maps a stage's 0–100 percentage onto its own slice of the single bar. For example, a
            // scan stage from 2 to 19 at 50% gives 2 + 50 * 17 / 100 = 10 in integer arithmetic.
            // The multiply comes before the divide, so small slices do not round down to zero
            // movement.
            progressBarRead.Value = start + percentage * (end - start) / 100;                 // within allocated stage of progress
            if (DataReadInProgress != null) DataReadInProgress(this, new EventArgs());
        }

        /// <summary>
        /// finished reading file back again - indulge in user control progress display
        /// </summary>
        private void FileToReadFinished(bool IfHasData)
        {
            ToolStripProgress(false);                       // end of the reading
            // A failed load clears the stored progress, so the next try starts again from the
            // beginning.
            if (IfHasData == false) dfd.ClearProgress();    // set ready for another try
            if (stopUsed == true)                           // the user did not wait for it to compelte
            {
                MessageBox.Show(AllTexts.INF_Stopped_File, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // This is cleared before the host is told, so other users waiting on timerWait can go
            // on.
            dfd.IsLoadingNow = false;
            if (DataReadFinished != null)
                DataReadFinished(this, new CancelEventArgs(!IfHasData));       // FormRaw will take over control if data is wanted
        }

        /// <summary>
        /// tool strip label and progress display wait state
        /// </summary>
        private void ToolStripWait()
        {
            labelProgress.Text = AllTexts.PRO_Please_Wait;               // always shows this at end
        }

        /// <summary>
        /// tool strip progress text and progress bar when reading data
        /// </summary>
        private void ToolStripProgress(bool Visible)
        {
            ToolStripWait();
            if (Visible == true)
            {
                progressBarRead.Value = 0;
                progressBarRead.Visible = true;
                buttonStop.Visible = true;
            }
            else
            {
                buttonStop.Visible = false;
                progressBarRead.Visible = false;
                progressBarRead.Value = 0;
            }
        }

        #endregion

        #region --------------------------designer

        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRaw;
        private System.ComponentModel.BackgroundWorker backgroundWorkerData;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.OpenFileDialog openFileDialogDataRead;
        private System.Windows.Forms.Timer timerReload;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheck;
        private System.Windows.Forms.Timer timerWait;
        private System.Windows.Forms.Panel panelRead;
        private System.Windows.Forms.Button buttonPrepare;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.ProgressBar progressBarRead;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Label labelFolder;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCSV;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCSVColumns;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCSVData;
        private System.Windows.Forms.Label labelPreloaded;
        private System.ComponentModel.BackgroundWorker backgroundWorkerVerbatimCSV;
        private System.Windows.Forms.CheckBox checkBoxFromRaw;
        private System.Windows.Forms.Button buttonReadyList;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawCharacter;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawBinary;
        private System.Windows.Forms.SaveFileDialog saveFileDialogCSV;
        private System.Windows.Forms.CheckBox checkBoxNewAsCSV;
        private System.Windows.Forms.OpenFileDialog openFileDialogForSample;

        /// <summary>
        /// clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// build the controls of the user control
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDataRead));
            this.backgroundWorkerRaw = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerData = new System.ComponentModel.BackgroundWorker();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonPrepare = new System.Windows.Forms.Button();
            this.labelProgress = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.progressBarRead = new System.Windows.Forms.ProgressBar();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelFolder = new System.Windows.Forms.Label();
            this.buttonReadyList = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.checkBoxNewAsCSV = new System.Windows.Forms.CheckBox();
            this.openFileDialogDataRead = new System.Windows.Forms.OpenFileDialog();
            this.timerReload = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerCheck = new System.ComponentModel.BackgroundWorker();
            this.timerWait = new System.Windows.Forms.Timer(this.components);
            this.panelRead = new System.Windows.Forms.Panel();
            this.checkBoxFromRaw = new System.Windows.Forms.CheckBox();
            this.labelPreloaded = new System.Windows.Forms.Label();
            this.backgroundWorkerCSV = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCSVColumns = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCSVData = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerVerbatimCSV = new System.ComponentModel.BackgroundWorker();
            this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogCSV = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialogForSample = new System.Windows.Forms.OpenFileDialog();
            this.panelRead.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorkerRaw
            // 
            this.backgroundWorkerRaw.WorkerReportsProgress = true;
            this.backgroundWorkerRaw.WorkerSupportsCancellation = true;
            this.backgroundWorkerRaw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRaw_DoWork);
            // 
            // backgroundWorkerData
            // 
            this.backgroundWorkerData.WorkerReportsProgress = true;
            this.backgroundWorkerData.WorkerSupportsCancellation = true;
            this.backgroundWorkerData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerData_DoWork);
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // buttonPrepare
            // 
            resources.ApplyResources(this.buttonPrepare, "buttonPrepare");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonPrepare, resources.GetString("buttonPrepare.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonPrepare, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonPrepare.HelpNavigator"))));
            this.buttonPrepare.Name = "buttonPrepare";
            this.helpProviderCompanion.SetShowHelp(this.buttonPrepare, ((bool)(resources.GetObject("buttonPrepare.ShowHelp"))));
            this.buttonPrepare.UseVisualStyleBackColor = true;
            this.buttonPrepare.Click += new System.EventHandler(this.buttonPrepare_Click);
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.labelProgress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelProgress, resources.GetString("labelProgress.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelProgress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelProgress.HelpNavigator"))));
            this.labelProgress.Name = "labelProgress";
            this.helpProviderCompanion.SetShowHelp(this.labelProgress, ((bool)(resources.GetObject("labelProgress.ShowHelp"))));
            // 
            // buttonOpen
            // 
            resources.ApplyResources(this.buttonOpen, "buttonOpen");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOpen, resources.GetString("buttonOpen.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOpen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpen.HelpNavigator"))));
            this.buttonOpen.Name = "buttonOpen";
            this.helpProviderCompanion.SetShowHelp(this.buttonOpen, ((bool)(resources.GetObject("buttonOpen.ShowHelp"))));
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // progressBarRead
            // 
            resources.ApplyResources(this.progressBarRead, "progressBarRead");
            this.helpProviderCompanion.SetHelpKeyword(this.progressBarRead, resources.GetString("progressBarRead.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.progressBarRead, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("progressBarRead.HelpNavigator"))));
            this.progressBarRead.Name = "progressBarRead";
            this.helpProviderCompanion.SetShowHelp(this.progressBarRead, ((bool)(resources.GetObject("progressBarRead.ShowHelp"))));
            this.progressBarRead.Step = 5;
            this.progressBarRead.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonBrowse, resources.GetString("buttonBrowse.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonBrowse, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonBrowse.HelpNavigator"))));
            this.buttonBrowse.Name = "buttonBrowse";
            this.helpProviderCompanion.SetShowHelp(this.buttonBrowse, ((bool)(resources.GetObject("buttonBrowse.ShowHelp"))));
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonStop, resources.GetString("buttonStop.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonStop, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonStop.HelpNavigator"))));
            this.buttonStop.Name = "buttonStop";
            this.helpProviderCompanion.SetShowHelp(this.buttonStop, ((bool)(resources.GetObject("buttonStop.ShowHelp"))));
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFile, resources.GetString("labelFile.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFile.HelpNavigator"))));
            this.labelFile.Name = "labelFile";
            this.helpProviderCompanion.SetShowHelp(this.labelFile, ((bool)(resources.GetObject("labelFile.ShowHelp"))));
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFolder, resources.GetString("labelFolder.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelFolder, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFolder.HelpNavigator"))));
            this.labelFolder.Name = "labelFolder";
            this.helpProviderCompanion.SetShowHelp(this.labelFolder, ((bool)(resources.GetObject("labelFolder.ShowHelp"))));
            // 
            // buttonReadyList
            // 
            resources.ApplyResources(this.buttonReadyList, "buttonReadyList");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonReadyList, resources.GetString("buttonReadyList.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonReadyList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonReadyList.HelpNavigator"))));
            this.buttonReadyList.Name = "buttonReadyList";
            this.helpProviderCompanion.SetShowHelp(this.buttonReadyList, ((bool)(resources.GetObject("buttonReadyList.ShowHelp"))));
            this.buttonReadyList.UseVisualStyleBackColor = true;
            this.buttonReadyList.Click += new System.EventHandler(this.buttonReadyList_Click);
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonNew, resources.GetString("buttonNew.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonNew.HelpNavigator"))));
            this.buttonNew.Name = "buttonNew";
            this.helpProviderCompanion.SetShowHelp(this.buttonNew, ((bool)(resources.GetObject("buttonNew.ShowHelp"))));
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // checkBoxNewAsCSV
            // 
            resources.ApplyResources(this.checkBoxNewAsCSV, "checkBoxNewAsCSV");
            this.checkBoxNewAsCSV.Checked = true;
            this.checkBoxNewAsCSV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxNewAsCSV.Name = "checkBoxNewAsCSV";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNewAsCSV, ((bool)(resources.GetObject("checkBoxNewAsCSV.ShowHelp"))));
            this.checkBoxNewAsCSV.UseVisualStyleBackColor = true;
            this.checkBoxNewAsCSV.CheckedChanged += new System.EventHandler(this.checkBoxNewAsCSV_CheckedChanged);
            // 
            // openFileDialogDataRead
            // 
            this.openFileDialogDataRead.AddExtension = false;
            this.openFileDialogDataRead.DefaultExt = "asc";
            resources.ApplyResources(this.openFileDialogDataRead, "openFileDialogDataRead");
            this.openFileDialogDataRead.RestoreDirectory = true;
            // 
            // timerReload
            // 
            this.timerReload.Interval = 200;
            this.timerReload.Tick += new System.EventHandler(this.timerReload_Tick);
            // 
            // backgroundWorkerCheck
            // 
            this.backgroundWorkerCheck.WorkerReportsProgress = true;
            this.backgroundWorkerCheck.WorkerSupportsCancellation = true;
            this.backgroundWorkerCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheck_DoWork);
            // 
            // timerWait
            // 
            this.timerWait.Interval = 500;
            this.timerWait.Tick += new System.EventHandler(this.timerWait_Tick);
            // 
            // panelRead
            // 
            this.panelRead.Controls.Add(this.checkBoxNewAsCSV);
            this.panelRead.Controls.Add(this.buttonNew);
            this.panelRead.Controls.Add(this.buttonReadyList);
            this.panelRead.Controls.Add(this.checkBoxFromRaw);
            this.panelRead.Controls.Add(this.labelPreloaded);
            this.panelRead.Controls.Add(this.buttonPrepare);
            this.panelRead.Controls.Add(this.labelProgress);
            this.panelRead.Controls.Add(this.buttonOpen);
            this.panelRead.Controls.Add(this.progressBarRead);
            this.panelRead.Controls.Add(this.buttonBrowse);
            this.panelRead.Controls.Add(this.buttonStop);
            this.panelRead.Controls.Add(this.labelFile);
            this.panelRead.Controls.Add(this.labelFolder);
            resources.ApplyResources(this.panelRead, "panelRead");
            this.panelRead.Name = "panelRead";
            // 
            // checkBoxFromRaw
            // 
            resources.ApplyResources(this.checkBoxFromRaw, "checkBoxFromRaw");
            this.checkBoxFromRaw.Name = "checkBoxFromRaw";
            this.checkBoxFromRaw.UseVisualStyleBackColor = true;
            this.checkBoxFromRaw.CheckedChanged += new System.EventHandler(this.checkBoxFromRaw_CheckedChanged);
            // 
            // labelPreloaded
            // 
            this.labelPreloaded.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelPreloaded.ForeColor = System.Drawing.SystemColors.Highlight;
            resources.ApplyResources(this.labelPreloaded, "labelPreloaded");
            this.labelPreloaded.Name = "labelPreloaded";
            // 
            // backgroundWorkerCSV
            // 
            this.backgroundWorkerCSV.WorkerReportsProgress = true;
            this.backgroundWorkerCSV.WorkerSupportsCancellation = true;
            this.backgroundWorkerCSV.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCSV_DoWork);
            // 
            // backgroundWorkerCSVColumns
            // 
            this.backgroundWorkerCSVColumns.WorkerReportsProgress = true;
            this.backgroundWorkerCSVColumns.WorkerSupportsCancellation = true;
            this.backgroundWorkerCSVColumns.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCSVColumns_DoWork);
            // 
            // backgroundWorkerCSVData
            // 
            this.backgroundWorkerCSVData.WorkerReportsProgress = true;
            this.backgroundWorkerCSVData.WorkerSupportsCancellation = true;
            this.backgroundWorkerCSVData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCSVData_DoWork);
            // 
            // backgroundWorkerVerbatimCSV
            // 
            this.backgroundWorkerVerbatimCSV.WorkerReportsProgress = true;
            this.backgroundWorkerVerbatimCSV.WorkerSupportsCancellation = true;
            this.backgroundWorkerVerbatimCSV.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerVerbatimCSV_DoWork);
            // 
            // saveFileDialogRawCharacter
            // 
            this.saveFileDialogRawCharacter.DefaultExt = "asc";
            resources.ApplyResources(this.saveFileDialogRawCharacter, "saveFileDialogRawCharacter");
            this.saveFileDialogRawCharacter.RestoreDirectory = true;
            // 
            // saveFileDialogRawBinary
            // 
            resources.ApplyResources(this.saveFileDialogRawBinary, "saveFileDialogRawBinary");
            this.saveFileDialogRawBinary.RestoreDirectory = true;
            // 
            // saveFileDialogCSV
            // 
            resources.ApplyResources(this.saveFileDialogCSV, "saveFileDialogCSV");
            this.saveFileDialogCSV.RestoreDirectory = true;
            // 
            // openFileDialogForSample
            // 
            this.openFileDialogForSample.AddExtension = false;
            this.openFileDialogForSample.DefaultExt = "xlsx";
            resources.ApplyResources(this.openFileDialogForSample, "openFileDialogForSample");
            this.openFileDialogForSample.RestoreDirectory = true;
            // 
            // UserControlDataRead
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRead);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "UserControlDataRead";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.UserControlDataRead_Load);
            this.panelRead.ResumeLayout(false);
            this.panelRead.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
