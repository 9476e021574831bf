/*
 * Shows every QueVarEntry of the project that takes its answer from a list and already has at
 * least one response, and lets the user pick one as the source. On OK, or on a double click of a
 * row, the handler walks the project's selected entry list and gives each matching entry a clone
 * of the source's ResponseList. The dialog closes with OK only when the whole loop runs without an
 * exception.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Block responses: the responses of one chosen entry are copied to every selected entry of
    /// the same type whose answer comes from a list.
    /// </summary>
    public class FormBlockResponses : Form
    {
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        private Label labelSource;
        private ListView listViewSource;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderText;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Lists the entries with responses; the entries to change are the project's selected list.
        /// </summary>
        public FormBlockResponses(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            listViewSource.SmallImageList = mainClass.imageListEntryType;
            foreach (Entry e in pdMain.Pdp.Entries)
            {
                QueVarEntry qve = e as QueVarEntry;
                // Entries with no responses are left out, since there would be nothing to copy
                // from them.
                if (qve == null || !qve.HasResponseFromList || !qve.HasOnePlusResponses)
                    continue;
                ListViewItem lvi = new ListViewItem(qve.Name, CompanionTools.GetImageIndexForEntry(qve));
                lvi.SubItems.Add(qve.Text);
                // The entry itself is kept in Tag, and the OK handler reads it back from there.
                lvi.Tag = qve;
                listViewSource.Items.Add(lvi);
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormBlockResponses));
            labelSource = new Label();
            listViewSource = new ListView();
            columnHeaderName = new ColumnHeader();
            columnHeaderText = new ColumnHeader();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            resources.ApplyResources(labelSource, "labelSource");
            resources.ApplyResources(listViewSource, "listViewSource");
            listViewSource.Columns.AddRange(new ColumnHeader[] { columnHeaderName, columnHeaderText });
            listViewSource.FullRowSelect = true;
            listViewSource.HideSelection = false;
            listViewSource.MultiSelect = false;
            listViewSource.View = View.Details;
            listViewSource.DoubleClick += new EventHandler(buttonOK_Click);
            resources.ApplyResources(columnHeaderName, "columnHeaderName");
            resources.ApplyResources(columnHeaderText, "columnHeaderText");
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelSource, listViewSource, buttonOK, buttonCancel });
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        /// <summary>
        /// Copies the chosen entry's responses to the selected entries; each changed entry keeps
        /// its old list for undo and, with columnar data, gets new response locations.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (listViewSource.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // MultiSelect is off, so index 0 is the only selected row.
            QueVarEntry source = (QueVarEntry)listViewSource.SelectedItems[0].Tag;
            try
            {
                foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
                {
                    QueVarEntry qve = eli.EntryGet as QueVarEntry;
                    // Skips the source itself, entries of another EntryType and entries without a
                    // list answer, so such selected entries are left as they were.
                    if (qve == null || qve == source || qve.EntryType != source.EntryType || !qve.HasResponseFromList)
                        continue;
                    // The old list must be kept before it is replaced, or undo would bring back
                    // the copied list.
                    qve.KeepForUndo(EntryParts.Responses);
                    qve.ResponseList = source.ResponseList.Clone();
                    QuestionEntry qe = qve as QuestionEntry;
                    // Only QuestionEntry objects get fresh locations, and only under columnar
                    // treatment.
                    if (qe != null && pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Columnar)
                        pdMain.Pdp.AllocateResponseLocations(qe);
                    CompanionTools.EntryHasBeenChanged(pdMain, this, qve);
                }
            }
            catch (Exception ex)
            {
                // Entries changed before the exception keep their new lists, and the dialog stays
                // open.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
