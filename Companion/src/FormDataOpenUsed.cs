/*
 * Shows a dialog listing the data files the program knows of, and lets the user pick one, free one
 * from memory, or just view the list. MakeReadyList fills dulc from three sources in turn: the
 * main class's in-memory dfdc collection, the project's own data file, and the files in the
 * project folder whose extensions depend on the binary-format flag. ShowReadyList then adds one
 * list view row per dulc entry, in the same order, so a row index is also a dulc index. A non-null
 * dfo puts the form in choosing mode, where OK or a double click stores the selected path in
 * strFullFileName and closes with OK. Refresh and Free both rebuild the lists, guarded by
 * IsMakingList.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
	{
    ///<summary>
    ///Form to open or free a data file.
    ///</summary>
    public class FormDataOpenUsed : System.Windows.Forms.Form
		{
		/// <summary>
		/// Owner that supplies the in-memory collection dfdc, the project settings used for the
		/// font, and the help provider.
		/// </summary>
		private Companion mainClass;
        /// <summary>
        /// Project details that give the project data file path, the project folder, and whether
        /// binary or text extensions are scanned.
        /// </summary>
        private Portable.Library.ProjectDetailsPortable Pdp;
        /// <summary>
        /// Null means view-only mode: OK, Cancel and the prompt are hidden, Close is shown, and
        /// double clicks choose nothing. When it is set, its MustNotBePrepared flag leaves Prepared
        /// in-memory files out of the list.
        /// </summary>
        private Portable.Library.DataFileOptions dfo;
        /// <summary>
        /// Rebuilt from scratch by every MakeReadyList call. Its order must match the list view
        /// rows, because the handlers index it with SelectedIndices.
        /// </summary>
        private DataUsedListCollection dulc;
        /// <summary>
        /// True while the list is being rebuilt; Refresh and Free return at once while it is set.
        /// </summary>
        private bool IsMakingList;
        /// <summary>
        /// Full path of the chosen file, written only by ChosenFile just before the form closes
        /// with OK.
        /// </summary>
        public string strFullFileName;

		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.HelpProvider helpProviderCompanion;
		private System.Windows.Forms.ListView listViewUsedData;
		private System.Windows.Forms.ColumnHeader columnHeaderStatus;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderFolder;
		private System.Windows.Forms.Label labelChoose;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ColumnHeader columnHeaderRecords;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.Button buttonFree;
		private System.Windows.Forms.ColumnHeader columnHeaderWhen;

        ///<summary>
        ///Constructor to assign the owner, the project details
        ///and the data file options.
        ///</summary>
        ///<param name="mainClassIn">Owning main class.</param>
        ///<param name="pdpIn">Project details to use.</param>
        ///<param name="dfoIn">Data file options, or null to only view the list.</param>
        public FormDataOpenUsed(Companion mainClassIn,
            Portable.Library.ProjectDetailsPortable pdpIn, Portable.Library.DataFileOptions dfoIn)
			{
			    //
			    //Required for Windows Form Designer support
			    //
			    InitializeComponent();

                mainClass = mainClassIn;
                Pdp = pdpIn;
                dfo = dfoIn;

                // Runs after InitializeComponent so that the controls it creates already exist;
                // the font comes from the main class's project settings.
                Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
                helpProviderCompanion = mainClass.helpProviderCompanion;
			}

        ///<summary>
        ///Refresh page on initial display.
        ///</summary>
        private void FormDataOpenUsed_Load(object sender, System.EventArgs e)
        {
            // Choosing mode shows OK and Cancel; view-only mode shows only Close.
            if (dfo != null)
            {
                buttonClose.Visible = false;
            }
            else
            {
                buttonOK.Visible = false;
                buttonCancel.Visible = false;
                labelChoose.Visible = false;
            }

            // The flag is raised around the first build, so a Refresh or Free click cannot start a
            // second build over it.
            IsMakingList = true;
            MakeReadyList();
            ShowReadyList();
            IsMakingList = false;

            // The double-click handler is wired only here, after dulc has been built once.
            listViewUsedData.DoubleClick += new EventHandler(listViewUsedData_DoubleClick);
        }

        ///<summary>
        ///Call for any listview double click.
        ///</summary>
        private void listViewUsedData_DoubleClick(object sender, System.EventArgs e)
        {
            // In view-only mode a double click does nothing.
            if (dfo != null)
            {
                ChosenFile();
            }
        }

        ///<summary>
        ///Refresh the list.
        ///</summary>
        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            if (this.IsMakingList == true)
            {
                return;
            }

            IsMakingList = true;
            MakeReadyList();
            ShowReadyList();
            IsMakingList = false;
        }

        ///<summary>
        ///Free a file from memory.
        ///</summary>
        private void buttonFree_Click(object sender, System.EventArgs e)
		{
            if (this.IsMakingList == true)
            {
                return;
            }

            // MultiSelect is off, so this count is 0 when nothing is selected. The row index is
            // also the dulc index, because ShowReadyList adds one row per entry in order.
            if (listViewUsedData.SelectedIndices.Count != 1)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Selected_None,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int iFile = listViewUsedData.SelectedIndices[0];

            // Entries from the project data file or the folder scan carry a null dfd, so only
            // in-memory files can be freed.
            Portable.Library.DataFileData dfd = dulc[iFile].dfd;
            if (dfd == null)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Selected_None,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A file still held for updating or viewing is left alone; for example, a
            // HowManyViewing of 1 blocks the free.
            if (dfd.HowManyUpdating > 0 || dfd.HowManyViewing > 0)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Busy_Now,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The rebuild below drops this entry, since MakeReadyList skips Dead files. The same
            // path can still come back as an Unknown entry if the file lies in the project folder
            // with a scanned extension.
            dfd.MarkAsDead();

            IsMakingList = true;
            MakeReadyList();
            ShowReadyList();
            IsMakingList = false;
        }

        ///<summary>
        ///Choose a file from the list, if any are present.
        ///</summary>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // Without dfo nothing can be chosen, so the form closes as Cancel.
            if (dfo != null)
            {
                ChosenFile();
                return;
            }

            DialogResult = DialogResult.Cancel;
            Close();
        }

        ///<summary>
        ///Cancel this form.
        ///</summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        ///<summary>
        ///Close this form.
        ///</summary>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        ///<summary>
        ///Set the resulting file name string from the chosen list.
        ///</summary>
        private void ChosenFile()
        {
            // Needs exactly one selected row; with MultiSelect off, that means any selection at
            // all.
            if (listViewUsedData.SelectedIndices.Count != 1)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Selected_None,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The OK button's own result would otherwise close the form as OK.
                DialogResult = DialogResult.None;
                return;
            }
            int iFile = listViewUsedData.SelectedIndices[0];
            // Indexing dulc by row works because the rows were added in dulc order.
            strFullFileName = dulc[iFile].strFullName;

            DialogResult = DialogResult.OK;
            Close();
        }

        ///<summary>
        ///Make a new list of the data files in memory, the project data file
        ///and the data files in the project folder.
        ///Show any failures in a message.
        ///</summary>
        private void MakeReadyList()
        {
            // Each stage below has its own try block. If one stage fails (for example, the project
            // folder is missing), its message is shown and the entries added earlier are kept.
            dulc = new DataUsedListCollection();
            // Running position number for the in-memory and project-file entries, starting at 1.
            int iPos = 0;

            try
            {
                // Walks dfdc from the last entry back to the first. With three entries and none
                // skipped, the last one gets position 1 and the first gets position 3.
                for (int m = mainClass.dfdc.Count - 1; m >= 0; m--)
                {
                    Portable.Library.DataFileData dfd = mainClass.dfdc[m];
                    if (dfo != null)
                    {
                        // In choosing mode with MustNotBePrepared set, Prepared files are left out
                        // entirely.
                        if (dfo.MustNotBePrepared == true)
                        {
                            if (dfd.drs == Portable.Library.DataReadStatus.Prepared)
                            {
                                continue;
                            }
                        }
                    }

                    // Dead files are never listed. AlreadyInList keeps one entry per path and
                    // Prepared-ness, so repeated paths in dfdc collapse into one row.
                    if (dfd.drs != Portable.Library.DataReadStatus.Dead)
                    {
                        if (AlreadyInList(dfd.strFullName, dfd.drs) == false)
                        {
                            DataUsedList dul = new DataUsedList(dfd.strFullName, dfd.drs, ++iPos,
                                dfd.dtLastWritten, dfd);
                            // Only in-memory entries get a record count; the others keep the
                            // constructor's -1, which shows as a blank cell.
                            dul.records = dfd.RecordsInData;
                            dulc.Add(dul);
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                if (!String.IsNullOrWhiteSpace(Pdp.DataFullPath))
                {
                    if (File.Exists(Pdp.DataFullPath) == true)
                    {
                        // Checked as Unknown, so it is skipped when any non-Prepared entry already
                        // has the same path, compared ignoring case.
                        if (AlreadyInList(Pdp.DataFullPath, Portable.Library.DataReadStatus.Unknown) == false)
                        {
                            DataUsedList dul = new DataUsedList(Pdp.DataFullPath, Portable.Library.DataReadStatus.Unknown,
                                ++iPos, File.GetLastWriteTime(Pdp.DataFullPath), null);
                            dulc.Add(dul);
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                // The format flag picks the extensions to scan: three for binary data, two for
                // text.
                if (Pdp.BinaryDataFormat == true)
                {
                    FilesToListType(Directory.GetFiles(Pdp.ProjectDirectory, "*.cba"));
                    FilesToListType(Directory.GetFiles(Pdp.ProjectDirectory, "*.cbe"));
                    FilesToListType(Directory.GetFiles(Pdp.ProjectDirectory, "*.csi"));
                }
                else
                {
                    FilesToListType(Directory.GetFiles(Pdp.ProjectDirectory, "*.asc"));
                    FilesToListType(Directory.GetFiles(Pdp.ProjectDirectory, "*.uni"));
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void FilesToListType(String[] localDataFiles)
        {
            if (localDataFiles != null)
            {
                foreach (String strFile in localDataFiles)
                {
                    // Directory.GetFiles returns paths that already begin with the searched
                    // folder, and Path.Combine returns its second part unchanged when that part is
                    // rooted.
                    String strFullName = Path.Combine(Pdp.ProjectDirectory, strFile);
                    if (this.AlreadyInList(strFullName, Portable.Library.DataReadStatus.Unknown) == false)
                    {
                        DataUsedList dul = new DataUsedList(strFullName, Portable.Library.DataReadStatus.Unknown,
                            this.dulc.Count + 1, File.GetLastWriteTime(strFullName), null);
                        dulc.Add(dul);
                    }
                }
            }
        }

        ///<summary>
        ///Does this file listed already exist in the listview?
        ///</summary>
        private bool AlreadyInList(String strFullName, Portable.Library.DataReadStatus drsThis)
        {
            // Entries are compared only within the same group, Prepared or not Prepared. A
            // Prepared and a Complete entry for C:\D\a.cba can both be listed, while a Complete
            // entry blocks an Unknown one for c:\d\A.CBA, since names are compared ignoring case.
            for (int i = 0; i < dulc.Count; i++)
            {
                if (dulc[i].drs == Portable.Library.DataReadStatus.Prepared
                    && drsThis != Portable.Library.DataReadStatus.Prepared)
                {
                    continue;
                }

                if (dulc[i].drs != Portable.Library.DataReadStatus.Prepared
                    && drsThis == Portable.Library.DataReadStatus.Prepared)
                {
                    continue;
                }

                if (String.Compare(dulc[i].strFullName, strFullName, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        ///<summary>
        ///Show the assembled dulc list in the listview for the user to view.
        ///</summary>
        private void ShowReadyList()
        {
            // Rows are rebuilt in dulc order so that a row index equals a dulc index, which Free
            // and ChosenFile rely on.
            listViewUsedData.Items.Clear();

            try
            {
                for (int i = 0; i < dulc.Count; i++)
                {
                    ListViewItem lvi = new ListViewItem(Path.GetFileName(dulc[i].strFullName));

                    // Any status not matched below shows as a question mark.
                    String strStatus = "?";
                    if (dulc[i].drs == Portable.Library.DataReadStatus.Unknown)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusUnknown;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Prepared)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusPrepared;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.New)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusNew;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Dying)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusDying;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Dead)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusDead;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Empty)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusEmpty;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Partial)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusPartial;
                    }
                    else if (dulc[i].drs == Portable.Library.DataReadStatus.Complete)
                    {
                        strStatus = Portable.Library.AllTexts.INF_Data_StatusAvailable;
                    }

                    lvi.SubItems.Add(strStatus);

                    // A negative value means no count is known, which is the constructor's default
                    // of -1.
                    if (dulc[i].records >= 0)
                    {
                        lvi.SubItems.Add(dulc[i].records.ToString());
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    string strPath = Path.GetDirectoryName(dulc[i].strFullName);
                    // Files directly in the project folder show a shared label instead of the
                    // path; the comparison ignores case.
                    if (string.Compare(strPath, Pdp.ProjectDirectory, true) == 0)
                    {
                        lvi.SubItems.Add(Portable.Library.AllTexts.INF_Project_Folder);
                    }
                    else
                    {
                        lvi.SubItems.Add(strPath);
                    }

                    // A MinValue time is shown as a blank cell.
                    if (dulc[i].dt > DateTime.MinValue)
                    {
                        lvi.SubItems.Add(dulc[i].dt.ToShortDateString() + " "
                            + dulc[i].dt.ToShortTimeString());
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    this.listViewUsedData.Items.Add(lvi);
                }

                // The first row is preselected, so OK can be pressed without clicking a row; an
                // empty list shows an error message instead.
                if (listViewUsedData.Items.Count > 0)
                {
                    listViewUsedData.Items[0].Selected = true;
                }
                else
                {
                    MessageBox.Show(Portable.Library.AllTexts.ERR_List_Empty,
                        Portable.Library.AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            catch (Exception excep)
            {
                MessageBox.Show(excep.Message,
                    Portable.Library.AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        ///<summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///<summary>
        ///Required method for Designer support.
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataOpenUsed));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.listViewUsedData = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRecords = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFolder = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderWhen = new System.Windows.Forms.ColumnHeader();
            this.labelChoose = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonFree = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // helpProviderCompanion
            //
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            //
            // listViewUsedData
            //
            this.listViewUsedData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewUsedData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.columnHeaderName,
                this.columnHeaderStatus,
                this.columnHeaderRecords,
                this.columnHeaderFolder,
                this.columnHeaderWhen});
            this.listViewUsedData.FullRowSelect = true;
            this.listViewUsedData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewUsedData, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewUsedData, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewUsedData.Location = new System.Drawing.Point(3, 44);
            this.listViewUsedData.MultiSelect = false;
            this.listViewUsedData.Name = "listViewUsedData";
            this.helpProviderCompanion.SetShowHelp(this.listViewUsedData, true);
            this.listViewUsedData.Size = new System.Drawing.Size(584, 261);
            this.listViewUsedData.TabIndex = 0;
            this.listViewUsedData.UseCompatibleStateImageBehavior = false;
            this.listViewUsedData.View = System.Windows.Forms.View.Details;
            //
            // columnHeaderName
            //
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 200;
            //
            // columnHeaderStatus
            //
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 100;
            //
            // columnHeaderRecords
            //
            this.columnHeaderRecords.Text = "Records";
            this.columnHeaderRecords.Width = 72;
            //
            // columnHeaderFolder
            //
            this.columnHeaderFolder.Text = "Folder";
            this.columnHeaderFolder.Width = 123;
            //
            // columnHeaderWhen
            //
            this.columnHeaderWhen.Text = "When";
            this.columnHeaderWhen.Width = 143;
            //
            // labelChoose
            //
            this.labelChoose.AutoSize = true;
            this.labelChoose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelChoose, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelChoose, System.Windows.Forms.HelpNavigator.Topic);
            this.labelChoose.Location = new System.Drawing.Point(5, 9);
            this.labelChoose.Name = "labelChoose";
            this.helpProviderCompanion.SetShowHelp(this.labelChoose, true);
            this.labelChoose.Size = new System.Drawing.Size(269, 17);
            this.labelChoose.TabIndex = 1;
            this.labelChoose.Text = "Please choose a data file from the list below";
            //
            // buttonCancel
            //
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(312, 317);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(91, 32);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            //
            // buttonOK
            //
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(193, 317);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(91, 32);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            //
            // buttonClose
            //
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonClose, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonClose, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonClose.Location = new System.Drawing.Point(495, 317);
            this.buttonClose.Name = "buttonClose";
            this.helpProviderCompanion.SetShowHelp(this.buttonClose, true);
            this.buttonClose.Size = new System.Drawing.Size(91, 32);
            this.buttonClose.TabIndex = 10;
            this.buttonClose.Text = "&Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            //
            // buttonRefresh
            //
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRefresh, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRefresh, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRefresh.Location = new System.Drawing.Point(452, 9);
            this.buttonRefresh.Name = "buttonRefresh";
            this.helpProviderCompanion.SetShowHelp(this.buttonRefresh, true);
            this.buttonRefresh.Size = new System.Drawing.Size(135, 32);
            this.buttonRefresh.TabIndex = 11;
            this.buttonRefresh.Text = "&Refresh list";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            //
            // buttonFree
            //
            this.buttonFree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonFree.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonFree, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonFree, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonFree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonFree.Location = new System.Drawing.Point(3, 317);
            this.buttonFree.Name = "buttonFree";
            this.helpProviderCompanion.SetShowHelp(this.buttonFree, true);
            this.buttonFree.Size = new System.Drawing.Size(135, 32);
            this.buttonFree.TabIndex = 12;
            this.buttonFree.Text = "&Free memory";
            this.buttonFree.Click += new System.EventHandler(this.buttonFree_Click);
            //
            // FormDataOpenUsed
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(597, 357);
            this.Controls.Add(this.buttonFree);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.listViewUsedData);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/data_ready_list.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDataOpenUsed";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data ready list";
            this.Load += new System.EventHandler(this.FormDataOpenUsed_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        ///<summary>
        ///A small class of data for helping both displaying the list
        ///and maintaining it in a 'List' collection 
        ///with the active data class known.
        ///</summary>
        public class DataUsedList : IComparable
        {
            /// Constructor to initialise data.
            public DataUsedList(String strFullNameIn,
                Portable.Library.DataReadStatus drsIn, int positionIn, DateTime dtIn,
                Portable.Library.DataFileData dfdIn)
            {
                strFullName = strFullNameIn;
                drs = drsIn;
                position = positionIn;
                dt = dtIn;
                dfd = dfdIn;
                // Starts at -1 so the Records column stays blank until a count is set.
                records = -1;
            }

            ///<summary>
            /// Define the comparison function to sort by the 
            /// status first, then the time or position in the opening list.
            ///</summary>
            int IComparable.CompareTo(object obj)
            {
                // Throws on an object of another type, and on null when dul.drs is read.
                DataUsedList dul = (DataUsedList)obj;

                // Unknown entries, which are the files found on disk, sort after all others. Among
                // Unknown entries the older write time comes first; among the rest the lower
                // position comes first. For example, a Complete entry at position 2 compared with
                // an Unknown one gives -1, and two Unknown entries with equal times give 0.
                if (drs == Portable.Library.DataReadStatus.Unknown
                    && dul.drs != Portable.Library.DataReadStatus.Unknown)
                {
                    return (1);
                }

                if (drs != Portable.Library.DataReadStatus.Unknown
                    && dul.drs == Portable.Library.DataReadStatus.Unknown)
                {
                    return (-1);
                }

                if (drs == Portable.Library.DataReadStatus.Unknown)
                {
                    if (dt > dul.dt)
                    {
                        return (1);
                    }
                    else if (dt < dul.dt)
                    {
                        return (-1);
                    }
                }
                else
                {
                    if (position > dul.position)
                    {
                        return (1);
                    }
                    else if (position < dul.position)
                    {
                        return (-1);
                    }
                }
                return (0);
            }

            public String strFullName;
            public Portable.Library.DataReadStatus drs;
            /// <summary>
            /// Last write time, used for the When column and for ordering Unknown entries.
            /// </summary>
            public DateTime dt;
            /// <summary>
            /// Record count, or -1 when it is not known.
            /// </summary>
            public long records;
            /// <summary>
            /// Order in which the entry was added, from 1; it orders the entries that are not
            /// Unknown.
            /// </summary>
            public int position;
            /// <summary>
            /// In-memory data behind the entry, or null for files found only on disk.
            /// </summary>
            public Portable.Library.DataFileData dfd;
        }

        /// <summary>
        /// A plain list of entries that adds nothing to List.
        /// </summary>
        public class DataUsedListCollection : System.Collections.Generic.List<DataUsedList>
        {
            public DataUsedListCollection() { }
        }
    }
}
