/*
 * Provides a dialog for renaming the project's selected entries. On load it builds one ChangeInfo
 * per selected entry, skipping PageBlank entries whose name is already listed and, when the
 * project has CSV data, Questioning entries. The user then edits names one row at a time in the
 * text box, or changes every row at once with the upper, lower or block search-and-replace
 * buttons. The redrawing flag is shared state that makes the selection and text handlers ignore
 * changes the code makes itself. toBeChanged indexes both cic and the list view rows, which stay
 * parallel because ChangesList rebuilds the rows in cic order. Apply rejects names that clash
 * case-insensitively, then passes cic to CheckEntryClass.EntryDoRename.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormRenameEntries : Form
    {

        Companion mainClass;
        ProjectDistinct pdMain;

        /// <summary>
        /// Copy of the selection list, cloned on load before anything is renamed and handed to
        /// EntryDoRename on apply.
        /// </summary>
        EntryListInfoCollection elicKeep = null;

        /// <summary>
        /// One ChangeInfo per list row, in the same order as listViewChanges.Items, so one index
        /// addresses both.
        /// </summary>
        ChangeInfoCollection cic;

        /// <summary>
        /// Kept for the life of the form, so repeated block renames reopen FormBlockReplace with
        /// the last search settings; created with IgnoreCase on first use.
        /// </summary>
        BlockReplaceInfo bri;
        /// <summary>
        /// Index of the row shown in the edit area, or -1 when no single row is selected, which
        /// clears and disables the text box.
        /// </summary>
        int toBeChanged;
        /// <summary>
        /// True while the code itself changes the list or text box, so SelectedIndexChanged,
        /// TextChanged and ShowChangeArea do not react to those changes.
        /// </summary>
        bool redrawing;

        HelpProvider helpProviderCompanion;
        Button buttonApply;
        private ColumnHeader columnNameOld;
        private ColumnHeader columnNameNew;
        private ListView listViewChanges;
        private Button buttonCancel;
        private TextBox textNameNew;
        private Label labelNameOld;
        private Button buttonUpper;
        private Button buttonLower;
        private Button buttonDown;
        private Button buttonUp;
        private ImageList imageListRename;
        private Button buttonBlock;
        private IContainer components;

        public FormRenameEntries( Companion mainClassIn, ProjectDistinct pdMainIn )
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            this.Font = HandleProjectSettings.GetFontGeneral( mainClass.psMain );
            // The help keywords set in InitializeComponent stay on the provider created there;
            // from here the field refers to the main class's provider.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRenameEntries));
            this.listViewChanges = new System.Windows.Forms.ListView();
            this.columnNameOld = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnNameNew = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textNameNew = new System.Windows.Forms.TextBox();
            this.labelNameOld = new System.Windows.Forms.Label();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonUpper = new System.Windows.Forms.Button();
            this.buttonLower = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.imageListRename = new System.Windows.Forms.ImageList(this.components);
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonBlock = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewChanges
            // 
            this.listViewChanges.AllowColumnReorder = true;
            resources.ApplyResources(this.listViewChanges, "listViewChanges");
            this.listViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnNameOld,
            this.columnNameNew});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewChanges, resources.GetString("listViewChanges.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewChanges, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewChanges.HelpNavigator"))));
            this.listViewChanges.HideSelection = false;
            this.listViewChanges.MultiSelect = false;
            this.listViewChanges.Name = "listViewChanges";
            this.helpProviderCompanion.SetShowHelp(this.listViewChanges, ((bool)(resources.GetObject("listViewChanges.ShowHelp"))));
            this.listViewChanges.UseCompatibleStateImageBehavior = false;
            this.listViewChanges.View = System.Windows.Forms.View.Details;
            // 
            // columnNameOld
            // 
            resources.ApplyResources(this.columnNameOld, "columnNameOld");
            // 
            // columnNameNew
            // 
            resources.ApplyResources(this.columnNameNew, "columnNameNew");
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonApply, resources.GetString("buttonApply.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonApply.HelpNavigator"))));
            this.buttonApply.Name = "buttonApply";
            this.helpProviderCompanion.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // textNameNew
            // 
            resources.ApplyResources(this.textNameNew, "textNameNew");
            this.helpProviderCompanion.SetHelpKeyword(this.textNameNew, resources.GetString("textNameNew.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textNameNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textNameNew.HelpNavigator"))));
            this.textNameNew.HideSelection = false;
            this.textNameNew.Name = "textNameNew";
            this.helpProviderCompanion.SetShowHelp(this.textNameNew, ((bool)(resources.GetObject("textNameNew.ShowHelp"))));
            // 
            // labelNameOld
            // 
            resources.ApplyResources(this.labelNameOld, "labelNameOld");
            this.labelNameOld.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelNameOld, resources.GetString("labelNameOld.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelNameOld, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameOld.HelpNavigator"))));
            this.labelNameOld.Name = "labelNameOld";
            this.helpProviderCompanion.SetShowHelp(this.labelNameOld, ((bool)(resources.GetObject("labelNameOld.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // buttonUpper
            // 
            resources.ApplyResources(this.buttonUpper, "buttonUpper");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonUpper, resources.GetString("buttonUpper.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonUpper, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUpper.HelpNavigator"))));
            this.buttonUpper.Name = "buttonUpper";
            this.helpProviderCompanion.SetShowHelp(this.buttonUpper, ((bool)(resources.GetObject("buttonUpper.ShowHelp"))));
            this.buttonUpper.Click += new System.EventHandler(this.buttonUpper_Click);
            // 
            // buttonLower
            // 
            resources.ApplyResources(this.buttonLower, "buttonLower");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonLower, resources.GetString("buttonLower.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonLower.HelpNavigator"))));
            this.buttonLower.Name = "buttonLower";
            this.helpProviderCompanion.SetShowHelp(this.buttonLower, ((bool)(resources.GetObject("buttonLower.ShowHelp"))));
            this.buttonLower.Click += new System.EventHandler(this.buttonLower_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
            this.buttonDown.ImageList = this.imageListRename;
            this.buttonDown.Name = "buttonDown";
            this.helpProviderCompanion.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // imageListRename
            // 
            this.imageListRename.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRename.ImageStream")));
            this.imageListRename.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRename.Images.SetKeyName(0, "");
            this.imageListRename.Images.SetKeyName(1, "");
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
            this.buttonUp.ImageList = this.imageListRename;
            this.buttonUp.Name = "buttonUp";
            this.helpProviderCompanion.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonBlock
            // 
            resources.ApplyResources(this.buttonBlock, "buttonBlock");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonBlock, resources.GetString("buttonBlock.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonBlock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonBlock.HelpNavigator"))));
            this.buttonBlock.Name = "buttonBlock";
            this.helpProviderCompanion.SetShowHelp(this.buttonBlock, ((bool)(resources.GetObject("buttonBlock.ShowHelp"))));
            this.buttonBlock.Click += new System.EventHandler(this.buttonBlock_Click);
            // 
            // FormRenameEntries
            // 
            this.AcceptButton = this.buttonApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonBlock);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonLower);
            this.Controls.Add(this.buttonUpper);
            this.Controls.Add(this.labelNameOld);
            this.Controls.Add(this.textNameNew);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.listViewChanges);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "FormRenameEntries";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormRenameEntries_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        void FormRenameEntries_Load( object sender, EventArgs e )
        {

            listViewChanges.Font = HandleProjectSettings.GetFontListView( mainClass.psMain );
            // Cloned first, before the selection can change as a result of the rename.
            elicKeep = pdMain.Pdp.EntryListInfoSelected.CloneList();

            toBeChanged = -1;
            cic = new ChangeInfoCollection();
            Boolean QuestioningRenameMade = false;
            foreach (EntryListInfo elif in pdMain.Pdp.EntryListInfoSelected)
            {
                Entry e2 = elif.EntryGet;
                Boolean AddIt = true;
                // A PageBlank entry is skipped when any row already listed has the same old name;
                // for example, two PageBlank entries both named P1 give a single row.
                if (e2.EntryType == EntryTypes.PageBlank)
                {
                    foreach (ChangeInfo ci in cic)
                    {
                        if (e2.Name == ci.OldName)
                        {
                            AddIt = false;
                            break;
                        }
                    }
                }
                else if (e2.EntryType == EntryTypes.Questioning && pdMain.Pdp.HasCSVData)
                {
                    // The error is shown once per load, however many Questioning entries are
                    // selected.
                    if (!QuestioningRenameMade)
                    {
                        QuestioningRenameMade = true;
                        MessageBox.Show( AllTexts.ERR_Question_Rename, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    }
                    AddIt = false;
                }
                if (AddIt)
                {
                    ChangeInfo ci = new ChangeInfo( e2 );
                    // NewName starts equal to OldName, so the new-name column starts empty for
                    // every row.
                    ci.NewName = e2.Name;
                    cic.Add( ci );
                }
            }

            // With no rows, the form closes here; returning is needed because ChangesList selects
            // Items[0] and would fail on an empty list.
            if (cic.Count == 0)
            {
                MessageBox.Show( AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error );
                this.Close();
                return;
            }

            listViewChanges.SmallImageList = mainClass.imageListEntryType;
            ChangesList();
            if (pdMain.Pdp.NamesUpper)
            {
                textNameNew.CharacterCasing = CharacterCasing.Upper;
            }
            ShowChangeArea( false );
            // The handlers are attached only after the first fill, so selecting row 0 in
            // ChangesList does not run them during load.
            textNameNew.TextChanged += new EventHandler( textNameNew_TextChanged );
            listViewChanges.SelectedIndexChanged += new EventHandler( listViewChanges_SelectedIndexChanged );

        }

        /// <summary>
        /// Only a single selection sets a row; a moment with nothing selected, as while the
        /// selection moves between rows, gives -1 and clears the edit area.
        /// </summary>
        void listViewChanges_SelectedIndexChanged( object sender, EventArgs e )
        {
            if (!redrawing)
            {
                toBeChanged = -1;
                if (listViewChanges.SelectedItems.Count == 1)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                }
                ShowChangeArea( false );
            }
        }

        /// <summary>
        /// Moves the selection one row down, stopping at the last row; for example, with 3 rows and
        /// row 2 selected it stays on 2. redrawing keeps the selection handler out, so toBeChanged
        /// is set here directly and the text box gets focus afterwards.
        /// </summary>
        void buttonDown_Click( object sender, EventArgs e )
        {
            redrawing = true;
            try
            {
                // With nothing selected, row 0 becomes the edit target without being selected in
                // the list.
                toBeChanged = 0;
                if (listViewChanges.SelectedItems.Count > 0)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                    if (toBeChanged < (listViewChanges.Items.Count - 1))
                    {
                        toBeChanged++;
                    }
                    listViewChanges.Items[toBeChanged].Selected = true;
                    listViewChanges.EnsureVisible( toBeChanged );
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            redrawing = false;
            ShowChangeArea( true );
        }

        /// <summary>
        /// Mirror of buttonDown_Click: moves one row up, stopping at row 0.
        /// </summary>
        void buttonUp_Click( object sender, EventArgs e )
        {
            redrawing = true;
            try
            {
                toBeChanged = 0;
                if (listViewChanges.SelectedItems.Count > 0)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                    if (toBeChanged > 0)
                    {
                        toBeChanged--;
                    }
                    listViewChanges.Items[toBeChanged].Selected = true;
                    listViewChanges.EnsureVisible( toBeChanged );
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            redrawing = false;
            ShowChangeArea( true );
        }

        /// <summary>
        /// Removes every illegal character from the typed text and stores the result as the row's
        /// new name. The cleaned text is written back to the box only when something was removed,
        /// under redrawing, so this handler does not re-enter itself.
        /// </summary>
        void textNameNew_TextChanged( object sender, EventArgs e )
        {
            if (!redrawing && toBeChanged >= 0)
            {
                String text = textNameNew.Text;
                int found;
                Boolean noControl = false;
                while ((found = text.IndexOfAny( EntryConstants.IllegalCharsInNames ) ) >= 0)
                {
                    text = text.Remove( found, 1 );
                    noControl = true;
                }
                ChangeInfo ci = cic[toBeChanged];
                ListViewItem lvi = listViewChanges.Items[toBeChanged];
                ci.NewName = text;
                redrawing = true;
                try
                {
                    if (noControl)
                    {
                        textNameNew.Text = text;
                    }
                    // The comparison is case-sensitive, so changing only the case (ABC to abc)
                    // counts as a change and is shown.
                    if (String.Compare( text, ci.OldName ) != 0)
                    {
                        lvi.SubItems[1].Text = text;
                    }
                    else
                    {
                        lvi.SubItems[1].Text = "";
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show( ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
                redrawing = false;
            }
        }

        void buttonBlock_Click( object sender, EventArgs e )
        {
            if (!redrawing)
            {
                BlockRename();
            }
        }

        /// <summary>
        /// Uppercases every row's new name. changeBase1 walks the list rows in step with cic, and
        /// an error on one row is swallowed so that the other rows are still processed.
        /// </summary>
        void buttonUpper_Click( object sender, EventArgs e )
        {
            int changeBase1 = 0;
            foreach (ChangeInfo ci in cic)
            {
                redrawing = true;
                try
                {
                    ci.NewName = ci.NewName.ToUpper();
                    ListViewItem lvi = listViewChanges.Items[changeBase1++];
                    if (String.Compare( ci.NewName, ci.OldName ) != 0)
                    {
                        lvi.SubItems[1].Text = ci.NewName;
                    }
                    else
                    {
                        lvi.SubItems[1].Text = "";
                    }
                }
                catch { }
                redrawing = false;
                // Runs once per row, so the edit area ends up showing the current toBeChanged row
                // with its updated name.
                ShowChangeArea( false );
            }
        }

        /// <summary>
        /// Same as buttonUpper_Click but lowercases every new name.
        /// </summary>
        void buttonLower_Click( object sender, EventArgs e )
        {
            int changeBase1 = 0;
            foreach (ChangeInfo ci in cic)
            {
                redrawing = true;
                try
                {
                    ci.NewName = ci.NewName.ToLower();
                    ListViewItem lvi = listViewChanges.Items[changeBase1++];
                    if (String.Compare( ci.NewName, ci.OldName ) != 0)
                    {
                        lvi.SubItems[1].Text = ci.NewName;
                    }
                    else
                    {
                        lvi.SubItems[1].Text = "";
                    }
                }
                catch { }
                redrawing = false;
                ShowChangeArea( false );
            }
        }

        void buttonApply_Click( Object sender, EventArgs e )
        {
            // An empty new name means no change, so the old name is used in its place.
            foreach (ChangeInfo ci in cic)
            {
                if (ci.NewName == null || ci.NewName == "")
                {
                    ci.NewName = ci.OldName;
                }
            }

            // Each new name is checked case-insensitively against the other rows' new names and
            // against the names of project entries that no row renames. A clash between two rows
            // is reported from both sides: rows renamed to X and x give " X x".
            StringBuilder weirdNames = new StringBuilder();
            foreach (ChangeInfo ci in cic)
            {
                String newName = ci.NewName;
                foreach (ChangeInfo cii in cic)
                {
                    if ((cii != ci))
                    {
                        String newNameii = cii.NewName;
                        if (String.Compare( newName, newNameii, true ) == 0)
                        {
                            weirdNames.Append( " " + newName );
                        }
                    }
                }
                foreach (Entry e2 in pdMain.Pdp.Entries)
                {
                    Boolean Changing = false;
                    foreach (ChangeInfo ci2 in cic)
                    {
                        if (ci2.EntryGet == e2)
                        {
                            Changing = true;
                            break;
                        }
                    }
                    if (!Changing)
                    {
                        String OldName = e2.Name;
                        if (String.Compare( newName, OldName, true ) == 0)
                        {
                            weirdNames.Append( " " + newName );
                        }
                    }
                }
            }
            // On any clash the list is rebuilt and the dialog stays open without renaming.
            if (weirdNames.Length > 0)
            {
                MessageBox.Show( weirdNames.ToString() + Environment.NewLine + AllTexts.ERR_Rename_Duplicate, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                ChangesList();
                return;
            }

            // The log gathers the messages from the rename; the project is marked changed only
            // when EntryDoRename returns true.
            EntryLog el = new EntryLog( AllTexts.INF_Log_Update, pdMain.Pdp.FullPath );
            if (CheckEntryClass.EntryDoRename( this, el, pdMain.Pdp, cic, null, elicKeep ))
            {
                CompanionTools.ProjectHasBeenChanged( pdMain, this );
                pdMain.Pdp.EntryLocsGlobalChanged();  // the location list names the entries
            }
            // The main entry list is refreshed whether or not the rename succeeded, and the log
            // window opens, owned by the main form, only when it has content.
            mainClass.EntryList();
            if (el.HasContents)
            {
                FormLog fl = new FormLog( mainClass, el, null );
                mainClass.AddOwnedForm( fl );
                fl.Show();
            }
            Close();
        }

        /// <summary>
        /// Rebuilds every row from cic. The sorter is cleared so that rows stay in cic order, which
        /// toBeChanged depends on. PageBlank rows get an extra text after the old name, and the
        /// icon index is the entry type's enum value.
        /// </summary>
        void ChangesList()
        {
            listViewChanges.BeginUpdate();
            listViewChanges.ListViewItemSorter = null;
            Cursor c = listViewChanges.Cursor;
            listViewChanges.Cursor = Cursors.WaitCursor;
            redrawing = true;
            try
            {
                listViewChanges.Items.Clear();
                foreach (ChangeInfo ci in cic)
                {
                    Entry e = ci.EntryGet;
                    ListViewItem lvi = null;
                    if (e.EntryType == EntryTypes.PageBlank)
                    {
                        lvi = new ListViewItem( ci.OldName + " " + AllTexts.INF_Entry_All, 0 );
                    }
                    else
                    {
                        lvi = new ListViewItem( ci.OldName, 0 );
                    }
                    lvi.ImageIndex = (int)(e.EntryType);
                    // The new-name column is left empty when the name is unchanged.
                    if (String.Compare( ci.NewName, ci.OldName ) != 0)
                    {
                        lvi.SubItems.Add( ci.NewName );
                    }
                    else
                    {
                        lvi.SubItems.Add( "" );
                    }
                    listViewChanges.Items.Add( lvi );
                }
            } catch (System.Exception ex) {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error );
            } finally {
                redrawing = false;
                listViewChanges.EndUpdate();
                listViewChanges.Cursor = c;
            }
            // This needs at least one row; Load closes the form before reaching here when cic is
            // empty.
            listViewChanges.Items[0].Selected = true;
            toBeChanged = 0;
        }

        /// <summary>
        /// Returns at once while redrawing is set. Setting textNameNew.Text under the flag keeps
        /// TextChanged from writing the shown name back.
        /// </summary>
        void ShowChangeArea( Boolean SetFocusToNew )
        {
            if (redrawing)
            {
                return;
            }
            redrawing = true;
            try
            {
                if (toBeChanged < 0)
                {
                    labelNameOld.Text = "";
                    textNameNew.Text = "";
                    textNameNew.Enabled = false;
                }
                else
                {
                    ChangeInfo ci = cic[toBeChanged];
                    labelNameOld.Text = ci.OldName + " " + AllTexts.INF_New_Name;
                    // An empty NewName, as set by OneNameChanged when a block result equals the
                    // old name, is restored to the old name before it is shown.
                    if (ci.NewName == "")
                    {
                        ci.NewName = ci.OldName;
                    }
                    textNameNew.Text = ci.NewName;
                    textNameNew.Select();
                    textNameNew.Enabled = true;
                    // The text box gets focus after the Up and Down buttons; otherwise focus
                    // returns to the list.
                    if (SetFocusToNew)
                    {
                        textNameNew.Focus();
                    }
                    else
                    {
                        listViewChanges.Select();
                    }
                }
            } catch (System.Exception ex) {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            redrawing = false;
        }

        /// <summary>
        /// Search-and-replace over all rows. The previous redrawing value is saved and restored on
        /// every exit path. Cancelling FormBlockReplace leaves every name untouched.
        /// </summary>
        void BlockRename()
        {
            if (!mainClass.LicensedNumber(3035))
            {
                return;
            }
            Boolean RedrawingJustNow = redrawing;
            redrawing = true;
            try
            {
                if (bri == null)
                {
                    bri = new BlockReplaceInfo();
                    bri.IgnoreCase = true;
                }
                FormBlockReplace fbr = new FormBlockReplace( mainClass, pdMain, bri );
                if (fbr.ShowDialog() != DialogResult.OK)
                {
                    redrawing = RedrawingJustNow;
                    return;
                }
                System.Text.RegularExpressions.Regex reg = null;
                System.Text.RegularExpressions.RegexOptions reo = System.Text.RegularExpressions.RegexOptions.None;
                if (bri.IgnoreCase)
                {
                    reo |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
                }
                String strSearch = null;
                String strReplace = null;
                try
                {
                    if (bri.IsRegular)
                    {
                        strSearch = bri.StrSearch;
                        strReplace = bri.StrReplace;
                    }
                    else
                    {
                        // In plain mode the search text is escaped, so characters such as . or *
                        // are matched literally.
                        strSearch = System.Text.RegularExpressions.Regex.Escape( bri.StrSearch );
                        strReplace = bri.StrReplace.Replace( "$", "\\$" );
                    }
                    // An invalid pattern is reported and the block rename stops before any row
                    // changes.
                    reg = new System.Text.RegularExpressions.Regex( strSearch, reo );
                } catch (System.Exception ex)
                {
                    MessageBox.Show( ex.Message, AllTexts.ERR_Regex_Create, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    redrawing = RedrawingJustNow;
                    return;
                }
                Int32 base1 = 0;
                try
                {
                    foreach (ChangeInfo ci in cic)
                    {
                        // base1 is the 1-based position of the row, as OneNameChanged expects.
                        ++base1;
                        String strOld = ci.OldName;
                        // The replacement runs on the current new name when there is one,
                        // otherwise on the old name. For example, a row with old name Page1, no
                        // new name, search Page and replace Sheet becomes Sheet1.
                        if (ci.NewName != null && ci.NewName.Length > 0)
                        {
                            strOld = ci.NewName;
                        }
                        String strNew = reg.Replace( strOld, strReplace );
                        if (pdMain.Pdp.NamesUpper)
                        {
                            strNew = strNew.ToUpper();
                        }
                        // Only rows whose text actually changed are updated.
                        if (String.Compare( strNew, strOld ) != 0)
                        {
                            OneNameChanged( base1, strNew );
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show( ex.Message, AllTexts.ERR_Regex_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            } catch { }
            redrawing = RedrawingJustNow;
            // The list is rebuilt from cic afterwards, so the new names set during the loop appear
            // in their rows.
            ChangesList();
            ShowChangeArea( false );
        }

        /// <summary>
        /// Applies one block result to the 1-based row listBase1; 0 or less does nothing. Illegal
        /// characters are removed first. A result equal to the old name empties NewName, so
        /// ShowChangeArea later shows the old name again.
        /// </summary>
        Boolean OneNameChanged( Int32 listBase1, String strNewName )
        {
            Boolean noControlChars = false;
            try
            {
                if (listBase1 > 0)
                {
                    ChangeInfo ci = cic[listBase1 - 1];
                    String text = strNewName;
                    int found;
                    while ((found = text.IndexOfAny( EntryConstants.IllegalCharsInNames ) ) >= 0)
                    {
                        text = text.Remove( found, 1 );
                        noControlChars = true;
                    }
                    ListViewItem lvi = null;
                    lvi = listViewChanges.Items[listBase1 - 1];
                    if (String.Compare( text, ci.OldName ) != 0)
                    {
                        ci.NewName = text;
                        lvi.SubItems[1].Text = text;
                    }
                    else
                    {
                        ci.NewName = "";
                        lvi.SubItems[1].Text = "";
                    }
                    ChangeInfoTypes cit = 0;
                    // The change type depends on FindNewEntryBase1: 0 or less gives Erase; a
                    // PageBlank row whose found entry is also PageBlank gives Overwrite; any other
                    // case gives Rename.
                    Int32 changeEntryBase1 = ci.FindNewEntryBase1( pdMain );
                    if (changeEntryBase1 <= 0)
                    {
                        cit = ChangeInfoTypes.Erase;
                    }
                    else
                    {
                        if (ci.EntryGet.EntryType == EntryTypes.PageBlank && pdMain.Pdp.Entries[changeEntryBase1 - 1].EntryType == EntryTypes.PageBlank)
                        {
                            cit = ChangeInfoTypes.Overwrite;
                        }
                        else
                        {
                            cit = ChangeInfoTypes.Rename;
                        }
                    }
                    ci.Type = cit;
                    // The type is stored on the ChangeInfo and also shown as the row's state
                    // image.
                    lvi.StateImageIndex = (Int32)cit;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            // Returns whether any characters were removed from the name.
            return noControlChars;
        }
    }
}
