/*
 * Event handlers for the table property editors. Each control change or click writes its value
 * into every selected TableClassic in TablesListView and skips the table kinds the property does
 * not apply to. Text handlers often run a Check...OK validator first and apply the value only for
 * accepted statuses. They then return while drawingTables is set or when nothing is selected.
 * Changes to a table's column, row or filter call SetFilterForCL with an EntryLog, and most
 * handlers finish with ShowTableDetails when something changed, then RefreshTablesList(anyChange).
 * The arithmetic and filter buttons, and the row chooser for grid tables, only fill a text box, so
 * the matching TextChanged handler does the update.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EntryUpdateInfo = VeldaTro.Britenix.Program.FormEntryUpdate.EntryUpdateInfo;


namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : System.Windows.Window
    {
        /// <summary>
        /// 1. NAME
        /// </summary>
        private void TableName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TablePartStatus tps;

            // CheckNameOK runs before the guards, so the name is checked on every change, even
            // while drawingTables is set or nothing is selected. The rename itself needs an OK
            // status.
            tps = CheckNameOK();
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }
            if (tps != TablePartStatus.OK)
            {
                return;
            }


            bool anyChange = false;
            int index = -1;
            string nameOld = "";

            // Each selected table takes the new name. Afterwards index and nameOld hold the list
            // position and previous name of the last table in selection order, so only that
            // table's trailing overlays are renamed below.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                nameOld = tc.StrName;
                tc.StrName = TableName.Text;
                index = this.tdc.TcList.IndexOf(tc);

                anyChange = true;
            }
            if (index >= 0)
            {
                // Walks forward from that table and renames the run of overlay tables that still
                // carry the old name, compared ignoring case. It stops at the first non-overlay or
                // differently named table. Example: TcList [Q1, Q1 overlay, Q1 overlay, Q2];
                // renaming entry 0 to Q1A renames entries 1 and 2 and stops at Q2.
                for (int i = index + 1; i < this.tdc.TcList.Count; i++)
                {
                    if (!this.tdc.TcList[i].IsOverlay)
                    {
                        break;
                    }
                    if (string.Compare(tdc.TcList[i].StrName, nameOld, true) != 0)
                    {
                        break;
                    }
                    tdc.TcList[i].StrName = TableName.Text;
                }
            }

            // after a name change, change any overlay numbers (also does case sensitivity check)
            if (anyChange)
            {
                this.lastTableNumberUsed = tdc.TablesSetOverlays();
                RefreshTablesList(anyChange);
            }
        }



        /// <summary>
        /// 2. OVERLAY
        /// </summary>
        private void Overlay_Click(object sender, RoutedEventArgs e)
        {
            // Clicks while drawingTables is set are ignored. Otherwise SetOverlay gets the
            // nullable checked state, which is null for an indeterminate box.
            if (drawingTables)
            {
                return;
            }

            SetOverlay(this.Overlay.IsChecked);
        }


        /// <summary>
        /// 3.  LEVEL
        /// </summary>
        private void ComboLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }

            // When tul is No the level box has no effect, and lastSelectedLevel is left as it was.
            if (tul == TableUseLevel.No)
            {
                return;
            }

            // The combo index becomes the level, and with tul Yes it is shifted up by one, so
            // index 0 means level 1 and index 2 means level 3. lastSelectedLevel is set before the
            // selection check, so it keeps the choice even when no table is selected.
            int userLevel = this.ComboLevel.SelectedIndex;
            this.lastSelectedLevel = userLevel;

            if (tul == TableUseLevel.Yes)
            {
                this.lastSelectedLevel++;
            }


            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // Syntax/special and arithmetic tables keep their trailer level. Only tables whose
            // level differs are changed and counted.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                if (tc.IsArithmetic)
                {
                    continue;
                }
                if (tc.TrailerLevel != this.lastSelectedLevel)
                {
                    anyChange = true;
                    tc.TrailerLevel = this.lastSelectedLevel;
                }
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 4.  TITLE
        /// </summary>
        private void TitleText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // The title is compared case-sensitively, so an edit that only changes letter case is
            // still stored. Unchanged titles and syntax/special tables are not counted.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // comparing case sensitive
                if (string.Compare(TitleText.Text, tc.StrTitle, false) == 0)
                {
                    continue;
                }
                anyChange = true;
                tc.StrTitle = TitleText.Text;
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 5.  FOOTNOTE
        /// </summary>
        private void FootnoteText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // Same rule as the title: syntax/special tables are skipped, and only a footnote that
            // differs case-sensitively is stored and counted.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                if (string.Compare(FootnoteText.Text, tc.StrFootnote, false) == 0)
                {
                    continue;
                }
                anyChange = true;
                tc.StrFootnote = FootnoteText.Text;
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 6.  ARITH DEF
        /// </summary>
        private void ButtonArithmetic_Click(object sender, RoutedEventArgs e)
        {
            if (!AreTablesSelected())
            {
                return;
            }

            // Only non-syntax/special tables are passed to the arithmetic dialog. If the selection
            // holds none, no dialog opens.
            List<TableClassic> tlist = new List<TableClassic>();
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                else
                {
                    tlist.Add(tc);
                }
            }
            if (tlist.Count == 0)
            {
                return;
            }

            // The dialog opens modally over this window, starting from the current definition text
            // and given the table collection and the filtered selection.
            WpfArithmetic wa = new WpfArithmetic(psMain, Pdp, this.tdc, tlist, this.ArithmeticDef.Text)
            {
                Owner = this
            };
            // ShowDialog blocks until the dialog closes. Any result other than OK leaves the
            // definition box unchanged.
            wa.ShowDialog();
            if (wa.DialogResult != true)
            {
                return;
            }
            // On OK the new syntax only replaces the box text. Setting Text raises
            // ArithmeticDef_TextChanged, which checks the text and writes it into the tables.
            ArithmeticDef.Text = wa.StrNewSyntax;
        }



        /// <summary>
        /// 6.  ARITH DEF
        /// </summary>
        private void ArithmeticDef_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!AreTablesSelected())
            {
                return;
            }

            TableArithCollection tac;
            int colSizeNew, rowSizeNew;
            // CheckArithOK parses the box into tac and reports its column and row sizes. Any
            // status other than OK leaves the tables unchanged. This check runs before the
            // drawingTables guard, so it also runs while tables are being drawn.
            TablePartStatus tps = CheckArithOK(out tac, out colSizeNew, out rowSizeNew);
            if (tps != TablePartStatus.OK)
            {
                return;
            }


            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }


            bool anyChange = false;

            // Only arithmetic tables take the definition, and only when they have none yet or
            // their stored syntax differs ignoring case.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsArithmetic)
                {
                    if (tc.TacArithmetic == null || string.Compare(ArithmeticDef.Text, tc.TacArithmetic.DefinitionArithSyntax, true) != 0)
                    {
                        anyChange = true;

                        // The old sizes must be read before TacArithmetic is replaced. With no
                        // previous collection both come back as -1, so unless CheckArithOK also
                        // reported -1 the column and row settings are copied below.
                        SizeOfFirstTableInArith(tc.TacArithmetic, out int colOld, out int rowOld);

                        tc.TacArithmetic = tac;
                        TableClassic tcFirst = FindFirstTableInArith(tac);
                        if (tcFirst != null)
                        {
                            // Column text, name and entry are copied from the first table the new
                            // definition names when the column size changed or the table has no
                            // column name yet. Otherwise the table keeps its own column. Example:
                            // old size 5, new size 5 and a name present means nothing is copied;
                            // new size 7 means the column is taken from that first table.
                            if (colSizeNew != colOld || string.IsNullOrWhiteSpace(tc.StrColName))
                            {
                                tc.StrColText = tcFirst.StrColText;
                                tc.StrColName = tcFirst.StrColName;
                                tc.EntryCol = tcFirst.EntryCol;
                            }
                            // Rows follow the same rule on their own, using the row sizes and the
                            // row name.
                            if (rowSizeNew != rowOld || string.IsNullOrWhiteSpace(tc.StrRowName))
                            {
                                tc.StrRowText = tcFirst.StrRowText;
                                tc.StrRowName = tcFirst.StrRowName;
                                tc.EntryRow = tcFirst.EntryRow;
                            }
                        }
                    }
                }
            }
            if (anyChange)
            {
                // fromArithDef is true only while ShowTableDetails runs, so that refresh can tell
                // it was started by an arithmetic edit.
                fromArithDef = true;
                ShowTableDetails();
                fromArithDef = false;
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// Reports the response counts of the column and row entries of the first standard table
        /// the arithmetic definition names. Both are -1 when there is no collection or no matching
        /// table. A side whose entry is missing gives 0, so -1 means no table and 0 means a table
        /// without that entry. Example: a first table with a 4-response column entry and no row
        /// entry gives cols 4, rows 0.
        /// </summary>
        private void SizeOfFirstTableInArith(TableArithCollection tac, out int cols, out int rows)
        {
            cols = -1;
            rows = -1;
            if (tac == null)
            {
                return;
            }

            TableClassic tcFirst = FindFirstTableInArith(tac);
            if (tcFirst == null)
            {
                return;
            }
            cols = 0;
            rows = 0;
            if (tcFirst.EntryCol != null)
            {
                cols = tcFirst.EntryCol.NumberOfResponses();
            }
            if (tcFirst.EntryRow != null)
            {
                rows = tcFirst.EntryRow.NumberOfResponses();
            }
            return;
        }

        /// <summary>
        /// Goes through the collection in order, looks only at table references, and returns the
        /// first standard table in TcList whose name matches ignoring case. A reference with no
        /// matching standard table is passed over and the next reference is tried. The result is
        /// null when none match.
        /// </summary>
        private TableClassic FindFirstTableInArith(TableArithCollection tac)
        {
            foreach (TableArith ta in tac)
            {
                if (!(ta is TableArithTable tat))
                {
                    continue;
                }
                foreach (TableClassic t in tdc.TcList)
                {
                    if (!t.IsStandard)
                    {
                        continue;
                    }
                    if (string.Compare(t.StrName, tat.TableName, true) != 0)
                    {
                        continue;
                    }
                    return t;
                }
            }
            return null;
        }



        /// <summary>
        /// 7. Choose COLUMN
        /// </summary>
        private void ButtonColumn_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            // Chooses what the chooser lists. By default it lists entries with responses for
            // tables, the new-grid list when only new-grid tables are selected, and response-count
            // mode when the shown table is arithmetic and its first named table has at least one
            // column response. respsFirstCol carries that count to the dialog.
            WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.WithResponsesForTables;
            if (onlyNewGridTablesSelected)
            {
                ect = WpfEntryChoose.EntryChooseTypes.WithResponsesNewGrid;
            }

            int respsFirstCol = 0;
            if (tcShowingNow != null)
            {
                if (tcShowingNow.IsArithmetic)
                {
                    this.SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out respsFirstCol, out int dum);
                    if (respsFirstCol > 0)
                    {
                        ect = WpfEntryChoose.EntryChooseTypes.WithResponsesCount;
                    }
                }
            }


            // The current column name is preselected unless the box is blank or holds exactly the
            // INF_List_Varies text.
            string nameSelected = null;
            if (!string.IsNullOrWhiteSpace(ColsEntry.Text))
            {
                if (string.Compare(ColsEntry.Text, AllTexts.INF_List_Varies) != 0)
                {
                    nameSelected = ColsEntry.Text;
                }
            }
            WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, ect, respsFirstCol, nameSelected)
            {
                Owner = Window.GetWindow(this)
            };

            // Closing the chooser without OK changes nothing.
            if (wec.ShowDialog() != true)
            {
                return;
            }
            // After OK, the first selected row of the dialog list supplies the entry name and the
            // entry.
            ListViewEntryChooseData lvecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];

            bool anyChange = false;
            EntryLog el = new EntryLog();

            // One EntryLog is shared by all SetFilterForCL calls in the loop. Tables already using
            // the name, ignoring case, are skipped. Grid tables go through ChangeToNewGrid, which
            // sets both column and row. Non-grid tables ignore new-grid names; otherwise they take
            // the entry and their column text is cleared.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                if (string.Compare(lvecd.Entry_Name, tc.StrColName, true) == 0)
                {
                    continue;
                }
                if (tc.IsGrid)
                {
                    anyChange = ChangeToNewGrid(tc, lvecd.Entry_Name);
                    continue;
                }
                if (CheckTablesClass.IsNewGridName(lvecd.Entry_Name))
                {
                    continue;
                }

                anyChange = true;
                tc.StrColName = lvecd.Entry_Name;
                tc.EntryCol = lvecd.Entry;
                tc.StrColText = null;
                SetFilterForCL(el, tc, null);
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 7. COLUMN's NAME
        /// </summary>
        private void ColsEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckColsOK resolves the typed name into new_Entry. OK and NoEntryAndEmpty are
            // applied, and NewGridOK is applied only to grid tables. When new_Entry is null the
            // column name and entry are cleared below.
            TablePartStatus tps =
                this.CheckColsOK(out Entry new_Entry);
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }
            if (tps != TablePartStatus.OK
                    &&
                tps != TablePartStatus.NoEntryAndEmpty
                    &&
                tps != TablePartStatus.NewGridOK)
            {
                return;
            }

            bool anyChange = false;

            EntryLog entryLog = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // check if same name
                if (string.Compare(ColsEntry.Text, tc.StrColName, true) == 0)
                {
                    continue;
                }


                // New-grid tables react only to a valid new-grid name, through ChangeToNewGrid.
                // Any other name leaves them unchanged.
                if (tc.IsNewGrid)
                {
                    if (tps == TablePartStatus.NewGridOK)
                    {
                        if (new_Entry != null)
                        {
                            anyChange = ChangeToNewGrid(tc, new_Entry.Name);
                        }
                    }
                    continue;
                }

                // A new-grid name converts only ordinary tables that are grids; non-grid tables
                // are skipped.
                if (tps == TablePartStatus.NewGridOK)
                {
                    if (tc.IsGrid)
                    {
                        anyChange = ChangeToNewGrid(tc, new_Entry.Name);
                    }
                    continue;
                }

                anyChange = true;

                if (new_Entry != null)
                {
                    tc.StrColName = new_Entry.Name;
                    tc.EntryCol = new_Entry;
                }
                else
                {
                    tc.StrColName = null;
                    tc.EntryCol = null;
                }

                // The column text is cleared so none is kept from the old entry. SetFilterForCL
                // then runs with the shared log.
                tc.StrColText = null;
                SetFilterForCL(entryLog, tc, null);
            }
            if (anyChange)
            {
                ShowTableDetails();
            }

            RefreshTablesList(anyChange);
        }

        /// <summary>
        /// Switches a table to the new-grid layout named by strNewName. GetNewGridEntries supplies
        /// the column and row entries; the column is set directly, while the row goes through
        /// ChangeRowEntry. Both texts are cleared and SetFilterForCL runs with a log built from
        /// INF_Log_Save. It returns false and changes nothing when the name is not a new-grid name
        /// or the entries cannot be obtained.
        /// </summary>
        private bool ChangeToNewGrid(TableClassic tcChange, string strNewName)
        {
            Entry entrNewCol, entrNewRow;
            if (CheckTablesClass.IsNewGridName(strNewName))
            {
                if (CheckTablesClass.GetNewGridEntries(Pdp, strNewName, out entrNewCol, out entrNewRow))
                {
                    tcChange.StrColText = null;
                    tcChange.StrRowText = null;
                    tcChange.StrColName = entrNewCol.Name;
                    tcChange.EntryCol = entrNewCol;
                    tcChange.StrRowName = entrNewRow.Name;
                    tcChange.ChangeRowEntry(Pdp, entrNewRow);
                    EntryLog elogN = new EntryLog(AllTexts.INF_Log_Save, "");
                    SetFilterForCL(elogN, tcChange, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 8. COLUMN's TEXT
        /// </summary>

        private void ColText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // No comparison with the current text is made, so every selected non-syntax/special
            // table counts as changed on each keystroke and the details view is redrawn.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                anyChange = true;
                tc.StrColText = ColText.Text;
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 9.  SINGLE COLUMN
        /// </summary>

        private void SingleColumn_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }

            SetSingleColumn(this.SingleColumn.IsChecked);
        }


        /// <summary>
        /// 10. COLUMN HEADER
        /// </summary>
        private void ColHeaderText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // The column header text applies only to old-grid tables. Each of them is overwritten
            // and counted as changed without comparing to the old text.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsOldGrid)
                {
                    continue;
                }
                anyChange = true;
                tc.StrColHeaderText = ColHeaderText.Text;
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 11.	USE COLUMN FILTER
        /// </summary>
        private void UseColFilter_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) check state is ignored before any other test.
            if (UseColFilter.IsChecked == null)
            {
                return;
            }
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            EntryLog el = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // Checking turns an Off column filter into UseFilter and leaves ShowHide as it is.
                // Unchecking sets any non-Off state to Off. Each switch calls SetFilterForCL with
                // the shared log.
                if (this.UseColFilter.IsChecked == true)
                {
                    // if filter is off, turn it on
                    if (tc.TcfCols == TableClassicFilters.Off)
                    {
                        anyChange = true;
                        tc.TcfCols = TableClassicFilters.UseFilter;
                        SetFilterForCL(el, tc, null);
                    }
                }
                else if (this.UseColFilter.IsChecked == false)
                {
                    // if this is on, turn it off
                    if (tc.TcfCols != TableClassicFilters.Off)
                    {
                        anyChange = true;
                        tc.TcfCols = TableClassicFilters.Off;
                        SetFilterForCL(el, tc, null);
                    }
                }
            }

            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 12.	SHOW COLUMN FILTER
        /// </summary>
        private void ShowColFilter_Click(object sender, RoutedEventArgs e)
        {
            if (ShowColFilter.IsChecked == null)
            {
                return;
            }
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            EntryLog el = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // Checking sets ShowHide from any state, including Off, so it also switches the
                // filter on. Unchecking returns only ShowHide to UseFilter, which keeps the filter
                // in use, and leaves Off alone.
                if (this.ShowColFilter.IsChecked == true)
                {
                    // if this is not ShowHide, turn it on
                    if (tc.TcfCols != TableClassicFilters.ShowHide)
                    {
                        anyChange = true;
                        tc.TcfCols = TableClassicFilters.ShowHide;
                        SetFilterForCL(el, tc, null);
                    }
                }
                else if (this.ShowColFilter.IsChecked == false)
                {
                    // if this is ShowHide, turn it off
                    if (tc.TcfCols == TableClassicFilters.ShowHide)
                    {
                        anyChange = true;
                        tc.TcfCols = TableClassicFilters.UseFilter;
                        SetFilterForCL(el, tc, null);
                    }
                }
            }

            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 13.  WHICH COLUMN
        /// </summary>

        private void WhichColumn_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckWhichColumnOK yields the bank number, and only an OK status is applied.
            TablePartStatus tps =
                this.CheckWhichColumnOK(out int whichBank);
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }
            if (tps != TablePartStatus.OK)
            {
                return;
            }


            bool anyChange = false;

            // The bank applies only to non-arithmetic, non-syntax/special tables that have a
            // column entry. Tables already on that bank are not counted.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                if (tc.IsArithmetic)
                {
                    continue;
                }
                if (tc.EntryCol == null)
                {
                    continue;
                }

                if (tc.BankCol != whichBank)
                {
                    anyChange = true;
                    tc.BankCol = whichBank;
                }
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 14. Choose ROW
        /// </summary>
        private void ButtonRow_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            // Chooses the chooser mode. It is any entry with data by default and old-grid entries
            // when the shown table is an old grid. For an arithmetic table it is response-count
            // mode when the first named table has row responses, otherwise entries with responses.
            // Here respsFirstCol receives the row count.
            WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.AnyWithData;
            int respsFirstCol = 0;
            if (tcShowingNow != null)
            {
                // number of columns
                if (tcShowingNow.IsOldGrid)
                {
                    ect = WpfEntryChoose.EntryChooseTypes.WithResponsesOldGrid;
                }
                else if (tcShowingNow.IsArithmetic)
                {
                    this.SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out int colSize, out respsFirstCol);
                    if (respsFirstCol > 0)
                    {
                        ect = WpfEntryChoose.EntryChooseTypes.WithResponsesCount;
                    }
                    else
                    {
                        ect = WpfEntryChoose.EntryChooseTypes.WithResponses;
                    }
                }
            }

            string nameSelected = null;
            if (!string.IsNullOrWhiteSpace(RowsEntry.Text))
            {
                if (string.Compare(RowsEntry.Text, AllTexts.INF_List_Varies) != 0)
                {
                    nameSelected = RowsEntry.Text;
                    int lenB = nameSelected.Length;
                    // For an old grid the box holds a base name. The preselection becomes the
                    // first response-list entry whose name starts with it ignoring case, is at
                    // least two characters longer, and has '%' or '_' right after the base.
                    // Example: base Q5 matches Q5_1 but not Q5A or Q5_.
                    if (tcShowingNow != null && tcShowingNow.IsOldGrid)
                    {
                        foreach (Entry e0 in Pdp.Entries)
                        {
                            if (!e0.HasResponseFromList)
                            {
                                continue;
                            }
                            if (!e0.Name.StartsWith(nameSelected, StringComparison.CurrentCultureIgnoreCase))
                            {
                                continue;
                            }
                            if (e0.Name.Length < lenB + 2)
                            {
                                continue;
                            }
                            if (e0.Name[lenB] == '%' || e0.Name[lenB] == '_')
                            {
                                nameSelected = e0.Name;
                                break;
                            }
                        }
                    }
                }
            }

            WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, ect, respsFirstCol, nameSelected)
            {
                Owner = Window.GetWindow(this)
            };

            if (wec.ShowDialog() != true)
            {
                return;
            }

            ListViewEntryChooseData lvecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];

            bool anyChange = false;

            // For grid tables the choice only fills RowsEntry. Setting Text raises
            // RowsEntry_TextChanged, which applies the grid rules.
            if (tcShowingNow != null)
            {
                if (tcShowingNow.IsGrid)
                {
                    RowsEntry.Text = lvecd.Entry_Name;
                    return;
                }
            }

            EntryLog el = new EntryLog();

            // Other tables, except syntax/special tables and new grids, take the entry through
            // ChangeRowEntry when its name differs ignoring case. Their row text is cleared and
            // SetFilterForCL uses the shared log.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial || tc.IsNewGrid)
                {
                    continue;
                }
                if (string.Compare(lvecd.Entry_Name, tc.StrRowName, true) == 0)
                {
                    continue;
                }
                anyChange = true;

                tc.ChangeRowEntry(this.Pdp, lvecd.Entry);
                tc.StrRowText = null;
                SetFilterForCL(el, tc, null);
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 15.  ROW's ENTRY NAME
        /// </summary>

        private void RowsEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckRowsOK resolves new_Entry and, for old grids, the row entry set newRows. OK,
            // NoEntryAndEmpty, OldGridChange and NewGridOK are accepted, and each table kind below
            // reacts to its own status.
            TablePartStatus tps =
            this.CheckRowsOK(out Entry new_Entry, out EntryCollection newRows);
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected()) { return; }    // quit if no tables selected

            if (tps != TablePartStatus.OK && tps != TablePartStatus.NoEntryAndEmpty
                    &&
                tps != TablePartStatus.OldGridChange
                    &&
                tps != TablePartStatus.NewGridOK)
            {
                return;
            }

            bool anyChange = false;

            EntryLog entryLog = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // Old grids change only for OldGridChange with a name that differs ignoring case.
                // They store the typed base name, clear the row text, and pass the grid base text
                // built from newRows to SetFilterForCL.
                if (tc.IsOldGrid)
                {
                    if (tps == TablePartStatus.OldGridChange && string.Compare(RowsEntry.Text, tc.StrRowName, true) != 0)
                    {
                        anyChange = true;
                        tc.StrRowName = RowsEntry.Text;
                        tc.StrRowText = null;
                        string tcGBT = CreateSTP.CLGetGridBaseText(Pdp, newRows);
                        SetFilterForCL(entryLog, tc, tcGBT);
                    }
                }

                else if (tc.IsNewGrid)
                {
                    // New grids change only for a NewGridOK name that differs ignoring case,
                    // through ChangeToNewGrid.
                    if ((tps == TablePartStatus.NewGridOK) && (string.Compare(RowsEntry.Text, tc.StrRowName, true) != 0))
                    {
                        anyChange = ChangeToNewGrid(tc, RowsEntry.Text);
                    }
                }

                else if (!tc.IsSyntaxOrSpecial && string.Compare(RowsEntry.Text, tc.StrRowName, true) != 0)
                {
                    // The remaining non-syntax/special tables with a different row name take
                    // new_Entry through ChangeRowEntry and lose their row text.
                    anyChange = true;
                    tc.ChangeRowEntry(this.Pdp, new_Entry);
                    tc.StrRowText = null;
                    SetFilterForCL(entryLog, tc, null);
                }
            }

            if (anyChange)
            {
                ShowTableDetails();
            }

            RefreshTablesList(anyChange);
        }

        /// <summary>
        /// 16. ROW's TEXT
        /// </summary>
        /// 
        private void RowText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;

            // As with the column text, each non-syntax/special table is overwritten and counted as
            // changed without comparing.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                anyChange = true;
                tc.StrRowText = RowText.Text;
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }

        /// <summary>
        /// 18.  STATISTICS ONLY
        /// </summary>
        /// 
        private void StatsOnly_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }

            SetStatsOnly(this.StatsOnly.IsChecked);
        }


        /// <summary>
        /// 19.  USE ROW FILTER
        /// </summary>
        private void UseRowFilter_Click(object sender, RoutedEventArgs e)
        {
            if (UseRowFilter.IsChecked == null)
            {
                return;
            }
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            EntryLog el = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // Mirrors the column filter box for TcfRows: checking turns Off into UseFilter,
                // and unchecking turns any other state to Off.
                if (this.UseRowFilter.IsChecked == true)
                {
                    // if filter is off, turn it on
                    if (tc.TcfRows == TableClassicFilters.Off)
                    {
                        anyChange = true;
                        tc.TcfRows = TableClassicFilters.UseFilter;
                        SetFilterForCL(el, tc, null);
                    }
                }
                else if (this.UseRowFilter.IsChecked == false)
                {
                    // if this is on, turn it off
                    if (tc.TcfRows != TableClassicFilters.Off)
                    {
                        anyChange = true;
                        tc.TcfRows = TableClassicFilters.Off;
                        SetFilterForCL(el, tc, null);
                    }
                }
            }

            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }

        /// <summary>
        /// 20.	SHOW ROW FILTER
        /// </summary>
        private void ShowRowFilter_Click(object sender, RoutedEventArgs e)
        {
            if (ShowRowFilter.IsChecked == null)
            {
                return;
            }
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            EntryLog el = new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // Mirrors the column show/hide box for TcfRows: checking forces ShowHide, and
                // unchecking returns only ShowHide to UseFilter.
                if (this.ShowRowFilter.IsChecked == true)
                {
                    // if this is not ShowHide, turn it on
                    if (tc.TcfRows != TableClassicFilters.ShowHide)
                    {
                        anyChange = true;
                        tc.TcfRows = TableClassicFilters.ShowHide;
                        SetFilterForCL(el, tc, null);
                    }
                }
                else if (this.ShowRowFilter.IsChecked == false)
                {
                    // if this is ShowHide, turn it off
                    if (tc.TcfRows == TableClassicFilters.ShowHide)
                    {
                        anyChange = true;
                        tc.TcfRows = TableClassicFilters.UseFilter;
                        SetFilterForCL(el, tc, null);
                    }
                }
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }



        /// <summary>
        /// 21. MAX ROWS
        /// </summary>
        private void MaxRows_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckMaxRowsOK parses the limit into n, and only an OK status is applied.
            TablePartStatus tps =
                this.CheckMaxRowsOK(out int n);
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }
            if (tps != TablePartStatus.OK)
            {
                return;
            }


            bool anyChange = false;

            // The row limit applies only to value and text tables, and a table already at n is not
            // counted.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsValue && !tc.IsText)
                {
                    continue;
                }
                if (tc.MaxRows != n)
                {
                    anyChange = true;
                    tc.MaxRows = n;
                }
            }
            RefreshTablesList(anyChange);
        }




        /// <summary>
        /// 20.  MANAGE FILTERS
        /// </summary>

        private void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            // The filter dialog works on an EntryUpdateInfo named CON_Filter_Table with no form
            // owner. Its definition and text come from the shown table, or start empty when no
            // table is shown.
            EntryUpdateInfo eui = new EntryUpdateInfo
            {
                euib =
                {
                    StrNameForEntry = AllTexts.CON_Filter_Table,
                },
                formOwner = null,
            };
            if (this.tcShowingNow != null)
            {
                if (this.tcShowingNow.DtcFilter != null)
                {
                    // The shown table's own DefTestCollection object is passed to the dialog, not
                    // a copy. A table without one gets a new empty collection.
                    eui.euib.Dtc = this.tcShowingNow.DtcFilter;
                }
                else
                {
                    eui.euib.Dtc = new DefTestCollection();
                }
                eui.euib.DefinitionText = this.tcShowingNow.StrFilterText;
            }
            else
            {
                eui.euib.Dtc = new DefTestCollection();
                eui.euib.DefinitionText = "";
            }

            WpfFilterDefinition wf = new WpfFilterDefinition(psMain, null, Pdp, eui)
            {
                Owner = this
            };
            wf.ShowDialog();

            // The dialog edits eui in place. The boxes change only when it closes with OK.
            if (wf.DialogResult != true)
            {
                return;
            }

            // Results go back as text, FilterDef first and then FilterText. Each raises its
            // TextChanged handler, which applies the value to the selected tables.
            FilterDef.Text = eui.euib.Dtc.ToString();
            FilterText.Text = eui.euib.DefinitionText;
        }

        /// <summary>
        /// 22. DEFINITION
        /// </summary>
        /// 
        private void FilterDef_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckFilterOK parses the box into tfc and the summary txt. OK replaces the filter,
            // NoEntryAndEmpty clears it, and any other status changes nothing. Unlike most editors
            // here, syntax/special tables are not skipped.
            TablePartStatus tps =
                this.CheckFilterOK(out DefTestCollection tfc, out string txt);
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            bool anyFilterChange = false;
            EntryLog el = new EntryLog();

            if (tps == TablePartStatus.OK)
            {
                foreach (TableClassic tc in TablesListView.SelectedItems)
                {
                    // Filters are compared through their ToString forms, case-sensitively. A table
                    // gets tfc when it has no filter or its text form differs, and the summary is
                    // copied separately when it differs. SetFilterForCL runs after each of the two
                    // changes.
                    if (tc.DtcFilter == null || string.Compare(tfc.ToString(), tc.DtcFilter.ToString()) != 0)
                    {
                        anyChange = true;
                        tc.DtcFilter = tfc;
                        SetFilterForCL(el, tc, null);
                    }
                    if (string.Compare(tc.StrFilterText, txt) != 0)
                    {
                        anyChange = true;
                        anyFilterChange = true;
                        tc.StrFilterText = txt;
                        SetFilterForCL(el, tc, null);
                    }
                }
            }
            else if (tps == TablePartStatus.NoEntryAndEmpty)
            {
                foreach (TableClassic tc in TablesListView.SelectedItems)
                {
                    // With an empty definition, any existing filter is replaced by the tfc
                    // returned for the empty text, and a non-blank summary is cleared.
                    if (tc.DtcFilter != null)
                    {
                        anyChange = true;
                        tc.DtcFilter = tfc;
                        SetFilterForCL(el, tc, null);
                    }
                    if (!String.IsNullOrWhiteSpace(tc.StrFilterText))
                    {
                        anyChange = true;
                        anyFilterChange = true;
                        tc.StrFilterText = "";
                        SetFilterForCL(el, tc, null);
                    }
                }
            }
            if (anyChange | anyFilterChange)
            {
                // fromFilterDef is true only while ShowTableDetails runs, so that refresh can tell
                // it came from a definition edit.
                fromFilterDef = true;
                ShowTableDetails();
                fromFilterDef = false;
            }
            RefreshTablesList(anyChange);
        }


        /// <summary>
        /// 23. FILTER SUMMARY
        /// </summary>
        private void FilterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables)
            {
                return;
            }
            if (!AreTablesSelected())
            {
                return;
            }

            bool anyChange = false;
            EntryLog el = new EntryLog();

            // The summary is compared case-sensitively, and syntax/special tables are skipped.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsSyntaxOrSpecial)
                {
                    continue;
                }
                // comparing case sensitive
                if (string.Compare(FilterText.Text, tc.StrFilterText, false) == 0)
                {
                    continue;
                }
                // An empty summary is passed on through SetFilterForCL. A non-empty one is also
                // stored in StrFilterTextUse, without calling SetFilterForCL.
                anyChange = true;
                tc.StrFilterText = FilterText.Text;

                // IndividualTextFilter
                if (string.IsNullOrEmpty(FilterText.Text))
                    SetFilterForCL(el, tc, null);
                else
                    tc.StrFilterTextUse = FilterText.Text;
            }
            if (anyChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(anyChange);
        }
    }
}
