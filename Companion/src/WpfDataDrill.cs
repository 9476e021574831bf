/*
 * Drag-and-drop handling for the drill-down window: items dragged from elsewhere are dropped onto
 * the filter, sample A/B, weight, column and row lists, and each target adds matching entries to
 * its DrillDown collection. Every payload format is named after the full .NET type name with
 * ".WPF" appended, and each handler takes the first format it recognises in a fixed order. Dropped
 * questions, variables and filters are resolved by name through FindEntryInList, so the lists hold
 * the same EntryDataFigures objects as DrillDownEntries rather than the dropped copies. Dropped
 * grid cells are turned into a new named filter that is added to DrillDownEntries and to the
 * chosen target list. A handler that added something calls RestartCalculations; the filter paths
 * also set filtersChanged, and the weight path calls SetWeightingOption first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;


namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : System.Windows.Window
    {
        // ---------------------------------------
        // DROP CELLS

        private void FiltersList_Drop(object sender, DragEventArgs dea)
        {
            // The general filter list is the default target; only in Distinction mode can the drop
            // position redirect the item to one of the sample panels.
            FilterOrDistinction fodFound = FilterOrDistinction.FILTER;
            if (msNow == ModeSetting.Distinction)
            {
                // GetPosition gives the drop point relative to panel A, so a Y between 0 and
                // ActualHeight means the cursor is vertically over it; for example, with a height
                // of 120, Y = 45 selects DISTINCTION, while Y = -10 or 130 leaves the default. X
                // is not checked.
                Point p = dea.GetPosition(this.PanelSampleA);
                if ((p.Y >= 0) && (p.Y <= this.PanelSampleA.ActualHeight))
                {
                    fodFound = FilterOrDistinction.DISTINCTION;
                }

                // Panel B is tested after panel A, so if the point falls within both vertical
                // ranges, B's DISTINCTION_A overrides the earlier result.
                p = dea.GetPosition(this.PanelSampleB);
                if ((p.Y >= 0) && (p.Y <= this.PanelSampleB.ActualHeight))
                {
                    fodFound = FilterOrDistinction.DISTINCTION_A;
                }
            }

            // The previous cursor is saved so it can be restored after the try/catch, which
            // happens even when a drop throws and the error box is shown.
            Cursor curBefore = this.Cursor;
            this.Cursor = Cursors.Wait;
            bool gotNew = false;
            try
            {
                // The branches test formats in the order cell list, filter, question, variable,
                // entry collection, and only the first format present is handled, so a payload
                // carrying several formats is treated as the earliest one.
                if (dea.Data.GetDataPresent(typeof(List<DrillCellDragged>).ToString() + ".WPF"))
                {
                    // A cell drop is accepted only while a cell drag is logged and its list is
                    // set; both are cleared before any processing, so the same drag cannot be
                    // consumed twice even if a later step throws.
                    if (dragCellLogged && (dcdList != null))
                    {
                        dragCellLogged = false;
                        dcdList = null;
                        List<DrillCellDragged> dcdDropped = dea.Data.GetData(typeof(List<DrillCellDragged>).ToString() + ".WPF") as List<DrillCellDragged>;

                        // Dragged cells are grouped into ranges, and each range becomes its own
                        // definition inside one combined filter.
                        List<DrillCellsRange> dcrList = GroupDraggedCells(dcdDropped);

                        // When grouping yields no ranges, nothing is built and gotNew stays false,
                        // so no recalculation is started.
                        if (dcrList.Count > 0)
                        {
                            DefTestCollection dtcNew = new DefTestCollection();
                            // An OB test goes between consecutive range definitions but not after
                            // the last one; with three ranges the result is def, OB, def, OB, def,
                            // which has two OB entries.
                            for (int i = 0; i < dcrList.Count; i++)
                            {
                                AddDraggedDefinition(dtcNew, dcrList[i]);

                                // not the last one?
                                if (i < dcrList.Count - 1)
                                {
                                    dtcNew.Add(new DefTest(DefTestTypes.OB));
                                }
                            }
                            // Tidying happens only after every range and separator has been
                            // appended, so it works on the complete definition.
                            dtcNew.TidyUpDefinition();

                            // The counter gives each cell-built filter a distinct name; the third
                            // such filter in this window gets the added-filter text followed by
                            // "3".
                            this.filtersAdded = this.filtersAdded + 1;
                            FilterEntry fe = new FilterEntry() { Name = AllTexts.CON_Filter_Added + this.filtersAdded.ToString(), dtc = dtcNew };

                            // ReplaceSyntax runs before the text is produced, so the displayed
                            // Text reflects the rewritten definition.
                            fe.dtc.ReplaceSyntax();
                            fe.Text = pdPreserved.Pdp.TestDefinitionToText(fe.dtc);

                            // Add filter to distinctions if target correct:
                            EntryDataFigures edf = new EntryDataFigures(fe, -1);

                            // The new entry goes to exactly one target list, chosen by the drop
                            // position worked out above.
                            if (fodFound == FilterOrDistinction.DISTINCTION)
                            {
                                DrillDownSampleA.Add(edf);
                            }
                            else if (fodFound == FilterOrDistinction.DISTINCTION_A)
                            {
                                DrillDownSampleB.Add(edf);
                            }
                            else
                            {
                                DrillDownFilters.Add(edf);
                            }

                            // The entry is also added to DrillDownEntries, which is what
                            // FindEntryInList searches, so later drops and selections can find
                            // this filter by name.
                            DrillDownEntries.Add(edf);

                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString() + ".WPF"))
                {
                    // The dropped filter is looked up by name in DrillDownEntries, and that entry,
                    // not the dropped object, is what gets added; a name with no match adds
                    // nothing.
                    FilterEntry feNew = dea.Data.GetData(typeof(FilterEntry).ToString() + ".WPF") as FilterEntry;
                    if (feNew != null)
                    {
                        EntryDataFigures edf = FindEntryInList(feNew.Name);
                        // Only entries of type FILTERS are accepted here; the lookup could return
                        // another kind of entry with the same name.
                        if ((edf != null) && (edf.Entry.EntryType == EntryTypes.FILTERS))
                        {
                            // Each target list is checked for the entry before adding, so the same
                            // filter is never listed twice in one target, though it may sit in
                            // several different targets.
                            if ((fodFound == FilterOrDistinction.DISTINCTION) && !DrillDownSampleA.Contains(edf))
                            {
                                DrillDownSampleA.Add(edf);
                                gotNew = true;
                            }
                            else if ((fodFound == FilterOrDistinction.DISTINCTION_A) && !DrillDownSampleB.Contains(edf))
                            {
                                DrillDownSampleB.Add(edf);
                                gotNew = true;
                            }
                            else if ((fodFound == FilterOrDistinction.FILTER) && !DrillDownFilters.Contains(edf))
                            {
                                DrillDownFilters.Add(edf);
                                gotNew = true;
                            }
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    // A question with no answer in the data is ignored; otherwise GetNewFilterDef
                    // builds a filter from it for the chosen target, and its true result marks a
                    // change.
                    QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                    if ((qeNew != null) && qeNew.HasAnswerInData)
                    {
                        if (GetNewFilterDef(fodFound, qeNew))
                        {
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                    if ((veNew != null) && veNew.HasAnswerInData)
                    {
                        if (GetNewFilterDef(fodFound, veNew))
                        {
                            gotNew = true;
                        }
                    }
                }

                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // From a dropped collection only FILTERS entries are used, each resolved by
                    // name with the same duplicate checks as a single filter; questions and
                    // variables in the collection are skipped on this target.
                    EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                    foreach (Entry ent in ecNew)
                    {
                        if (ent.EntryType == EntryTypes.FILTERS)
                        {
                            FilterEntry feNew = (FilterEntry)ent;
                            EntryDataFigures edf = FindEntryInList(feNew.Name);
                            if ((edf != null) && (edf.Entry.EntryType == EntryTypes.FILTERS))
                            {
                                if ((fodFound == FilterOrDistinction.DISTINCTION) && !DrillDownSampleA.Contains(edf))
                                {
                                    DrillDownSampleA.Add(edf);
                                    gotNew = true;
                                }
                                else if ((fodFound == FilterOrDistinction.DISTINCTION_A) && !DrillDownSampleB.Contains(edf))
                                {
                                    DrillDownSampleB.Add(edf);
                                    gotNew = true;
                                }
                                else if ((fodFound == FilterOrDistinction.FILTER) && !DrillDownFilters.Contains(edf))
                                {
                                    DrillDownFilters.Add(edf);
                                    gotNew = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported in a message box instead of escaping the event;
                // changes made before the failure stay, and recalculation still runs if gotNew was
                // already set.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            this.Cursor = curBefore;
            // The event is marked handled so the drop is not processed further up the element
            // tree.
            dea.Handled = true;
            if (gotNew)
            {
                // filtersChanged is set before recalculating so RestartCalculations runs with the
                // flag already marked.
                filtersChanged = true;
                RestartCalculations();
            }
        }

        // ---------------------------------------
        // DROP WEIGHTS

        // First: Weightings Drag-Drop

        private void WeightsList_DragEnter(object sender, DragEventArgs dea)
        {
            // Copy is offered only when the payload contains an entry whose answer type is NUMBER
            // or FIGURE; everything else leaves the effect at None, which refuses the drop.
            try
            {
                dea.Effects = DragDropEffects.None;
                bool positive = false;

                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                    if ((qeNew.AnswerType == AnswerType.NUMBER) || (qeNew.AnswerType == AnswerType.FIGURE))
                    {
                        positive = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                    if ((veNew.AnswerType == AnswerType.NUMBER) || (veNew.AnswerType == AnswerType.FIGURE))
                    {
                        positive = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                    // For a collection the first numeric question or variable is enough to accept
                    // the drop, and the loop stops there; non-numeric and other entry kinds are
                    // passed over.
                    foreach (Entry ent in ecNew)
                    {
                        if (ent.EntryType == EntryTypes.QUESTION)
                        {
                            QuestionEntry qe = (QuestionEntry)ent;
                            if ((qe.AnswerType != AnswerType.NUMBER) && (qe.AnswerType != AnswerType.FIGURE))
                            {
                                continue;
                            }
                            positive = true;
                            break;
                        }
                        else if (ent.EntryType == EntryTypes.VARIABLE)
                        {
                            VariableEntry ve = (VariableEntry)ent;
                            if ((ve.AnswerType == AnswerType.NUMBER) || (ve.AnswerType == AnswerType.FIGURE))
                            {
                                positive = true;
                                break;
                            }
                        }
                    }
                }

                if (positive)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Accepted numeric questions and variables are resolved by name and appended to
        /// DrillDownWeights, so several weight entries can build up over successive drops.
        /// </summary>
        private void WeightsList_Drop(object sender, DragEventArgs dea)
        {
            Cursor curBefore = this.Cursor;
            this.Cursor = Cursors.Wait;

            bool gotNew = false;
            try
            {
                // The same answer-type test as in DragEnter is repeated here, so a drop that skips
                // DragEnter still cannot add a non-numeric weight.
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                    if ((qeNew.AnswerType == AnswerType.NUMBER) || (qeNew.AnswerType == AnswerType.FIGURE))
                    {
                        // Entries that cannot be found by name or are already in the weights list
                        // are skipped without a message.
                        EntryDataFigures edfSame = FindEntryInList(qeNew.Name);
                        if ((edfSame != null) && !DrillDownWeights.Contains(edfSame))
                        {
                            DrillDownWeights.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                    if ((veNew.AnswerType == AnswerType.NUMBER) || (veNew.AnswerType == AnswerType.FIGURE))
                    {
                        EntryDataFigures edfSame = FindEntryInList(veNew.Name);
                        if ((edfSame != null) && !DrillDownWeights.Contains(edfSame))
                        {
                            DrillDownWeights.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // Each entry in a dropped collection is handled on its own, so one drop can
                    // add several weights while non-numeric entries are skipped.
                    EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                    foreach (Entry ent in ecNew)
                    {
                        if (ent.EntryType == EntryTypes.QUESTION)
                        {
                            QuestionEntry qe = (QuestionEntry)ent;
                            if ((qe.AnswerType != AnswerType.NUMBER) && (qe.AnswerType != AnswerType.FIGURE))
                            {
                                continue;
                            }
                            EntryDataFigures edfSame = FindEntryInList(qe.Name);
                            if ((edfSame != null) && !DrillDownWeights.Contains(edfSame))
                            {
                                DrillDownWeights.Add(edfSame);
                                gotNew = true;
                            }
                        }
                        else if (ent.EntryType == EntryTypes.VARIABLE)
                        {
                            VariableEntry ve = (VariableEntry)ent;
                            if ((ve.AnswerType != AnswerType.NUMBER) && (ve.AnswerType != AnswerType.FIGURE))
                            {
                                continue;
                            }

                            EntryDataFigures edfSame = FindEntryInList(ve.Name);
                            if ((edfSame != null) && !DrillDownWeights.Contains(edfSame))
                            {
                                DrillDownWeights.Add(edfSame);
                                gotNew = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            this.Cursor = curBefore;

            if (gotNew)
            {
                // The weighting option is updated from the new weights list before the calculation
                // restarts, so the restart sees the current weighting.
                SetWeightingOption();
                RestartCalculations();
            }
        }

        // ----------------------
        // DROPPING ROWS OR COLS:

        private void ColsList_DragEnter(object sender, DragEventArgs dea)
        {
            // Column drops are judged by whether the entry has answers in the data, not by answer
            // type, so both categorical and numeric entries can become columns.
            dea.Effects = DragDropEffects.None;
            bool positive = false;

            if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
            {
                QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                if (qeNew.HasAnswerInData)
                {
                    positive = true;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
            {
                VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                if (veNew.HasAnswerInData)
                {
                    positive = true;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
            {
                EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                // In a collection the first question or variable with data is enough to accept the
                // drop; entries of any other kind are ignored.
                foreach (Entry ent in ecNew)
                {
                    if (ent.EntryType == EntryTypes.QUESTION)
                    {
                        QuestionEntry qe = (QuestionEntry)ent;
                        if(!qe.HasAnswerInData)
                        {
                            continue;
                        }
                        positive = true;
                        break;
                    }
                    else if ((ent.EntryType == EntryTypes.VARIABLE) && ((VariableEntry)ent).HasAnswerInData)
                    {
                        positive = true;
                        break;
                    }
                }
            }
            if (positive)
            {
                dea.Effects = DragDropEffects.Copy;
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Dropped entries with data are resolved by name and appended to DrillDownCols; after a
        /// change, the view moves to the first new column and the calculation restarts.
        /// </summary>
        private void ColsList_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                // countBefore is the 1-based position the first new column will take; with two
                // columns already present it is 3.
                int countBefore = DrillDownCols.Count + 1;
                bool gotNew = false;
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                    if (qeNew.HasAnswerInData)
                    {
                        EntryDataFigures edfSame = FindEntryInList(qeNew.Name);
                        if ((edfSame != null) && !DrillDownCols.Contains(edfSame))
                        {
                            DrillDownCols.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                    if (veNew.HasAnswerInData)
                    {
                        EntryDataFigures edfSame = FindEntryInList(veNew.Name);
                        if ((edfSame != null) && !DrillDownCols.Contains(edfSame))
                        {
                            DrillDownCols.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // A dropped collection can add several columns in one go, in the collection's
                    // order, skipping entries without data, unknown names and columns already
                    // present.
                    EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                    foreach (Entry ent in ecNew)
                    {
                        if (ent.EntryType == EntryTypes.QUESTION)
                        {
                            QuestionEntry qe = (QuestionEntry)ent;
                            if (qe.HasAnswerInData)
                            {
                                EntryDataFigures edfSame = FindEntryInList(qe.Name);
                                if ((edfSame != null) && !DrillDownCols.Contains(edfSame))
                                {
                                    DrillDownCols.Add(edfSame);
                                    gotNew = true;
                                }
                            }
                        }
                        else if (ent.EntryType == EntryTypes.VARIABLE)
                        {
                            VariableEntry ve = (VariableEntry)ent;
                            if (ve.HasAnswerInData)
                            {
                                EntryDataFigures edfSame = FindEntryInList(ve.Name);
                                if ((edfSame != null) && !DrillDownCols.Contains(edfSame))
                                {
                                    DrillDownCols.Add(edfSame);
                                    gotNew = true;
                                }
                            }
                        }
                    }
                }
                
                if (gotNew)
                {
                    // Tracing the two-column example: one new column makes Count 3, 3 <= 3 holds,
                    // tableColShowing becomes 3 and ShowColMovedTo shows that column; if several
                    // are added, the first of them is shown.
                    if (countBefore <= DrillDownCols.Count)
                    {
                        tableColShowing = countBefore;
                        ShowColMovedTo();
                    }
                    RestartCalculations();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box; columns added before the failure stay, but
                // the view is not moved and no recalculation starts.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Row drops use the same acceptance rule as column drops: any question or variable that
        /// has answers in the data.
        /// </summary>
        private void RowsList_DragEnter(object sender, DragEventArgs dea)
        {
            dea.Effects = DragDropEffects.None;
            bool positive = false;

            if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
            {
                QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                if (qeNew.HasAnswerInData)
                {
                    positive = true;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
            {
                VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                if (veNew.HasAnswerInData)
                {
                    positive = true;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
            {
                EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                foreach (Entry ent in ecNew)
                {
                    if (ent.EntryType == EntryTypes.QUESTION)
                    {
                        QuestionEntry qe = (QuestionEntry)ent;
                        if (!qe.HasAnswerInData)
                        {
                            continue;
                        }
                        positive = true;
                        break;
                    }
                    else if ((ent.EntryType == EntryTypes.VARIABLE) && ((VariableEntry)ent).HasAnswerInData)
                    {
                        positive = true;
                        break;
                    }
                }
            }
            if (positive)
            {
                dea.Effects = DragDropEffects.Copy;
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Rows mirror the column drop: entries are resolved by name, duplicates are skipped, and
        /// after a change the view moves to the first new row before the calculation restarts.
        /// </summary>
        private void RowsList_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                // With four rows present countBefore is 5; after one or more rows are added,
                // tableRowShowing becomes 5 and ShowRowMovedTo shows that first new row.
                int countBefore = DrillDownRows.Count + 1;
                bool gotNew = false;
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeNew = dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF") as QuestionEntry;
                    if (qeNew.HasAnswerInData)
                    {
                        EntryDataFigures edfSame = FindEntryInList(qeNew.Name);
                        if ((edfSame != null) && !DrillDownRows.Contains(edfSame))
                        {
                            DrillDownRows.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veNew = dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF") as VariableEntry;
                    if (veNew.HasAnswerInData)
                    {
                        EntryDataFigures edfSame = FindEntryInList(veNew.Name);
                        if ((edfSame != null) && !DrillDownRows.Contains(edfSame))
                        {
                            DrillDownRows.Add(edfSame);
                            gotNew = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // Each entry in a dropped collection is checked on its own, so a mix of usable
                    // and unusable entries still adds the usable ones.
                    EntryCollection ecNew = dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF") as EntryCollection;
                    foreach (Entry ent in ecNew)
                    {
                        if (ent.EntryType == EntryTypes.QUESTION)
                        {
                            QuestionEntry qe = (QuestionEntry)ent;
                            if (qe.HasAnswerInData)
                            {
                                EntryDataFigures edfSame = FindEntryInList(qe.Name);
                                if ((edfSame != null) && !DrillDownRows.Contains(edfSame))
                                {
                                    DrillDownRows.Add(edfSame);
                                    gotNew = true;
                                }
                            }
                        }
                        else if (ent.EntryType == EntryTypes.VARIABLE)
                        {
                            VariableEntry ve = (VariableEntry)ent;
                            if (ve.HasAnswerInData)
                            {
                                EntryDataFigures edfSame = FindEntryInList(ve.Name);
                                if ((edfSame != null) && !DrillDownRows.Contains(edfSame))
                                {
                                    DrillDownRows.Add(edfSame);
                                    gotNew = true;
                                }
                            }
                        }
                    }
                }

                if (gotNew)
                {
                    if (countBefore <= DrillDownRows.Count)
                    {
                        tableRowShowing = countBefore;
                        ShowRowMovedTo();
                    }
                    RestartCalculations();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Returns the DrillDownEntries item whose entry name matches, or null when there is no
        /// match or nothing to search.
        /// </summary>
        private EntryDataFigures FindEntryInList(string strName)
        {
            try
            {
                // With no preserved data or an empty entries list, null comes back at once, which
                // callers treat as "not found" and skip.
                if ((pdPreserved == null) || (DrillDownEntries == null) || (DrillDownEntries.Count == 0))
                {
                    return null;
                }
                foreach (EntryDataFigures edf in DrillDownEntries)
                {
                    // Names are compared ignoring case under the current culture, and the first
                    // match is returned, so "Age" and "AGE" resolve to whichever comes first in
                    // DrillDownEntries.
                    if (string.Compare(edf.Entry.Name, strName, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return edf;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // After an error is reported the method falls through and returns null, as for a
                // name that was not found.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return null;
        }

        // ---------------------------------------

        private void AddAsFilter(FilterOrDistinction fod)
        {
            bool gotNew = false;
            try
            {
                // The selection is copied into a new list first, so the loop works over a fixed
                // set of items.
                System.Collections.ArrayList selected = new System.Collections.ArrayList(EntriesList.SelectedItems);
                foreach (EntryDataFigures edf in selected)
                {
                    // Only FILTERS entries from the selection are added directly, with a duplicate
                    // check per target; other entry kinds are skipped in this loop.
                    if ((edf != null) && edf.Entry.EntryType == EntryTypes.FILTERS)
                    {
                        if (fod == FilterOrDistinction.DISTINCTION)
                        {
                            if (!DrillDownSampleA.Contains(edf))
                            {
                                DrillDownSampleA.Add(edf);
                                gotNew = true;
                            }
                        }
                        else if (fod == FilterOrDistinction.DISTINCTION_A)
                        {
                            if (!DrillDownSampleB.Contains(edf))
                            {
                                DrillDownSampleB.Add(edf);
                                gotNew = true;
                            }
                        }
                        else
                        {
                            if (!DrillDownFilters.Contains(edf))
                            {
                                DrillDownFilters.Add(edf);
                                gotNew = true;
                            }
                        }
                    }
                }

                // A new filter definition is built only when exactly one item is selected; with
                // two or more selected questions or variables, none is turned into a filter.
                if (selected.Count == 1)
                {
                    EntryDataFigures edf = (EntryDataFigures)selected[0];
                    // The cast to QueVarEntry is guarded by IsQuestionOrVariable, so a selected
                    // filter entry never reaches GetNewFilterDef.
                    if ((edf != null) && edf.Entry.IsQuestionOrVariable)
                    {
                        QueVarEntry qv = (QueVarEntry)edf.Entry;
                        if (GetNewFilterDef(fod, qv))
                        {
                            gotNew = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // As with the drop handlers, filtersChanged is set and the calculation restarted only
            // when something was added, so choosing items already present starts no new
            // calculation.
            if (gotNew)
            {
                filtersChanged = true;
                RestartCalculations();
            }
        }
    }
}
