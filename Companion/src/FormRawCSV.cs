/*
 * Shows a spreadsheet-style data file, or clipboard text, in an editable grid and writes it back
 * out. Load picks a start path from sfd.CftSpread: CSVFileOpen asks for a file, CSVFileRead
 * prepares sfd and starts the background worker, DoWork fills sfd's data set, and
 * RunWorkerCompleted binds sfd.DtInUse through SetDataSource. Only after binding does
 * CatchChanges(true) hook the grid and table events. Those events run LockRawCSVNow, which locks
 * the file and turns on Save. Save and Save as write the table, close everything and read the file
 * back in. The form state lives in sfd and a few flags, and every long task checks IsCSVViewBusy
 * first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormRawCSV : Form
    {
        readonly Companion mainClass;
        readonly ProjectDistinct pdMain;
        /// <summary>
        /// Holds the file settings, the loaded data set and the lock state. The background worker
        /// fills it, and GetFromClipboard may swap it for a fresh instance.
        /// </summary>
        SpreadFileDetails sfd;
        /// <summary>
        /// Created once in Load and passed to each partial extract, so FormDataExtract gets the
        /// same object every time this form uses it.
        /// </summary>
        DataExtractDetails ded;
        /// <summary>
        /// closeRequested makes RunWorkerCompleted call Close again. isCatchingChanges stops
        /// handlers being hooked twice. dataHasChangedManual drives the unsaved-changes question.
        /// dataHasBeenSorted lets Save work on a sorted but unlocked view.
        /// </summary>
        bool closeRequested, isCatchingChanges, dataHasChangedManual, dataHasBeenSorted;

        #region main code

        public FormRawCSV(Companion mainClassIn, ProjectDistinct pdMainIn, SpreadFileDetails sfdIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            sfd = sfdIn;
            // The fonts come from the project settings, so they are set after InitializeComponent
            // has applied the designer defaults.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            dataGridViewCSVView.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormRawCSV_Load(object sender, EventArgs e)
        {
            // raw subscriptions
            Closing += Closing_Click;
            // The worker's progress and completion handlers are hooked here and unhooked in
            // Closing_Click. DoWork is wired in the designer.
            backgroundWorkerCSVView.ProgressChanged += BackgroundWorkerCSVView_ProgressChanged;
            backgroundWorkerCSVView.RunWorkerCompleted += BackgroundWorkerCSVView_RunWorkerCompleted;
            dataGridViewCSVView.ColumnAdded += DataGridViewCSVView_ColumnAdded;
            ded = new DataExtractDetails();
            // none and manual both need the data to be fetched. none is treated as csv from then
            // on.
            if (sfd.CftSpread == CSVFileType.none || sfd.CftSpread == CSVFileType.manual)
            {
                if (sfd.CftSpread == CSVFileType.none) { sfd.CftSpread = CSVFileType.csv; }
                SetMenuEnabled();
                // The clipboard read is deferred with BeginInvoke so the form can show first. The
                // deferred method closes the form if the read fails.
                if (sfd.FromClipboard) { BeginInvoke(new MethodInvoker(GetFromClipboard_Invoke)); return; }
                sfd.StrFullFileName = pdMain.Pdp.DataFullPath;
                // The open dialog starts at the project data path. If the user cancels, or the
                // open fails, the form has nothing to show and closes.
                if (!CSVFileOpen()) { Close(); return; }
            }
            else
            {
                // Compact data is read in the background after Load returns, with no file dialog.
                if (sfd.CftSpread == CSVFileType.compact)
                {
                    SetMenuEnabled();
                    BeginInvoke(new MethodInvoker(CSVFileRead)); return;
                }
                // Any other type, such as the csv table built by ExtractView, already holds its
                // data. Opening and treatment are turned off, and editing, inserting and deleting
                // start out allowed.
                fileOpenToolStripMenuItem.Enabled = false;
                fileTreatmentToolStripMenuItem.Enabled = false;
                editOvertypingAllowedToolStripMenuItem.Checked = true;
                editInsertAllowedToolStripMenuItem.Checked = true;
                dataGridViewCSVView.AllowUserToAddRows = editInsertAllowedToolStripMenuItem.Checked;
                dataGridViewCSVView.AllowUserToDeleteRows = editInsertAllowedToolStripMenuItem.Checked;
                SetMenuEnabled();
                SetDataSource(false);
            }
        }

        /// <summary>
        /// The form cannot close while the worker runs. Instead, cancellation is requested and the
        /// close is refused. RunWorkerCompleted then sees closeRequested and calls Close again, and
        /// this time the worker is idle.
        /// </summary>
        private void Closing_Click(object sender, CancelEventArgs e)
        {
            // will tell the background process not to respond and then close itself on return
            if (backgroundWorkerCSVView.IsBusy)
            {
                closeRequested = true;
                backgroundWorkerCSVView.CancelAsync();
                e.Cancel = true;
                return;
            }
            // A true result means the user declined to drop unsaved changes, so the form stays
            // open.
            if (ChangesToSave()) {  e.Cancel = true; return; }

            // Table handlers are unhooked before CloseAll, while sfd.DtInUse is still the table
            // they were hooked to.
            CatchChanges(false);
            SetRowCount(false);
            sfd.CloseAll();
            backgroundWorkerCSVView.ProgressChanged -= BackgroundWorkerCSVView_ProgressChanged;
            backgroundWorkerCSVView.RunWorkerCompleted -= BackgroundWorkerCSVView_RunWorkerCompleted;
            Owner.Activate();
        }

        private void ToolStripStatusRawStop_Click(object sender, EventArgs e)
        {
            if (backgroundWorkerCSVView.IsBusy)
            {
                DialogResult drResponse = MessageBox.Show(AllTexts.QUE_Cancel_Background, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (drResponse != DialogResult.Yes) { return; }
                // IsBusy is checked again because the worker may finish while the question is
                // open.
                if (backgroundWorkerCSVView.IsBusy) { backgroundWorkerCSVView.CancelAsync(); }
            }
        }

        private void ToolStripStatusRawSave_Click(object sender, EventArgs e)
        {
            if (IsCSVViewBusy()) { return; }
            CSVFileSave();
        }

        /// <summary>
        /// Update repaints the form before the clipboard read, which can take a while.
        /// </summary>
        private void GetFromClipboard_Invoke() { Update(); if (!GetFromClipboard()) { Close(); } }

        /// <summary>
        /// LockRawCSVNow schedules this when the lock fails and a reload is wanted. The result of
        /// CSVFileOpen is not used.
        /// </summary>
        private void DataReload_Invoke() { CSVFileOpen(); }

        #endregion
        #region event listeners

        /// <summary>
        /// Each column gets a fill weight of 1. The grid rejects a total fill weight above 65535,
        /// and the default of 100 per column would reach that at 656 columns.
        /// </summary>
        private void DataGridViewCSVView_ColumnAdded(object sender, DataGridViewColumnEventArgs dgvcea)
        { dgvcea.Column.FillWeight = 1; }

        private void DataGridViewCSVView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs dgvrea)
        {
            // A row the user starts in the grid gets empty strings instead of null cells.
            foreach (DataGridViewCell c in dgvrea.Row.Cells) { c.Value = ""; }
        }

        private void DataGridViewCSVView_Sorted(object sender, EventArgs ea)
        {
            // Marking the view as sorted lets SetMenuEnabled turn on Save for csv or xml even when
            // no lock is held.
            dataHasBeenSorted = true;
            SetMenuEnabled();
        }

        private void DataGridViewCSVView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs dgvraea) { SetRowCount(true); }

        private void DataGridViewCSVView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs dgvrrea) { SetRowCount(true); }

        /// <summary>
        /// Runs before each cell value reaches the table. A change is stopped by setting
        /// ProposedValue back to the value the row already holds.
        /// </summary>
        private void DataTable_ColumnChanging(object sender, DataColumnChangeEventArgs dccea)
        {
            // A detached row is one still being entered through the grid's new-row line. Typing
            // into it switches over-typing on rather than being refused.
            if (dccea.Row.RowState == DataRowState.Detached)
            { editOvertypingAllowedToolStripMenuItem.Checked = true; }
            else
            {
                if (!editOvertypingAllowedToolStripMenuItem.Checked)
                {
                    dccea.ProposedValue = dccea.Row[dccea.Column];
                    MessageBox.Show(AllTexts.INF_Raw_Change, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // If the file cannot be locked, the edit is undone the same way. The change flags are
            // set only after a successful lock.
            if (!LockRawCSVNow()) { dccea.ProposedValue = dccea.Row[dccea.Column]; return; }
            dataHasChangedManual = true;
            sfd.HasBeenChanged = true;
        }

        /// <summary>
        /// Deleting a row takes the file lock, just as editing a cell does.
        /// </summary>
        private void DataTable_RowDeleting(object sender, DataRowChangeEventArgs drcea) { LockRawCSVNow(); }

        private void DataTable_RowDeleted(object sender, DataRowChangeEventArgs drcea) { LockRawCSVNow(); }

        private void DataTable_RowChanged(object sender, DataRowChangeEventArgs drcea)
        {
            // A committed row takes the lock only when it is new or when over-typing is allowed.
            if (drcea.Row.RowState == DataRowState.Detached || editOvertypingAllowedToolStripMenuItem.Checked)
            { LockRawCSVNow(); return; }
        }

        private void FileOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (IsCSVViewBusy()) { return; }
            // The question defaults to No, so pressing Enter keeps the current data.
            if (sfd != null && sfd.HasBeenChanged &&
            MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) { return; }
            CSVFileOpen();
        }

        /// <summary>
        /// Both menu items open the same settings dialog through SetDataSource(true). For text and
        /// xml types the file is then read again.
        /// </summary>
        private void FileSelectWorksheetToolStripMenuItem_Click(object sender, EventArgs e)
        { if (!IsCSVViewBusy()) { SetDataSource(true); } }

        private void FileTreatmentToolStripMenuItem_Click(object sender, EventArgs e)
        { if (!IsCSVViewBusy()) { SetDataSource(true); } }

        private void FileSaveToolStripMenuItem_Click(object sender, EventArgs e) { CSVFileSave(); }

        private void FileSaveAsToolStripMenuItem_Click(object sender, EventArgs e) { CSVFileSaveAs(); }

        private void FileExitToolStripMenuItem_Click(object sender, EventArgs e) { Close(); }

        private void EditRenameColumnsToolStripMenuItem_Click(object sender, EventArgs e) { RenameColumns(); }

        private void EditOvertypingAllowedToolStripMenuItem_Click(object sender, EventArgs e)
        { editOvertypingAllowedToolStripMenuItem.Checked = !editOvertypingAllowedToolStripMenuItem.Checked; }

        private void EditInsertAllowedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This item can only switch insert and delete off. Once off, the early return keeps it
            // off for this form.
            if (!editInsertAllowedToolStripMenuItem.Checked) { return; }
            editInsertAllowedToolStripMenuItem.Checked = !editInsertAllowedToolStripMenuItem.Checked;
            dataGridViewCSVView.AllowUserToAddRows = editInsertAllowedToolStripMenuItem.Checked;
            dataGridViewCSVView.AllowUserToDeleteRows = editInsertAllowedToolStripMenuItem.Checked;
        }

        private void EditWholeExtractToolStripMenuItem_Click(object sender, EventArgs e) { ExtractView(true, false); }

        private void EditCopyWholeToolStripMenuItem_Click(object sender, EventArgs e) { ExtractView(true, true); }

        private void EditExtractPartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A partial extract goes ahead only when mainClass.LicensedNumber accepts this value.
            // Whole extracts and the clipboard copy skip this check.
            if (!mainClass.LicensedNumber(3043)) { return; }
            ExtractView(false, false);
        }
        #endregion
        #region internal work

        /// <summary>
        /// The handlers are added or removed as one set, and isCatchingChanges makes repeated calls
        /// harmless. Removal targets the current sfd.DtInUse, so it must run before that table or
        /// sfd is replaced. Otherwise the old table keeps its handlers.
        /// </summary>
        private void CatchChanges(bool IfCatch)
        {
            if (IfCatch)
            {
                if (!isCatchingChanges)
                {
                    isCatchingChanges = true;
                    dataGridViewCSVView.DefaultValuesNeeded += DataGridViewCSVView_DefaultValuesNeeded;
                    dataGridViewCSVView.Sorted += DataGridViewCSVView_Sorted;
                    dataGridViewCSVView.RowsAdded += DataGridViewCSVView_RowsAdded;
                    dataGridViewCSVView.RowsRemoved += DataGridViewCSVView_RowsRemoved;
                    sfd.DtInUse.ColumnChanging += DataTable_ColumnChanging;
                    sfd.DtInUse.RowDeleting += DataTable_RowDeleting;
                    sfd.DtInUse.RowDeleted += DataTable_RowDeleted;
                    sfd.DtInUse.RowChanged += DataTable_RowChanged;
                }
            }
            else
            {
                if (isCatchingChanges)
                {
                    isCatchingChanges = false;
                    dataGridViewCSVView.DefaultValuesNeeded -= DataGridViewCSVView_DefaultValuesNeeded;
                    dataGridViewCSVView.Sorted -= DataGridViewCSVView_Sorted;
                    dataGridViewCSVView.RowsAdded -= DataGridViewCSVView_RowsAdded;
                    dataGridViewCSVView.RowsRemoved -= DataGridViewCSVView_RowsRemoved;
                    sfd.DtInUse.ColumnChanging -= DataTable_ColumnChanging;
                    sfd.DtInUse.RowDeleting -= DataTable_RowDeleting;
                    sfd.DtInUse.RowDeleted -= DataTable_RowDeleted;
                    sfd.DtInUse.RowChanged -= DataTable_RowChanged;
                }
            }
        }

        private bool GetFromClipboard()
        {
            if (IsCSVViewBusy()) { return false; }
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                SetMenuEnabled();
                editOvertypingAllowedToolStripMenuItem.Checked = false;
                CatchChanges(false);
                SetRowCount(false);
                sfd.CloseAll();
                if (!sfd.UseTheseSettings)
                {
                    sfd = new SpreadFileDetails(false)
                    {
                        StrFullFileName = AllTexts.INF_Clipboard_Name,
                        CftSpread = CSVFileType.delimitText,
                        HeaderLine = 0,
                        DataStartRow = 1
                    };
                }
                dataHasChangedManual = false;
                dataHasBeenSorted = false;

                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
                toolStripStatusLabelFile.Text = sfd.StrFullFileName;

                // UnicodeText is tried first and plain Text second. With neither, the user is told
                // and the cursor is restored before returning.
                DataObject dtoClip = (DataObject)Clipboard.GetDataObject();
                if (dtoClip.GetDataPresent(DataFormats.UnicodeText))
                { sfd.StrFromString = dtoClip.GetData(DataFormats.UnicodeText).ToString(); }
                else
                {
                    if (dtoClip.GetDataPresent(DataFormats.Text)) { sfd.StrFromString = dtoClip.GetData(DataFormats.Text).ToString(); }
                    else
                    {
                        Cursor = saveCursor;
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                // The text is parsed into sfd's data set. Any log entries must be accepted in
                // FormLog before the data is shown.
                HandleSpread.LoadStringToDataSet(sfd);
                if (sfd.ElLogSpread.HasContents)
                {
                    FormLog formLog = new FormLog(mainClass, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                    if (formLog.ShowDialog() != DialogResult.OK) { Cursor = saveCursor; return false; }
                }
                SetMenuEnabled();
                SetDataSource(false);
                CatchChanges(true);
            }
            catch (Exception excep)
            {
                // Each failure path puts the saved cursor back before returning false.
                Cursor = saveCursor;
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Cursor = saveCursor;
            Activate();
            return true;
        }

        private bool CSVFileOpen()
        {
            if (IsCSVViewBusy()) { return false; }
            try
            {
                SetMenuEnabled();
                editOvertypingAllowedToolStripMenuItem.Checked = false;
                // The previous file is preselected only if it still exists on disk.
                if (sfd.StrFullFileName != null && File.Exists(sfd.StrFullFileName)) { openFileDialogCSV.FileName = sfd.StrFullFileName; }

                openFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();
                // A false result here makes Load close the form.
                if (openFileDialogCSV.ShowDialog() != DialogResult.OK) { return false; }
                if (openFileDialogCSV.FileName == null) { return false; }
                sfd.FromClipboard = false;
                CatchChanges(false);
                SetRowCount(false);
                sfd.StrFullFileName = openFileDialogCSV.FileName;
                // Resetting the type to none makes CSVFileRead detect it from the new file name.
                // true only means the read has started, since loading finishes in the background.
                sfd.CftSpread = CSVFileType.none;
                CSVFileRead();
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); return false;}
            return true;
        }

        private void CSVFileRead()
        {
            try
            {
                CatchChanges(false);
                SetRowCount(false);
                sfd.CloseAll();
                sfd.HasBeenChanged = sfd.Extracted = false;
                // Manual data counts as changed from the start, so closing asks before dropping
                // it.
                if (sfd.CftSpread == CSVFileType.manual) { dataHasChangedManual = true; } else { dataHasChangedManual = false; }
                dataHasBeenSorted = false;

                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
                if (sfd.CftSpread == CSVFileType.none) { sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName); }

                // sfd is given the worker that LoadSpreadFileToDataSet later runs on.
                sfd.BwSpread = backgroundWorkerCSVView;
                // These types must open through OpenSpreadData first, and a failure ends the read
                // before the worker starts. Other types go straight to the worker.
                if (sfd.CftSpread == CSVFileType.qpsmrDa || sfd.CftSpread == CSVFileType.compact || sfd.CftSpread == CSVFileType.csv
                || sfd.CftSpread == CSVFileType.xml || sfd.CftSpread == CSVFileType.manual)
                { if (!SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfd)) { return; } }
                toolStripStatusLabelFile.Text = sfd.StrFullFileName;
                ToolStripProgress(true);
                // RunWorkerAsync throws if the worker is already running, so callers check
                // IsCSVViewBusy first.
                backgroundWorkerCSVView.RunWorkerAsync();
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void CSVFileSave()
        {
            if (IsCSVViewBusy()) { return; }
            if (sfd == null) { return; }
            // An empty or missing table is saved only if the user confirms.
            if (sfd.DtInUse == null || sfd.DtInUse.Rows.Count == 0)
            { if (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
            MessageBoxIcon.Question) != DialogResult.Yes) { return; } }
            // Pending changes are accepted, and a lock must be held before anything is written.
            sfd.DsSpread.AcceptChanges();
            if (!LockRawCSVNow()) { return; }

            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            // An archive failure is reported, but the save still goes on.
            try { SpreadDataTools.ArchiveSpreadData(sfd); }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { Cursor = saveCursor; }

            sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);
            try
            {
                SortAsDisplay();
                // qpsmrDa data keeps its own format. Every other type is written as CSV, both in
                // tempNew mode.
                if (sfd.CftSpread == CSVFileType.qpsmrDa) { HandleSpread.SaveDataToQPSMRda(sfd, CSVSaveType.tempNew); }
                else { HandleSpread.SaveDataToCSV(sfd, CSVSaveType.tempNew); }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            if (sfd.ElLogSpread.HasContents)
            { FormLog formLog = new FormLog(mainClass, sfd.ElLogSpread, null); AddOwnedForm(formLog); formLog.Show(); }

            // After saving, the table is closed and read back, so the grid shows exactly what was
            // written.
            CatchChanges(false);
            SetRowCount(false);
            sfd.CloseAll();
            // The file is saved with its header (if any) on line 1 and the data after it, so it is
            // read again that way: HeaderLine 1 gives DataStartRow 2.
            if (sfd.HeaderLine > 0) sfd.HeaderLine = 1;
            sfd.DataStartRow = sfd.HeaderLine + 1;
            CSVFileRead();
        }

        private void CSVFileSaveAs()
        {
            if (IsCSVViewBusy()) { return; }
            try
            {
                // The save dialog starts in the current file's folder, or in the project folder
                // when there is none.
                if (Path.GetDirectoryName(sfd.StrFullFileName) != null)
                { saveFileDialogRawCSV.InitialDirectory = Path.GetDirectoryName(sfd.StrFullFileName); }
                else { saveFileDialogRawCSV.InitialDirectory = mainClass.GetProjectDirectory(); }

                if (sfd.CftSpread == CSVFileType.manual) { sfd.HeaderLine = 1; sfd.DataStartRow = 2; }
                // FilterIndex counts from 1, and 2 is the XML entry in the dialog filter.
                if (sfd.CftSpread == CSVFileType.xml) { saveFileDialogRawCSV.FilterIndex = 2; } else { saveFileDialogRawCSV.FilterIndex = 1; }
                if (saveFileDialogRawCSV.ShowDialog() != DialogResult.OK) { return; }
                if (saveFileDialogRawCSV.FileName == null || saveFileDialogRawCSV.FileName.Length == 0) { return; }
                sfd.DsSpread.AcceptChanges();
                toolStripStatusRawSave.Visible = false;

                sfd.StrFullFileName = saveFileDialogRawCSV.FileName;
                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);
                try
                {
                    SortAsDisplay();
                    // UseTheseSettings keeps these settings for the later reload and clipboard
                    // reads instead of rebuilding them.
                    sfd.UseTheseSettings = true;
                    if (saveFileDialogRawCSV.FilterIndex == 2) { HandleSpread.SaveDataToXML(sfd, CSVSaveType.directNew); }
                    else
                    {
                        // The CSV choice always writes comma-separated UTF-8 with a byte order
                        // mark. UTF8Encoding(true, false) emits the BOM and replaces invalid
                        // characters instead of throwing.
                        sfd.CftSpread = CSVFileType.csv;
                        sfd.EncodingSpread = new UTF8Encoding(true, false);
                        sfd.StrSeparator = ",";
                        HandleSpread.SaveDataToCSV(sfd, CSVSaveType.directNew);
                    }
                }
                catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                if (sfd.ElLogSpread.HasContents)
                { FormLog formLog = new FormLog(mainClass, sfd.ElLogSpread, null); AddOwnedForm(formLog); formLog.Show(); }

                SetRowCount(false);
                sfd.CloseAll();
                // After the header is set to 1, or kept at 0, data starts on the next row. So 1
                // gives 2, and 0 gives 1.
                if (sfd.HeaderLine > 0) sfd.HeaderLine = 1;
                sfd.DataStartRow = sfd.HeaderLine + 1;
                CSVFileRead();
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Returns true only when manual changes exist and the user declines to lose them. An
        /// exception while asking counts as nothing to save.
        /// </summary>
        private bool ChangesToSave()
        {
            try { if (dataHasChangedManual && MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) { return true; }
            }
            catch { }
            return false;
        }

        private bool SortAsDisplay()
        {
            // Only a sorted grid whose user agrees is rebuilt. Returning false leaves the table
            // order unchanged.
            if (dataGridViewCSVView.SortOrder != SortOrder.None && MessageBox.Show(AllTexts.QUE_File_SaveSorted, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                object[] objLineCells = new object[sfd.DtInUse.Columns.Count];
                DataTable dtSorted = sfd.DtInUse.Clone();
                foreach (DataGridViewRow dgvr in dataGridViewCSVView.Rows)
                {
                    if (!dgvr.IsNewRow)
                    {
                        // Cells are read by column index, which matches the table's column order
                        // whatever the display order. The grid's new-row line is skipped.
                        for (int cel = 0; cel < objLineCells.Length; cel++) { objLineCells[cel] = dgvr.Cells[cel].Value; }
                        dtSorted.Rows.Add(objLineCells);
                    }
                }
                // The sorted copy replaces the table that will be written.
                sfd.DtInUse = dtSorted;
                return true;
            }
            else { return false; }
        }

        private void RenameColumns()
        {
            try
            {
                // The dialog changes the column names of sfd.DtInUse. On OK the change is
                // accepted, marked unsaved and locked.
                FormRenameColumns formRenameColumns = new FormRenameColumns(mainClass, pdMain, sfd.DtInUse);
                if (formRenameColumns.ShowDialog() == DialogResult.OK)
                {
                    sfd.DtInUse.AcceptChanges();
                    dataHasChangedManual = true;
                    sfd.HasBeenChanged = true;
                    LockRawCSVNow();
                }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void DeleteColumnsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Column removal works the same way: the dialog changes sfd.DtInUse, and OK marks
                // it changed and takes the lock.
                FormDeleteColumns formDeleteColumns = new FormDeleteColumns(mainClass, pdMain, sfd.DtInUse);
                if (formDeleteColumns.ShowDialog() == DialogResult.OK)
                {
                    sfd.DtInUse.AcceptChanges();
                    dataHasChangedManual = true;
                    sfd.HasBeenChanged = true;
                    LockRawCSVNow();
                }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // returns wither a whole or trimmed new form with raw csv style text type.
        private void ExtractView(bool whole, bool ToClipboard)
        {
            // Extracted is true, so LockRawCSVNow never locks a file for the new view. The csv
            // type sends the new form's Load down its ready-data path.
            SpreadFileDetails sfdExtract = new SpreadFileDetails(false)
            {
                DsSpread = new DataSet(AllTexts.CON_Author_XML), Extracted = true, EncodingSpread = sfd.EncodingSpread, CftSpread = CSVFileType.csv
            };
            DataTable dtExtract = new DataTable(sfd.DtInUse.TableName);
            sfdExtract.DsSpread.Tables.Add(dtExtract);
            sfdExtract.DsSpread.AcceptChanges();
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                int[] intIxOrderToDataTable = new int[sfd.DtInUse.Columns.Count];
                intIxOrderToDataTable.Initialize();
                // Maps display position to column index plus one, where 0 means an empty slot. For
                // example, three columns shown in reverse order give the array [3, 2, 1].
                int cld = 0; foreach (DataGridViewColumn dgvc in dataGridViewCSVView.Columns) { intIxOrderToDataTable[dgvc.DisplayIndex] = cld + 1; cld++; }
                for (int cld1 = 0; cld1 < intIxOrderToDataTable.Length; cld1++)
                {
                    int cldActual = intIxOrderToDataTable[cld1];
                    if (cldActual > 0)
                    {
                        DataColumn dc = sfd.DtInUse.Columns[cldActual - 1];
                        DataGridViewColumn dgvc = dataGridViewCSVView.Columns[cldActual - 1];
                        // Columns are added in display order, named after the grid columns and
                        // keeping the table's data types.
                        dtExtract.Columns.Add(new DataColumn(dgvc.Name, dc.DataType));
                    }
                }

                dtExtract.Rows.Clear();
                dtExtract.AcceptChanges();
                object[] objLineCells = new object[dtExtract.Columns.Count];
                // Rows are copied in grid order, so the current sort carries into the extract.
                // Each cell is picked through the same display-order map.
                foreach (DataGridViewRow dgvr in dataGridViewCSVView.Rows)
                {
                    if (!dgvr.IsNewRow)
                    {
                        for (int clx = 0; clx < objLineCells.Length; clx++)
                        {
                            int cldActual = intIxOrderToDataTable[clx];
                            if (cldActual > 0) { objLineCells[clx] = dgvr.Cells[cldActual - 1].Value; }
                        }
                        dtExtract.Rows.Add(objLineCells);
                    }
                }
                dtExtract.AcceptChanges();
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            Cursor = saveCursor;

            try
            {
                if (!whole)
                {
                    // A partial extract lets FormDataExtract trim the table. Cancelling there
                    // discards the extract.
                    FormDataExtract formDataExtract1 = new FormDataExtract(mainClass, pdMain, dtExtract, ded, out DataTable dtOut);
                    if (formDataExtract1.ShowDialog() != DialogResult.OK) { return; }
                    dtExtract = dtOut;
                }
                sfdExtract.DtInUse = dtExtract;
                if (ToClipboard)
                {
                    // The table is written as CSV into sfd's memory stream and placed on the
                    // clipboard as Unicode text. The true argument keeps the data there after the
                    // program exits.
                    HandleSpread.SaveDataToCSV(sfdExtract, CSVSaveType.compressN);
                    DataObject dob = new DataObject();
                    dob.SetData(DataFormats.UnicodeText, sfdExtract.MsSpread);
                    Clipboard.SetDataObject(dob, true);
                }
                else
                {
                    // Otherwise the extract opens in its own form, owned by the main window.
                    FormRawCSV formRawCSV = new FormRawCSV(mainClass, pdMain, sfdExtract);
                    mainClass.AddOwnedForm(formRawCSV);
                    formRawCSV.Show();
                }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Returns whether a lock is held. Extracted data has no file, so it always succeeds.
        /// </summary>
        private bool LockRawCSVNow()
        {
            if (sfd == null) { return false; }
            if (sfd.Extracted) { return true; }

            bool boLocked = SpreadDataTools.LockSpreadData(sfd, out bool boReload);
            // When the lock fails and a reload is asked for, the reload is queued so the current
            // event finishes first. A failure without reload still refreshes the menus.
            if (!boLocked) { if (boReload) { BeginInvoke(new MethodInvoker(DataReload_Invoke)); return false; } }
            SetMenuEnabled();
            return boLocked;
        }

        /// <summary>
        /// Also tells the user why their request was refused.
        /// </summary>
        private bool IsCSVViewBusy()
        {
            if (backgroundWorkerCSVView.IsBusy)
            { MessageBox.Show(AllTexts.ERR_Busy_Background, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); return true; }
            return false;
        }

        /// <summary>
        /// Runs on a worker thread at lower priority, so it touches only sfd and not the form.
        /// </summary>
        private void BackgroundWorkerCSVView_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            SpreadDataTools.LoadSpreadFileToDataSet(sfd);
        }

        private void BackgroundWorkerCSVView_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                toolStripProgressBar.Value = e.ProgressPercentage;
                if (e.UserState != null)
                {
                    // UserState carries a CSVDataProgress value that picks the label. Any value
                    // other than the two binary steps shows the generic wait text.
                    if ((CSVDataProgress)e.UserState == CSVDataProgress.binaryType)
                    { toolStripStatusDoing.Text = AllTexts.PRO_Raw_Type; }
                    else
                    {
                        if ((CSVDataProgress)e.UserState == CSVDataProgress.binaryScan)
                        { toolStripStatusDoing.Text = AllTexts.PRO_Raw_Scan; }
                        else { toolStripStatusDoing.Text = AllTexts.PRO_Please_Wait; }
                    }
                }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void BackgroundWorkerCSVView_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A close that was refused while loading is repeated here, now that the worker is
            // idle.
            if (closeRequested) { Close(); return; }
            try
            {
                ToolStripProgress(false);
                // A stopped load still goes on to show whatever was read, after the warning.
                if (sfd.WasStopped)
                {
                    MessageBox.Show(AllTexts.INF_Stopped_File, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (sfd.ElLogSpread.HasContents)
                {
                    FormLog formLog = new FormLog(mainClass, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                    // Refusing the log leaves the grid unbound and changes untracked.
                    if (formLog.ShowDialog() != DialogResult.OK) { return; }
                }
                SetMenuEnabled();
                SetDataSource(false);
                CatchChanges(true);
                // Short lines are reported only when the file has a header line.
                if (sfd.HeaderLine > 0 && sfd.LinesShort > 0)
                { MessageBox.Show(TextHandle.OccurrencesDot(sfd.LinesShort) + AllTexts.WAR_File_Short, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// requested is true for the menu items and false for loading. When loading, the type
        /// dialog appears only if the data set holds more than one table.
        /// </summary>
        private void SetDataSource(bool requested)
        {
            if (requested || sfd.DsSpread.Tables.Count > 1)
            {
                CatchChanges(false);
                FormRawCSVType formRawCSVType = new FormRawCSVType(mainClass, pdMain, sfd);
                if (formRawCSVType.ShowDialog() == DialogResult.OK)
                {
                    if (requested)
                    {
                        sfd.UseTheseSettings = true;
                        // Confirmed settings for text or xml types mean the file must be parsed
                        // again. Other types just rebind sfd.DtInUse below.
                        if (sfd.CftSpread == CSVFileType.csv || sfd.CftSpread == CSVFileType.xml || sfd.CftSpread == CSVFileType.unicodeText)
                        { CSVFileRead(); return; }
                    }
                }
                else { if (requested) { CatchChanges(true); return; } }
            }

            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The data source is cleared and scroll bars are hidden while the new table is
                // bound, then both are restored.
                dataGridViewCSVView.DataSource = null; dataGridViewCSVView.ScrollBars = ScrollBars.None;
                dataGridViewCSVView.SuspendLayout();
                dataGridViewCSVView.DataSource = sfd.DtInUse;
                dataGridViewCSVView.ResumeLayout();
                dataGridViewCSVView.ScrollBars = ScrollBars.Both;
                if (sfd.Extracted) { toolStripStatusLabelFile.Text = sfd.DtInUse.TableName + " " + AllTexts.INF_File_Extracted; }
                else { toolStripStatusLabelFile.Text = sfd.DtInUse.TableName; }
                SetRowCount(true);
                dataGridViewCSVView.Update();
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            Cursor = saveCursor;
            // Change tracking always ends up on after binding, even if the binding failed.
            CatchChanges(true);
        }

        private void SetMenuEnabled()
        {
            try
            {
                bool csvOrXml = sfd.CftSpread == CSVFileType.csv || sfd.CftSpread == CSVFileType.xml;
                // Save works only for csv or xml, and only once the file is locked or the view is
                // sorted. The red save label shows only while a lock is held.
                fileSaveToolStripMenuItem.Enabled = (csvOrXml && (sfd.HasBeenLocked || dataHasBeenSorted));
                // Worksheet select needs an open file stream and a data set with more than one
                // table.
                fileSelectWorksheetToolStripMenuItem.Enabled = sfd != null && sfd.FsSpread != null && sfd.DsSpread != null && sfd.DsSpread.Tables.Count > 1 &&
                    sfd.DtInUse != null;
                toolStripStatusRawSave.Visible = (csvOrXml && sfd.HasBeenLocked);
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void ToolStripProgress(bool Visible)
        {
            try
            {
                if (Visible)
                {
                    toolStripStatusDoing.Text = AllTexts.PRO_Please_Wait;
                    toolStripProgressBar.Value = 0;
                    // The progress bar, the task label and the Stop button are shown and hidden
                    // together.
                    toolStripStatusDoing.Visible = toolStripProgressBar.Visible = toolStripStatusStop.Visible = true;
                }
                else
                {
                    toolStripStatusStop.Visible = toolStripProgressBar.Visible = toolStripStatusDoing.Visible = false;
                    toolStripStatusDoing.Text = "  ";
                    toolStripProgressBar.Value = 0;
                }
            }
            catch (Exception excep) { MessageBox.Show(excep.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void SetRowCount(bool ShowValue)
        {
            // update the record count
            if (ShowValue)
            {
                int intRowCount = dataGridViewCSVView.Rows.Count;
                // The grid's new-row line is left out of the count. With adding allowed, 10 data
                // rows give Rows.Count 11, and 10 is shown.
                if (dataGridViewCSVView.AllowUserToAddRows) { intRowCount -= 1; }
                toolStripStatusLabelLines.Text = intRowCount.ToString();
                toolStripStatusLabelLines.Visible = true;
            }
            else { toolStripStatusLabelLines.Visible = false; }
        }
    }
    #endregion
}
