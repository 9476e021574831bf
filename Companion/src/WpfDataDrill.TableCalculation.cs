/*
 * Builds the drill-down's entry and group lists and fills cross-tabulated figures from the loaded
 * data table. MakeEntryList and MakeGroupList fill the lists the user chooses from.
 * RestartCalculations stops any run, then starts the background worker. CalculateTableResults
 * makes one TableFigures per row-entry and column-entry pair, then scans every data row twice. The
 * first pass (MakeValueLists, AddValueToList, SortValueList, ChooseResponsesToShow) collects and
 * orders the values each chosen entry takes. The second pass (IncrementTableFigures,
 * IncrementOverlappingCols) adds each passing record's weighted counts into every table.
 */
#nullable  enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using System.Data;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
  {
  /// <summary>
  /// Interaction logic for WpfDataDrill.xaml
  /// </summary>
  public partial class WpfDataDrill : Window
    {
    private void MakeGroupList()
      {
      // Clearing is attempted before the readiness check, so the group list is emptied even when
      // there is no data; a failure while clearing is ignored.
      try
        {
        DrillDownGroups.Clear();
        }
      catch
        {
        }
      if (!dataIsReady || dfd == null || dfd.drb == null || dfd.drb.DataTable == null)
        return; //< no sense to even try!?
      // The previous cursor is put back at the end whether or not building the list threw, because
      // the catch only shows a message and falls through.
      Cursor crsrPrev = Cursor;
      Cursor = Cursors.Wait;
      try
        {
        // The project rebuilds its group collection here, and only groups not marked hidden are
        // offered, in the collection's own order.
        ProjectDetailsPortable pdpNow = pdPreserved.Pdp;
        pdpNow.MakeEntryGroupList();
        if (pdpNow.egc != null && pdpNow.egc.Count > 0)
          {
          foreach (EntryGroup egNow in pdpNow.egc)
            {
            if (!egNow.HideGroup)
              DrillDownGroups.Add(egNow);
            }
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      Cursor = crsrPrev;
      }

    private void MakeEntryList()
      {
      // Rebuilt from scratch on each call, so an entry removed from the project or data also drops
      // out of the choosers.
      DrillDownEntries.Clear();
      if (!dataIsReady || dfd == null || dfd.drb == null || dfd.drb.DataTable == null)
        return; //< no sense to even try!?
      Cursor crsrPrev = Cursor;
      Cursor = Cursors.Wait;
      try
        {
        // Entries and dfd.drb.ColumnsInData are walked in step by the same index i, so they must
        // hold matching positions for each entry.
        for (int i = 0; i < pdPreserved.Pdp.Entries.Count; i++)
          {
          Entry entryNow = pdPreserved.Pdp.Entries[i];
          int colNow = dfd.drb.ColumnsInData[i];
          // A column position of 0 or 1 marks an entry as not carried in the data, so it can't be
          // tabulated.
          if (colNow <= 1)
            continue; //< no sense to include if not referenced in data
          // An entry that belongs to groups is skipped when the project reports it hidden,
          // matching the groups left out of MakeGroupList.
          if (entryNow.HasEntryGroups && entryNow.EntryGroupCollection != null && pdPreserved.Pdp.egc != null && pdPreserved.Pdp.IsEntryHidden(entryNow))
            continue;
          // Only three entry types are listed: questions that have an answer in the data,
          // filter-only entries, and grid starters. Every other type is passed over.
          if (entryNow.EntryType == EntryTypes.EtQuestion)
            {
            if (((QuestionEntry)entryNow).HasAnswerInData)
              {
              EntryDataFigures edfNow = new EntryDataFigures(entryNow, colNow, i);
              DrillDownEntries.Add(edfNow);
              }
            }
          else if (entryNow.EntryType == EntryTypes.EtFilterOnly)
            {
            EntryDataFigures edfNow = new EntryDataFigures(entryNow, colNow, i);
            DrillDownEntries.Add(edfNow);
            }
          else if (entryNow.EntryType == EntryTypes.EtGridStarter)
            {
            // A new grid's text half (a VGRIDT_ name) is left out, as in the entry choosers; every
            // other grid starter is listed.
            if (CheckTablesClass.IsNewGridNameText(entryNow.Name))
               continue;   //< ignore a second pass at the same grid
            EntryDataFigures edfNow = new EntryDataFigures(entryNow, colNow, i);
            DrillDownEntries.Add(edfNow);
            }
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      // Marks the cached value lists as stale, so the next MakeValueLists clears every entry's
      // list before scanning again.
      filtersChanged = true;
      Cursor = crsrPrev;
      }

    private void AdjustSizes()
      {
      // Sizes are set only once the grid is over 200 high. With a height of 500, the groups row
      // caps at 430 and its list at 420. The filter and column rows each cap at (500-80)/3 = 140,
      // with lists at 107, or 130 when usingDatabase is set.
      if (GridDrillDownUser.ActualHeight > 200)
        {
        RowDefGroupsList.MaxHeight = GridDrillDownUser.ActualHeight - 70;
        GroupsList.MaxHeight = RowDefGroupsList.MaxHeight - 10;
        RowDefFiltersList.MaxHeight = (GridDrillDownUser.ActualHeight - 80) / 3;
        if (!usingDatabase)
          FiltersList.MaxHeight = RowDefFiltersList.MaxHeight - 33;
        else
          FiltersList.MaxHeight = RowDefFiltersList.MaxHeight - 10;
        RowDefColsList.MaxHeight = (GridDrillDownUser.ActualHeight - 80) / 3;
        if (!usingDatabase)
          ColsList.MaxHeight = RowDefColsList.MaxHeight - 33;
        else
          ColsList.MaxHeight = RowDefColsList.MaxHeight - 10;
        }
      }

    /// <summary>
    /// Cancels the worker and waits until it is no longer busy before clearing results, so a later
    /// run never overlaps a running one.
    /// </summary>
    private void StopCalculations()
      {
      if (workerDrillDown.IsBusy)
        workerDrillDown.CancelAsync();
      Cursor crsrPrev = Cursor;
      Cursor = Cursors.Wait;
      try
        {
        // The worker's completion is delivered through this window's dispatcher. Pumping it at
        // Background priority lets that completion run and IsBusy turn false; sleeping alone would
        // block it.
        while (workerDrillDown.IsBusy)
          {
          Thread.Sleep(10);
          Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
          workerDrillDown.CancelAsync();
          }
        // In Tables mode the old figures are dropped, so nothing from a cancelled run is left to
        // display.
        if (msNow == ModeSetting.Tables)
          {
          tfCollection = null;
          tfNow = null;
          }
        PostNoFigures();
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      Cursor = crsrPrev;
      }


    private void RestartCalculations()
      {
      // Stopping first ensures RunWorkerAsync below is never called while the worker is still
      // busy, which would throw.
      StopCalculations();
      if (msNow == ModeSetting.Distinction)
        {
        DistinctionGrid.Visibility = Visibility.Collapsed;
        // Distinction mode has nothing to compare without a non-empty sample A, so the run isn't
        // started and the grid stays hidden.
        if (DrillDownSampleA == null || DrillDownSampleA.Count == 0)
          return; //< no sense continuing!?
        }
      else
        TableGrid.Visibility = Visibility.Collapsed;
      if (!dataIsReady || dfd == null || dfd.drb == null || dfd.drb.DataTable == null)
        return; //< no sense to even try!?
      // The progress bar is reset and the scanning label shown before the worker starts, so
      // progress reports from the new run start from zero.
      StatusProgress.Value = 0;
      StatusProgress.Visibility = Visibility.Visible;
      ScanningData.Visibility = Visibility.Visible;
      PreparingDisplay.Visibility = Visibility.Collapsed;
      DistinctionNotAllShown.Visibility = Visibility.Collapsed;
      workerDrillDown.RunWorkerAsync();
      }


    private void CalculateTableResults()
      {
      // Cancellation is checked between every major step, so a stop request ends the run without
      // filling tfCollection further.
      if (workerDrillDown.CancellationPending)
        return;
      if (!dataIsReady || dfd == null || dfd.drb == null || dfd.drb.DataTable == null || dfd.drb.DataTable.Rows == null)
        { //< no sense to even try!?
        tfCollection = null;
        return;
        }
      ShowPercentDone(0);  //< because just starting in background!
      if (workerDrillDown.CancellationPending)
        return;
      try
        {
        // With no column entries chosen, a single null placeholder stands in, so the nested loops
        // below still make one table per row entry. Rows get the same treatment.
        if (DrillDownCols.Count == 0)
          DrillDownColsUse = new List<EntryDataFigures> { null! };
        else
          DrillDownColsUse = new List<EntryDataFigures>(DrillDownCols);
        if (DrillDownRows.Count == 0)
          DrillDownRowsUse = new List<EntryDataFigures> { null! };
        else
          DrillDownRowsUse = new List<EntryDataFigures>(DrillDownRows);
        //< belt and braces about sticking within the tables
        if (tableColShowing > DrillDownColsUse.Count)
          tableColShowing = DrillDownColsUse.Count;
        if (tableRowShowing > DrillDownRowsUse.Count)
          tableRowShowing = DrillDownRowsUse.Count;
        DataRecordBlock drb = dfd.drb;
        DataTable dt = drb.DataTable;
        DataLog dlLogScan = new DataLog("", "", 100);
        MakeValueLists(drb, dt, dlLogScan);
        ShowPercentDone(20);  //< because finished scanning!
        if (workerDrillDown.CancellationPending)
          return;
        // Weighting applies to every table when respondent weighting is on or any weight entry is
        // chosen.
        bool usingWeights = usingRespondentWeight || DrillDownWeights.Count > 0;
        tfCollection = new List<TableFigures>();
        // Tables are made row-major: with 2 row entries and 3 column entries, tfCollection holds 6
        // tables, the 3 for the first row entry coming first.
        for (int iRow = 0; iRow < DrillDownRowsUse.Count; iRow++)
          {
          for (int iCol = 0; iCol < DrillDownColsUse.Count; iCol++)
            {
            TableFigures tfThis = new TableFigures(tosGlobal) {
              IsWeighted = usingWeights, //< first showed weighted if required
              };
            tfThis.TrdCols.Edf = DrillDownColsUse[iCol];
            tfThis.TrdRows.Edf = DrillDownRowsUse[iRow];
            AddExtraFilters(tfThis);
            tfCollection.Add(tfThis);
            }
          }
        if (workerDrillDown.CancellationPending)
          return;
        // The three drill-down formats are read once per run. The two stats formats size each
        // table array; the row-stats and overlapping values decide below whether column overlaps
        // are counted.
        int columnStatsFormat = (int)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.FiTableDrillColStats, tosGlobal.fsl);
        int rowStatsFormat = (int)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.FiTableDrillRowStats, tosGlobal.fsl);
        int rowOverlappingFormat = (int)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.FiTableDrillOverlapping, tosGlobal.fsl);
        foreach (TableFigures tfThis in tfCollection)
          tfThis.MakeTableArray(columnStatsFormat, rowStatsFormat);
        int completed = 0;
        foreach (DataRow drNext in dt.Rows)
          {
          if (workerDrillDown.CancellationPending)
            break;
          completed++;
          // The second pass fills 20 to 100 percent. With 1000 rows and 250 done, 20 + 80*250/1000
          // gives 40, the multiplication coming before the integer division.
          ShowPercentDone(20 + 80 * completed / dt.Rows.Count);
          // Records failing the group and custom filters add nothing to any table.
          if (!IsRecordNeeded(dlLogScan, drb, drNext, FilterOrDistinction.Filter)) 
            continue;
          bool overlap = rowStatsFormat > 4 || rowOverlappingFormat > 2;
          IncrementTableFigures(dlLogScan, drNext, overlap);
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      // The final 100 report is sent only for a run that wasn't cancelled.
      if (workerDrillDown.CancellationPending)
        return;
      workerDrillDown.ReportProgress(100);  //< the background (which may be last un-finishing business)
      }

    /// <summary>
    /// Reports only rises in progress, so repeated or lower values during the scans don't post
    /// extra ProgressChanged events.
    /// </summary>
    private void ShowPercentDone(int Percent)
      {
      percentDone = Percent;
      if (percentDone > percentShown)
        {
        workerDrillDown.ReportProgress(percentDone);
        percentShown = percentDone;
        }
      }

    private void MakeValueLists(DataRecordBlock drb, DataTable dt, DataLog dlLogScan)
      {
      // When set, every entry's cached values list is cleared first; otherwise lists already
      // marked ready are kept and not rescanned.
      if (filtersChanged)
        {
        foreach (EntryDataFigures edf in DrillDownEntries)
          edf.ClearValuesList();
        filtersChanged = false;
        }
      // An entry used as a row or column in this run is flagged as needing a list. This code only
      // sets ListIsNeeded true, never back to false.
      foreach (EntryDataFigures edf in DrillDownEntries)
        {
        if (DrillDownColsUse is not null && DrillDownColsUse.Contains(edf))
          {
          edf.ListIsNeeded = true;
          }
        if (DrillDownRowsUse is not null && DrillDownRowsUse.Contains(edf))
          {
          edf.ListIsNeeded = true;
          }
        if (edf.ListIsNeeded)
          edf.MakeValuesList();
        }
      ShowPercentDone(2);  //< because finished checking groups and entries!
      int completed = 0;
      foreach (DataRow dr in dt.Rows)
        {
        if (workerDrillDown.CancellationPending)
          break;
        completed++;
        // The first pass fills 2 to 16 percent; with 500 rows and 250 done, 2 + 14*250/500 gives
        // 9.
        ShowPercentDone(2 + 14 * completed / dt.Rows.Count);
        if (IsRecordNeeded(dlLogScan, dfd.drb, dr, FilterOrDistinction.Filter)) //< checks groups & custom filters
          {
          foreach (EntryDataFigures edf in DrillDownEntries)
            {
            if (!edf.ListIsNeeded)
              continue;
            // Only lists not yet ready gather values, so an entry kept from an earlier run isn't
            // filled twice.
            if (!edf.ListIsReady)
              AddValueToList(edf, dr);
            }
          }
        }
      ShowPercentDone(17);  //< because putting the lists in order!
      foreach (EntryDataFigures edf in DrillDownEntries)
        {
        if (edf.ListIsNeeded)
          {
          // Sorting marks the list ready, so the second check lets ChooseResponsesToShow run on
          // the same pass.
          if (!edf.ListIsReady)
            SortValueList(edf);
          if (edf.ListIsReady)
            ChooseResponsesToShow(edf);
          }
        }
      ShowPercentDone(19);  //< because sorting and choosing responses to show!
      }


    private void AddValueToList(EntryDataFigures edf, DataRow dr)
      {
      // The cell is read by the entry's data column; null and DBNull add nothing. Each branch
      // keeps a distinct set of values, skipping any already held.
      object oCell = dr[edf.ColumnInData];
      if (oCell == null || oCell == DBNull.Value)
        return; //< nothing to see!
      if (edf.Dilt == DataInfoListType.QuestionResponseNo)
        {
        if (edf.Entry.AnswerType == AnswerType.Single)
          {
          int iVal = GetCell.GetIntFromDR(oCell);
          if (!edf.ResponsesInData.ContainsKey(iVal))
            {
            edf.ResponsesInData.Add(iVal, double.NaN);
            }
          }
        else if (edf.Entry.AnswerType == AnswerType.Multiple)
          {
          // A multiple-answer cell holds several response numbers, each recorded once in
          // ResponsesInData. The NaN value is only a placeholder, since only the keys are read
          // here.
          int[]? i9Vals = DataConvert.GetMultiIntFromDataQuick(GetCell.GetStringFromDR(oCell));
          if (i9Vals != null)
            foreach (int iVal in i9Vals)
              if (!edf.ResponsesInData.ContainsKey(iVal))
                {
                edf.ResponsesInData.Add(iVal, double.NaN);
                }
          }
        }
      else if (edf.Dilt == DataInfoListType.LongValue)
        {
        long v = GetCell.GetLongFromDR(oCell);
        if (!edf.LongValues.Contains(v))
          edf.LongValues.Add(v);
        }
      else if (edf.Dilt == DataInfoListType.DoubleValue)
        {
        double v = GetCell.GetDoubleFromDR(oCell);
        QueVarEntry qveNow = (QueVarEntry)edf.Entry;
        // Rounds through the entry's display format and parses back, so values that display alike
        // become one entry; with a format such as 0.0, 2.34 and 2.31 both become 2.3.
        double vD = double.Parse(v.ToString(qveNow.FormatForDisplay));
        if (!edf.DoubleValues.Contains(vD))
          edf.DoubleValues.Add(vD);
        }
      else if (edf.Dilt == DataInfoListType.StringValue)
        {
        string v = GetCell.GetStringFromDR(oCell);
        if (!edf.StrValues.Contains(v))
          edf.StrValues.Add(v);
        }
      else if (edf.Dilt == DataInfoListType.DateTimeValue)
        {
        DateTime v = GetCell.GetDateTimeFromDR(oCell);
        if (!edf.DtValues.Contains(v))
          edf.DtValues.Add(v);
        }
      }


    private void SortValueList(EntryDataFigures edf)
      {
      // Response-number lists need no sort, because their shown order comes from the question's
      // response list in ChooseResponsesToShow.
      if (edf.Dilt == DataInfoListType.QuestionResponseNo)
        {
        edf.ListIsReady = true;
        }
      else if (edf.Dilt == DataInfoListType.LongValue)
        {
        edf.LongValues.Sort();
        edf.ListIsReady = true;
        }
      else if (edf.Dilt == DataInfoListType.DoubleValue)
        {
        edf.DoubleValues.Sort();
        edf.ListIsReady = true;
        }
      else if (edf.Dilt == DataInfoListType.StringValue)
        {
        edf.StrValues.Sort();
        edf.ListIsReady = true;
        }
      else if (edf.Dilt == DataInfoListType.DateTimeValue)
        {
        edf.DtValues.Sort();
        edf.ListIsReady = true;
        }
      }


    private void ChooseResponsesToShow(EntryDataFigures edf)
      {
      try
        {
        edf.HasIdentifiers = false;
        edf.HasUpperIdentifiers = false;
        if (edf.Dilt == DataInfoListType.QuestionResponseNo)
          {
          // iTextF and iTextH are declared outside the loop, so a response without its own over or
          // header text keeps the index of the last one found. Index 0 points at the Dummy text,
          // meaning none yet.
          int iTextF = 0;
          int iTextH = 0;
          edf.EdfriList = new List<EntryDataFiguresResponseInfo>();
          edf.StrAllTexts = new List<string> { "Dummy" };
          foreach (Response r in ((QueVarEntry)edf.Entry).ResponseList!)
            {
            EntryDataFiguresResponseInfo edfri = new EntryDataFiguresResponseInfo() {
              Response = r.Clone(),
              };
            string sText = edfri.Response.RemoveIdentifierFromText();

            if (!string.IsNullOrWhiteSpace(sText))
              {
              // Text before a '^' becomes the over text and text before a '\' the header text;
              // what remains is the response's own text. For example, "Brand^Taste\Sweet" adds
              // "Brand", then "Taste", and leaves "Sweet".
              int ex = sText.IndexOf('^');
              if (ex >= 0)
                {
                edf.StrAllTexts.Add(sText.Substring(0, ex));
                iTextF = edf.StrAllTexts.Count - 1;
                if (sText.Length > ex + 1)
                  sText = sText.Substring(ex + 1);
                else
                  sText = "";
                }
              }
            if (!string.IsNullOrWhiteSpace(sText))
              {
              int eh = sText.IndexOf('\\');
              if (eh >= 0)
                {
                edf.StrAllTexts.Add(sText.Substring(0, eh));
                iTextH = edf.StrAllTexts.Count - 1;
                if (sText.Length > eh + 1)
                  sText = sText.Substring(eh + 1);
                else
                  sText = "";
                }
              }

            // A base-for-following response is always shown. Any other response is shown only if
            // it isn't suppressed and either occurs in the data or accepts input, isn't
            // zero-suppressed and has text.
            if (r.BaseForFollowing || (!r.Suppress && ((edf.ResponsesInData.ContainsKey(r.ResponseNumber))
                                                       || (!r.RefuseInput && !r.ZeroSuppress
                                                           && !string.IsNullOrEmpty(r.Text)))))
              {
              if (edfri.Response.ColIdentifier != ' ')
                {
                edf.HasIdentifiers = true;
                if (char.IsUpper(edfri.Response.ColIdentifier))
                  edf.HasUpperIdentifiers = true;
                }
              if (!double.IsNaN(edfri.Response.Score))
                edf.HasStats = true;
              edfri.TextForOver = iTextF;
              edfri.TextForHeader = iTextH;
              if (string.IsNullOrWhiteSpace(sText))
                sText = "";
              else
                sText = sText.TrimEnd();
              // A response with a score shows it after its text, so a score of 3 gives "Sweet
              // {3}".
              if (!double.IsNaN(edfri.Response.Score))
                sText = sText + " {" + edfri.Response.Score + "}";
              edf.StrAllTexts.Add(sText);
              edfri.TextForResponse = edf.StrAllTexts.Count - 1;
              edf.EdfriList.Add(edfri); //< was in order added to the table!
              }
            }
          // Maps each shown response number to its position in EdfriList for lookup while
          // counting. A response number listed twice would make Add throw, which the catch
          // reports.
          edf.ResponsesToShow = new Dictionary<int, int>();
          for (int i = 0; i < edf.EdfriList.Count; i++)
            {
            EntryDataFiguresResponseInfo edfri = edf.EdfriList[i];
            edf.ResponsesToShow.Add(edfri.Response.ResponseNumber, i);  //< for quick search
            }
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }

    private void IncrementTableFigures(DataLog dl, DataRow dr, bool overlap)
      {
      try
        {
        foreach (TableFigures tf in tfCollection!)
          {
          // The weight is taken per table, because only weighted tables call GetWeight; unweighted
          // ones count each record as 1.
          double weight = 1;
          double weightedSquared = 1;
          if (tf.IsWeighted)
            {
            weight = GetWeight(dl, dr);
            weightedSquared = weight * weight;
            }

          if (tf.EdffExtraFilters is not null)
            {
            // Extra filters only narrow this table: each filter-only entry with a data column must
            // not hold false, while a DBNull cell lets the record through.
            bool allInclude = true;
            RawSerialDetail rsdDummy = new RawSerialDetail((long)dr[(int)DataConstants.ColumnSerial], (int)dr[(int)DataConstants.ColumnSequence]);
            new DataRecordQuestionCheck(dfd.dec, null, rsdDummy, dr, dl); //< so multiple singles checked!?
            foreach (EntryDataFiguresFilter edff in tf.EdffExtraFilters)
              {
              EntryDataFigures edf = edff.Edf;
              if (edf.Entry.EntryType != EntryTypes.EtFilterOnly)
                continue;
              FilterEntry feNow = (FilterEntry)edf.Entry;
              if (edf.ColumnInData < 0)
                continue;
              object oCell = dr[edf.ColumnInData];
              if (oCell != DBNull.Value && !GetCell.GetBoolFromDR(oCell))
                { //< show only when filter passed
                allInclude = false;
                break;
                }
              }
            if (!allInclude)
              continue;
            }

          RimFiguresExtra rfeCols = new RimFiguresExtra();
          // Every column response the record gives is crossed with every row response it gives, so
          // a multiple answer adds to several cells.
          List<int> cols = GetResponses(dr, tf, tf.TrdCols, rfeCols);
          RimFiguresExtra rfeRows = new RimFiguresExtra();
          List<int> rows = GetResponses(dr, tf, tf.TrdRows, rfeRows);
          double rowInc;
          foreach (int iCol in cols)
            {
            bool colExtra = tf.TrdCols.IsRimExtra(iCol);
            foreach (int iRow in rows)
              {
              rowInc = 1.0;
              bool rowExtra = tf.TrdRows.IsRimExtra(iRow);
              // Rim extra positions (count, stats base, sum, sum of squares) add the matching
              // value from rfeCols or rfeRows instead of 1. If both sides are extra, the cell is
              // skipped. A row extra is applied after the column one, so it wins.
              if (colExtra || rowExtra)
                {
                if (colExtra && rowExtra)
                  continue; //< only one incremented when stats same sum and squares
                if (colExtra)
                  {
                  if (iCol == tf.TrdCols.WhichIsCount)
                    rowInc = rfeCols.StatsCount;
                  else if (iCol == tf.TrdCols.WhichIsStatsBase)
                    rowInc = rfeCols.StatsBase;
                  else if (iCol == tf.TrdCols.WhichIsStatsSum)
                    rowInc = rfeCols.StatsSum;
                  else if (iCol == tf.TrdCols.WhichIsStatsSumSquares)
                    rowInc = rfeCols.StatsSumSquares;
                  }
                if (rowExtra)
                  {
                  if (iRow == tf.TrdRows.WhichIsCount)
                    rowInc = rfeRows.StatsCount;
                  else if (iRow == tf.TrdRows.WhichIsStatsBase)
                    rowInc = rfeRows.StatsBase;
                  else if (iRow == tf.TrdRows.WhichIsStatsSum)
                    rowInc = rfeRows.StatsSum;
                  else if (iRow == tf.TrdRows.WhichIsStatsSumSquares)
                    rowInc = rfeRows.StatsSumSquares;
                  }
                }
              // For example, a normal column crossed with a StatsSum row of 7 at weight 2 adds 7
              // raw, 14 weighted and 28 to the squared sums.
              tf.RawCounts[iRow, iCol] += rowInc; //< always, even if unweighted!
              // A row or column marked unweighted gets the raw increment in the weighted arrays
              // too, so weighting never changes it.
              if (iCol == tf.TrdCols.WhichIsUnweighted || iRow == tf.TrdRows.WhichIsUnweighted)
                { //< unweighted col, forces all unweighted
                tf.WeightedCounts[iRow, iCol] += rowInc; //< weighted same as unweighted
                if ((!rowExtra) | (!colExtra))
                  tf.WeightedSquared[iRow, iCol] += rowInc;
                }
              else
                {
                tf.WeightedCounts[iRow, iCol] += rowInc * weight;
                if ((!rowExtra) | (!colExtra))
                  tf.WeightedSquared[iRow, iCol] += rowInc * weightedSquared;
                }
              }
            }
          // Overlaps are counted only when the stats or overlapping format asks for them and the
          // table has columns to compare.
          if (overlap && tf.ColumnsToCompare is not null)
            IncrementOverlappingCols(tf, cols, rows, rfeRows, weight, weightedSquared);
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }

    private void IncrementOverlappingCols(TableFigures tf, List<int> cols, List<int> rows,
                                          RimFiguresExtra rfeRows, double weight, double squared)
      {
      try
        {
        foreach (int iThis in cols)
          {
          // Only normal rim columns with at least one column to compare are considered.
          if (!tf.TrdCols.IsRimNormal(iThis)  || tf.ColumnsToCompare![iThis] is null
              || tf.ColumnsToCompare[iThis]!.Count < 1)
            continue; //< no sense looking for overlaps

          foreach (int iOther in tf.ColumnsToCompare[iThis]!)
            {
            // Each pair is counted once, from its lower column, and only when this record also
            // gives the other column.
            if (iOther <= iThis || !cols.Contains(iOther))
              continue; //< no sense continuing!
            // Packs the pair into one key, the lower column in the high 32 bits and the higher in
            // the low bits; columns 2 and 5 give 2*2^32 + 5 = 8589934597.
            long tableOverlap = iThis;
            tableOverlap <<= 32;
            tableOverlap |= (uint)iOther;
            int iIndex = -1;               //< should never fail but just in case!
            if (!tf.WhichOverlapping!.TryGetValue(tableOverlap, out iIndex))
              {
              // A pair gets the next index the first time it is seen, with three new per-row
              // arrays of NumAll entries, so the index lines up across the three overlapping
              // lists.
              iIndex = tf.WhichOverlapping.Count;
              tf.WhichOverlapping.Add(tableOverlap, iIndex);
              tf.RawCountsOverlapping.Add(new double[tf.TrdRows.NumAll]);
              tf.WeightedCountsOverlapping.Add(new double[tf.TrdRows.NumAll]);
              tf.WeightedSquaredOverlapping.Add(new double[tf.TrdRows.NumAll]);
              }
            foreach (int iRow in rows)
              {
              double rowInc = 1;
              // Row extras take their value from rfeRows as in IncrementTableFigures. Column
              // extras can't reach here, since only normal columns pass the check above.
              if (tf.TrdRows.IsRimExtra(iRow))
                {
                if (iRow == tf.TrdRows.WhichIsCount)
                  rowInc = rfeRows.StatsCount;
                else if (iRow == tf.TrdRows.WhichIsStatsBase)
                  rowInc = rfeRows.StatsBase;
                else if (iRow == tf.TrdRows.WhichIsStatsSum)
                  rowInc = rfeRows.StatsSum;
                else if (iRow == tf.TrdRows.WhichIsStatsSumSquares)
                  rowInc = rfeRows.StatsSumSquares;
                }
              tf.RawCountsOverlapping[iIndex][iRow] += rowInc; //< always, even if unweighted!
              // An unweighted row adds the raw increment to the weighted and squared arrays,
              // matching the plain table.
              if (iRow == tf.TrdRows.WhichIsUnweighted)
                { //< unweighted col, forces all unweighted
                tf.WeightedCountsOverlapping[iIndex][iRow] += rowInc; //< weighted same as unweighted
                tf.WeightedSquaredOverlapping[iIndex][iRow] += rowInc;
                }
              else
                {
                tf.WeightedCountsOverlapping[iIndex][iRow] += rowInc * weight;
                tf.WeightedSquaredOverlapping[iIndex][iRow] += rowInc * squared;
                }
              }
            }
          }
        }
      catch (Exception exc)
        {
        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }
    }
  }
