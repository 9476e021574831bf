/*
 * Maps data rows to table index lists and runs a weighted two-sample significance comparison
 * across the drill-down entries. GetResponses turns one row into the indexes it adds to on a rim
 * and accumulates score totals in a RimFiguresExtra, while GetWeight multiplies the row's weights
 * together. CalculateDistinctResults builds dcrCollection, filters each row with IsRecordNeeded,
 * assigns it to sample A, sample B or both, and feeds it to IncrementDistinctFigures.
 * CalculateDistinctStats must run only after every row is counted. Progress and cancellation go
 * through the shared workerDrillDown, and the static helpers derive brushes and DPI-scaled sizes
 * from table options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfDataDrill.xaml
    /// </summary>
    public partial class WpfDataDrill
    {
        /// <summary>
        /// Returns the indexes this row adds to on the rim, in a fixed order: response indexes from
        /// the row's own value, then the total and unweighted markers, then the count or the
        /// missing marker, then the three stats markers when the entry has stats. As a side effect
        /// it adds scores into rfe's StatsBase, StatsSum and StatsSumSquares. Example: a
        /// multi-response value whose choices map to indexes 0 and 2, with WhichIsTotal 5,
        /// WhichIsCount 6 and no other markers, gives [0, 2, 5, 6] and sets StatsCount to 2.
        /// </summary>
        private List<int> GetResponses(DataRow dr, TableFigures tf, TableRimDetails trd, RimFiguresExtra rfe)
        {
            List<int> sl = new List<int>();
            int rc = 0;

            // A DBNull cell or a rim without Edf adds no response indexes and no scores, so
            // countno stays 0 and the row falls through to the missing marker below, if one
            // exists.
            if (trd.Edf != null && dr[trd.Edf.Entry.Name] != DBNull.Value) // skip if no data
            {
                if (trd.Edf.Dilt == DataInfoListType.IntMulti)
                {
                    if (trd.Edf.Entry.AnswerType == AnswerType.IntLists)
                    {
                        // The stored response number is translated to an index through
                        // ResponsesToShow; numbers absent from that map add nothing to the list or
                        // the stats.
                        int rnum = GetCell.GetIntFromDR(dr[trd.Edf.Entry.Name]);
                        if (trd.Edf.ResponsesToShow.TryGetValue(rnum, out rc))
                        {
                            sl.Add(rc);

                            // A NaN score marks a response without a score, which is left out of
                            // the stats; this branch adds at most one value per row.
                            if (!double.IsNaN(trd.Edf.EdfriList[rc].Response.Score))
                            {
                                double sc = trd.Edf.EdfriList[rc].Response.Score;
                                rfe.StatsBase += 1;
                                rfe.StatsSum += sc;
                                rfe.StatsSumSquares += (sc*sc);
                            }
                        }
                    }
                    else if (trd.Edf.Entry.AnswerType == AnswerType.MultiResponse)
                    {
                        // Multi-response data is held as a string and parsed into response
                        // numbers; a blank string is treated as no answer.
                        string data = GetCell.GetStringFromDR(dr[trd.Edf.Entry.Name]);
                        if (!string.IsNullOrWhiteSpace(data))
                        {
                            int[] multiintdata = DataConvert.GetMultiIntFromDataQuick(data);

                            // Each chosen response is mapped on its own, so one row can add
                            // several indexes and several scores; two scored choices add 2 to
                            // StatsBase and both scores to StatsSum.
                            foreach (int rnum in multiintdata)
                            {
                                if (trd.Edf.ResponsesToShow.TryGetValue(rnum, out rc))
                                {
                                    sl.Add(rc);

                                    if (trd.Edf.HasStats)
                                    {
                                        if (!double.IsNaN(trd.Edf.EdfriList[rc].Response.Score))
                                        {
                                            double sc = trd.Edf.EdfriList[rc].Response.Score;
                                            rfe.StatsBase += 1;
                                            rfe.StatsSum += sc;
                                            rfe.StatsSumSquares += (sc * sc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Value-based lists look the row's value up in the entry's list of distinct
                    // values; rc becomes its position there, or -1 when the value is not listed.
                    if (trd.Edf.Dilt == DataInfoListType.Int)
                    {
                        long rnum = GetCell.GetLongFromDR(dr[trd.Edf.Entry.Name]);
                        rc = trd.Edf.LongValues.IndexOf(rnum);

                        // Stats use the raw value: a row holding 7 adds 1 to StatsBase, 7 to
                        // StatsSum and 49 to StatsSumSquares. The square is taken in double, so
                        // large long values cannot overflow the product.
                        if (rc >= 0 && trd.Edf.HasStats)
                        {
                            rfe.StatsBase += 1;
                            rfe.StatsSum += rnum;
                            rfe.StatsSumSquares += (double)rnum*(double)rnum;
                        }
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.Dbl)
                    {
                        double rnum = GetCell.GetDoubleFromDR(dr[trd.Edf.Entry.Name]);
                        QueVarEntry qve = (QueVarEntry)trd.Edf.Entry;
                        // The value is formatted with the entry's display format and parsed back,
                        // so it matches the rounded values held in DoubleValues; with a
                        // one-decimal format, 3.14159 becomes 3.1 before the lookup. The stats
                        // below still add the unrounded value.
                        double adjdata = double.Parse(rnum.ToString(qve.FormatForDisplay));
                        rc = trd.Edf.DoubleValues.IndexOf(adjdata);

                        if (rc >= 0 && trd.Edf.HasStats)
                        {
                            rfe.StatsBase += 1;
                            rfe.StatsSum += rnum;
                            rfe.StatsSumSquares += (rnum*rnum);
                        }
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.Str)
                    {
                        // String and date values are only located in their lists, never added to
                        // the stats.
                        string rnum = GetCell.GetStringFromDR(dr[trd.Edf.Entry.Name]);
                        rc = trd.Edf.StrValues.IndexOf(rnum);
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.Date)
                    {
                        DateTime rnum = GetCell.GetDateTimeFromDR(dr[trd.Edf.Entry.Name]);
                        rc = trd.Edf.DtValues.IndexOf(rnum);
                    }

                    // A value that was not found leaves rc at -1, so the row counts as having no
                    // response on this rim.
                    if (rc >= 0) // non-missing?
                    {
                        sl.Add(rc);
                    }
                }
            }

            // countno is taken before any marker index is appended, so it holds only the number of
            // response indexes and decides between count and missing below.
            int countno = sl.Count; // which doesn't include total

            // A marker index of -1 means the rim has no such column, so it is skipped.
            if (trd.WhichIsTotal >= 0)
            {
                sl.Add(trd.WhichIsTotal);
            }

            if (trd.WhichIsUnweighted >= 0)
            {
                sl.Add(trd.WhichIsUnweighted);
            }

            // A row with at least one response goes to the count marker and records how many
            // responses it had; a row with none goes to the missing marker instead, never to both.
            if (countno > 0) // add count or missing
            {
                if (trd.WhichIsCount >= 0)
                {
                    sl.Add(trd.WhichIsCount);
                    rfe.StatsCount = countno;
                }
            }
            else
            {
                if (trd.WhichIsMissing >= 0)
                {
                    sl.Add(trd.WhichIsMissing);
                }
            }

            if (trd.Edf != null)
            {
                // The stats markers are appended whenever the entry has stats, whether or not this
                // row added anything to the sums.
                if (trd.Edf.HasStats)
                {
                    sl.Add(trd.WhichIsStatsBase);
                    sl.Add(trd.WhichIsStatsSum);
                    sl.Add(trd.WhichIsStatsSumSquares);
                }
            }

            return sl;
        }

        /// <summary>
        /// Returns the row's weight as the product of the respondent weight, when it is in use, and
        /// every drill-down weight. A blank weight cell sets the running result to 0, and later
        /// multiplications keep it at 0. Example: a respondent weight of 1.5 and one secondary
        /// weight of 2 give 3.0; with no weights at all the result stays 1.0.
        /// </summary>
        private double GetWeight(DataLog dl, DataRow dr)
        {
            double wt = 1.0;

            if (usingRespondentWeight && edfRespondentWeight != null)
            {
                QueVarEntry qve = (QueVarEntry) edfRespondentWeight.Entry;
                object o = dr[edfRespondentWeight.ColumnInData];

                if (o != DBNull.Value) // main weighting
                {
                    double num = 0.0;

                    // Only decimal and integer weight columns are read; any other answer type
                    // leaves num at 0 and so zeroes the weight.
                    if (qve.AnswerType == AnswerType.Decimal)
                    {
                        num = GetCell.GetDoubleFromDR(o);
                    }
                    else if (qve.AnswerType == AnswerType.Integer)
                    {
                        num = GetCell.GetLongFromDR(o);
                    }

                    wt *= num;
                }
                else // treat blank data as a zero weight
                {
                    wt = 0.0;
                }
            }

            // Secondary weights multiply onto whatever the main weight produced; their order does
            // not change the product.
            foreach (EntryDataFigures edf in DrillDownWeights) // secondary weight
            {
                QueVarEntry qve = (QueVarEntry) edf.Entry;
                object o = dr[edf.ColumnInData];

                if (o != DBNull.Value)
                {
                    double num = 0.0;

                    if (qve.AnswerType == AnswerType.Decimal)
                    {
                        num = GetCell.GetDoubleFromDR(o);
                    }
                    else if (qve.AnswerType == AnswerType.Integer)
                    {
                        num = GetCell.GetLongFromDR(o);
                    }

                    wt *= num;
                }
                else // treat blank data as a zero weight
                {
                    wt = 0.0;
                }
            }

            return wt;
        }

        /// <summary>
        /// Returns true only if the row passes every filter in the list chosen by fod: the sample A
        /// list, the sample B list, or otherwise the general drill-down filters. An empty list
        /// passes every row, and the first failing filter ends the check.
        /// </summary>
        private bool IsRecordNeeded(DataLog dl, DataRecordBlock drb, DataRow dr, FilterOrDistinction fod)
        {
            bool fnd = true;

            // The serial and sequence cells are unboxed directly, so they must hold a boxed long
            // and int. The check object built from them is used only for filters without a data
            // column.
            RawSerialDetail rsd = new RawSerialDetail((long) dr[(int)DataConstants.ColumnSerial], (int) dr[(int)DataConstants.ColumnSequence]);
            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, dl);
            ObservableCollection<EntryDataFigures> filtersToCheck = null;

            if (fod == FilterOrDistinction.SampleA)
            {
                filtersToCheck = DrillDownSampleA;
            }
            else if (fod == FilterOrDistinction.SampleB)
            {
                filtersToCheck = DrillDownSampleB;
            }
            else
            {
                filtersToCheck = DrillDownFilters;
            }

            foreach (EntryDataFigures edf in filtersToCheck)
            {
                FilterEntry fe = (FilterEntry)edf.Entry;

                // A filter with its own column passes when the cell is blank or true and fails on
                // false; in either case, the loop never reaches the definition check below for
                // that filter.
                if (edf.ColumnInData >= 0) // filters which have a column in data can be read directly
                {
                    object o = dr[edf.ColumnInData];

                    if (o == DBNull.Value || GetCell.GetBoolFromDR(o))
                    {
                        continue;
                    }
                    
                    fnd = false;
                    break;
                }

                // Filters without a column are evaluated from their definition against the row,
                // with wasDone and dlit reset for each filter before the call fills them.
                bool wasDone = false;
                DataLogItemTypes dlit = DataLogItemTypes.Unknown;

                if (!(drb.IsDefinitionTrue(drqc, "", fe.dtc, ref wasDone, ref dlit)))
                {
                    fnd = false;
                    break;
                }
            }

            return fnd;
        }

        /// <summary>
        /// Adds the row entry's own applied filters to tf.EdffExtraFilters, creating the list on
        /// first use. Base text that is not blank adds the row entry itself with the flag true.
        /// Each report filter in the base list is looked up and added if its name is not already
        /// among DrillDownFilters (compared case-insensitively in the current culture) and the
        /// lookup returns a filter entry. It gets the flag true only when no base text was used.
        /// </summary>
        private void AddExtraFilters(TableFigures tf)
        {
            // see if question or variable has filter(s), only owner of the table gets to see them ... to allow people to edit their filters when opening a table
            // we don't have the choice of which filter to use in this workflow, so they are automatically added at the end
            if (tf.TrdRows.Edf != null && tf.TrdRows.Edf.Entry.IsQuestionOrVariable) // with stats we have tf.TrdRows.Edf set to null where apply, so Mean has no filters for example
            {
                QueVarEntry qve = (QueVarEntry) tf.TrdRows.Edf.Entry;

                if (qve.FiltersApplied != null)
                {
                    bool baseFilterUsed = false;

                    if (!string.IsNullOrWhiteSpace(qve.FiltersApplied.BaseText))
                    {
                        baseFilterUsed = true;

                        if (tf.EdffExtraFilters == null)
                        {
                            tf.EdffExtraFilters = new List<EntryDataFiguresFilter>();
                        }

                        tf.EdffExtraFilters.Add(new EntryDataFiguresFilter(tf.TrdRows.Edf, true));
                    }

                    if (qve.FiltersApplied.BaseCount > 0)
                    {
                        BaseFilterCollection bfl = qve.FiltersApplied.BaseList;

                        foreach (BaseFilter bf in bfl)
                        {
                            if (bf.FilterType == FilterTypes.ReportFilter) // just to keep the code simple as in theory all should be
                            {
                                bool foundAlready = false;

                                // This is a linear scan by name for each base filter; a filter
                                // already among the drill-down filters is not added a second time.
                                foreach (EntryDataFigures edf in DrillDownFilters)
                                {
                                    if (string.Compare(bf.BaseName, edf.Entry.Name, StringComparison.CurrentCultureIgnoreCase) == 0) // match!?
                                    {
                                        foundAlready = true;
                                        break;
                                    }
                                }

                                if (!foundAlready)
                                {
                                    if (tf.EdffExtraFilters == null)
                                    {
                                        tf.EdffExtraFilters = new List<EntryDataFiguresFilter>();
                                    }

                                    // FindEntryInList resolves the name to an entry; a null result
                                    // or an entry that is not a filter is dropped without notice.
                                    EntryDataFigures edf = FindEntryInList(bf.BaseName);

                                    if (edf != null && edf.Entry.EntryType == EntryTypes.Filter)
                                    {
                                        tf.EdffExtraFilters.Add(new EntryDataFiguresFilter(edf, !baseFilterUsed)); // if base filter used then no ED identified
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the sample A versus sample B comparison in three stages: build one result per
        /// tested item, stream every filtered row into the counters, then turn the counters into
        /// confidence values. ShowPercentDone receives 0, 2, 5, then 5 to 90 across the rows, then
        /// 90. A cancellation returns at the next check and skips the final ReportProgress(100). An
        /// exception is shown in a message box and is still followed by that report.
        /// </summary>
        private void CalculateDistinctResults()
        {
            ShowPercentDone(0);

            if (workerDrillDown.CancellationPending)
            {
                return;
            }

            // One DataLog is shared by every filter and record check in this run. Both result
            // lists are replaced, so results from an earlier run are dropped.
            DataLog dl = new DataLog("", "", 100L);
            dcrCollection = new List<DistinctionCompareResult>();
            dcrStripped = new List<DistinctionCompareResult>();

            try
            {
                DataRecordBlock drb = dfd.drb;
                DataTable dt = drb.DataTable;

                ShowPercentDone(2);

                // work out where the distinction numbers go for questions
                foreach (EntryDataFigures edf in DrillDownEntries)
                {
                    if (workerDrillDown.CancellationPending)
                    {
                        break;
                    }

                    Entry e = edf.Entry;

                    // Only questions and variables produce results, and all results for one entry
                    // are added consecutively; IncrementDistinctFigures relies on that grouping to
                    // read each entry's data once per row.
                    if (e.IsQuestionOrVariable)
                    {
                        QueVarEntry ve = (QueVarEntry)e;

                        if (ve.HasResponseFromList && ve.HasOnePlusResponses) // look for single, multiple response and nominal, ordinal lists
                        {
                            if (ve.HasScoreValues) // extra for almost any attribute list
                            {
                                // The Mean result comes before the entry's Response results. Its
                                // arrays hold sample A at index 0, sample B at 1 and rows in both
                                // at 2; it gets SumTest and SsqTest but no CountTest.
                                DistinctionCompareResult dcr = new DistinctionCompareResult
                                {
                                    Dct = DistinctionCompareType.Mean,
                                    Edf = edf,
                                    SampleTest = new double[3],
                                    TotalTest = new double[3],
                                    TotalSquaredTest = new double[3],
                                    SumTest = new double[3],
                                    SsqTest = new double[3]
                                };

                                dcrCollection.Add(dcr);
                            }

                            foreach (Response r in ve.ResponseList)
                            {
                                // Only unscored, unsuppressed responses that have text and need a
                                // data location get a proportion test; scored responses feed the
                                // Mean result instead.
                                if (r.NeedsDataLocation && !r.Suppress && double.IsNaN(r.Score) && !string.IsNullOrWhiteSpace(r.Text))
                                {
                                    DistinctionCompareResult dcr = new DistinctionCompareResult
                                    {
                                        Dct = DistinctionCompareType.Response,
                                        Edf = edf,
                                        Response = r,
                                        ResponseNumber = r.ResponseNumber,
                                        SampleTest = new double[3],
                                        TotalTest = new double[3],
                                        TotalSquaredTest = new double[3],
                                        CountTest = new double[3]
                                    };

                                    dcrCollection.Add(dcr);
                                }
                            }
                        }
                        else if (ve.HasResponseAsValue && (ve.AnswerType == AnswerType.Integer || ve.AnswerType == AnswerType.Decimal))
                        {
                            // Each numeric value entry gets one Value result with the same arrays
                            // as Mean, since both are tested the same way in
                            // CalculateDistinctStats.
                            DistinctionCompareResult dcr = new DistinctionCompareResult
                            {
                                Dct = DistinctionCompareType.Value,
                                Edf = edf,
                                SampleTest = new double[3],
                                TotalTest = new double[3],
                                TotalSquaredTest = new double[3],
                                SumTest = new double[3],
                                SsqTest = new double[3]
                            };

                            dcrCollection.Add(dcr);
                        }
                    }
                }

                if (workerDrillDown.CancellationPending)
                {
                    return;
                }

                ShowPercentDone(5);

                int pc = 0;

                // scan records, filtering, working out sig testing on the flow
                foreach (DataRow dr in dt.Rows)
                {
                    if (workerDrillDown.CancellationPending)
                    {
                        break;
                    }

                    pc++;
                    // The row scan fills 5 to 90 percent using integer arithmetic; row 50 of 200
                    // gives 5 + 4250 / 200 = 26. An empty table skips the loop, so this division
                    // never runs with a zero row count.
                    ShowPercentDone(5 + (85*pc)/dt.Rows.Count);

                    // Rows that fail the general filters are dropped before any sample check.
                    bool fnd = IsRecordNeeded(dl, drb, dr, FilterOrDistinction.Filter);

                    if (fnd)
                    {
                        bool forSampleA = IsRecordNeeded(dl, drb, dr, FilterOrDistinction.SampleA);
                        // Without sample B filters, sample B is every filtered row outside sample
                        // A, so no row can be in both. With them, B is tested on its own, so a row
                        // may be in both or in neither. An empty sample A list passes every row.
                        bool forSampleB = !forSampleA;

                        if (DrillDownSampleB.Count > 0) // sample B filters outside sample A
                        {
                            forSampleB = IsRecordNeeded(dl, drb, dr, FilterOrDistinction.SampleB);
                        }

                        // A row in neither sample keeps Unknown, which IncrementDistinctFigures
                        // ignores.
                        WhichDistinction wd = WhichDistinction.Unknown;

                        if (forSampleA && forSampleB)
                        {
                            wd = WhichDistinction.Both;
                        }
                        else if (forSampleA)
                        {
                            wd = WhichDistinction.SampleA;
                        }
                        else if (forSampleB)
                        {
                            wd = WhichDistinction.SampleB;
                        }

                        IncrementDistinctFigures(dl, dr, wd);
                    }
                }

                if (workerDrillDown.CancellationPending)
                {
                    return;
                }

                ShowPercentDone(90);
                // The stats run only after every row has been counted, because they fold and
                // compare the finished totals.
                CalculateDistinctStats(dl);

                if (workerDrillDown.CancellationPending)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            workerDrillDown.ReportProgress(100);
        }

        // put tables side by side and see if scores sig test ok
        private void IncrementDistinctFigures(DataLog dl, DataRow dr, WhichDistinction wd)
        {
            try
            {
                // Weights apply only to standard tables; any other table type counts each row as
                // 1. wts, the squared weight, is summed into TotalSquaredTest.
                double wt = 1.0;
            
                if (tftGlobal == TableFiguresType.Standard)
                {
                    wt = GetWeight(dl, dr);
                }

                double wts = wt*wt;
                // whichIndex picks the array slot: 0 for sample A only, 1 for sample B only and 2
                // for rows in both. A row in neither sample returns before any counting.
                int whichIndex = -1;

                if (wd == WhichDistinction.SampleA)
                {
                    whichIndex = 0;
                }
                else if (wd == WhichDistinction.SampleB)
                {
                    whichIndex = 1;
                }
                else if (wd == WhichDistinction.Both)
                {
                    whichIndex = 2;
                }
                else
                {
                    return;
                }

                DataRecordBlock drb = dfd.drb;
                RawSerialDetail rsd = new RawSerialDetail((long) dr[(int)DataConstants.ColumnSerial], (int) dr[(int)DataConstants.ColumnSequence]);
                DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, dl);
                DataLogItemTypes dlit = DataLogItemTypes.Unknown;
                EntryDataFigures oldedf = null;

                // The outer loop steps one result at a time but does work only at the first result
                // of each entry. The inner loop then handles that entry's whole consecutive group,
                // and the later results of the same entry are skipped because their Edf equals
                // oldedf.
                for (int f = 0; f < dcrCollection.Count; f++)
                {
                    DistinctionCompareResult dcr = dcrCollection[f];

                    if (dcr.Edf != oldedf)
                    {
                        oldedf = dcr.Edf;
                        EntryDataFigures edf = dcr.Edf;
                        Entry e = edf.Entry;
                        drqc.Entry = e;

                        // When IsFiltered returns true, the entry's whole group of results is left
                        // uncounted for this row.
                        if (!drb.IsFiltered(drqc, ref dlit)) // anomaly/error data?
                        {
                            int rc = 0;
                            int[] multiintdata = null;

                            if (e.AnswerType == AnswerType.IntLists)
                            {
                                rc = GetCell.GetIntFromDR(dr[edf.ColumnInData]);

                                // With DistinctionIgnoreEmpty set, an unanswered single-choice
                                // value (0 or below) skips the entry. The continue moves on to the
                                // next result, which belongs to the same entry and is therefore
                                // skipped too.
                                if (tosGlobal.DistinctionIgnoreEmpty && rc <= 0)
                                {
                                    continue;
                                }
                            }
                            else if (e.AnswerType == AnswerType.MultiResponse)
                            {
                                string data = GetCell.GetStringFromDR(dr[edf.ColumnInData]);

                                if (!string.IsNullOrWhiteSpace(data))
                                {
                                    multiintdata = DataConvert.GetMultiIntFromDataQuick(data);
                                }

                                // The same rule applies to multi-response data: a blank or empty
                                // choice list skips the whole entry when DistinctionIgnoreEmpty is
                                // set.
                                if (tosGlobal.DistinctionIgnoreEmpty && (multiintdata == null || multiintdata.Length == 0))
                                {
                                    continue;
                                }
                            }

                            // Example of the group walk: results [Mean q1, Response q1 r1,
                            // Response q1 r2, Value q2] starting at f = 0 process the first three
                            // and break when g reaches q2.
                            for (int g = f; g < dcrCollection.Count; g++)
                            {
                                dcr = dcrCollection[g];

                                if (g != f && dcr.Edf != oldedf) // moved on to different question
                                {
                                    break;
                                }

                                if (dcr.Dct == DistinctionCompareType.Response)
                                {
                                    // Every counted row adds to this response's base whatever it
                                    // answered; the hit count grows only when the row chose this
                                    // response.
                                    dcr.SampleTest[whichIndex] += 1.0;
                                    dcr.TotalTest[whichIndex] += wt;
                                    dcr.TotalSquaredTest[whichIndex] += wts;

                                    // Rows in both samples add to the base in slot 2 but never to
                                    // CountTest, so CountTest[2] stays 0.
                                    if (wd != WhichDistinction.Both)
                                    {
                                        if (e.AnswerType == AnswerType.IntLists)
                                        {
                                            if (rc == dcr.ResponseNumber)
                                            {
                                                dcr.CountTest[whichIndex] += wt;
                                            }
                                        }
                                        else if (e.AnswerType == AnswerType.MultiResponse)
                                        {
                                            // Contains here is the LINQ extension over the parsed
                                            // int array.
                                            if (multiintdata != null && multiintdata.Contains(dcr.ResponseNumber))
                                            {
                                                dcr.CountTest[whichIndex] += wt;
                                            }
                                        }
                                    }
                                }
                                else if (dcr.Dct == DistinctionCompareType.Mean)
                                {
                                    QueVarEntry qve = (QueVarEntry) e;

                                    if (e.AnswerType == AnswerType.IntLists)
                                    {
                                        // A value of 0 or below adds nothing to the mean, not even
                                        // to its base.
                                        if (rc > 0)
                                        {
                                            Response r = qve.ResponseList.GetResponseNumber(rc);

                                            if (r.NeedsDataLocation && !double.IsNaN(r.Score))
                                            {
                                                dcr.SampleTest[whichIndex] += 1.0;
                                                dcr.TotalTest[whichIndex] += wt;
                                                dcr.TotalSquaredTest[whichIndex] += wts;

                                                if (wd != WhichDistinction.Both)
                                                {
                                                    dcr.SumTest[whichIndex] += (wt*r.Score);
                                                    dcr.SsqTest[whichIndex] += (wt*r.Score*r.Score);
                                                }
                                            }
                                       }
                                    }
                                    else if (e.AnswerType == AnswerType.MultiResponse)
                                    {
                                        if (multiintdata != null)
                                        {
                                            // Only the first scored response in the row's choices
                                            // counts, so a multi-response row adds at most one
                                            // score. Example: choices 2 and 5 where only 5 scores
                                            // 4, weight 2, add 1 to SampleTest, 2 to TotalTest, 4
                                            // to TotalSquaredTest, 8 to SumTest and 32 to SsqTest.
                                            foreach (int rn in multiintdata)
                                            {
                                                Response r = qve.ResponseList.GetResponseNumber(rn);

                                                if (r.NeedsDataLocation && !double.IsNaN(r.Score))
                                                {
                                                    dcr.SampleTest[whichIndex] += 1.0;
                                                    dcr.TotalTest[whichIndex] += wt;
                                                    dcr.TotalSquaredTest[whichIndex] += wts;

                                                    if (wd != WhichDistinction.Both)
                                                    {
                                                        dcr.SumTest[whichIndex] += (wt * r.Score);
                                                        dcr.SsqTest[whichIndex] += (wt * r.Score * r.Score);
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (dcr.Dct == DistinctionCompareType.Value)
                                {
                                    // A blank value leaves the row out of this result. The casts
                                    // below are unboxings, so the column must hold exactly a long
                                    // for Integer entries and a double for Decimal ones; otherwise
                                    // the cast throws and the catch reports it.
                                    if (dr[edf.ColumnInData] != DBNull.Value)
                                    {
                                        double val = double.NaN;

                                        if (e.AnswerType == AnswerType.Integer)
                                        {
                                            val = (long) dr[edf.ColumnInData];
                                        }
                                        else if (e.AnswerType == AnswerType.Decimal)
                                        {
                                            val = (double) dr[edf.ColumnInData];
                                        }

                                        dcr.SampleTest[whichIndex] += 1.0;
                                        dcr.TotalTest[whichIndex] += wt;
                                        dcr.TotalSquaredTest[whichIndex] += wts;

                                        // Rows in both samples add only to the base counters in
                                        // slot 2; the weighted sums come from single-sample rows.
                                        if (wd != WhichDistinction.Both)
                                        {
                                            dcr.SumTest[whichIndex] += (wt*val);
                                            dcr.SsqTest[whichIndex] += (wt*val*val);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // after we've got the counts, let's work out the stats
        private void CalculateDistinctStats(DataLog dl)
        {
            // Turns the finished counters into significance values: a proportion test for Response
            // results and a t-test for Mean and Value results, storing formatSIG and Worse. A
            // result that fails its size check keeps its existing values. At or below a boundary
            // setting, the overlap in slot 2 is folded into both samples. At the exact boundary
            // values, its size is also passed to the test as an offset.
            try
            {
                // meanResultDisplay steers the mean tests and wantedResultDisplay the proportion
                // tests; both format values are read as integers.
                int meanResultDisplay = (int)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.PercentageConfidenceLead, tosGlobal.fsl);
                int wantedResultDisplay = (int)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.SigDifferenceBracket, tosGlobal.fsl);

                for (int f = 0; f < dcrCollection.Count; f++)
                {
                    DistinctionCompareResult dcr = dcrCollection[f];

                    if (dcr.Dct == DistinctionCompareType.Response)
                    {
                        double offset = 0.0;

                        // Folding adds the overlap rows' base, weighted total and hits into both
                        // samples, but not TotalSquaredTest, which the proportion test does not
                        // take.
                        if (wantedResultDisplay <= (int)DistinctionCompareResult.DistinctDisplay.TotalBoundaryIsAnd)
                        {
                            dcr.SampleTest[0] += dcr.SampleTest[2];
                            dcr.SampleTest[1] += dcr.SampleTest[2];
                            dcr.TotalTest[0] += dcr.TotalTest[2];
                            dcr.TotalTest[1] += dcr.TotalTest[2];
                            dcr.CountTest[0] += dcr.CountTest[2];
                            dcr.CountTest[1] += dcr.CountTest[2];
                        }

                        // The offset is read from slot 2, which folding leaves unchanged, so it is
                        // the count of rows found in both samples.
                        if (wantedResultDisplay == (int)DistinctionCompareResult.DistinctDisplay.TotalBoundaryIsOr || wantedResultDisplay == (int)DistinctionCompareResult.DistinctDisplay.TotalBoundaryIsAnd)
                        {
                            offset = dcr.SampleTest[2];
                        }

                        // The minimum cell size comes from tfNow's options, whereas the display
                        // settings above come from tosGlobal.
                        double minSampleSize = HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.CellSize, tfNow.Tos.fsl);

                        // stop this being misleading with small numbers
                        if (dcr.SampleTest[0] >= minSampleSize && dcr.SampleTest[1] >= minSampleSize && dcr.TotalTest[0] >= 1.0 && dcr.TotalTest[1] >= 1.0)
                        {
                            double zscore = 0.0;
                            bool isWorse = false;

                            // GetPropValue returns the z-score and, through isWorse, the direction
                            // flag stored on the result.
                            zscore = PortableStats.GetPropValue(wantedResultDisplay, dcr.SampleTest[0], dcr.SampleTest[1], offset, dcr.TotalTest[0], dcr.TotalTest[1], dcr.CountTest[0], dcr.CountTest[1], out isWorse, false);
                            dcr.Worse = isWorse;
                            dcr.formatSIG = PortableStats.ZValuetoPercentage(zscore); // use z-value to convert to percentage confidence
                        }
                    }
                    else if (dcr.Dct == DistinctionCompareType.Mean || dcr.Dct == DistinctionCompareType.Value)
                    {
                        // This size check runs before folding, so each single-sample slot needs at
                        // least one row of its own; a result with no A-only rows fails even if
                        // many rows fall in both.
                        if (dcr.SampleTest[0] >= 1.0 && dcr.SampleTest[1] >= 1.0 && dcr.TotalTest[0] >= 1.0 && dcr.TotalTest[1] >= 1.0)
                        {
                            double offset = 0.0;

                            if (meanResultDisplay <= 3)
                            {
                                dcr.SampleTest[0] += dcr.SampleTest[2];
                                dcr.SampleTest[1] += dcr.SampleTest[2];
                                dcr.TotalTest[0] += dcr.TotalTest[2];
                                dcr.TotalTest[1] += dcr.TotalTest[2];
                                dcr.TotalSquaredTest[0] += dcr.TotalSquaredTest[2];
                                dcr.TotalSquaredTest[1] += dcr.TotalSquaredTest[2];
                                dcr.SumTest[0] += dcr.SumTest[2];
                                dcr.SumTest[1] += dcr.SumTest[2];
                                dcr.SsqTest[0] += dcr.SsqTest[2];
                                dcr.SsqTest[1] += dcr.SsqTest[2];
                            }

                            if (meanResultDisplay == 3)
                            {
                                offset = dcr.SampleTest[2];
                            }

                            // The t-test receives, for each sample, the unweighted count, the
                            // weighted total, the sum of squared weights, the weighted sum and the
                            // weighted sum of squares.
                            double zscore = PortableStats.GetTTestProbability(meanResultDisplay, dcr.SampleTest[0], dcr.SampleTest[1], offset, dcr.TotalTest[0], dcr.TotalTest[1], dcr.TotalSquaredTest[0], dcr.TotalSquaredTest[1], dcr.SumTest[0], dcr.SumTest[1], dcr.SsqTest[0], dcr.SsqTest[1]);
                            dcr.formatSIG = PortableStats.ProbabilityToPercentageTruncated(zscore); // use t-value to convert to percentage confidence

                            // flag up if averages are different independent of t-test result
                            double meanA = dcr.SumTest[0] / dcr.TotalTest[0];
                            double meanB = dcr.SumTest[1] / dcr.TotalTest[1];

                            // Worse is set only when sample B's weighted mean is higher, and it is
                            // never cleared here. Example: SumTest 30 over TotalTest 10 gives
                            // meanA 3, and 48 over 12 gives meanB 4, so Worse is true.
                            if (meanB > meanA)
                            {
                                dcr.Worse = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds every table brush from colour strings in the options by prefixing '#', so the
        /// strings are stored without it; FFFFFF becomes #FFFFFF. A string the converter cannot
        /// parse makes the call throw, and nothing here catches it, so brushes assigned before the
        /// failing one stay changed.
        /// </summary>
        public static void CreateBrushes(TableStyleBrushes Tsb, TableOptionsSettings Tos)
        {
            Tsb.ScbEmpty = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourWhite));
            Tsb.ScbLabels = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourLabel));
            Tsb.ScbUnweighted = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFontColourUnweighted));
            Tsb.ScbMarker = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFontColourMarker));
            Tsb.ScbStats = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFontColourStats));
            Tsb.ScbHorizontal = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFontColourHorizontal));

            Tsb.ScbLowerA = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerA));
            Tsb.ScbLowerB = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerB));
            Tsb.ScbLowerC = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerC));

            Tsb.ScbHigherA = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherA));
            Tsb.ScbHigherB = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherB));
            Tsb.ScbHigherC = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherC));

            Tsb.ScbBorder = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Tos.StrBorderColour));
        }

        /// <summary>
        /// Multiplies each option font size by DpiScale and stores the result on Tss; SizeLabel 10
        /// at a scale of 1.25 gives 12.5. Only the scaled copies change, and Tos keeps the raw
        /// sizes.
        /// </summary>
        public static void CreateSizes(TableStyleSizes Tss, TableOptionsSettings Tos, double DpiScale)
        {
            Tss.SizeTitleScaled = (Tos.SizeTitle * DpiScale);
            Tss.SizeLabelScaled = (Tos.SizeLabel * DpiScale);
            Tss.SizeIdentifierScaled = (Tos.SizeIdentifier * DpiScale);
            Tss.SizeMarkerScaled = (Tos.SizeMarker * DpiScale);
            Tss.SizeNormalScaled = (Tos.SizeNormal * DpiScale);
            Tss.SizePercentageScaled = (Tos.SizePercentage * DpiScale);
            Tss.SizeUnweightedScaled = (Tos.SizeUnweighted * DpiScale);
            Tss.SizeMeansScaled = (Tos.SizeMeans * DpiScale);
        }
    }
}
