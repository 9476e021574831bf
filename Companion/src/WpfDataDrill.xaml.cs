/*
 * Event handlers and helpers for a drill-down window, covering several jobs. They toggle how table
 * figures are shown, remove selected items from the weight, filter, sample, column and row lists,
 * and create or edit filters through a modal dialog. They also start drag and drop for entries,
 * groups and table cells, and step through the table one cell at a time. Nearly every change ends
 * in RestartCalculations, and changes to filters or samples set filtersChanged first. The drag
 * handlers share pointDragEntryStart and arm a drag on button press, start it on a long enough
 * move, and disarm it on release. Navigation keeps tableColShowing and tableRowShowing one-based
 * and uses hasShownLast to require a second press before wrapping.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
  public partial class WpfDataDrill : Window
  {
    ////
    //// All button clicks in order
    ////

    private void DistinctionCutB_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      // Removes the items selected in SampleBList from DrillDownSampleB; CutDistinction sets
      // filtersChanged and restarts calculations itself.
      CutDistinction(FilterOrDistinction.DistinctionB);
    }

    /// <summary>
    /// Empties the whole B sample list at once; when it is already empty nothing happens, so a
    /// click on an empty list triggers no restart.
    /// </summary>
    private void DistinctionClearAllB_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      if (DrillDownSampleB.Count > 0)
      {
        // StopCalculations runs before the list is touched, and RestartCalculations runs only
        // after the list is cleared and filtersChanged is set; CutDistinction, by contrast, does
        // not call StopCalculations.
        StopCalculations();

        // settingInList is raised only for the duration of Clear, marking the change as made by
        // code, and is lowered again before the restart.
        settingInList = true;
        DrillDownSampleB.Clear();
        settingInList = false;

        filtersChanged = true;
        RestartCalculations();
      }
    }

    private void DataViewDistinctionB_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      // Shows the data behind the B distinction by passing the DistinctionB selector to
      // ViewDataFile.
      ViewDataFile(FilterOrDistinction.DistinctionB);
    }

    /// <summary>
    /// A double-click edits a filter in the B sample list; only a single selection is acted on, and
    /// two or more selected items are ignored.
    /// </summary>
    private void SampleBList_MouseDoubleClick(System.Object sender, System.Windows.Input.MouseButtonEventArgs mbea)
    {
      try
      {
        // Copying SelectedItems into an ArrayList snapshots the selection, so later changes to the
        // list do not alter what is read here.
        ArrayList alSelected = new ArrayList(SampleBList.SelectedItems);
        if (alSelected.Count == 1)
        {
          EntryDataFigures edfFilter = (EntryDataFigures)alSelected[0];
          // UpdateFilterDef returns true only when the dialog was confirmed; a cancel or an error
          // leaves filtersChanged untouched and skips the restart.
          if (UpdateFilterDef(edfFilter, FilterOrDistinction.DistinctionB) == true)
          {
            filtersChanged = true;
            RestartCalculations();
          }
        }
      }
      catch (Exception exp)
      {
        // Any exception, including a failed cast when the selected item is not an
        // EntryDataFigures, is shown in a message box instead of propagating out of the handler.
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }


    private void PreviousTableColumn_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      // The four arrow handlers only forward a direction; MoveTable does the bounds checks,
      // wrapping, notices and beeps.
      MoveTable(WpfDataDrill.MoveDirection.Left);
    }

    private void NextTableColumn_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      MoveTable(WpfDataDrill.MoveDirection.Right);
    }

    private void PreviousTableRow_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      MoveTable(WpfDataDrill.MoveDirection.Up);
    }

    private void NextTableRow_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      MoveTable(WpfDataDrill.MoveDirection.Down);
    }

    private void Figures_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      // Raw figures only need the indicator image and a repost of the current cell, so no
      // recalculation is started.
      showFigures = !showFigures;

      if(showFigures == true)
      {
        ImageRawCountsOn.Visibility = Visibility.Visible;
      }
      else
      {
        ImageRawCountsOn.Visibility = Visibility.Collapsed;
      }

      PostTableFigures();
    }

    private void VerticalPercents_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      showVerticalPercents = !showVerticalPercents;

      if(showVerticalPercents == true)
      {
        ImageVerticalOn.Visibility = Visibility.Visible;
      }
      else
      {
        ImageVerticalOn.Visibility = Visibility.Collapsed;
      }

      // Turning vertical percents on restarts calculations, whereas turning them off only reposts
      // the current figures.
      if (showVerticalPercents == false)
      {
        PostTableFigures();
      }
      else
      {
        RestartCalculations();
      }
    }

    private void HorizontalPercents_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      showHorizontalPercents = !showHorizontalPercents;

      if(showHorizontalPercents == true)
      {
        ImageHorizontalOn.Visibility = Visibility.Visible;
      }
      else
      {
        ImageHorizontalOn.Visibility = Visibility.Collapsed;
      }

      // Same split as vertical percents: switching on restarts calculations, switching off only
      // reposts the table figures.
      if (showHorizontalPercents == false)
      {
        PostTableFigures();
      }
      else
      {
        RestartCalculations();
      }
    }


    private void ExcelView_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      // ExcelView and ExcelDistinction both call ViewToExcel; SetMode shows only one of these two
      // buttons at a time, so each mode has its own button for the same action.
      ViewToExcel();
    }

    private void ExcelViewAll_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      TablesToExcelAll();
    }

    private void ExcelDistinction_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      ViewToExcel();
    }

    private void ExcelRun_Click(System.Object sender, System.Windows.RoutedEventArgs e)
    {
      RunExcel();
    }


    //// Drag and drop

    private void EntriesList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Records the press point and arms the drag; the drag itself starts only in
      // PreviewMouseMove, once the pointer has travelled beyond the system drag distance.
      pointDragEntryStart = e.GetPosition(null);
      dragStartLogged = true;
      ecDragged = null;

      // With several rows selected, their Entry objects are collected now, at press time; with one
      // or none selected, ecDragged stays null and the move handler resolves the single row from
      // the ListViewItem under the pointer.
      if (EntriesList.SelectedItems.Count > 1)
      {
        ecDragged = new EntryCollection();
        foreach (EntryDataFigures edf in EntriesList.SelectedItems)
        {
          ecDragged.Add(edf.Entry);
        }
      }
    }

    private void EntriesList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Releasing the button disarms the drag and drops the collected entries, so a later move
      // without a new press never starts a drag.
      dragStartLogged = false;
      ecDragged = null;
    }

    private void EntriesList_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Get the current mouse position
      Point point = e.GetPosition(null);
      // diff is the offset from the press point, and exceeding either threshold on its own is
      // enough; for example, moving 5 pixels right with a horizontal threshold of 4 starts the
      // drag with no vertical movement at all.
      Vector diff = pointDragEntryStart - point;
      if (dragStartLogged == true && e.LeftButton == MouseButtonState.Pressed)
      {
        if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
          Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
        {

          // Drag has been identified
          if (ecDragged != null)
          {
            // Several questions to drop
            DataObject dataObj = new DataObject(ecDragged.GetType().ToString() + ".WPF" , ecDragged);
            // The format key joins the payload's full type name with ".WPF", so a drop target must
            // ask for exactly that string; DoDragDrop does not return until the drop completes or
            // is cancelled.
            DragDrop.DoDragDrop(EntriesList, dataObj, DragDropEffects.Copy);
          }
          else
          {
            // Only one entry
            if (EntriesList.SelectedItems.Count == 1)
            {
              // Get the dragged ListViewItem
              ListViewItem listViewItem = (ListViewItem)sender;
              // Find the data behind the ListViewItem
              Entry entry = ((EntryDataFigures)EntriesList.ItemContainerGenerator.ItemFromContainer(listViewItem)).Entry;
              // Initialize the drag & drop operation
              DataObject dataObj = new DataObject(entry.GetType().ToString() + ".WPF", entry);
              // sender is cast to ListViewItem, so this handler must be attached to item
              // containers; ItemFromContainer maps the container back to the EntryDataFigures
              // bound to that row.
              DragDrop.DoDragDrop(EntriesList, dataObj, DragDropEffects.Copy);
            }
          }
          // Disarming after a drag attempt stops the same press from starting a second drag on the
          // next mouse move.
          dragStartLogged = false;
        }
      }
    }


    private void GroupsList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Arms a drag exactly as the entries list does, sharing the pointDragEntryStart and
      // dragStartLogged fields with it.
      pointDragEntryStart = e.GetPosition(null);
      dragStartLogged = true;
      egcDragged = null;

      // With several groups selected, the groups are gathered at press time; otherwise egcDragged
      // stays null until the move handler resolves the single group.
      if (GroupsList.SelectedItems.Count > 1)
      {
        egcDragged = new EntryGroupCollection();
        foreach (EntryGroup eg in GroupsList.SelectedItems)
        {
          egcDragged.Add(eg);
        }
      }
    }

    private void GroupsList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      dragStartLogged = false;
      egcDragged = null;
    }

    private void GroupsList_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Get the current mouse position
      Point point = e.GetPosition(null);
      Vector diff = pointDragEntryStart - point;
      if (dragStartLogged == true && e.LeftButton == MouseButtonState.Pressed)
      {
        if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
          Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
        {

          // With a single selection, the group collection is built only now, from the ListViewItem
          // under the pointer; with no selection, egcDragged stays null and nothing is dragged.
          if (egcDragged == null)
          {
            if (GroupsList.SelectedItems.Count == 1)
            {
              egcDragged = new EntryGroupCollection();
              ListViewItem listViewItem = (ListViewItem)sender;
              EntryGroup eg = (EntryGroup)GroupsList.ItemContainerGenerator.ItemFromContainer(listViewItem);
              egcDragged.Add(eg);
            }
          }

          // Now collect the entries in the selected group
          if (egcDragged != null)
          {
            // Groups are not dragged themselves: every entry in pdPreserved.Pdp.Entries belonging
            // to any dragged group is gathered, matching group names case-insensitively in the
            // current culture, so dragging a group named "Age" collects an entry whose groups
            // include "age".
            EntryCollection entryOut = new EntryCollection();
            foreach (Entry egb in pdPreserved.Pdp.Entries)
            {
              // handled and the two breaks make sure an entry that matches several dragged groups
              // is added only once.
              bool handled = false;
              // Entries whose group collection is null or empty are skipped.
              if (egb.EntryGroupCollection != null && egb.EntryGroupCollection.Count > 0)
              {
                foreach (EntryGroup egb1 in egb.EntryGroupCollection)
                {
                  foreach (EntryGroup egb2 in egcDragged)
                  {
                    if (String.Compare(egb2.NameAsString, egb1.NameAsString, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                      entryOut.Add(egb);
                      handled = true;
                      break;
                    }
                  }
                  if (handled == true) break;
                }
              }
            }

            // Several questions to drop
            DataObject dataObj = new DataObject(entryOut.GetType().ToString() + ".WPF", entryOut);
            // The drag source is EntriesList even though the press began in GroupsList; when no
            // entry matches, an empty collection is still offered.
            DragDrop.DoDragDrop(EntriesList, dataObj, DragDropEffects.Copy);
            dragStartLogged = false;
          }
        }
      }
    }


    // Collect the checked or hovered table cells for dragging
    private void TableGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mbea)
    {
      // Only a press landing on a ToggleButton cell arms a table drag; presses elsewhere leave
      // dragCellLogged and dcdList as they were.
      if (mbea.Source is ToggleButton)
      {
        pointDragEntryStart = mbea.GetPosition(null);
        dragCellLogged = true;

        dcdList = new List<DrillCellDragged>();
        // Walks the row panels in TableGrid and their ToggleButton children, collecting the Tag of
        // every checked cell plus the cell under the pointer; cells without a Tag are skipped, and
        // any Tag present is cast to DrillCellDragged.
        foreach (Object objRow in TableGrid.Children)
        {
          StackPanel stackRow = objRow as StackPanel;
          if (stackRow != null)
          {
            foreach (Object objCol in stackRow.Children)
            {
              ToggleButton tbCell = objCol as ToggleButton;
              if (tbCell != null)
              {
                if(tbCell.IsChecked == true || tbCell.IsMouseOver == true)
                {
                  if(tbCell.Tag != null)
                  {
                    dcdList.Add((DrillCellDragged)tbCell.Tag);
                  }
                }
              }
            }
          }
        }

      }

      // Handled stays false so the ToggleButton still receives the press and can toggle its
      // checked state.
      mbea.Handled = false;
    }

    private void TableGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mbea)
    {
      // Releasing the button disarms the cell drag and discards the collected cells.
      dragCellLogged = false;
      dcdList = null;
      mbea.Handled = false;
    }

    // Start dragging the collected table cells
    private void TableGrid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs mea)
    {
      // A cell drag starts only when armed, with cells collected, over a ToggleButton, with the
      // left button held and the pointer past the drag distance; the cells go out as a
      // List<DrillCellDragged> under its type name plus ".WPF".
      if(dragCellLogged == true)
      {
        if(dcdList != null)
        {
          if (mea.Source is ToggleButton)
          {
            // Get the current mouse position
            Point point = mea.GetPosition(null);
            Vector diff = pointDragEntryStart - point;
            if (mea.LeftButton == MouseButtonState.Pressed)
            {
              if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
              {
                if(dcdList != null)
                {
                  DataObject dataObject = new DataObject(dcdList.GetType().ToString() + ".WPF", dcdList);
                  DragDrop.DoDragDrop(TableGrid, dataObject, DragDropEffects.Copy);
                }
              }
            }
          }
        }
      }

      mea.Handled = false;
    }

    /// <summary>
    /// Instead of calling AdjustSizes directly, this queues it through Dispatcher.BeginInvoke at
    /// priority dpBackground.
    /// </summary>
    private void GridDrillDownUser_SizeChanged(System.Object sender, System.Windows.SizeChangedEventArgs scea)
    {
      // Before this call, size and layout not completed, background will use current size
      this.Dispatcher.BeginInvoke(dpBackground, new InvokeDelegate(AdjustSizes));
    }


    ////
    //// Methods move into button click methods being called
    ////

    private void SetMode(ModeSetting msNew)
    {
      // Distinction mode hides table navigation, the figures toolbar and the table Excel buttons
      // and shows both sample panels; any other mode does the reverse, and ExcelStartNow is
      // visible in both.
      msNow = msNew;
      if (msNow == WpfDataDrill.ModeSetting.Distinction)
      {
        PanelTableColumns.Visibility = Visibility.Collapsed;
        PanelTableRows.Visibility = Visibility.Collapsed;
        ToolBarTableMove.Visibility = Visibility.Collapsed;
        ToolBarSelectFigures.Visibility = Visibility.Collapsed;

        TableTextDisplay.Visibility = Visibility.Collapsed;
        RowsAndColsText.Visibility = Visibility.Collapsed;
        ExcelView.Visibility = Visibility.Collapsed;
        ExcelDistinction.Visibility = Visibility.Visible;
        ExcelViewAll.Visibility = Visibility.Collapsed;
        ExcelStartNow.Visibility = Visibility.Visible;

        // The column list row may shrink to 1 in Distinction mode and gets a minimum of 100 again
        // in table mode.
        RowDefColsList.MinHeight = 1;

        PanelSampleA.Visibility = Visibility.Visible;
        PanelSampleB.Visibility = Visibility.Visible;
        DistinctTextDisplayA.Visibility = Visibility.Visible;
        DistinctTextDisplayB.Visibility = Visibility.Visible;
      }
      else
      {
        PanelSampleA.Visibility = Visibility.Collapsed;
        PanelSampleB.Visibility = Visibility.Collapsed;
        DistinctTextDisplayA.Visibility = Visibility.Collapsed;
        DistinctTextDisplayB.Visibility = Visibility.Collapsed;
        // DistinctionNotAllShown is only ever hidden here; the Distinction branch leaves its
        // visibility as it is.
        DistinctionNotAllShown.Visibility = Visibility.Collapsed;

        RowDefColsList.MinHeight = 100;

        PanelTableColumns.Visibility = Visibility.Visible;
        PanelTableRows.Visibility = Visibility.Visible;
        ToolBarTableMove.Visibility = Visibility.Visible;
        ToolBarSelectFigures.Visibility = Visibility.Visible;

        TableTextDisplay.Visibility = Visibility.Visible;
        RowsAndColsText.Visibility = Visibility.Visible;
        ExcelView.Visibility = Visibility.Visible;
        ExcelDistinction.Visibility = Visibility.Collapsed;
        ExcelViewAll.Visibility = Visibility.Visible;
        ExcelStartNow.Visibility = Visibility.Visible;
      }

      // Calculations restart after every call, even when the mode did not change.
      RestartCalculations();
    }

    /// <summary>
    /// The single and multiple branches perform the same removal; with nothing selected, nothing is
    /// removed, but SetWeightingOption and RestartCalculations still run.
    /// </summary>
    private void CutWeights()
    {
      try
      {
        ArrayList alSelected = new ArrayList(WeightsList.SelectedItems);
        if (alSelected.Count == 1)
        {
          EntryDataFigures edfWeight = (EntryDataFigures)alSelected[0];
          DrillDownWeights.Remove(edfWeight);
        }
        else if (alSelected.Count > 1)
        {
          foreach (EntryDataFigures edfWeight in alSelected)
          {
            DrillDownWeights.Remove(edfWeight);
          }
        }

        // Weights call SetWeightingOption before restarting and do not set filtersChanged, unlike
        // filters and samples.
        SetWeightingOption();
        RestartCalculations();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    /// <summary>
    /// Removes the selected filters and sets filtersChanged even when nothing was selected.
    /// </summary>
    private void CutFilters()
    {
      try
      {
        ArrayList alSelected = new ArrayList(FiltersList.SelectedItems);
        if (alSelected.Count == 1)
        {
          EntryDataFigures edfFilter = (EntryDataFigures)alSelected[0];
          DrillDownFilters.Remove(edfFilter);
        }
        else if (alSelected.Count > 1)
        {
          foreach (EntryDataFigures edfFilter in alSelected)
          {
            DrillDownFilters.Remove(edfFilter);
          }
        }

        filtersChanged = true;
        RestartCalculations();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    /// <summary>
    /// fod selects SampleAList with DrillDownSampleA or SampleBList with DrillDownSampleB; any
    /// other fod value removes nothing but still sets filtersChanged and restarts.
    /// </summary>
    private void CutDistinction(FilterOrDistinction fod)
    {
      try
      {
        if (fod == FilterOrDistinction.DistinctionA)
        {
          ArrayList alSelected = new ArrayList(SampleAList.SelectedItems);
          if (alSelected.Count == 1)
          {
            EntryDataFigures edfFilter = (EntryDataFigures)alSelected[0];
            DrillDownSampleA.Remove(edfFilter);
          }
          else if (alSelected.Count > 1)
          {
            foreach (EntryDataFigures edfFilter in alSelected)
            {
              DrillDownSampleA.Remove(edfFilter);
            }
          }
        }
        else if (fod == FilterOrDistinction.DistinctionB)
        {
          ArrayList alSelected = new ArrayList(SampleBList.SelectedItems);
          if (alSelected.Count == 1)
          {
            EntryDataFigures edfFilter = (EntryDataFigures)alSelected[0];
            DrillDownSampleB.Remove(edfFilter);
          }
          else if (alSelected.Count > 1)
          {
            foreach (EntryDataFigures edfFilter in alSelected)
            {
              DrillDownSampleB.Remove(edfFilter);
            }
          }
        }

        filtersChanged = true;
        RestartCalculations();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    /// <summary>
    /// Columns and rows are removed and calculations restarted without setting filtersChanged.
    /// </summary>
    private void CutColumns()
    {
      try
      {
        ArrayList alSelected = new ArrayList(ColsList.SelectedItems);
        if (alSelected.Count == 1)
        {
          EntryDataFigures edfCol = (EntryDataFigures)alSelected[0];
          DrillDownCols.Remove(edfCol);
        }
        else if (alSelected.Count > 1)
        {
          foreach (EntryDataFigures edfCol in alSelected)
          {
            DrillDownCols.Remove(edfCol);
          }
        }
        RestartCalculations();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    private void CutRows()
    {
      try
      {
        ArrayList alSelected = new ArrayList(RowsList.SelectedItems);
        if (alSelected.Count == 1)
        {
          EntryDataFigures edfRow = (EntryDataFigures)alSelected[0];
          DrillDownRows.Remove(edfRow);
        }
        else if (alSelected.Count > 1)
        {
          foreach (EntryDataFigures edfRow in alSelected)
          {
            DrillDownRows.Remove(edfRow);
          }
        }
        RestartCalculations();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Opens WpfFilterDefinition for a new filter named CON_Filter_Added plus a running counter,
    /// and on confirmation adds the result to the list chosen by fod. For example, with
    /// filtersAdded at 2 the proposed name ends in 3, and cancelling sets the counter back to 2, so
    /// the next attempt proposes 3 again.
    /// </summary>
    private bool GetNewFilterDef(FilterOrDistinction fod, Entry entryToUse)
    {
      bool returnValue = false;

      try
      {
        FormEntryUpdate.EntryUpdateInfo Eui = new FormEntryUpdate.EntryUpdateInfo();
        filtersAdded++;
        Eui.euib.StrNameForEntry = AllTexts.CON_Filter_Added + filtersAdded.ToString();
        DefTestCollection dtcFilter = new DefTestCollection();
        Eui.formOwner = mainClass;
        Eui.euib.Dtc = dtcFilter;
        Eui.euib.DefinitionText = "";
        // When entryToUse is given, its name is preset as the first test; a null entry opens the
        // dialog with no preset test.
        if(entryToUse != null)
        {
          Eui.euib.StrNameForFirstTest = entryToUse.Name;
        }

        // ShowDialog blocks until the dialog closes; the dialog's results are read back from
        // Eui.euib below.
        WpfFilterDefinition tffDialog = new WpfFilterDefinition(psMain, pdMain, pdp, Eui);
        tffDialog.Owner = this;
        tffDialog.ShowDialog();
        if (tffDialog.DialogResult == true)
        {
          FilterEntry fe = new FilterEntry();
          fe.Name = Eui.euib.StrNameForEntry;
          fe.dtc = Eui.euib.Dtc;
          fe.Text = Eui.euib.DefinitionText;
          // Every filter built here gets -1 as the second constructor argument, the same value
          // UpdateFilterDef uses for the copies it creates.
          EntryDataFigures edfWeight = new EntryDataFigures(fe, -1);

          // Any fod other than DistinctionA or DistinctionB places the filter in DrillDownFilters,
          // and every new filter is also appended to DrillDownEntries.
          if(fod == FilterOrDistinction.DistinctionA)
          {
            DrillDownSampleA.Add(edfWeight);
          }
          else if(fod == FilterOrDistinction.DistinctionB)
          {
            DrillDownSampleB.Add(edfWeight);
          }
          else
          {
            DrillDownFilters.Add(edfWeight);
          }

          DrillDownEntries.Add(edfWeight);
        }
        else
        {
          filtersAdded--;
          returnValue = false;
          return returnValue;
        }
      }
      catch (Exception exp)
      {
        // On an exception the message is shown under INF_Banner_Request and false is returned; the
        // counter is not decremented on this path.
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request,
          MessageBoxButton.OK, MessageBoxImage.Error);
        returnValue = false;
        return returnValue;
      }

      return true;
    }
    /// <summary>
    /// Edits an existing filter with the same dialog and returns true only on confirmation. When
    /// ColumnInData is above zero, a copy under a fresh counter name replaces the item in the
    /// target list and is appended to DrillDownEntries. Otherwise the FilterEntry is changed in
    /// place and moved to the end of both lists.
    /// </summary>
    private bool UpdateFilterDef(EntryDataFigures edfFilter, FilterOrDistinction fod)
    {
      bool returnValue = false;

      try
      {
        FormEntryUpdate.EntryUpdateInfo Eui = new FormEntryUpdate.EntryUpdateInfo();
        Eui.formOwner = mainClass;
        // The cast throws when the entry is not a FilterEntry; the catch below reports the error
        // and returns false.
        FilterEntry fe = (FilterEntry)edfFilter.Entry;

        // The counter is advanced before the dialog opens so the copy's proposed name is ready; a
        // cancel below takes it back.
        if(edfFilter.ColumnInData > 0)
        {
          // Here preserved entry
          filtersAdded++;
          Eui.euib.StrNameForEntry = AllTexts.CON_Filter_Added + filtersAdded.ToString();
        }
        else
        {
          Eui.euib.StrNameForEntry = fe.Name;
        }
        Eui.euib.Dtc = fe.dtc;
        Eui.euib.DefinitionText = fe.Text;
        WpfFilterDefinition tffDialog = new WpfFilterDefinition(psMain, pdMain, pdp, Eui);
        tffDialog.Owner = this;
        tffDialog.ShowDialog();
        if (tffDialog.DialogResult == true)
        {
          if(edfFilter.ColumnInData > 0)
          {
            FilterEntry fe3New = new FilterEntry();
            fe3New.Name = Eui.euib.StrNameForEntry;
            fe3New.dtc = Eui.euib.Dtc;
            fe3New.Text = Eui.euib.DefinitionText;

            // The original edfFilter is removed from the target list but left in DrillDownEntries,
            // while the copy is added to both.
            EntryDataFigures edfNew = new EntryDataFigures(fe3New, -1);

            if(fod == FilterOrDistinction.DistinctionA)
            {
              DrillDownSampleA.Remove(edfFilter);
              DrillDownSampleA.Add(edfNew);
              DrillDownEntries.Add(edfNew);
            }
            else if(fod == FilterOrDistinction.DistinctionB)
            {
              DrillDownSampleB.Remove(edfFilter);
              DrillDownSampleB.Add(edfNew);
              DrillDownEntries.Add(edfNew);
            }
            else
            {
              DrillDownFilters.Remove(edfFilter);
              DrillDownFilters.Add(edfNew);
              DrillDownEntries.Add(edfNew);
            }
          }
          else
          {
            // Changing entry
            fe.Name = Eui.euib.StrNameForEntry;
            // fe is the same object edfFilter wraps, so the lists already hold the changed values;
            // the Remove and Add pairs below only move the item to the end.
            fe.dtc = Eui.euib.Dtc;
            fe.Text = Eui.euib.DefinitionText;

            if(fod == FilterOrDistinction.DistinctionA)
            {
              // After change, the entry does not sort in its location, place at end
              DrillDownSampleA.Remove(edfFilter);
              DrillDownSampleA.Add(edfFilter);
              DrillDownEntries.Remove(edfFilter);
              DrillDownEntries.Add(edfFilter);
            }
            else if(fod == FilterOrDistinction.DistinctionB)
            {
              // After change, the entry does not sort in its location, place at end
              DrillDownSampleB.Remove(edfFilter);
              DrillDownSampleB.Add(edfFilter);
              DrillDownEntries.Remove(edfFilter);
              DrillDownEntries.Add(edfFilter);
            }
            else
            {
              // After change, the entry does not sort in its location, place at end
              DrillDownFilters.Remove(edfFilter);
              DrillDownFilters.Add(edfFilter);
              DrillDownEntries.Remove(edfFilter);
              DrillDownEntries.Add(edfFilter);
            }
          }
        }
        else
        {
          // The counter is restored only in the branch that advanced it.
          if(edfFilter.ColumnInData > 0)
          {
            filtersAdded--;
          }
          returnValue = false;
          return returnValue;
        }
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request,
          MessageBoxButton.OK, MessageBoxImage.Error);
        returnValue = false;
        return returnValue;
      }

      return true;
    }

    // Change column and row
    private void ChangedCol(int newCol)
    {
      // Column numbers are one-based, from 1 to DrillDownColsUse.Count; a value such as 0 or Count
      // plus 1 is ignored and nothing is reposted.
      if (newCol > 0 && newCol <= DrillDownColsUse.Count)
      {
        tableColShowing = newCol;
        PostTableFigures();
      }
    }
    private void ChangedRow(int newRow)
    {
      // Same one-based range check for rows against DrillDownRowsUse.Count.
      if (newRow > 0 && newRow <= DrillDownRowsUse.Count)
      {
        tableRowShowing = newRow;
        PostTableFigures();
      }
    }


    // Use toolbar arrow buttons tomove through the table
    private void MoveTable(MoveDirection md)
    {
      // hasShownLast records that the previous call stopped at an edge and showed a notice; it is
      // copied and then cleared, so a wrap happens only on the next consecutive press. With 3
      // columns at column 3 of row 1, the first Right press shows the notice and posts no figures,
      // and the second moves to row 2, column 1. At the final cell, the press only beeps.
      bool hasShownNoteLast = hasShownLast;
      hasShownLast = false;
      TableMoveNotice.Content = "";

      try
      {
        // Move left
        if (md == MoveDirection.Left)
        {
          if (tableColShowing > 1)
          {
            tableColShowing--;
          }
          else if (tableRowShowing > 1)
          {
            // Wrap earlier row here onto end
            if(hasShownNoteLast == true)
            {
              // The wrap lands on the last column of the previous row; ShowRowMovedTo selects the
              // new row, and ShowColMovedTo below selects the column.
              tableRowShowing--;
              tableColShowing = DrillDownColsUse.Count;
              ShowRowMovedTo();
            }
            else
            {
              PostNoFigures();
              TableMoveNotice.Content = AllTexts.INF_Move_Previous + " " + AllTexts.INF_Table_Row;
              hasShownLast = true;
              return;
            }
          }
          else
          {
            SystemSounds.Beep.Play();
            return;
          }

          ShowColMovedTo();
        }

        // Move right
        else if (md == MoveDirection.Right)
        {
          if (tableColShowing < DrillDownColsUse.Count)
          {
            tableColShowing++;
          }
          else if (tableRowShowing < DrillDownRowsUse.Count)
          {
            // Wrap to the start of the next row
            if(hasShownNoteLast == true)
            {
              // The wrap lands on column 1 of the next row, mirroring the Left case.
              tableRowShowing++;
              tableColShowing = 1;
              ShowRowMovedTo();
            }
            else
            {
              PostNoFigures();
              TableMoveNotice.Content = AllTexts.INF_Move_Next + " " + AllTexts.INF_Table_Row;
              hasShownLast = true;
              return;
            }
          }
          else
          {
            SystemSounds.Beep.Play();
            return;
          }

          ShowColMovedTo();
        }

        // Move up
        else if (md == MoveDirection.Up)
        {
          // Up and Down mirror Left and Right with the roles swapped: they step through rows and
          // wrap across columns, again only after a notice has been shown.
          if(tableRowShowing > 1)
          {
            tableRowShowing--;
          }
          else if(tableColShowing > 1)
          {
            // Wrap to the end of the previous column
            if(hasShownNoteLast == true)
            {
              tableColShowing--;
              tableRowShowing = DrillDownRowsUse.Count;
              ShowColMovedTo();
            }
            else
            {
              PostNoFigures();
              TableMoveNotice.Content = AllTexts.INF_Move_Previous + " " + AllTexts.INF_Table_Column;
              hasShownLast = true;
              return;
            }
          }
          else
          {
            SystemSounds.Beep.Play();
            return;
          }

          ShowRowMovedTo();
        }

        // Move down
        else if (md == MoveDirection.Down)
        {
          if (tableRowShowing < DrillDownRowsUse.Count)
          {
            tableRowShowing++;
          }
          else if (tableColShowing < DrillDownColsUse.Count)
          {
            // Wrap to the start of the next column
            if(hasShownNoteLast == true)
            {
              tableColShowing++;
              tableRowShowing = 1;
              ShowColMovedTo();
            }
            else
            {
              PostNoFigures();
              TableMoveNotice.Content = AllTexts.INF_Move_Next + " " + AllTexts.INF_Table_Column;
              hasShownLast = true;
              return;
            }
          }
          else
          {
            SystemSounds.Beep.Play();
            return;
          }

          ShowRowMovedTo();
        }

        // Reached only when a move actually happened, because the notice and beep paths return
        // early without reposting.
        PostTableFigures();
      }
      catch (Exception exp)
      {
        System.Windows.MessageBox.Show(exp.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Selects the ColsList item for the one-based tableColShowing, so column 3 selects index 2,
    /// and scrolls it into view. Values outside ColsList.Items are ignored, and exceptions are
    /// swallowed so settingInList is always lowered again.
    /// </summary>
    private void ShowColMovedTo()
    {
      settingInList = true;

      try
      {
        if (tableColShowing > 0 && tableColShowing <= ColsList.Items.Count)
        {
          ColsList.SelectedIndex = tableColShowing - 1;
          ColsList.ScrollIntoView(ColsList.SelectedItem);
        }
      }
      catch

      {
      }

      settingInList = false;
    }
    /// <summary>
    /// Selects and scrolls to the RowsList item for the one-based tableRowShowing, using the same
    /// range check, flag handling and swallowed exceptions as ShowColMovedTo.
    /// </summary>
    private void ShowRowMovedTo()
    {
      settingInList = true;

      try
      {
        if (tableRowShowing > 0 && tableRowShowing <= RowsList.Items.Count)
        {
          RowsList.SelectedIndex = tableRowShowing - 1;
          RowsList.ScrollIntoView(RowsList.SelectedItem);
        }
      }
      catch

      {
      }

      settingInList = false;
    }
  }
}
