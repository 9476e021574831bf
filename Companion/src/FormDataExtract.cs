/*
 * Runs a modal dialog that builds a new table from the caller's DataTable, keeping the chosen
 * columns and optionally filtering rows by one column's value, dropping duplicate rows and sorting
 * by a column. The constructor hands the caller an empty schema clone of the source through an out
 * parameter, and only DoExtract ever adds rows to it. Load copies the saved DataExtractDetails
 * into a working copy and fills the controls from it. The change handlers then edit that copy and
 * redraw the dependent lists, all guarded by the drawing flag so that updates made in code do not
 * feed back. OK runs DoExtract and writes the working copy back only if it succeeds, so Cancel or
 * a failed extract leaves the saved settings unchanged.
 */
namespace VeldaTro.Britenix.Program {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    
    public class FormDataExtract : System.Windows.Forms.Form
    {
        private IContainer components;
        
        private System.Windows.Forms.Button buttonOK;
        
        private System.Windows.Forms.Button buttonCancel;
        
        /// <summary>
        /// Read only in the constructor here, for the project font and the help provider.
        /// </summary>
        private Companion mainClass;
        
        private VeldaTro.Britenix.Library.ProjectDistinct pdMain;
        
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        
        /// <summary>
        /// Source table. It is read but never changed, and DoExtract addresses its rows by position
        /// in dt.Rows.
        /// </summary>
        private System.Data.DataTable dt;
        
        /// <summary>
        /// Output table, shared with the caller. Until DoExtract removes columns, its columns match
        /// dt one for one, so the combo and list code can index both with the same i.
        /// </summary>
        private System.Data.DataTable dtExtracted;
        
        /// <summary>
        /// The caller's saved settings. Only CopyTo in ButtonOK_Click changes them, and only after
        /// a successful extract.
        /// </summary>
        private DataExtractDetails ded;
        
        /// <summary>
        /// Working copy that every control handler edits while the dialog is open.
        /// </summary>
        private DataExtractDetails dedNew;
        
        private int columnsIn;
        
        /// <summary>
        /// True while code is setting controls itself. Every change handler does nothing while it
        /// is set, so updates made in code neither rewrite dedNew nor trigger further redraws.
        /// </summary>
        private bool drawing;
        
        private System.Windows.Forms.TextBox textBoxNotStart;
        
        private System.Windows.Forms.CheckBox checkBoxNotStart;
        
        private System.Windows.Forms.ListView listViewSelect;
        
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        
        private System.Windows.Forms.CheckBox checkBoxSelect;
        
        private System.Windows.Forms.CheckBox checkBoxFilter;
        
        private System.Windows.Forms.ComboBox comboBoxFilter;
        
        private System.Windows.Forms.Label labelFilter;
        
        private System.Windows.Forms.ComboBox comboBoxContents;
        
        private System.Windows.Forms.ComboBox comboBoxSort;
        
        private System.Windows.Forms.CheckBox checkBoxSort;
        
        private System.Windows.Forms.CheckBox checkBoxRemove;
        
        /// <summary>
        /// The out table is assigned before the dialog opens, so the caller holds it even if the
        /// user cancels, in which case no extract has added rows to it.
        /// </summary>
        public FormDataExtract(Companion mainClassIn, VeldaTro.Britenix.Library.ProjectDistinct pdMainIn, System.Data.DataTable dtIn, DataExtractDetails dedIn, out System.Data.DataTable dtExtractedOut)
        {
            this.InitializeComponent();
            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.dt = dtIn;
            this.ded = dedIn;
            // Clone copies only the schema, so the new table starts with no rows. The same
            // instance goes out to the caller at once, so rows added in DoExtract are visible to
            // the caller after OK.
            this.dtExtracted = this.dt.Clone();
            dtExtractedOut = this.dtExtracted;
            // Set after InitializeComponent, so the project font replaces the designer font.
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
        }
        
        private void FormDataExtract_Load(object sender, System.EventArgs e)
        {
            // All edits go to the copy dedNew. They are written back to ded only when OK succeeds,
            // so Cancel leaves the caller's settings unchanged.
            this.dedNew = this.ded.Clone();
            // drawing stays true while the controls are loaded, so their change handlers do not
            // write partial state back into dedNew.
            this.drawing = true;
            // Each option's detail controls are only hidden, not cleared, so their saved values
            // return when the option is turned on again.
            this.checkBoxFilter.Checked = this.dedNew.SelectRows;
            this.labelFilter.Visible = this.dedNew.SelectRows;
            this.comboBoxFilter.Visible = this.dedNew.SelectRows;
            this.comboBoxContents.Visible = this.dedNew.SelectRows;
            this.checkBoxSort.Checked = this.dedNew.SortRows;
            this.comboBoxSort.Visible = this.dedNew.SortRows;
            this.checkBoxNotStart.Checked = this.dedNew.NotStartWith;
            this.textBoxNotStart.Visible = this.dedNew.NotStartWith;
            this.textBoxNotStart.Text = this.dedNew.strNotStartWith;
            this.checkBoxSelect.Checked = this.dedNew.SelectColumns;
            if ((this.dedNew.SelectColumns == false)) {
                // A null selection makes DrawList select every column, so turning off column
                // selection starts again from all columns.
                this.dedNew.scSelected = null;
            }
            this.checkBoxRemove.Checked = this.dedNew.RemoveDuplicates;
            // Captured before DoExtract removes columns from dtExtracted. Every loop over columns
            // uses this count, and until the extract runs dtExtracted has the same columns as dt.
            this.columnsIn = this.dt.Columns.Count;
            this.drawing = false;
            // The Draw methods run after drawing is reset, and each sets and restores it itself.
            // DrawRowsColumn must come before DrawRowsList, because DrawRowsList reads
            // comboBoxFilter.SelectedIndex.
            this.DrawRowsColumn();
            this.DrawRowsSort();
            this.DrawRowsList();
            this.DrawList();
        }
        
        /// <summary>
        /// Closing here discards dedNew, so ded keeps the values it had when the dialog opened.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // An empty prefix would match every column name in DoExtract but none in DrawList.
            // Turning the option off keeps the two in step.
            if (this.dedNew.NotStartWith) {
                if (((this.dedNew.strNotStartWith == null) || (this.dedNew.strNotStartWith == ""))) {
                    this.dedNew.NotStartWith = false;
                }
            }
            // The selection is read again here so dedNew reflects the list as it is on OK.
            this.SetSelectedList();
            // DoExtract shows its own message on failure. The dialog then stays open and ded is
            // left as it was.
            if (this.DoExtract()) {
                // Writes the working copy into the caller's object, so the caller keeps the
                // settings this extract used.
                this.dedNew.CopyTo(this.ded);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }
        
        private void checkBoxFilter_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.comboBoxFilter.Visible = this.checkBoxFilter.Checked;
                this.labelFilter.Visible = this.checkBoxFilter.Checked;
                this.comboBoxContents.Visible = this.checkBoxFilter.Checked;
                this.dedNew.SelectRows = this.checkBoxFilter.Checked;
                // Unchecking only hides the controls. The saved column and contents stay in
                // dedNew, and DoExtract ignores them while SelectRows is false. Checking rebuilds
                // both combos so they show the saved choices again.
                if (this.checkBoxFilter.Checked) {
                    this.DrawRowsColumn();
                    this.DrawRowsList();
                }
            }
        }
        
        private void comboBoxFilter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 is ignored, so choosing "choose one" leaves strFilterColumn at its last
            // value.
            if (((this.drawing == false) 
                        && (0 < this.comboBoxFilter.SelectedIndex))) {
                // Index 0 is the "choose one" entry, so combo index n maps to column n - 1.
                this.dedNew.strFilterColumn = this.dtExtracted.Columns[(this.comboBoxFilter.SelectedIndex - 1)].ColumnName;
                // Rebuilding the contents list also clears strFilterContents when the old value
                // does not occur in the newly chosen column.
                this.DrawRowsList();
            }
        }
        
        private void comboBoxContents_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                // Index 0 is the "choose one" entry.
                if ((0 < this.comboBoxContents.SelectedIndex)) {
                    this.dedNew.strFilterContents = this.comboBoxContents.SelectedItem.ToString();
                }
                else {
                    this.dedNew.strFilterContents = null;
                }
            }
        }
        
        private void checkBoxSort_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.comboBoxSort.Visible = this.checkBoxSort.Checked;
                this.dedNew.SortRows = this.checkBoxSort.Checked;
                // As with the row filter, unchecking keeps strSortColumn, so it is shown again
                // when the option is checked.
                if (this.checkBoxSort.Checked) {
                    this.DrawRowsSort();
                }
            }
        }
        
        private void comboBoxSort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 is ignored, so strSortColumn keeps its last value when "choose one" is
            // picked.
            if (((this.drawing == false) 
                        && (0 < this.comboBoxSort.SelectedIndex))) {
                // Index 0 is the "choose one" entry, so combo index n maps to column n - 1.
                this.dedNew.strSortColumn = this.dtExtracted.Columns[(this.comboBoxSort.SelectedIndex - 1)].ColumnName;
            }
        }
        
        private void checkBoxNotStart_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.textBoxNotStart.Visible = this.checkBoxNotStart.Checked;
                this.dedNew.NotStartWith = this.checkBoxNotStart.Checked;
                // Redrawing applies the prefix at once, hiding or showing the matching columns.
                this.DrawList();
            }
        }
        
        private void textBoxNotStart_TextChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.dedNew.strNotStartWith = this.textBoxNotStart.Text;
                // Each keystroke rebuilds the list from scSelected. A column hidden by the prefix
                // is not in the list, so the next SetSelectedList leaves it out of scSelected, and
                // it reappears unselected when the prefix changes.
                this.DrawList();
            }
        }
        
        private void checkBoxSelect_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.dedNew.SelectColumns = this.checkBoxSelect.Checked;
                // DoExtract reads this checkbox directly. When it is off, the list selection is
                // ignored and every column that passes the prefix test is kept.
                this.DrawList();
            }
        }
        
        private void listViewSelect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                // Picking a column implies column selection. The checkbox is set with drawing true
                // so its handler does not redraw the list and lose the pick.
                if ((this.checkBoxSelect.Checked == false)) {
                    this.drawing = true;
                    this.checkBoxSelect.Checked = true;
                    this.drawing = false;
                }
                // scSelected is rebuilt on every selection change, so dedNew always matches the
                // list.
                this.SetSelectedList();
            }
        }
        
        private void checkBoxRemove_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.drawing == false)) {
                this.dedNew.RemoveDuplicates = this.checkBoxRemove.Checked;
            }
        }
        
        /// <summary>
        /// Only items present in the list are considered. An empty list, for example when the
        /// prefix hides every column, gives null, which DrawList treats as all selected.
        /// </summary>
        private void SetSelectedList()
        {
            // A null selection means every column is selected.
            if (((this.listViewSelect.Items != null) 
                        && (0 < this.listViewSelect.Items.Count))) {
                this.dedNew.scSelected = new System.Collections.Specialized.StringCollection();
                foreach (ListViewItem lvi in this.listViewSelect.Items) {
                    if (lvi.Selected) {
                        this.dedNew.scSelected.Add(lvi.Text);
                    }
                }
            }
            else {
                this.dedNew.scSelected = null;
            }
        }
        
        /// <summary>
        /// Fills the filter combo with the "choose one" entry followed by every column, and
        /// reselects the saved filter column if it still exists. Otherwise the saved name is
        /// cleared. The previous drawing value is restored at the end because callers may already
        /// hold it true.
        /// </summary>
        private void DrawRowsColumn()
        {
            bool wasDrawing = this.drawing;
            this.drawing = true;
            this.comboBoxFilter.Items.Clear();
            this.comboBoxFilter.SuspendLayout();
            this.comboBoxFilter.Items.Add(AllTexts.INF_List_ChooseOne);
            // Selecting index 0 first means the combo shows "choose one" whenever the saved column
            // is not found.
            this.comboBoxFilter.SelectedIndex = 0;
            try {
                bool selFilter = false;
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    this.comboBoxFilter.Items.Add(this.dtExtracted.Columns[i].ColumnName);
                    if ((((this.dedNew.strFilterColumn != null) 
                                && (this.dedNew.strFilterColumn != "")) 
                                && (this.dtExtracted.Columns[i].ColumnName == this.dedNew.strFilterColumn))) {
                        this.comboBoxFilter.SelectedIndex = (i + 1);
                        selFilter = true;
                    }
                }
                // Clearing the unmatched name keeps dedNew from naming a column the combo cannot
                // show, and with a null name DoExtract does not filter.
                if ((selFilter == false)) {
                    this.dedNew.strFilterColumn = null;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.comboBoxFilter.ResumeLayout();
            this.drawing = wasDrawing;
        }
        
        /// <summary>
        /// Same as DrawRowsColumn but for the sort column.
        /// </summary>
        private void DrawRowsSort()
        {
            bool wasDrawing = this.drawing;
            this.drawing = true;
            this.comboBoxSort.Items.Clear();
            this.comboBoxSort.SuspendLayout();
            this.comboBoxSort.Items.Add(AllTexts.INF_List_ChooseOne);
            this.comboBoxSort.SelectedIndex = 0;
            try {
                bool selFilter = false;
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    this.comboBoxSort.Items.Add(this.dtExtracted.Columns[i].ColumnName);
                    if ((((this.dedNew.strSortColumn != null) 
                                && (this.dedNew.strSortColumn != "")) 
                                && (this.dtExtracted.Columns[i].ColumnName == this.dedNew.strSortColumn))) {
                        this.comboBoxSort.SelectedIndex = (i + 1);
                        selFilter = true;
                    }
                }
                // An unmatched saved name is cleared, which turns sorting off in DoExtract.
                if ((selFilter == false)) {
                    this.dedNew.strSortColumn = null;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.comboBoxSort.ResumeLayout();
            this.drawing = wasDrawing;
        }
        
        /// <summary>
        /// Lists each distinct value of the chosen filter column and reselects the saved contents
        /// if present. If no column is chosen, the list stays empty.
        /// </summary>
        private void DrawRowsList()
        {
            bool wasDrawing;
            ListStringCountCollection alscc;
            Cursor saveCursor;
            wasDrawing = this.drawing;
            this.drawing = true;
            this.comboBoxContents.Items.Clear();
            // This tests the combo index, not strFilterColumn, so comboBoxFilter must already be
            // drawn. Load and checkBoxFilter_CheckedChanged call DrawRowsColumn before this
            // method.
            if ((0 < this.comboBoxFilter.SelectedIndex)) {
                saveCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // With the index above 0, strFilterColumn names the selected column, because
                // DrawRowsColumn and the filter handler always set the two together.
                alscc = this.GetListFromColumn(this.dedNew.strFilterColumn);
                this.comboBoxContents.SuspendLayout();
                this.comboBoxContents.Items.Add(AllTexts.INF_List_ChooseOne);
                this.comboBoxContents.SelectedIndex = 0;
                try {
                    bool selContents = false;
                    foreach (ListStringCount lsc in alscc) {
                        this.comboBoxContents.Items.Add(lsc.Identifier);
                        if ((((this.dedNew.strFilterContents != null) 
                                    && (this.dedNew.strFilterContents != "")) 
                                    && (lsc.Identifier == this.dedNew.strFilterContents))) {
                            this.comboBoxContents.SelectedIndex = (this.comboBoxContents.Items.Count - 1);
                            selContents = true;
                        }
                    }
                    // A contents value that does not occur in the current column is dropped, so a
                    // change of column cannot leave a filter value that no row has.
                    if ((selContents == false)) {
                        this.dedNew.strFilterContents = null;
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.comboBoxContents.ResumeLayout();
                this.Cursor = saveCursor;
            }
            this.drawing = wasDrawing;
        }
        
        /// <summary>
        /// Counts the distinct text values of a column over all rows not detached from dt. The
        /// index is looked up in dtExtracted but used on dt rows, which works because the two have
        /// the same columns before the extract.
        /// </summary>
        private ListStringCountCollection GetListFromColumn(string ColumnName)
        {
            int colIn;
            HashtableStringCount loads;
            // IndexOf gives -1 for an unknown name. Callers pass only a name that DrawRowsColumn
            // found among the columns.
            colIn = this.dtExtracted.Columns.IndexOf(ColumnName);
            loads = new HashtableStringCount();
            foreach (DataRow dr in this.dt.Rows) {
                if ((dr.RowState != DataRowState.Detached)) {
                    // ToString turns DBNull into an empty string, so null cells are counted as one
                    // empty value. DoExtract uses the same conversion when it compares.
                    ListStringCount lsc = new ListStringCount(dr[colIn].ToString(), 1);
                    loads.IncludeOrAdd(lsc);
                }
            }
            return new ListStringCountCollection(loads, true);
        }
        
        /// <summary>
        /// Rebuilds the column list, leaving out names that start with the prefix when that option
        /// is on with a non-empty prefix. A column is shown selected if scSelected is null or
        /// contains its name.
        /// </summary>
        private void DrawList()
        {
            bool wasDrawing = this.drawing;
            this.drawing = true;
            // Clearing the items changes the selection, but drawing is already true, so
            // listViewSelect_SelectedIndexChanged ignores it.
            this.listViewSelect.Items.Clear();
            this.listViewSelect.SuspendLayout();
            try {
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    // For example, with prefix "x" and columns "xa", "b" and "xc", only "b" is
                    // listed.
                    if ((((this.dedNew.NotStartWith == false) 
                                || ((this.dedNew.strNotStartWith == null) 
                                || (this.dedNew.strNotStartWith.Length <= 0))) 
                                || ((this.dtExtracted.Columns[i].ColumnName.StartsWith(this.dedNew.strNotStartWith) == false)))) {
                        ListViewItem newLVI = new ListViewItem(this.dtExtracted.Columns[i].ColumnName);
                        // A null scSelected, as after Load with column selection off, selects
                        // every listed column.
                        if ((this.dedNew.scSelected == null)) {
                            newLVI.Selected = true;
                        }
                        else {
                            foreach (string s in this.dedNew.scSelected) {
                                if ((s == this.dtExtracted.Columns[i].ColumnName)) {
                                    newLVI.Selected = true;
                                    break;
                                }
                            }
                        }
                        this.listViewSelect.Items.Add(newLVI);
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.listViewSelect.ResumeLayout();
            this.drawing = wasDrawing;
        }
        
        /// <summary>
        /// Builds dtExtracted from dt by applying column exclusion, row filtering, duplicate
        /// removal and sorting, in that order. Returns false, with a message already shown, when no
        /// column is left or when any step throws; the dialog then stays open.
        /// </summary>
        private bool DoExtract()
        {
            try {
                bool[] columnsIncluded;
                int columnsUsed;
                columnsIncluded = new bool[this.columnsIn];
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    columnsIncluded[i] = true;
                    // This StartsWith call is the same overload DrawList uses, so both make the
                    // same case-sensitive, culture-sensitive match.
                    if ((((this.dedNew.NotStartWith == true) 
                                && (this.dtExtracted.Columns[i].ColumnName.StartsWith(this.dedNew.strNotStartWith) == true)) 
                                && (columnsIncluded[i] == true))) {
                        columnsIncluded[i] = false;
                    }
                }
                // The list view holds only the columns that passed the prefix test in DrawList, in
                // table order. colNo therefore advances only over columns still included, so item
                // colNo lines up with column i. This needs the same prefix test here as in
                // DrawList, which is why ButtonOK_Click turns NotStartWith off for an empty prefix
                // first.
                if (this.checkBoxSelect.Checked) {
                    int colNo = 0;
                    for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                        if ((columnsIncluded[i] == true)) {
                            if ((this.listViewSelect.Items[colNo].Selected == false)) {
                                columnsIncluded[i] = false;
                            }
                            colNo = (colNo + 1);
                        }
                    }
                }
                // columnsUsed counts the kept columns. It sizes cols and valsOut below and bounds
                // every per-row loop.
                columnsUsed = 0;
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    if ((columnsIncluded[i] == true)) {
                        columnsUsed = (columnsUsed + 1);
                    }
                }
                // Returns before any column is removed, so on this path dtExtracted still has all
                // of dt's columns.
                if ((columnsUsed == 0)) {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // Columns are removed from the highest index down, so the indices of columns not
                // yet visited stay valid. columnsIn was taken before any removal and still indexes
                // into dt.
                for (int i = (this.columnsIn - 1); (0 <= i); i = (i - 1)) {
                    if ((columnsIncluded[i] == false)) {
                        this.dtExtracted.Columns.Remove(this.dtExtracted.Columns[i]);
                    }
                }
                // cols maps each output position to its source column in dt. For example, with 5
                // columns where 1 and 3 are dropped, cols is {0, 2, 4}.
                int[] cols;
                cols = new int[columnsUsed];
                columnsUsed = 0;
                for (int i = 0; (i < this.columnsIn); i = (i + 1)) {
                    if ((columnsIncluded[i] == true)) {
                        cols[columnsUsed++] = i;
                    }
                }
                bool rowSelection;
                int filterCol;
                rowSelection = false;
                filterCol = -1;
                // Row filtering needs a column name that still exists in dt and non-null contents.
                // Choosing the "choose one" entry sets the contents to null, which turns filtering
                // off without clearing SelectRows.
                if ((((this.dedNew.SelectRows == true) 
                            && ((this.dedNew.strFilterColumn != null) 
                            && (this.dedNew.strFilterColumn != ""))) 
                            && (this.dedNew.strFilterContents != null))) {
                    // Looked up in dt, not in dtExtracted, so a column dropped from the output can
                    // still be used to filter.
                    filterCol = this.dt.Columns.IndexOf(this.dedNew.strFilterColumn);
                    if ((0 <= filterCol)) {
                        rowSelection = true;
                    }
                }
                bool rowSorting;
                int sortCol;
                rowSorting = false;
                sortCol = -1;
                if (((this.dedNew.SortRows == true) 
                            && ((this.dedNew.strSortColumn != null) 
                            && (this.dedNew.strSortColumn != "")))) {
                    // As with the filter, the sort column is found in dt and may be one that is
                    // left out of the output.
                    sortCol = this.dt.Columns.IndexOf(this.dedNew.strSortColumn);
                    if ((0 <= sortCol)) {
                        rowSorting = true;
                    }
                }
                bool removeDups;
                removeDups = this.dedNew.RemoveDuplicates;
                object[] vals;
                object[] valsOut;
                // vals holds a whole dt row and valsOut one output row. Both are reused for every
                // row, which works because Rows.Add copies the values into a new row.
                vals = new object[this.columnsIn];
                valsOut = new object[columnsUsed];
                Collection<int> rowsUsed;
                SortedList<string, int> dupBins = null;
                System.Text.StringBuilder sb = null;
                if (removeDups) {
                    sb = new System.Text.StringBuilder();
                    // Only the keys of dupBins are read; the stored value is always 0.
                    dupBins = new SortedList<string, int>();
                }
                // rowNo counts every row of dt, including skipped ones, so it always equals the
                // row's index in dt.Rows. Each skip path must increment it before continue.
                int rowNo;
                rowNo = 0;
                // Both branches make the same skips in the same order. They differ only in how
                // rowsUsed is collected.
                if (rowSorting) {
                    KeyedListStringInts klsi;
                    klsi = new KeyedListStringInts();
                    foreach (DataRow dr in this.dt.Rows) {
                        if ((dr.RowState == DataRowState.Detached)) {
                            rowNo++;
                            continue;
                        }
                        if (((rowSelection == true) 
                                    && (dr[filterCol].ToString() != this.dedNew.strFilterContents))) {
                            rowNo++;
                            continue;
                        }
                        // The duplicate key is the kept column values joined by line breaks, with
                        // DBNull as an empty line. For example, kept values "A", DBNull, "B" give
                        // "A\r\n\r\nB\r\n". Only kept columns count, so rows that differ only in
                        // dropped columns are duplicates. The first occurrence in table order
                        // wins.
                        if (removeDups) {
                            sb.Length = 0;
                            dr.ItemArray.CopyTo(vals, 0);
                            for (int i = 0; (i < columnsUsed); i = (i + 1)) {
                                if ((vals[cols[i]] != DBNull.Value)) {
                                    sb.AppendLine((string)(vals[cols[i]]));
                                }
                                else {
                                    sb.AppendLine();
                                }
                            }
                            if (dupBins.ContainsKey(sb.ToString())) {
                                rowNo++;
                                continue;
                            }
                            else {
                                dupBins.Add(sb.ToString(), 0);
                            }
                        }
                        // Each surviving row is recorded under its sort-column text together with
                        // its dt index. The collection built below yields the indices in sorted
                        // order.
                        ListStringInts lsi = new ListStringInts(dr[sortCol].ToString(), rowNo++);
                        klsi.IncludeOrAdd(lsi);
                    }
                    // rowsUsed is built only after every row has been seen, so the sort covers the
                    // whole table.
                    rowsUsed = new ListStringIntsCollection(klsi, true).GetInts();
                }
                else {
                    rowsUsed = new Collection<int>();
                    foreach (DataRow dr in this.dt.Rows) {
                        if ((dr.RowState == DataRowState.Detached)) {
                            rowNo++;
                            continue;
                        }
                        if (((rowSelection == true) 
                                    && (dr[filterCol].ToString() != this.dedNew.strFilterContents))) {
                            rowNo++;
                            continue;
                        }
                        if (removeDups) {
                            sb.Length = 0;
                            dr.ItemArray.CopyTo(vals, 0);
                            for (int i = 0; (i < columnsUsed); i = (i + 1)) {
                                if ((vals[cols[i]] != DBNull.Value)) {
                                    sb.AppendLine((string)(vals[cols[i]]));
                                }
                                else {
                                    sb.AppendLine();
                                }
                            }
                            if (dupBins.ContainsKey(sb.ToString())) {
                                rowNo++;
                                continue;
                            }
                            else {
                                dupBins.Add(sb.ToString(), 0);
                            }
                        }
                        // Without sorting, rows are recorded in dt order, so the output keeps the
                        // source order.
                        rowsUsed.Add(rowNo++);
                    }
                }
                // Rows are copied in the order of rowsUsed, so this order is the output order.
                // Each row is projected through cols to the remaining columns.
                foreach (int rowIn in rowsUsed) {
                    this.dt.Rows[rowIn].ItemArray.CopyTo(vals, 0);
                    for (int i = 0; (i < columnsUsed); i = (i + 1)) {
                        valsOut[i] = vals[cols[i]];
                    }
                    // Output column i is dt column cols[i], because removing columns left the
                    // remaining ones in their original order.
                    this.dtExtracted.Rows.Add(valsOut);
                }
                // Marks the added rows as Unchanged, so the new table starts with no pending
                // changes.
                this.dtExtracted.AcceptChanges();
                return true;
            }
            catch (Exception ex) {
                // Any exception from a step ends here with its message. Returning false keeps the
                // dialog open.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }
        
        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Creates and lays out the controls and wires each change handler. buttonOK is the form's
        /// AcceptButton and buttonCancel its CancelButton, so Enter and Escape reach the same click
        /// handlers as the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataExtract));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.textBoxNotStart = new System.Windows.Forms.TextBox();
            this.checkBoxNotStart = new System.Windows.Forms.CheckBox();
            this.listViewSelect = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.checkBoxFilter = new System.Windows.Forms.CheckBox();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.comboBoxContents = new System.Windows.Forms.ComboBox();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxSort = new System.Windows.Forms.ComboBox();
            this.checkBoxSort = new System.Windows.Forms.CheckBox();
            this.checkBoxRemove = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(168, 393);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(112, 32);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(308, 393);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(112, 32);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // textBoxNotStart
            // 
            this.textBoxNotStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxNotStart, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxNotStart, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxNotStart.Location = new System.Drawing.Point(349, 145);
            this.textBoxNotStart.Name = "textBoxNotStart";
            this.helpProviderCompanion.SetShowHelp(this.textBoxNotStart, true);
            this.textBoxNotStart.Size = new System.Drawing.Size(79, 24);
            this.textBoxNotStart.TabIndex = 7;
            this.textBoxNotStart.TextChanged += new System.EventHandler(this.textBoxNotStart_TextChanged);
            // 
            // checkBoxNotStart
            // 
            this.checkBoxNotStart.AutoSize = true;
            this.checkBoxNotStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNotStart, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNotStart, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNotStart.Location = new System.Drawing.Point(10, 146);
            this.checkBoxNotStart.Name = "checkBoxNotStart";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNotStart, true);
            this.checkBoxNotStart.Size = new System.Drawing.Size(303, 22);
            this.checkBoxNotStart.TabIndex = 6;
            this.checkBoxNotStart.Text = "&Exclude all columns with names starting with";
            this.checkBoxNotStart.UseVisualStyleBackColor = true;
            this.checkBoxNotStart.CheckedChanged += new System.EventHandler(this.checkBoxNotStart_CheckedChanged);
            // 
            // listViewSelect
            // 
            this.listViewSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSelect.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeaderName});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewSelect, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewSelect.HideSelection = false;
            this.listViewSelect.Location = new System.Drawing.Point(146, 181);
            this.listViewSelect.Name = "listViewSelect";
            this.helpProviderCompanion.SetShowHelp(this.listViewSelect, true);
            this.listViewSelect.Size = new System.Drawing.Size(407, 164);
            this.listViewSelect.TabIndex = 9;
            this.listViewSelect.UseCompatibleStateImageBehavior = false;
            this.listViewSelect.View = System.Windows.Forms.View.Details;
            this.listViewSelect.SelectedIndexChanged += new System.EventHandler(this.listViewSelect_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Column name";
            this.columnHeaderName.Width = 439;
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.AutoSize = true;
            this.checkBoxSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSelect, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxSelect.Location = new System.Drawing.Point(11, 181);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxSelect, true);
            this.checkBoxSelect.Size = new System.Drawing.Size(124, 22);
            this.checkBoxSelect.TabIndex = 8;
            this.checkBoxSelect.Text = "Select &columns";
            this.checkBoxSelect.UseVisualStyleBackColor = true;
            this.checkBoxSelect.CheckedChanged += new System.EventHandler(this.checkBoxSelect_CheckedChanged);
            // 
            // checkBoxFilter
            // 
            this.checkBoxFilter.AutoSize = true;
            this.checkBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilter, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxFilter.Location = new System.Drawing.Point(11, 9);
            this.checkBoxFilter.Name = "checkBoxFilter";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxFilter, true);
            this.checkBoxFilter.Size = new System.Drawing.Size(102, 22);
            this.checkBoxFilter.TabIndex = 0;
            this.checkBoxFilter.Text = "Select &rows";
            this.checkBoxFilter.UseVisualStyleBackColor = true;
            this.checkBoxFilter.CheckedChanged += new System.EventHandler(this.checkBoxFilter_CheckedChanged);
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilter.DropDownHeight = 240;
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxFilter, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxFilter.IntegralHeight = false;
            this.comboBoxFilter.Location = new System.Drawing.Point(146, 9);
            this.comboBoxFilter.MaxDropDownItems = 15;
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxFilter, true);
            this.comboBoxFilter.Size = new System.Drawing.Size(407, 24);
            this.comboBoxFilter.TabIndex = 1;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
            // 
            // comboBoxContents
            // 
            this.comboBoxContents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxContents.DropDownHeight = 240;
            this.comboBoxContents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContents.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxContents, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxContents, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxContents.IntegralHeight = false;
            this.comboBoxContents.Location = new System.Drawing.Point(168, 55);
            this.comboBoxContents.MaxDropDownItems = 15;
            this.comboBoxContents.Name = "comboBoxContents";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxContents, true);
            this.comboBoxContents.Size = new System.Drawing.Size(404, 24);
            this.comboBoxContents.TabIndex = 3;
            this.comboBoxContents.SelectedIndexChanged += new System.EventHandler(this.comboBoxContents_SelectedIndexChanged);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFilter, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFilter.Location = new System.Drawing.Point(169, 35);
            this.labelFilter.Name = "labelFilter";
            this.helpProviderCompanion.SetShowHelp(this.labelFilter, true);
            this.labelFilter.Size = new System.Drawing.Size(334, 17);
            this.labelFilter.TabIndex = 2;
            this.labelFilter.Text = "Extract rows where the above column is the following";
            // 
            // comboBoxSort
            // 
            this.comboBoxSort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSort.DropDownHeight = 240;
            this.comboBoxSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSort.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxSort, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxSort, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxSort.IntegralHeight = false;
            this.comboBoxSort.Location = new System.Drawing.Point(146, 97);
            this.comboBoxSort.MaxDropDownItems = 15;
            this.comboBoxSort.Name = "comboBoxSort";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxSort, true);
            this.comboBoxSort.Size = new System.Drawing.Size(407, 24);
            this.comboBoxSort.TabIndex = 5;
            this.comboBoxSort.SelectedIndexChanged += new System.EventHandler(this.comboBoxSort_SelectedIndexChanged);
            // 
            // checkBoxSort
            // 
            this.checkBoxSort.AutoSize = true;
            this.checkBoxSort.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSort, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSort, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxSort.Location = new System.Drawing.Point(11, 97);
            this.checkBoxSort.Name = "checkBoxSort";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxSort, true);
            this.checkBoxSort.Size = new System.Drawing.Size(92, 22);
            this.checkBoxSort.TabIndex = 4;
            this.checkBoxSort.Text = "&Sort rows";
            this.checkBoxSort.UseVisualStyleBackColor = true;
            this.checkBoxSort.CheckedChanged += new System.EventHandler(this.checkBoxSort_CheckedChanged);
            // 
            // checkBoxRemove
            // 
            this.checkBoxRemove.AutoSize = true;
            this.checkBoxRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRemove, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxRemove.Location = new System.Drawing.Point(11, 358);
            this.checkBoxRemove.Name = "checkBoxRemove";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxRemove, true);
            this.checkBoxRemove.Size = new System.Drawing.Size(175, 22);
            this.checkBoxRemove.TabIndex = 10;
            this.checkBoxRemove.Text = "Remove &duplicate rows";
            this.checkBoxRemove.UseVisualStyleBackColor = true;
            this.checkBoxRemove.CheckedChanged += new System.EventHandler(this.checkBoxRemove_CheckedChanged);
            // 
            // FormDataExtract
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(588, 434);
            this.Controls.Add(this.checkBoxRemove);
            this.Controls.Add(this.comboBoxSort);
            this.Controls.Add(this.checkBoxSort);
            this.Controls.Add(this.comboBoxContents);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.comboBoxFilter);
            this.Controls.Add(this.checkBoxFilter);
            this.Controls.Add(this.checkBoxSelect);
            this.Controls.Add(this.listViewSelect);
            this.Controls.Add(this.checkBoxNotStart);
            this.Controls.Add(this.textBoxNotStart);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/data_extract.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDataExtract";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data extract";
            this.Load += new System.EventHandler(this.FormDataExtract_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
