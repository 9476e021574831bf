/*
 * Runs the drill-down calculations on a background worker and handles drops and menu clicks that
 * add entries to the filter, weight, column and row lists, or set the respondent weight. DoWork
 * picks the table or distinction calculation from msNow, and the completion handler reads msNow
 * again to decide what to post or clear, so results are posted for whatever mode is current when
 * the run ends. Each LinkDrop handler ignores the drop until data is ready, looks up what was
 * dropped by name through FindEntryInList, and adds only entries not already in the list. Any
 * addition then restarts the calculations. The DragEnter handlers only choose the drag effect, and
 * the respondent weight drop replaces the current weight entry rather than adding one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        #region Threaded Calculations
        /// <summary>
        /// Runs on the worker thread. Neither branch sets dwea.Result, and the completion handler
        /// works from the mode's collection fields instead. If msNow is neither Tables nor
        /// Distinction, nothing is calculated, and the completion handler then does nothing beyond
        /// hiding the progress bar.
        /// </summary>
        private void WorkerDrillDown_DoWork(object sender, DoWorkEventArgs dwea)
        {
            // Lowers the thread's priority so a long scan yields to the UI thread and the window
            // stays responsive while figures are built.
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            if (msNow == ModeSetting.Tables)
            {
                CalculateTableResults();
            }
            else if (msNow == ModeSetting.Distinction)
            {
                CalculateDistinctResults();
            }
        }

        /// <summary>
        /// Raised on the UI thread, so the status bar can be set directly. The percentage is
        /// whatever the calculation reported and must fall in the bar's range.
        /// </summary>
        private void WorkerDrillDown_ProgressChanged(object sender, ProgressChangedEventArgs pcea)
        {
            StatusProgress.Value = pcea.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread once DoWork has returned, been cancelled or thrown. Whatever the
        /// outcome, the progress bar is hidden first.
        /// </summary>
        private void WorkerDrillDown_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs rwcea)
        {
            StatusProgress.Visibility = Visibility.Hidden;
            // A cancelled or failed run may have left a partly built collection for the current mode. It is
            // dropped so stale or half-filled figures are never posted, and the screen is set to
            // show no figures.
            if (rwcea.Cancelled || rwcea.Error != null)
            {
                if (rwcea.Error != null)
                {
                    // Only a failure shows a message. A cancellation clears the figures silently.
                    MessageBox.Show(rwcea.Error.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                if (msNow == ModeSetting.Tables)
                {
                    tfCollection = null;
                }
                else if (msNow == ModeSetting.Distinction)
                {
                    dcrCollection = null;
                }
                PostNoFigures();
                return;
            }

            // Success path. Table figures are posted without a null check, while the distinction
            // branch below first checks that a collection exists.
            if (msNow == ModeSetting.Tables)
            {
                PostTableFigures();
            }
            else if (msNow == ModeSetting.Distinction)
            {
                // A run that completes normally but leaves no distinction collection shows the
                // empty state instead of extracting statistics from nothing.
                if (dcrCollection == null)
                {
                    PostNoFigures();
                    return;
                }
                // Swaps the scanning panel for the preparing panel and hides the not-all-shown
                // notice before extraction, so only the posting step decides whether that notice
                // reappears.
                ScanningData.Visibility = Visibility.Collapsed;
                PreparingDisplay.Visibility = Visibility.Visible;
                DistinctionNotAllShown.Visibility = Visibility.Collapsed;
                // Statistics are extracted on the UI thread and must be ready before
                // PostDistinctionFigures runs.
                ExtractDistinctStats();
                PostDistinctionFigures();
            }
        }
        #endregion
     
        /// <summary>
        /// Adds dropped filter entries to DrillDownFilters. The four guards silently ignore drops
        /// until data is loaded and a data table exists. What gets stored is the matching
        /// EntryDataFigures from the list, not the dropped object, and an entry already present is
        /// skipped, so dropping the same filter twice changes nothing.
        /// </summary>
        private void UcLinkDropFilters_LinkDrop(object sender, object objectDropped)
        {
            if (dataIsReady == false) return;
            if (dfd == null) return;
            if (dfd.drb == null) return;
            if (dfd.drb.DataTable == null) return;

            try
            {
                bool somethingAdded = false;

                // The exact-type comparison means only a FilterEntry itself matches, not a type
                // derived from it.
                if (objectDropped.GetType() == typeof(FilterEntry))
                {
                    FilterEntry feThis = (FilterEntry)objectDropped;
                    // For a single dropped entry, a missing name or a kind mismatch ends the
                    // handler. In the collection loop below, the same cases just skip that entry.
                    EntryDataFigures edfExists = FindEntryInList(feThis.Name);
                    if (edfExists == null) return;
                    // The name lookup could return an entry of another kind with the same name, so
                    // the kind is checked again on the found entry.
                    if (edfExists.Entry.EntryType != EntryTypes.FilterType) return;
                    if (DrillDownFilters.Contains(edfExists) == false)
                    {
                        DrillDownFilters.Add(edfExists);
                        somethingAdded = true;
                    }

                }
                else if (objectDropped.GetType() == typeof(EntryCollection))
                {
                    EntryCollection ec = (EntryCollection)objectDropped;
                    foreach (Entry eThis in ec)
                    {
                        // Collections can mix kinds, and only filter entries are taken. The cast
                        // below relies on FilterType entries being FilterEntry objects.
                        if (eThis.EntryType != EntryTypes.FilterType) continue;
                        FilterEntry feThis = (FilterEntry)eThis;
                        EntryDataFigures edfExists = FindEntryInList(feThis.Name);
                        if (edfExists == null) continue;
                        if (edfExists.Entry.EntryType != EntryTypes.FilterType) continue;
                        if (DrillDownFilters.Contains(edfExists) == false)
                        {
                            DrillDownFilters.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }

                // Set only when the list grew, so re-dropping filters already in use does not
                // trigger a recalculation.
                if (somethingAdded == true)
                {
                    filtersChanged = true;
                    RestartCalculations();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds dropped questions or variables to DrillDownWeights. Only Numeric or Single answer
        /// types are accepted, and any other type is ignored without a message. The found entry
        /// must be of the same kind as the dragged one, and duplicates are skipped.
        /// </summary>
        private void UcLinkDropWeights_LinkDrop(object sender, object objDragged)
        {
            if (dataIsReady == false) return;
            if (dfd == null) return;
            if (dfd.drb == null) return;
            if (dfd.drb.DataTable == null) return;

            try
            {
                bool somethingAdded = false;
                if (objDragged.GetType() == typeof(QuestionEntry))
                {
                    QuestionEntry qeThis = (QuestionEntry)objDragged;
                    if ((qeThis.AnswerType == AnswerType.Numeric) || (qeThis.AnswerType == AnswerType.Single))
                    {
                        EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.QuestionType) return;
                        if (DrillDownWeights.Contains(edfExists) == false)
                        {
                            DrillDownWeights.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(VariableEntry))
                {
                    VariableEntry veThis = (VariableEntry)objDragged;
                    if ((veThis.AnswerType == AnswerType.Numeric) || (veThis.AnswerType == AnswerType.Single))
                    {
                        EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.VariableType) return;
                        if (DrillDownWeights.Contains(edfExists) == false)
                        {
                            DrillDownWeights.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(EntryCollection))
                {
                    // Each collection member is checked on its own. Other entry kinds and
                    // unsuitable answer types are skipped, while suitable members are still added.
                    EntryCollection ec = (EntryCollection)objDragged;
                    foreach (Entry eThis in ec)
                    {
                        if (eThis.EntryType == EntryTypes.QuestionType)
                        {
                            QuestionEntry qeThis = (QuestionEntry)eThis;
                            if ((qeThis.AnswerType == AnswerType.Numeric) || (qeThis.AnswerType == AnswerType.Single))
                            {
                                EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.QuestionType) continue;
                                if (DrillDownWeights.Contains(edfExists) == false)
                                {
                                    DrillDownWeights.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                        else if (eThis.EntryType == EntryTypes.VariableType)
                        {
                            VariableEntry veThis = (VariableEntry)eThis;
                            if ((veThis.AnswerType == AnswerType.Numeric) || (veThis.AnswerType == AnswerType.Single))
                            {
                                EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.VariableType) continue;
                                if (DrillDownWeights.Contains(edfExists) == false)
                                {
                                    DrillDownWeights.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                    }
                }

                if (somethingAdded == true)
                {
                    // The weighting option is updated from the new weight list before the
                    // recalculation starts, so the new run uses it.
                    SetWeightingOption();
                    RestartCalculations();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds dropped questions or variables that have answers in the data as table columns, then
        /// moves the column view to the first newly added column.
        /// </summary>
        private void UcLinkDropCols_LinkDrop(object sender, object objDragged)
        {
            if (dataIsReady == false) return;
            if (dfd == null) return;
            if (dfd.drb == null) return;
            if (dfd.drb.DataTable == null) return;

            try
            {
                // The 1-based position the first new column will take. For example, with 3 columns
                // this is 4; after two are added the count is 5, so 4 <= 5 and tableColShowing
                // becomes 4. Whenever anything is added, the count reaches at least this value.
                int previousColCount = DrillDownCols.Count + 1;
                
                bool somethingAdded = false;
                if (objDragged.GetType() == typeof(QuestionEntry))
                {
                    QuestionEntry qeThis = (QuestionEntry)objDragged;
                    if (qeThis.HasAnswerInData == true)
                    {
                        EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.QuestionType) return;
                        if (DrillDownCols.Contains(edfExists) == false)
                        {
                            DrillDownCols.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(VariableEntry))
                {
                    VariableEntry veThis = (VariableEntry)objDragged;
                    if (veThis.HasAnswerInData == true)
                    {
                        EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.VariableType) return;
                        if (DrillDownCols.Contains(edfExists) == false)
                        {
                            DrillDownCols.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(EntryCollection))
                {
                    // Entries without answers in the data, and kinds other than question or
                    // variable, are skipped one by one rather than rejecting the whole collection.
                    EntryCollection ec = (EntryCollection)objDragged;
                    foreach (Entry eThis in ec)
                    {
                        if (eThis.EntryType == EntryTypes.QuestionType)
                        {
                            QuestionEntry qeThis = (QuestionEntry)eThis;
                            if (qeThis.HasAnswerInData == true)
                            {
                                EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.QuestionType) continue;
                                if (DrillDownCols.Contains(edfExists) == false)
                                {
                                    DrillDownCols.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                        else if (eThis.EntryType == EntryTypes.VariableType)
                        {
                            VariableEntry veThis = (VariableEntry)eThis;
                            if (veThis.HasAnswerInData == true)
                            {
                                EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.VariableType) continue;
                                if (DrillDownCols.Contains(edfExists) == false)
                                {
                                    DrillDownCols.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                    }
                }

                if (somethingAdded == true)
                {
                    // The view is moved to the new column before RestartCalculations, so the
                    // display position is already set when the new run begins.
                    if (previousColCount <= DrillDownCols.Count)
                    {
                        tableColShowing = previousColCount;
                        ShowColMovedTo();
                    }
                    RestartCalculations();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as the column handler, but for rows: adds entries with answers in the data to
        /// DrillDownRows and moves the row view to the first new row.
        /// </summary>
        private void UcLinkDropRows_LinkDrop(object sender, object objDragged)
        {
            if (dataIsReady == false) return;
            if (dfd == null) return;
            if (dfd.drb == null) return;
            if (dfd.drb.DataTable == null) return;

            try
            {
                // The 1-based position of the first new row. For example, with 2 rows this is 3,
                // and after one row is added 3 <= 3, so tableRowShowing becomes 3.
                int previousRowCount = DrillDownRows.Count + 1;

                bool somethingAdded = false;
                if (objDragged.GetType() == typeof(QuestionEntry))
                {
                    QuestionEntry qeThis = (QuestionEntry)objDragged;
                    if (qeThis.HasAnswerInData == true)
                    {
                        EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.QuestionType) return;
                        if (DrillDownRows.Contains(edfExists) == false)
                        {
                            DrillDownRows.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(VariableEntry))
                {
                    VariableEntry veThis = (VariableEntry)objDragged;
                    if (veThis.HasAnswerInData == true)
                    {
                        EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                        if (edfExists == null) return;
                        if (edfExists.Entry.EntryType != EntryTypes.VariableType) return;
                        if (DrillDownRows.Contains(edfExists) == false)
                        {
                            DrillDownRows.Add(edfExists);
                            somethingAdded = true;
                        }
                    }
                }
                else if (objDragged.GetType() == typeof(EntryCollection))
                {
                    // Mixed collections are filtered member by member, as in the column handler.
                    EntryCollection ec = (EntryCollection)objDragged;
                    foreach (Entry eThis in ec)
                    {
                        if (eThis.EntryType == EntryTypes.QuestionType)
                        {
                            QuestionEntry qeThis = (QuestionEntry)eThis;
                            if (qeThis.HasAnswerInData == true)
                            {
                                EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.QuestionType) continue;
                                if (DrillDownRows.Contains(edfExists) == false)
                                {
                                    DrillDownRows.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                        else if (eThis.EntryType == EntryTypes.VariableType)
                        {
                            VariableEntry veThis = (VariableEntry)eThis;
                            if (veThis.HasAnswerInData == true)
                            {
                                EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                                if (edfExists == null) continue;
                                if (edfExists.Entry.EntryType != EntryTypes.VariableType) continue;
                                if (DrillDownRows.Contains(edfExists) == false)
                                {
                                    DrillDownRows.Add(edfExists);
                                    somethingAdded = true;
                                }
                            }
                        }
                    }
                }

                if (somethingAdded == true)
                {
                    // The row view is positioned before recalculation starts, matching the column
                    // handler's order.
                    if (previousRowCount <= DrillDownRows.Count)
                    {
                        tableRowShowing = previousRowCount;
                        ShowRowMovedTo();
                    }
                    RestartCalculations();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The six click handlers each forward to a shared add method. The three filter items
        /// differ only in the FilterOrDistinction target they pass.
        /// </summary>
        private void UseAsFilter_Click(object sender, RoutedEventArgs e)
        {
            AddAsFilter(FilterOrDistinction.Filter);
        }

        private void UseAsDistinctionFilterA_Click(object sender, RoutedEventArgs e)
        {
            AddAsFilter(FilterOrDistinction.DistinctionA);
        }

        private void UseAsDistinctionFilterB_Click(object sender, RoutedEventArgs e)
        {
            AddAsFilter(FilterOrDistinction.DistinctionB);
        }

        private void UseAsQuantity_Click(object sender, RoutedEventArgs e)
        {
            AddAsQuantity();
        }

        private void UseAsColumn_Click(object sender, RoutedEventArgs e)
        {
            AddAsColumn();
        }

        private void UseAsRow_Click(object sender, RoutedEventArgs e)
        {
            AddAsRow();
        }

        /// <summary>
        /// Decides whether a drag over the respondent weight target may drop. The effect starts as
        /// None, so every path that does not approve, including an exception, shows the no-drop
        /// cursor. Only single questions or variables with Numeric or Single answers are approved,
        /// and collections are not.
        /// </summary>
        private void RespondentWeight_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool ableToDrop = false;
                // Drag data is looked up under the type's full name with ".WPF" appended, so the
                // drag source must use the same format key.
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeThis = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if ((qeThis.AnswerType == AnswerType.Numeric) || (qeThis.AnswerType == AnswerType.Single))
                    {
                        ableToDrop = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veThis = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if ((veThis.AnswerType == AnswerType.Numeric) || (veThis.AnswerType == AnswerType.Single))
                    {
                        ableToDrop = true;
                    }
                }
                if (ableToDrop == true)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Set outside the try, so the event stops routing even after an error has been
            // reported.
            dea.Handled = true;
        }

        /// <summary>
        /// Replaces the respondent weight with the dropped question or variable. Unlike the
        /// LinkDrop handlers, an EntryCollection is not accepted here, and a name not found in the
        /// list leaves the current weight unchanged.
        /// </summary>
        private void RespondentWeight_Drop(object sender, DragEventArgs dea)
        {
            // A wait cursor is shown during the lookup, and the saved cursor is restored after the
            // try/catch so an exception cannot leave the window stuck on the wait cursor.
            Cursor saveCursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            bool haveNewWeight = false;
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeThis = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if ((qeThis.AnswerType == AnswerType.Numeric) || (qeThis.AnswerType == AnswerType.Single))
                    {
                        EntryDataFigures edfExists = FindEntryInList(qeThis.Name);
                        if (edfExists != null)
                        {
                            edfRespondentWeight = edfExists;
                            haveNewWeight = true;
                        }
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veThis = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if ((veThis.AnswerType == AnswerType.Numeric) || (veThis.AnswerType == AnswerType.Single))
                    {
                        EntryDataFigures edfExists = FindEntryInList(veThis.Name);
                        if (edfExists != null)
                        {
                            edfRespondentWeight = edfExists;
                            haveNewWeight = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The cursor is restored before the follow-up calls, so it is back to normal while the
            // display updates and the recalculation starts.
            this.Cursor = saveCursor;
            // These calls sit outside the try, so an exception from them is not caught by this
            // handler. The order matters: the weight is shown, then the weighting option is set
            // from it, and only then is the recalculation restarted.
            if (haveNewWeight == true)
            {
                ShowRespondentWeight();
                SetWeightingOption();
                RestartCalculations();
            }
        }

        /// <summary>
        /// Decides whether a drag over the filters list may drop. It accepts more than filter
        /// entries: a list of dragged drill cells, a filter entry, a question or variable with
        /// answers in the data, or a collection holding at least one filter entry.
        /// </summary>
        private void FiltersList_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool ableToDrop = false;
                // Dragged cells are approved without looking at their contents.
                if (dea.Data.GetDataPresent(typeof(List<DrillCellDragged>).ToString() + ".WPF"))
                {
                    ableToDrop = true;
                }
                else if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString() + ".WPF"))
                {
                    ableToDrop = true;
                }
                else if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qeThis = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (qeThis.HasAnswerInData == true)
                    {
                        ableToDrop = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry veThis = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (veThis.HasAnswerInData == true)
                    {
                        ableToDrop = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                    // One filter entry is enough to approve the whole collection. A collection
                    // holding only questions or variables is refused, even if they have answers in
                    // the data.
                    foreach (Entry eThis in ec)
                    {
                        if (eThis.EntryType == EntryTypes.FilterType)
                        {
                            ableToDrop = true;
                            break;
                        }
                    }
                }

                if (ableToDrop == true)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Marks the event handled whatever the outcome, as in the weight handler.
            dea.Handled = true;
        }
    }
}
