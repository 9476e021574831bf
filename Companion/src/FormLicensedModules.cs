/*
 * Shows, in a tree, which modules in a module table are licensed for one file, and copies the
 * whole table to the clipboard as tab-separated text. On load the form fills the file name box,
 * builds the tree with RefreshList and then calls CopyModuleList; each filter check box change
 * rebuilds the tree. Each row's status text is mapped by GetModuleStatus, adjusted by whether its
 * number appears in licenceNumbers, and then filtered by the check boxes. A row's Comprises text
 * lists child modules, which AddComprises nests under it recursively after GetComprises drops
 * numbers not above the parent's; a corrected list is shown to the user and written back into the
 * shared DataTable.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// FormLicensedModules for Companion
	/// </summary>
	public class FormLicensedModules : Form
	{
        /// <summary>
        /// The numeric values double as image indexes for tree nodes. GetModuleStatus returns only
        /// the first five; NotAvailableLicenced and ObsoleteLicenced are derived in RefreshList and
        /// AddComprises when a NotAvailable or Obsolete module's number is in licenceNumbers.
        /// </summary>
        internal enum ModuleStatus
        {
            NotAvailable = 0,
            Obsolete = 1,
            NotLicenced = 2,
            Licenced = 3,
            FreeToUse = 4,
            NotAvailableLicenced = 5,
            ObsoleteLicenced = 6,
            FreeLicenced = 7
        }

		Companion mainClass;
        string sFileName;
		/// <summary>
		/// Module table read through its Value, Status, Description and Comprises columns; Value
		/// must hold a non-null int, and AddComprises looks rows up with Rows.Find, so the table
		/// needs a primary key matched by module numbers. RefreshList and AddComprises may rewrite
		/// Comprises cells in it.
		/// </summary>
		DataTable dtList;
		/// <summary>
		/// Module numbers licensed for the file; each row's Value is searched for in it linearly.
		/// </summary>
		int[] licenceNumbers;
		TreeView treeViewNetList;
		ImageList imageListModule;
		HelpProvider helpProviderCompanion;
        private CheckBox checkBoxFree;
        private CheckBox checkBoxLicensed;
        private CheckBox checkBoxNotAvailable;
        private CheckBox checkBoxNotLicensed;
        /// <summary>
        /// Affects only nested nodes: top-level modules numbered 3000 or more are always hidden,
        /// while nested ones in that range appear only when this box is checked.
        /// </summary>
        private CheckBox checkBoxProgram;
        private TextBox textBoxFile;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
        /// <param name="mainClassIn">Main class for program</param>
        /// <param name="sFileNameIn">Name of file that licence is for</param>
        /// <param name="dtListIn">Datatable for all licence numbers available</param>
        /// <param name="licenceNumbersIn">Integer array for licence numbers licensed for</param>
		public FormLicensedModules(Companion mainClassIn, string sFileNameIn, DataTable dtListIn, int[] licenceNumbersIn)
		{
			// Designer setup must run first so that the Font and helpProviderCompanion assignments
			// below replace what it sets.
			InitializeComponent();

			this.mainClass = mainClassIn;
            this.sFileName = sFileNameIn;
			this.dtList = dtListIn;
			this.licenceNumbers = licenceNumbersIn;
            
			this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			this.helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The free and licensed filters start checked and the other three
		/// unchecked, so the first tree shows only free and licensed modules. Checked is set before
		/// each CheckedChanged handler is attached, so building the form triggers no refresh.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicensedModules));
            this.treeViewNetList = new System.Windows.Forms.TreeView();
            this.imageListModule = new System.Windows.Forms.ImageList(this.components);
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.checkBoxLicensed = new System.Windows.Forms.CheckBox();
            this.checkBoxFree = new System.Windows.Forms.CheckBox();
            this.checkBoxNotAvailable = new System.Windows.Forms.CheckBox();
            this.checkBoxNotLicensed = new System.Windows.Forms.CheckBox();
            this.checkBoxProgram = new System.Windows.Forms.CheckBox();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // treeViewNetList
            // 
            this.treeViewNetList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewNetList.ImageIndex = 0;
            this.treeViewNetList.ImageList = this.imageListModule;
            this.treeViewNetList.Location = new System.Drawing.Point(7, 128);
            this.treeViewNetList.Name = "treeViewNetList";
            this.treeViewNetList.SelectedImageIndex = 0;
            this.treeViewNetList.Size = new System.Drawing.Size(504, 296);
            this.treeViewNetList.TabIndex = 5;
            // 
            // imageListModule
            // 
            this.imageListModule.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListModule.ImageStream")));
            this.imageListModule.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListModule.Images.SetKeyName(0, "");
            this.imageListModule.Images.SetKeyName(1, "");
            this.imageListModule.Images.SetKeyName(2, "");
            this.imageListModule.Images.SetKeyName(3, "");
            this.imageListModule.Images.SetKeyName(4, "");
            this.imageListModule.Images.SetKeyName(5, "");
            this.imageListModule.Images.SetKeyName(6, "");
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // checkBoxLicensed
            // 
            this.checkBoxLicensed.AutoSize = true;
            this.checkBoxLicensed.Checked = true;
            this.checkBoxLicensed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLicensed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLicensed.Location = new System.Drawing.Point(14, 96);
            this.checkBoxLicensed.Name = "checkBoxLicensed";
            this.checkBoxLicensed.Size = new System.Drawing.Size(111, 22);
            this.checkBoxLicensed.TabIndex = 2;
            this.checkBoxLicensed.Text = "View licensed";
            this.checkBoxLicensed.CheckedChanged += new System.EventHandler(this.checkBoxLicenced_CheckedChanged);
            // 
            // checkBoxFree
            // 
            this.checkBoxFree.AutoSize = true;
            this.checkBoxFree.Checked = true;
            this.checkBoxFree.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFree.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxFree.Location = new System.Drawing.Point(14, 64);
            this.checkBoxFree.Name = "checkBoxFree";
            this.checkBoxFree.Size = new System.Drawing.Size(87, 22);
            this.checkBoxFree.TabIndex = 0;
            this.checkBoxFree.Text = "View free";
            this.checkBoxFree.CheckedChanged += new System.EventHandler(this.checkBoxFree_CheckedChanged);
            // 
            // checkBoxNotAvailable
            // 
            this.checkBoxNotAvailable.AutoSize = true;
            this.checkBoxNotAvailable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxNotAvailable.Location = new System.Drawing.Point(168, 96);
            this.checkBoxNotAvailable.Name = "checkBoxNotAvailable";
            this.checkBoxNotAvailable.Size = new System.Drawing.Size(139, 22);
            this.checkBoxNotAvailable.TabIndex = 3;
            this.checkBoxNotAvailable.Text = "View not available";
            this.checkBoxNotAvailable.CheckedChanged += new System.EventHandler(this.checkBoxNotAvailable_CheckedChanged);
            // 
            // checkBoxNotLicensed
            // 
            this.checkBoxNotLicensed.AutoSize = true;
            this.checkBoxNotLicensed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxNotLicensed.Location = new System.Drawing.Point(168, 64);
            this.checkBoxNotLicensed.Name = "checkBoxNotLicensed";
            this.checkBoxNotLicensed.Size = new System.Drawing.Size(136, 22);
            this.checkBoxNotLicensed.TabIndex = 1;
            this.checkBoxNotLicensed.Text = "View not licensed";
            this.checkBoxNotLicensed.CheckedChanged += new System.EventHandler(this.checkBoxNotLicensed_CheckedChanged);
            // 
            // checkBoxProgram
            // 
            this.checkBoxProgram.AutoSize = true;
            this.checkBoxProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxProgram.Location = new System.Drawing.Point(325, 80);
            this.checkBoxProgram.Name = "checkBoxProgram";
            this.checkBoxProgram.Size = new System.Drawing.Size(177, 22);
            this.checkBoxProgram.TabIndex = 4;
            this.checkBoxProgram.Text = "Show program controls";
            this.checkBoxProgram.CheckedChanged += new System.EventHandler(this.checkBoxProgram_CheckedChanged);
            // 
            // textBoxFile
            // 
            this.textBoxFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFile.Location = new System.Drawing.Point(7, 8);
            this.textBoxFile.Multiline = true;
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.ReadOnly = true;
            this.textBoxFile.Size = new System.Drawing.Size(504, 48);
            this.textBoxFile.TabIndex = 6;
            // 
            // FormLicensedModules
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 447);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.checkBoxProgram);
            this.Controls.Add(this.checkBoxNotLicensed);
            this.Controls.Add(this.checkBoxNotAvailable);
            this.Controls.Add(this.checkBoxFree);
            this.Controls.Add(this.checkBoxLicensed);
            this.Controls.Add(this.treeViewNetList);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/Licensed_modules.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormLicensedModules";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Licensed modules";
            this.Load += new System.EventHandler(this.FormLicenceList_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Runs each time the form loads; the clipboard copy comes after RefreshList, so any
        /// Comprises lists corrected while the tree was built are copied in their corrected form.
        /// </summary>
        private void FormLicenceList_Load(object sender, System.EventArgs e)
		{
            textBoxFile.Text = sFileName;
            RefreshList();
            CopyModuleList();
		}
        /// <summary>
        /// Each of the five filter boxes rebuilds the whole tree from scratch rather than adding or
        /// removing nodes.
        /// </summary>
        private void checkBoxFree_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshList();
        }

        private void checkBoxLicenced_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshList();
        }

        private void checkBoxNotLicensed_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshList();
        }

        private void checkBoxNotAvailable_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshList();
        }
        private void checkBoxProgram_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshList();
        }

        /// <summary>
        /// Rebuilds the tree with one top-level node per visible row. Any exception, such as a
        /// Value cell that is not an int, is reported once and ends the loop, so the tree keeps
        /// only the rows added before it.
        /// </summary>
        private void RefreshList()
		{
			try
			{
                this.treeViewNetList.Nodes.Clear();
                foreach (DataRow dr in this.dtList.Rows)
                {
                    string sValue = "?";
                    string sDescription = "?";
                    string sComprises = null;
                    // A missing Status and unrecognised status text both count as NotAvailable.
                    ModuleStatus msStatus = ModuleStatus.NotAvailable;
                    if (dr["Status"] != System.DBNull.Value)
                    {
                        msStatus = GetModuleStatus((string)dr["Status"]);
                    }
                    int iValue = (int)dr["Value"];
                    // Module number zero is shown as a question mark.
                    if (iValue != 0) sValue = iValue.ToString();
                    if (dr["Description"] != System.DBNull.Value)
                    {
                        sDescription = (string)dr["Description"];
                    }
                    if (dr["Comprises"] != System.DBNull.Value)
                    {
                        sComprises = (string)dr["Comprises"];
                    }
                    bool bAdd = false;
                    foreach (int iLicenceNumber in this.licenceNumbers)
                    {
                        if (iLicenceNumber == iValue)
                        {
                            bAdd = true;
                            break;
                        }
                    }
                    // A licensed number lifts NotAvailable and Obsolete to their licensed
                    // variants, and an unlicensed Licenced row drops to NotLicenced. Other
                    // statuses, such as FreeToUse or a stored NotLicenced, are kept whether the
                    // number is licensed or not.
                    if (bAdd)
                    {
                        if (msStatus == ModuleStatus.NotAvailable)
                        {
                            msStatus = ModuleStatus.NotAvailableLicenced;
                        }
                        else
                        {
                            if (msStatus == ModuleStatus.Obsolete)
                            {
                                msStatus = ModuleStatus.ObsoleteLicenced;
                            }
                        }
                    }
                    else
                    {
                        if (msStatus == ModuleStatus.Licenced)
                            msStatus = ModuleStatus.NotLicenced;
                    }
                    // Picks the filter box for the final status: free variants, licensed variants,
                    // NotLicenced, and everything else, including both obsolete kinds, under the
                    // not-available box. For example, a row with Status "Obsolete" and a licensed
                    // Value becomes ObsoleteLicenced and is shown only when View not available is
                    // checked.
                    bAdd = true;
                    if (msStatus == ModuleStatus.FreeToUse || msStatus == ModuleStatus.FreeLicenced)
                    {
                        bAdd = this.checkBoxFree.Checked;
                    }
                    else if (msStatus == ModuleStatus.Licenced || msStatus == ModuleStatus.NotAvailableLicenced)
                    {
                        bAdd = this.checkBoxLicensed.Checked;
                    }
                    else if (msStatus == ModuleStatus.NotLicenced)
                    {
                        bAdd = this.checkBoxNotLicensed.Checked;
                    }
                    else
                    {
                        bAdd = this.checkBoxNotAvailable.Checked;
                    }
                    // Top-level rows numbered 3000 or more are never listed; they can appear only
                    // nested under another module.
                    if (bAdd && iValue >= 3000)
                    {
                        bAdd = false;
                    }
                    if (bAdd)
                    {
                        TreeNode tn = this.treeViewNetList.Nodes.Add(sValue + " " + sDescription);
                        // The icon follows the enum value; for example, NotLicenced uses image 2.
                        tn.ImageIndex = (int)msStatus;
                        tn.SelectedImageIndex = (int)msStatus;
                        if (sComprises != null)
                        {
                            // AddComprises returns the cleaned list, and the comparison is by
                            // value. For module 100 with "120 90", the result "120" differs, so it
                            // is shown and stored back in the row, and the next refresh raises no
                            // message for that row.
                            string s = AddComprises(iValue, tn, sComprises);
                            if (s != sComprises || s.Length == 0)
                            {
                                MessageBox.Show(this, s, this.Text);
                                // An empty result clears the cell to DBNull, so later passes treat
                                // the row as having no children; otherwise the cleaned text
                                // replaces the original.
                                if (s == null || s.Length == 0)
                                    dr["Comprises"] = DBNull.Value;
                                else
                                    dr["Comprises"] = s;
                            }
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "NetShip Module list", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Adds a child node to tnToAddTo for each number in the cleaned Comprises list and
        /// recurses into each child's own list. Because GetComprises keeps only numbers greater
        /// than the parent's, numbers strictly rise down each branch, so the recursion cannot loop.
        /// Returns the cleaned list so the caller can compare it with the stored one.
        /// </summary>
        private string AddComprises(int numberAddTo, TreeNode tnToAddTo, string sComprisesToAdd)
        {
            int[] iComprises;
            string sComprises = this.GetComprises(numberAddTo, sComprisesToAdd, out iComprises);
            try
            {
                foreach (int iFind in iComprises)
                {
                    // Looks the row up by primary key; a number with no row still gets a child
                    // node, labelled with the number and a question mark, and has no children.
                    DataRow dr = this.dtList.Rows.Find(iFind);
                    if (dr == null)
                    {
                        tnToAddTo.Nodes.Add(iFind.ToString() + " ?");
                    }
                    else
                    {
                        string sDescription = "?";
                        string sComprisesWithin = null;
                        int iValue = (int)dr["Value"];
                        ModuleStatus msStatus = ModuleStatus.NotAvailable;
                        if (dr["Status"] != System.DBNull.Value)
                        {
                            msStatus = GetModuleStatus((string)dr["Status"]);
                        }
                        if (dr["Description"] != System.DBNull.Value)
                        {
                            sDescription = (string)dr["Description"];
                        }
                        if (dr["Comprises"] != System.DBNull.Value)
                        {
                            sComprisesWithin = (string)dr["Comprises"];
                        }
                        bool bAdd = false;
                        foreach (int iLicenceNumber in this.licenceNumbers)
                        {
                            if (iLicenceNumber == iValue)
                            {
                                bAdd = true;
                                break;
                            }
                        }
                        // Uses the same derivation of licensed variants and the same filter choice
                        // as RefreshList.
                        if (bAdd)
                        {
                            if (msStatus == ModuleStatus.NotAvailable)
                            {
                                msStatus = ModuleStatus.NotAvailableLicenced;
                            }
                            else
                            {
                                if (msStatus == ModuleStatus.Obsolete)
                                {
                                    msStatus = ModuleStatus.ObsoleteLicenced;
                                }
                            }
                        }
                        else
                        {
                            if (msStatus == ModuleStatus.Licenced)
                                msStatus = ModuleStatus.NotLicenced;
                        }
                        bAdd = true;
                        if (msStatus == ModuleStatus.FreeToUse || msStatus == ModuleStatus.FreeLicenced)
                        {
                            bAdd = this.checkBoxFree.Checked;
                        }
                        else if (msStatus == ModuleStatus.Licenced || msStatus == ModuleStatus.NotAvailableLicenced)
                        {
                            bAdd = this.checkBoxLicensed.Checked;
                        }
                        else if (msStatus == ModuleStatus.NotLicenced)
                        {
                            bAdd = this.checkBoxNotLicensed.Checked;
                        }
                        else
                        {
                            bAdd = this.checkBoxNotAvailable.Checked;
                        }
                        // Unlike the top level, modules numbered 3000 or more are kept here when
                        // Show program controls is checked and the status filter also allowed
                        // them.
                        if (bAdd && iValue >= 3000)
                        {
                            bAdd = this.checkBoxProgram.Checked;
                        }
                        if (bAdd)
                        {
                            TreeNode tn = tnToAddTo.Nodes.Add(iFind.ToString() + " " + sDescription);
                            tn.ImageIndex = (int)msStatus;
                            tn.SelectedImageIndex = (int)msStatus;
                            if (sComprisesWithin != null)
                            {
                                // The recursion uses the child's own number as the lower bound for
                                // its list.
                                string s = AddComprises(iFind, tn, sComprisesWithin);
                                if (s != sComprisesWithin || s.Length == 0)
                                {
                                    MessageBox.Show(this, s, this.Text);
                                    if (s == null || s.Length == 0)
                                        dr["Comprises"] = DBNull.Value;
                                    else
                                        dr["Comprises"] = s;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops only the remaining children of this node; the cleaned
                // list is still returned and the caller's loop carries on.
                MessageBox.Show(ex.Message, "NetShip Module list comprises", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return sComprises;
        }

        /// <summary>
        /// Parses the space-separated Comprises text and keeps, in order, only numbers greater than
        /// numberWithin, returning them in Values and as one single-space-joined string. Each token
        /// that is not a number, including empty ones from doubled spaces, or that is not above
        /// numberWithin raises its own error box. For numberWithin 100 and "120 abc 90 130", two
        /// boxes appear, Values is {120, 130} and "120 130" is returned.
        /// </summary>
        private string GetComprises(int numberWithin, string sComprisesToCheck, out int[] Values)
        {
            Values = null;
            string[] sCompriseValues = sComprisesToCheck.Split(' ');
            int iCompriseValues = 0;
            foreach (string sCompriseValue in sCompriseValues)
            {
                try
                {
                    if (int.Parse(sCompriseValue) > numberWithin)
                    {
                        iCompriseValues++;
                    }
                    else
                    {
                        MessageBox.Show("Comprises number too big", "NetShip Module list comprises faulty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "NetShip Module list comprises faulty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // The array is sized from the first pass, so the second pass must apply the same test
            // to fill exactly the counted slots; errors were already reported, hence the silent
            // catch.
            Values = new int[iCompriseValues];
            iCompriseValues = 0;
            foreach (string sCompriseValue in sCompriseValues)
            {
                try
                {
                    int i = int.Parse(sCompriseValue);
                    if (i > numberWithin)
                    {
                        Values[iCompriseValues++] = i;
                    }
                }
                catch { }
            }
            // The rebuilt text can differ from the input through dropped tokens, spacing or number
            // formatting such as leading zeros, which is what the callers' comparison detects.
            StringBuilder sb = new StringBuilder();
            foreach (int i in Values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(i.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Copies every row, regardless of the filters, the licence numbers or the 3000 limit, as
        /// one tab-separated line of number, status name, description and Comprises text. The
        /// status is the one mapped from the row, not the licence-adjusted one, and a zero number
        /// is written as a question mark.
        /// </summary>
        private void CopyModuleList()
        {
            MemoryStream msModule = new MemoryStream();
            // Writes UTF-16 little-endian text without a byte order mark, so the stream holds only
            // the characters written.
            StreamWriter swModuleList = new StreamWriter(msModule, new UnicodeEncoding(false, false));
            foreach (DataRow dr in this.dtList.Rows)
            {
                string sValue = "?";
                string sDescription = "?";
                string sComprises = "";
                ModuleStatus msStatus = ModuleStatus.NotAvailable;
                if (dr["Status"] != System.DBNull.Value)
                {
                    msStatus = GetModuleStatus((string)dr["Status"]);
                }
                int iValue = (int)dr["Value"];
                if (iValue != 0) sValue = iValue.ToString();
                if (dr["Description"] != System.DBNull.Value)
                {
                    sDescription = (string)dr["Description"];
                }
                if (dr["Comprises"] != System.DBNull.Value)
                {
                    sComprises = (string)dr["Comprises"];
                }
                swModuleList.Write(sValue);
                swModuleList.Write("\t");
                swModuleList.Write(msStatus.ToString());
                swModuleList.Write("\t");
                swModuleList.Write(sDescription);
                swModuleList.Write("\t");
                swModuleList.Write(sComprises);
                swModuleList.WriteLine();
            }
            // Flushing pushes buffered text into the memory stream before it is handed to the
            // clipboard; without it the stream could be empty or short.
            swModuleList.Flush();
            DataObject dOb = new DataObject();
            dOb.SetData(DataFormats.UnicodeText, msModule);
            // Passing true keeps the data on the clipboard after the program exits.
            Clipboard.SetDataObject(dOb, true);
        }

        /// <summary>
        /// Maps stored status text to ModuleStatus by exact, case-sensitive comparison with the
        /// names Obsolete, NotLicenced, Licenced and FreeToUse; any other text, including spellings
        /// such as Licensed, gives NotAvailable.
        /// </summary>
        internal static ModuleStatus GetModuleStatus(string sStatus)
        {
            ModuleStatus msStatus = ModuleStatus.NotAvailable;
            if (sStatus == ModuleStatus.Obsolete.ToString())
            {
                msStatus = ModuleStatus.Obsolete;
            }
            else if (sStatus == ModuleStatus.NotLicenced.ToString())
            {
                msStatus = ModuleStatus.NotLicenced;
            }
            else if (sStatus == ModuleStatus.Licenced.ToString())
            {
                msStatus = ModuleStatus.Licenced;
            }
            else if (sStatus == ModuleStatus.FreeToUse.ToString())
            {
                msStatus = ModuleStatus.FreeToUse;
            }
            return msStatus;
        }
	}
}
