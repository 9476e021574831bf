/*
 * Part of a WPF window class that manages a list of tables. It covers four jobs: enabling or
 * disabling the table editing controls, checking the tables, writing the table list to an Excel
 * sheet, and building tables from entries that are selected or dragged in. Dragged entries arrive
 * as data formats named after a type's full name plus ".WPF". Each DragEnter handler only decides
 * whether a copy is allowed, and the matching Drop handler checks again before it changes
 * anything. Code that adds several tables holds drawingTablesList true while it calls
 * AddNewAndSelectTable, then clears the flag and ends with ShowTablesNowSelected.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data;
using System.Windows.Input;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

#endregion

namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Sets the editing controls to the value of enable, but some controls are forced one way
        /// whatever enable is. The three text fields always get the normal brush, the transpose box
        /// is always hidden and disabled, the arithmetic button is always disabled, and the column,
        /// max-rows and stats controls near the end are always disabled.
        /// </summary>
        private void SetTableEnables(bool enable)
        {
            ColText.Foreground = scbNormal;
            RowText.Foreground = scbNormal;
            FilterText.Foreground = scbNormal;
            CheckBoxTranspose.IsEnabled = false;
            CheckBoxTranspose.Visibility = Visibility.Collapsed;
            ButtonArithmetic.IsEnabled = false;

            // ComboLevel is only touched when tul is not TableUseLevel.No; otherwise its enabled
            // state and text stay as they were.
            if (tul != TableUseLevel.No)
            {
                ComboLevel.IsEnabled = enable;
                if (!enable)
                {
                    // Disabling also blanks the level text, so a disabled combo does not keep
                    // showing the previous table's level.
                    ComboLevel.Text = "";
                }
            }
            TableName.IsEnabled = enable;
            Overlay.IsEnabled = enable;
            TitleText.IsEnabled = enable;
            FootnoteText.IsEnabled = enable;
            ColumnSet.IsEnabled = enable;
            ButtonColumn.IsEnabled = enable;
            ColsEntry.IsEnabled = enable;
            SingleColumn.IsEnabled = enable;
            UseColFilter.IsEnabled = enable;
            ShowColFilter.IsEnabled = enable;
            RowSet.IsEnabled = enable;
            ButtonRow.IsEnabled = enable;
            RowsEntry.IsEnabled = enable;
            UseRowFilter.IsEnabled = enable;
            ShowRowFilter.IsEnabled = enable;
            FilterSet.IsEnabled = enable;
            Formats.IsEnabled = enable;
            ButtonFormats.IsEnabled = enable;
            Quantity.IsEnabled = enable;
            ButtonQuantity.IsEnabled = enable;
            // These five stay disabled even when enable is true, so turning them on must happen
            // somewhere other than this method.
            LabelWhichColumn.IsEnabled = false;
            WhichColumn.IsEnabled = false;
            StatsOnly.IsEnabled = false;
            LabelMaxRows.IsEnabled = false;
            MaxRows.IsEnabled = false;
        }

        /// <summary>
        /// Returns exactly what TablesFile.CheckClassicTables returns for this window's tables
        /// collection; checkOnly is passed through unchanged.
        /// </summary>
        private bool AreTablesOK(bool checkOnly)
        {
            if (!TablesFile.CheckClassicTables(this, Pdp, psMain, checkOnly, tdc))
            {
                return false;
            }

            return true;
        }

        private void TablesListToSpreadsheet()
        {
            try
            {
                // Runs before the list is read, so anything it sets on the tables is already in
                // place when the rows are built.
                SetAllFiltersForCL();
                // An empty table list shows an informational "nothing" message and creates no
                // file.
                if (tdc.TcList.Count == 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Builds 15 string columns whose headings are copied from the window's own labels
                // and button captions, so the sheet headings match the screen. The cast on each
                // Content assumes it holds a string; anything else throws and is reported by the
                // catch below.
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn((string)LabelSyntax.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelTableName.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelTitle.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelFootnote.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonArithmetic.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonColumn.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelColText.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(AllTexts.INF_Table_ColFilter, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonRow.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelRowText.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(AllTexts.INF_Table_RowFilter, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonFilter.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelFilterText.Text, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonFormats.Content, Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)ButtonQuantity.Content, Type.GetType("System.String")));

                foreach (TableClassic tc in tdc.TcList)
                {
                    DataRow drLocal;
                    drLocal = dt.NewRow();
                    // Cells are filled by position, so the 15 assignments below must stay in the
                    // same order as the 15 columns above. A new column needs a new value at the
                    // matching place.
                    int j = 0;
                    drLocal[j++] = tc.StrDisplaySyntax;
                    drLocal[j++] = tc.StrName;
                    drLocal[j++] = tc.StrTitle;
                    drLocal[j++] = tc.StrFootnote;
                    drLocal[j++] = tc.StrDisplayArith;
                    drLocal[j++] = tc.StrDisplayCol;
                    drLocal[j++] = tc.StrColText;
                    drLocal[j++] = tc.StrDisplayColFilt;
                    drLocal[j++] = tc.StrDisplayRow;
                    drLocal[j++] = tc.StrRowText;
                    drLocal[j++] = tc.StrDisplayRowFilt;
                    drLocal[j++] = tc.StrFilterDefUse;
                    drLocal[j++] = tc.StrFilterTextUse;
                    drLocal[j++] = tc.StrDisplayFormats;
                    drLocal[j++] = tc.StrDisplayQuantity;
                    dt.Rows.Add(drLocal);
                }

                string strFullFile;
                DataTableOptions dto = new DataTableOptions();
                // The output name is the table file's path up to its last dot, plus "
                // Display.xlsx". For example, "C:\Work\Survey.tbl" becomes "C:\Work\Survey
                // Display.xlsx". A path with no dot makes LastIndexOf return -1, Substring then
                // throws, and the catch shows the message.
                strFullFile = tdc.StrFullPath.Substring(0, tdc.StrFullPath.LastIndexOf('.')) + " Display.xlsx";

                // Excel is only opened for the file when CreateExcelDocument returns zero or more.
                if (OpenXMLHandling.CreateExcelDocument(dto, dt, strFullFile) >= 0)
                {
                    OpenXMLHandling.ViewFileInExcel(psMain, strFullFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one table per selected question or variable entry, using a different rule for each
        /// tcct value. New tables go after the last selected table, in sorted entry order. For
        /// example, if the last selected index is 4, three qualifying entries land at 5, 6 and 7.
        /// Entries that fail their case's test are skipped without a message.
        /// </summary>
        private void CreateNewTablesFromSelected(TableContextCreateType tcct)
        {
            try
            {
                int iNew = GetLastSelectedIndex() + 1;    // add new here
                EntryCollection ec = SortSelectedEntries();
                // The current selection is cleared first, so after the loop only the newly added
                // tables are selected.
                ClearSelectedNoDrawing();
                drawingTablesList = true;

                foreach (Entry ent in ec)
                {
                    if (ent != null && ent.IsQuestionOrVariable)
                    {
                        QueVarEntry ecq = (QueVarEntry)ent;
                        switch (tcct)
                        {
                            case TableContextCreateType.Cols:
                                // A column table needs HasResponseFromList. It is built as a
                                // ColsDone table with the entry as its column, while the other
                                // cases use the constructor that takes Pdp.
                                if (ent.HasResponseFromList)
                                {
                                    TableClassic tc = new TableClassic(TableClassicType.ColsDone, lastSelectedLevel);
                                    tc.EntryCol = ecq;
                                    tc.StrColName = ent.Name;
                                    AddNewAndSelectTable(tc, iNew++);
                                }
                                break;
                            case TableContextCreateType.Rows:
                                if (ent.HasAnswerInData)
                                {
                                    TableClassic tc = new TableClassic(Pdp, ecq, lastSelectedLevel);
                                    AddNewAndSelectTable(tc, iNew++);
                                }
                                break;
                            case TableContextCreateType.Grid:
                            // Grid and Mixed share one branch. An entry whose name IsNewGridName
                            // accepts is split into its column and row entries, and any other
                            // entry gets a plain table.
                            case TableContextCreateType.Mixed:
                                if (ent.HasAnswerInData)
                                {
                                    if (CheckTablesClass.IsNewGridName(ent.Name))
                                    {
                                        // add new grid table
                                        Entry entryCol;
                                        Entry entryRow;
                                        // If GetNewGridEntries fails, no table is added for this
                                        // entry and iNew does not move.
                                        if (CheckTablesClass.GetNewGridEntries(Pdp, ent.Name, out entryCol, out entryRow))
                                        {
                                            TableClassic tc = new TableClassic(Pdp, ecq, lastSelectedLevel);
                                            // The texts set by the constructor for ecq are cleared
                                            // because the column and row are replaced with the
                                            // grid's own entries below.
                                            tc.StrColText = null;
                                            tc.StrRowText = null;
                                            tc.StrColName = entryCol.Name;
                                            tc.EntryCol = entryCol;
                                            tc.StrRowName = entryRow.Name;
                                            tc.ChangeRowEntry(Pdp, entryRow);
                                            // This log exists only because SetFilterForCL needs
                                            // one; nothing here reads it afterwards.
                                            EntryLog dummyLog = new EntryLog(AllTexts.INF_Log_Save, "");
                                            SetFilterForCL(dummyLog, tc, null);
                                            SetFormatsForGrid(tc);
                                            AddNewAndSelectTable(tc, iNew++);
                                        }
                                    }
                                    else
                                    {
                                        // add old grid table
                                        TableClassic tc = new TableClassic(Pdp, ecq, lastSelectedLevel);
                                        AddNewAndSelectTable(tc, iNew++);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Sits outside the try, so the flag is reset and the list is shown again even after an
            // exception has stopped the loop part way.
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        /// <summary>
        /// Allows a copy onto the column field for a single valid question or variable, tested as a
        /// column (forCols true, not a list drop). A collection is allowed only when exactly one
        /// table is selected and at least one entry in it is valid.
        /// </summary>
        private void ColsEntry_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool found = false;

                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    found = IsEntryValid(qi, true, false);                        
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    found = IsEntryValid(vi, true, false);
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // A collection drop copies the single selected table once per extra entry, so
                    // it makes no sense with zero or several tables selected.
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        found = AreAnyEntriesValid(ec, true, false);
                    }
                }

                if (found)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Marks the event as handled so it is not routed any further, for example to the text
            // box's own drag handling.
            dea.Handled = true;
        }

        /// <summary>
        /// A single entry only replaces the column field text. A collection fans the one selected
        /// table out into copies, one per remaining valid entry, each inserted right after it.
        /// </summary>
        private void ColsEntry_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(qi, true, false))
                    {
                        ColsEntry.Text = qi.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(vi, true, false))
                    {
                        ColsEntry.Text = vi.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        bool changed = false;
                        TableClassic tc = (TableClassic)TablesListView.SelectedItem;
                        // iTarget starts just after the selected table, and firstTarget marks
                        // where the final selection range begins.
                        int iTarget = tdc.TcList.IndexOf(tc) + 1;  
                        int firstTarget = iTarget;
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                         
                        // With an empty field, the first valid entry fills it for the selected
                        // table itself. Invalid entries before it are removed from the dragged
                        // collection. firstTarget steps back one so the original table is included
                        // in the final selection.
                        if (String.IsNullOrWhiteSpace(ColsEntry.Text))
                        {
                            while (ec.Count > 0)
                            {
                                if (IsEntryValid(ec[0], true, false))
                                {
                                    ColsEntry.Text = ec[0].Name;
                                    ec.RemoveAt(0);
                                    firstTarget--;
                                    break;
                                }
                                else
                                {
                                    ec.RemoveAt(0);
                                }
                            }
                        }

                        ShowTablesNowSelected();
                        drawingTablesList = true;
                        foreach (Entry ent in ec)
                        {
                            // An entry whose name matches the field text, ignoring case, is
                            // skipped so the original column is not duplicated. For example, with
                            // an empty field and a selected table at index 3, dropping A, B and C
                            // puts A in the field, B's copy at 4 and C's copy at 5.
                            if (IsEntryValid(ent, true, false) && String.Compare(ent.Name, ColsEntry.Text, true) != 0)
                            {
                                TablesListView.SelectedItems.Clear();
                                TableClassic tcNew = tc.Clone();
                                // A new-grid name goes through ChangeToNewGrid instead of only
                                // replacing the column entry.
                                if (CheckTablesClass.IsNewGridName(ent.Name))
                                {
                                    ChangeToNewGrid(tcNew, ent.Name);
                                }
                                else
                                {
                                    tcNew.EntryCol = ent;
                                    tcNew.StrColName = ent.Name;
                                }
                                AddNewAndSelectTable(tcNew, iTarget);
                                iTarget++;
                                changed = true;
                                ShowTablesNowSelected();
                            }
                        }

                        if (changed)
                        {
                            // Selects the range firstTarget to iTarget - 1. In the example above
                            // that is indices 3 to 5. If the field already held a name,
                            // firstTarget stays at 4 and only the copies are selected.
                            for (int k = firstTarget; k < iTarget; k++)
                            {
                                TablesListView.SelectedItems.Add(tdc.TcList[k]);
                            }
                        }
                        drawingTablesList = false;
                        ShowTablesNowSelected();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            dea.Handled = true;
        }

        /// <summary>
        /// Same checks as the column field, but entries are validated as rows (forCols false).
        /// </summary>
        private void RowsEntry_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool found = false;

                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    found = IsEntryValid(qi, false, false); 
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    found = IsEntryValid(vi, false, false);
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        found = AreAnyEntriesValid(ec, false, false);
                    }
                }

                if (found)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            dea.Handled = true;
        }

        /// <summary>
        /// Mirrors ColsEntry_Drop for the row field: the same fill-first-then-copy steps, the same
        /// skip of the name already in the field and the same final selection range.
        /// </summary>
        private void RowsEntry_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(qi, false, false))
                    {
                        RowsEntry.Text = qi.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(vi, false, false))
                    {
                        RowsEntry.Text = vi.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        bool changed = false;
                        TableClassic tc = (TableClassic)TablesListView.SelectedItem;
                        int iTarget = tdc.TcList.IndexOf(tc) + 1;
                        int firstTarget = iTarget;
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");

                        if (String.IsNullOrWhiteSpace(RowsEntry.Text))
                        {
                            while (ec.Count > 0)
                            {
                                if (IsEntryValid(ec[0], false, false))
                                {
                                    RowsEntry.Text = ec[0].Name;
                                    ec.RemoveAt(0);
                                    firstTarget--;
                                    break;
                                }
                                else
                                {
                                    ec.RemoveAt(0);
                                }
                            }
                        }

                        ShowTablesNowSelected();
                        drawingTablesList = true;
                        foreach (Entry ent in ec)
                        {
                            if (IsEntryValid(ent, false, false) && String.Compare(ent.Name, RowsEntry.Text, true) != 0)
                            {
                                TablesListView.SelectedItems.Clear();
                                TableClassic tcNew = tc.Clone();
                                if (CheckTablesClass.IsNewGridName(ent.Name))
                                {
                                    ChangeToNewGrid(tcNew, ent.Name);
                                }
                                else
                                {
                                    // A row is changed through ChangeRowEntry with Pdp rather than
                                    // by setting the field directly as the column handler does.
                                    tcNew.ChangeRowEntry(Pdp, ent);
                                }
                                AddNewAndSelectTable(tcNew, iTarget);
                                iTarget++;
                                changed = true;
                                ShowTablesNowSelected();
                            }
                        }
                        if (changed)
                        {
                            for (int k = firstTarget; k < iTarget; k++)
                            {
                                TablesListView.SelectedItems.Add(tdc.TcList[k]);
                            }
                        }
                        drawingTablesList = false;
                        ShowTablesNowSelected();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            dea.Handled = true;
        }

        /// <summary>
        /// The quantity field takes only a single question or variable with HasResponseAsValue. A
        /// collection never gets a copy effect here, and IsEntryValid is not used.
        /// </summary>
        private void Quantity_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool found = false;
                
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (qi.HasResponseAsValue)
                    {
                        found = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (vi.HasResponseAsValue)
                    {
                        found = true;
                    }
                }
                
                if (found)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            dea.Handled = true;
        }

        /// <summary>
        /// Puts the name in the field only when the entry has HasResponseAsValue. No table is
        /// created or copied.
        /// </summary>
        private void Quantity_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (qi.HasResponseAsValue)
                    {
                        Quantity.Text = qi.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (vi.HasResponseAsValue)
                    {
                        Quantity.Text = vi.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            dea.Handled = true;
        }

        /// <summary>
        /// Validates entries as a drop into the list (isDropInList true). Unlike the field
        /// handlers, a collection is accepted whatever the selection count, because each entry
        /// becomes a new table and nothing is copied.
        /// </summary>
        private void TablesListView_DragEnter(object sender, DragEventArgs dea)
        {
            dea.Effects = DragDropEffects.None;
            bool found = false;

            if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
            {
                QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                found = IsEntryValid(qi, false, true);
            }
            else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
            {
                VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                found = IsEntryValid(vi, false, true);
            }
            else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
            {
                EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                found = AreAnyEntriesValid(ec, false, true);
            }

            if (found)
            {
                dea.Effects = DragDropEffects.Copy;
            }

            dea.Handled = true;
        }

        /// <summary>
        /// Inserts a new table for each valid dropped entry just after the row under the pointer.
        /// The cursor shows wait for the duration and is restored afterwards, and the list is
        /// redrawn only if at least one table was added.
        /// </summary>
        private void TablesListView_Drop(object sender, DragEventArgs dea)
        {
            bool changed = false;
            Cursor saveCursor = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                Point referencePoint = dea.GetPosition(this.TablesListView);
                // InputHitTest returns the innermost element under the pointer, such as text
                // inside a row, and that element inherits its row's item as DataContext.
                // ContainerFromItem turns it back into the ListViewItem.
                IInputElement targetElement = this.TablesListView.InputHitTest(referencePoint);
                int iTarget = 0;
                FrameworkElement fe = targetElement as FrameworkElement;
                if (fe != null && fe.DataContext != null)
                {
                    ListViewItem lvi = (ListViewItem)this.TablesListView.ItemContainerGenerator.ContainerFromItem(fe.DataContext);
                    if(lvi != null)
                    {
                        // The drop lands after the item hit, so dropping on index 2 inserts at 3.
                        // Over empty space or anything that is not an item, ContainerFromItem
                        // gives null and iTarget stays 0, the top of the list.
                        iTarget = TablesListView.Items.IndexOf(lvi.DataContext) + 1;
                    }
                }

                TablesListView.SelectedItems.Clear();
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qi = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(qi, false, true))
                    {
                        // A single question gets no grid formats check here, while the variable
                        // and collection branches call SetFormatsForGrid when the new table
                        // IsGrid.
                        TableClassic tc = new TableClassic(Pdp, qi, lastSelectedLevel);
                        AddNewAndSelectTable(tc, iTarget);
                        changed = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry vi = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(vi, false, true))
                    {
                        TableClassic tc = new TableClassic(Pdp, vi, lastSelectedLevel);
                        if (tc.IsGrid)
                        {
                            SetFormatsForGrid(tc);
                        }
                        AddNewAndSelectTable(tc, iTarget);
                        changed = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // drop everything in one list into a new tables in the list to be created.
                    EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                    drawingTablesList = true;
                    foreach (Entry ent in ec)
                    {
                        if (this.IsEntryValid(ent, false, true))
                        {
                            TableClassic tc = new TableClassic(Pdp, ent, lastSelectedLevel);
                            if (tc.IsGrid)
                            {
                                SetFormatsForGrid(tc);
                            }
                            AddNewAndSelectTable(tc, iTarget);
                            // Advancing iTarget keeps the dropped entries in their dragged order.
                            // For example, three valid entries dropped after index 2 go to 3, 4
                            // and 5.
                            iTarget++;
                            changed = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Restored after the catch so an exception does not leave the wait cursor showing.
            this.Cursor = saveCursor;

            drawingTablesList = false;
            if(changed)
            {
                ShowTablesNowSelected();
            }
        }

        /// <summary>
        /// Looks up the first entry in TablesEntries whose name matches strName, ignoring case
        /// under the current culture, by a linear scan. It returns null when Pdp is null, when the
        /// list is missing or empty, when nothing matches, or after an exception has been shown.
        /// </summary>
        private EntryDataFigures FindEntryInList(string strName)
        {
            try
            {
                if (Pdp == null || TablesEntries == null || TablesEntries.Count == 0)
                {
                    return null;
                }

                foreach (EntryDataFigures edf in TablesEntries)
                {
                    if (String.Compare(edf.Entry.Name, strName, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return edf;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        /// <summary>
        /// Stops at the first entry that passes IsEntryValid with the same flags; an empty
        /// collection gives false. The DragEnter handlers use it to decide whether a collection may
        /// be dropped.
        /// </summary>
        private bool AreAnyEntriesValid(EntryCollection ec, bool forCols, bool isDropInList)
        {
            foreach (Entry ent in ec)
            {
                if (IsEntryValid(ent, forCols, isDropInList))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
