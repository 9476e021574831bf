/*
 * Lays out and fills the number grids of a cross-table whose rows and columns each come from an
 * EntryDataFigures. MakeTableArray must run first. It counts the normal categories on each side
 * and numbers the extra rim slots after them: total, rest, unweighted, missing, count, then stats.
 * It then allocates zeroed count matrices sized NumAll by NumAll. CalculateVertical,
 * CalculateHorizontal and CalculateESS read those matrices and the slot indices held in TrdRows
 * and TrdCols. For the column side, GetColumnsToCompare builds symmetric lists of which normal
 * columns are tested against each other. DistinctionCompareResult orders comparison results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    public class TableFigures
    {
        public List<EntryDataFiguresFilter> EdffExtraFilters { get; set; }

        public TableRimDetails TrdCols { get; set; }
        public TableRimDetails TrdRows { get; set; }
        public TableFiguresType TftToShow { get; set; }

        public TableOptionsSettings Tos { get; set; }

        public List<double>[,] AllMarkerPropLevels { get; set; }
        public List<double>[] AllMarkerMeanLevels { get; set; }

        /// <summary>
        /// Each list entry is one array of length TrdRows.NumAll. CalculateESS reads entries 0 to
        /// WhichOverlapping.Count-1, so these lists need at least that many entries.
        /// </summary>
        public List<double[]> RawCountsOverlapping { get; set; }
        public List<double[]> WeightedCountsOverlapping { get; set; }
        public List<double[]> WeightedSquaredOverlapping { get; set; }
        public List<double[]> EffectiveSampleSizeOverlapping { get; set; }

        public double IntervalSigLevelA { get; set; }
        public double IntervalSigLevelB { get; set; }
        public double IntervalSigLevelC { get; set; }

        //final output
        public double[,] RawCounts { get; set; }
        /// <summary>
        /// Matrices are indexed [row slot, column slot], with slot numbers taken from TrdRows and
        /// TrdCols.
        /// </summary>
        public double[,] WeightedCounts { get; set; }
        public double[,] WeightedSquared { get; set; }
        public double[,] EffectiveSampleSize { get; set; }

        /// <summary>
        /// Values are fractions of a base, such as 0.25, not multiplied by 100. Cells with a zero
        /// base, and stats slots, stay 0.
        /// </summary>
        public double[,] VerticalPercentages { get; set; }
        public double[,] HorizontalPercentages { get; set; }

        public double[,] StatsTotalTestValues { get; set; }

        public int[,] IntMarkers { get; set; }

        /// <summary>
        /// One entry per normal column: a sorted list of the other columns it is compared with, or
        /// null when there are none.
        /// </summary>
        public List<int>[] ColumnsToCompare { get; set; }

        /// <summary>
        /// Only its Count is read here, to size the overlapping ESS.
        /// </summary>
        public Dictionary<long, int> WhichOverlapping { get; set; }

        public List<string> StrAllMarkers { get; set; }
        public bool IsWeighted { get; set; }

        /// <summary>
        /// Both sides start with every slot index at -1. Tos must be set before MakeTableArray,
        /// which reads its flags.
        /// </summary>
        public TableFigures(TableOptionsSettings tosNew)
        {
            TrdCols = new TableRimDetails(TableColOrRow.Col);
            TrdRows = new TableRimDetails(TableColOrRow.Row);

            Tos = tosNew;
        }

        /// <summary>
        /// Slots are numbered in order: normals, then total, then (rows only) total rest,
        /// unweighted when weighted, missing and count, then stats. For example, an unweighted row
        /// side with 2 integer values and SDVRow gets normals 0-1, total 2, rest 3, missing 4,
        /// NumNormalPlus 5, then base 5, base rest 6, sum 7, sum of squares 8, mean 9, SDV 10, so
        /// NumAll is 11.
        /// </summary>
        public void MakeTableArray(int formatSHG, int formatSIG)
        {
            // ClearDerivedData has to run before ClearRimSettings, because it uses the old slot
            // indices and NumAll to zero the stats cells of the old matrices.
            ClearDerivedData();

            TrdCols.ClearRimSettings();
            TrdRows.ClearRimSettings();

            #region get normals
            TrdCols.NumNormal = 0;
            if (TrdCols.Edf != null)
            {
                if (TrdCols.Edf.Dilt == DataInfoListType.ResponseNumbers)
                {
                    TrdCols.NumNormal = TrdCols.Edf.EdfriList.Count;
                    // NumNormal is already set here, which GetColumnsToCompare needs to size
                    // ColumnsToCompare. Comparisons are only built for columns.
                    GetColumnsToCompare(formatSHG);
                }
                else if (TrdCols.Edf.Dilt == DataInfoListType.Integers)
                {
                    TrdCols.NumNormal = TrdCols.Edf.LongValues.Count;
                    TrdCols.Edf.HasStats = true;
                }
                else if (TrdCols.Edf.Dilt == DataInfoListType.Doubles)
                {
                    TrdCols.NumNormal = TrdCols.Edf.DoubleValues.Count;
                    TrdCols.Edf.HasStats = true;
                }

                if (TrdCols.Edf.Dilt == DataInfoListType.Strings)
                {
                    TrdCols.NumNormal = TrdCols.Edf.StrValues.Count;
                }

                if (TrdCols.Edf.Dilt == DataInfoListType.DateTimes)
                {
                    TrdCols.NumNormal = TrdCols.Edf.DtValues.Count;
                }
            }

            TrdCols.NumAll = TrdCols.NumNormal;
            // Post-increment gives the slot the current NumAll and then grows the count, so the
            // total always follows the last normal.
            TrdCols.WhichIsTotal = TrdCols.NumAll++;
            if (IsWeighted) TrdCols.WhichIsUnweighted = TrdCols.NumAll++;
            // Missing and count slots exist only when there are normal categories. With none,
            // HasStats is cleared so no stats slots are added. A non-zero NumNormal implies Edf is
            // not null.
            if (TrdCols.NumNormal > 0)
            {
                TrdCols.WhichIsMissing = TrdCols.NumAll++;
                if (TrdCols.Edf.Dilt == DataInfoListType.ResponseNumbers && TrdCols.Edf.Entry.AnswerType == AnswerType.Multi) TrdCols.WhichIsCount = TrdCols.NumAll++;
            }
            else if (TrdCols.Edf != null) TrdCols.Edf.HasStats = false;

            // Slots below NumNormalPlus hold counts and get percentages; the stats slots added
            // after it do not.
            TrdCols.NumNormalPlus = TrdCols.NumAll;

            if (TrdCols.Edf != null && TrdCols.Edf.HasStats)
            {
                TrdCols.WhichIsStatsBase = TrdCols.NumAll++;
                TrdCols.WhichIsStatsSum = TrdCols.NumAll++;
                TrdCols.WhichIsStatsSumSquares = TrdCols.NumAll++;
                TrdCols.WhichIsStatsMean = TrdCols.NumAll++;
                if (Tos.SDVCol) TrdCols.WhichIsStatsSDV = TrdCols.NumAll++;
            }
            #endregion
            #region set all rim totals

            // The display order (unweighted, ESS, total, missing, normals, count, mean, SDV) is
            // separate from slot order. Normals are one entry for the whole block, and ESS has a
            // rim entry but no matrix slot.
            TrdCols.TrWhichToShow = new List<TableRim>();
            


            // WhichIsUnweighted is 0 or more only when IsWeighted, since ClearRimSettings reset it
            // to -1.
            if (TrdCols.WhichIsUnweighted >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.TotalUnweighted);
                TrdCols.TrWhichToShow.Add(trrNew);
            }
            if (IsWeighted && Tos.ESSCol)
            {
                TableRim trrNew = new TableRim(TableRimType.TotalESS);
                TrdCols.TrWhichToShow.Add(trrNew);
            }

            {
                TableRim trrNew = new TableRim(TableRimType.TotalNormal);
                TrdCols.TrWhichToShow.Add(trrNew);
            }

            if (Tos.MissingCol && TrdCols.WhichIsMissing >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Missing);
                TrdCols.TrWhichToShow.Add(trrNew);
            }

            if (TrdCols.NumNormal > 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Normal);
                TrdCols.TrWhichToShow.Add(trrNew);
            }

            if (Tos.CountCol && TrdCols.WhichIsCount >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Count);
                TrdCols.TrWhichToShow.Add(trrNew);
            }

            if (TrdCols.Edf != null && TrdCols.Edf.HasStats)
            {
                TableRim trrNew = new TableRim(TableRimType.StatsMean);
                TrdCols.TrWhichToShow.Add(trrNew);
                if (Tos.SDVCol)
                {
                    trrNew = new TableRim(TableRimType.StatsStandardDeviation);
                    TrdCols.TrWhichToShow.Add(trrNew);
                }
            }
            #endregion
            #region get normals
            //set all total rows
            TrdRows.NumNormal = 0;

            if (TrdRows.Edf != null)
            {
                if (TrdRows.Edf.Dilt == DataInfoListType.ResponseNumbers)
                {
                    TrdRows.NumNormal = TrdRows.Edf.EdfriList.Count;
                }
                else if (TrdRows.Edf.Dilt == DataInfoListType.Integers)
                {
                    TrdRows.NumNormal = TrdRows.Edf.LongValues.Count;
                    TrdRows.Edf.HasStats = true;
                }
                else if (TrdRows.Edf.Dilt == DataInfoListType.Doubles)
                {
                    TrdRows.NumNormal = TrdRows.Edf.DoubleValues.Count;
                    TrdRows.Edf.HasStats = true;
                }

                if (TrdRows.Edf.Dilt == DataInfoListType.Strings)
                {
                    TrdRows.NumNormal = TrdRows.Edf.StrValues.Count;
                }

                if (TrdRows.Edf.Dilt == DataInfoListType.DateTimes)
                {
                    TrdRows.NumNormal = TrdRows.Edf.DtValues.Count;
                }
            }

            TrdRows.NumAll = TrdRows.NumNormal;
            TrdRows.WhichIsTotal = TrdRows.NumAll++;
            // Rows also get a total-rest slot, and a base-rest slot in the stats block below;
            // columns have neither.
            TrdRows.WhichIsTotalRest = TrdRows.NumAll++;
            if (IsWeighted) TrdRows.WhichIsUnweighted = TrdRows.NumAll++;
            if (TrdRows.NumNormal > 0)
            {
                TrdRows.WhichIsMissing = TrdRows.NumAll++;
                if (TrdRows.Edf.Dilt == DataInfoListType.ResponseNumbers && TrdRows.Edf.Entry.AnswerType == AnswerType.Multi) TrdRows.WhichIsCount = TrdRows.NumAll++;
            }
            else if (TrdRows.Edf != null) TrdRows.Edf.HasStats = false;

            TrdRows.NumNormalPlus = TrdRows.NumAll;

            if (TrdRows.Edf != null && TrdRows.Edf.HasStats)
            {
                TrdRows.WhichIsStatsBase = TrdRows.NumAll++;
                TrdRows.WhichIsStatsBaseRest = TrdRows.NumAll++;
                TrdRows.WhichIsStatsSum = TrdRows.NumAll++;
                TrdRows.WhichIsStatsSumSquares = TrdRows.NumAll++;
                TrdRows.WhichIsStatsMean = TrdRows.NumAll++;
                if (Tos.SDVRow) TrdRows.WhichIsStatsSDV = TrdRows.NumAll++;
            }

            TrdRows.TrWhichToShow = new List<TableRim>();
            if (TrdRows.WhichIsUnweighted >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.TotalUnweighted);
                TrdRows.TrWhichToShow.Add(trrNew);
            }
            if (IsWeighted && Tos.ESSRow)
            {
                TableRim trrNew = new TableRim(TableRimType.TotalESS);
                TrdRows.TrWhichToShow.Add(trrNew);
            }

            {
                TableRim trrNew = new TableRim(TableRimType.TotalNormal);
                TrdRows.TrWhichToShow.Add(trrNew);
            }

            if (Tos.MissingRow && TrdRows.WhichIsMissing >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Missing);
                TrdRows.TrWhichToShow.Add(trrNew);
            }

            if (TrdRows.NumNormal > 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Normal);
                TrdRows.TrWhichToShow.Add(trrNew);
            }

            if (Tos.CountRow && TrdRows.WhichIsCount >= 0)
            {
                TableRim trrNew = new TableRim(TableRimType.Count);
                TrdRows.TrWhichToShow.Add(trrNew);
            }

            if (TrdRows.Edf != null && TrdRows.Edf.HasStats)
            {
                TableRim trrNew = new TableRim(TableRimType.StatsMean);
                TrdRows.TrWhichToShow.Add(trrNew);
                if (Tos.SDVRow)
                {
                    trrNew = new TableRim(TableRimType.StatsStandardDeviation);
                    TrdRows.TrWhichToShow.Add(trrNew);
                }
            }
            #endregion

            // Fresh arrays start at zero, so the counts from any earlier run are dropped.
            // EffectiveSampleSize is not allocated here but in CalculateESS.
            RawCounts = new double[TrdRows.NumAll, TrdCols.NumAll];
            WeightedCounts = new double[TrdRows.NumAll, TrdCols.NumAll];
            WeightedSquared = new double[TrdRows.NumAll, TrdCols.NumAll];

            // The per-pair overlapping accumulators start empty, as the significance tests (formatSIG
            // above 4) and the overlap ESS (CalculateESS(true), also asked for by TTV above 2) fill
            // them; WhichOverlapping.Count matches their lengths.
            {
                WhichOverlapping = new Dictionary<long, int>();
                RawCountsOverlapping = new List<double[]>();
                WeightedCountsOverlapping = new List<double[]>();
                WeightedSquaredOverlapping = new List<double[]>();
            }
        }

        /// <summary>
        /// Drops every derived result but keeps the count matrices. In those, only cells in a stats
        /// mean or SDV row or column are zeroed. Sum and base cells, and WeightedSquared, are left
        /// as they are.
        /// </summary>
        public void ClearDerivedData()
        {
            VerticalPercentages = null;
            HorizontalPercentages = null;
            EffectiveSampleSize = null;
            StatsTotalTestValues = null;
            IntMarkers = null;
            AllMarkerPropLevels = null;
            AllMarkerMeanLevels = null;
            StrAllMarkers = null;

            if (RawCounts != null)
            {
                for (int i = 0; i < TrdRows.NumAll; i++)
                {
                    bool Stt = TrdRows.IsRimStats(i);
                    for (int j = 0; j < TrdCols.NumAll; j++)
                    {
                        if (Stt || TrdCols.IsRimStats(j))
                        {
                            RawCounts[i, j] = 0;
                            if (WeightedCounts != null) WeightedCounts[i, j] = 0;
                        }
                    }
                }
            }
        }

        #region calculate percentages
        /// <summary>
        /// Divides each cell by a column base, using weighted or raw counts as TftToShow selects.
        /// Rim rows below NumNormalPlus always use the total row.
        /// </summary>
        public void CalculateVertical()
        {
            double[,] useCounts = null;
            if (TftToShow == TableFiguresType.Weighted)
            {
                useCounts = WeightedCounts;
            }
            else
            {
                useCounts = RawCounts;
            }

            VerticalPercentages = new double[TrdRows.NumAll, TrdCols.NumAll];

            double[] basesToUse = new double[TrdCols.NumNormalPlus];

            for (int i = 0; i < TrdCols.NumNormalPlus; i++) basesToUse[i] = useCounts[TrdRows.WhichIsTotal, i];

            for (int sArray = TrdRows.NumNormal; sArray < TrdRows.NumNormalPlus; sArray++)
            {
                for (int sOpp = 0; sOpp < TrdCols.NumNormalPlus; sOpp++)
                {
                    if (basesToUse[sOpp] != 0)
                    {
                        VerticalPercentages[sArray, sOpp] = useCounts[sArray, sOpp] / basesToUse[sOpp];
                    }
                }
            }

            // Normal rows run in order. A response marked BaseForFollowing swaps in its own counts
            // as the base for itself and every later normal row. For example, with a total of 200
            // and a count of 50, the cell is 0.25. If row 1 is a base row with 80, it shows 1.0,
            // and a count of 20 in row 2 gives 0.25.
            for (int i = 0; i < TrdRows.NumNormal; i++)
            {
                EntryDataFigures edfHere = TrdRows.Edf;
                if (edfHere != null && edfHere.Dilt == DataInfoListType.ResponseNumbers && edfHere.EdfriList[i].Response.BaseForFollowing)
                    for (int sOpp = 0; sOpp < TrdCols.NumNormalPlus; sOpp++) basesToUse[sOpp] = useCounts[i, sOpp];

                for (int sOpp = 0; sOpp < TrdCols.NumNormalPlus; sOpp++)
                {
                    if (basesToUse[sOpp] != 0)
                    {
                        VerticalPercentages[i, sOpp] = useCounts[i, sOpp] / basesToUse[sOpp];
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CalculateVertical across the diagonal. Each row's base is its total-column
        /// count, and BaseForFollowing is taken from the column responses.
        /// </summary>
        public void CalculateHorizontal()
        {
            double[,] useCounts;
            if (TftToShow == TableFiguresType.Weighted)
            {
                useCounts = WeightedCounts;
            }
            else
            {
                useCounts = RawCounts;
            }

            HorizontalPercentages = new double[TrdRows.NumAll, TrdCols.NumAll];

            double[] basesToUse = new double[TrdRows.NumNormalPlus];

            for (int i = 0; i < TrdRows.NumNormalPlus; i++) basesToUse[i] = useCounts[i, TrdCols.WhichIsTotal];

            for (int sArray = TrdCols.NumNormal; sArray < TrdCols.NumNormalPlus; sArray++)
            {
                for (int sOpp = 0; sOpp < TrdRows.NumNormalPlus; sOpp++)
                {
                    if (basesToUse[sOpp] != 0)
                    {
                        HorizontalPercentages[sOpp, sArray] = useCounts[sOpp, sArray] / basesToUse[sOpp];
                    }
                }
            }

            for (int i = 0; i < TrdCols.NumNormal; i++)
            {
                EntryDataFigures edfHere = TrdCols.Edf;
                if (edfHere != null && edfHere.Dilt == DataInfoListType.ResponseNumbers && edfHere.EdfriList[i].Response.BaseForFollowing)
                    for (int sOpp = 0; sOpp < TrdRows.NumNormalPlus; sOpp++) basesToUse[sOpp] = useCounts[sOpp, i];

                for (int sOpp = 0; sOpp < TrdRows.NumNormalPlus; sOpp++)
                {
                    if (basesToUse[sOpp] != 0)
                    {
                        HorizontalPercentages[sOpp, i] = useCounts[sOpp, i] / basesToUse[sOpp];
                    }
                }
            }
        }

        /// <summary>
        /// Effective sample size is (sum of weights)² / (sum of squared weights). For example,
        /// weights 2 and 1 give 9 / 5 = 1.8. Cells whose squared sum is 0 stay 0.
        /// </summary>
        public void CalculateESS(bool Overlap)
        {
            EffectiveSampleSize = new double[TrdRows.NumAll, TrdCols.NumAll];
            for (int j = 0; j < TrdCols.NumAll; j++)
            {
                for (int i = 0; i < TrdRows.NumAll; i++)
                {
                    if (WeightedSquared[i, j] != 0)
                    {
                        EffectiveSampleSize[i, j] = (WeightedCounts[i, j] * WeightedCounts[i, j]) / WeightedSquared[i, j];
                    }
                }
            }

            //not bothered about columns or rows hte same, doesn't make sense when response can only have 1 value anyway - except percentages of row total
            if (Overlap)
            {
                // Uses the same formula per overlap entry and row; it needs the overlapping lists
                // filled for every index in WhichOverlapping.
                EffectiveSampleSizeOverlapping = new List<double[]>();
                for (int o = 0; o < WhichOverlapping.Count; o++)
                {
                    EffectiveSampleSizeOverlapping.Add(new double[TrdRows.NumAll]);
                    for (int i = 0; i < TrdRows.NumAll; i++)
                    {
                        if (WeightedSquaredOverlapping[o][i] != 0)
                        {
                            EffectiveSampleSizeOverlapping[o][i] = (WeightedCountsOverlapping[o][i] * WeightedCountsOverlapping[o][i]) / WeightedSquaredOverlapping[o][i];
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for formatSHG of 0 or less, or without identifiers, and then leaves
        /// ColumnsToCompare as it was. Columns are grouped by TextForOver when formatSHG is 2 or
        /// 12, and by TextForHeader otherwise. A negative group value continues the current group.
        /// </summary>
        public void GetColumnsToCompare(int formatSHG)
        {
            if (formatSHG <= 0) return;

            try 
            {
                if (!TrdCols.Edf.HasIdentifiers) return;

                ColumnsToCompare = new List<int>[TrdCols.NumNormal];

                int currentHolder = 0;

                for (int i = 0; i < TrdCols.NumNormal; i++)
                {

                    EntryDataFiguresResponseInfo edfCore = TrdCols.Edf.EdfriList[i];

                    if (formatSHG == 2 || formatSHG == 12)
                    {
                        if (edfCore.TextForOver >= 0 && edfCore.TextForOver != currentHolder) currentHolder = edfCore.TextForOver;
                    }
                    else
                    {
                        if (edfCore.TextForHeader >= 0 && edfCore.TextForHeader != currentHolder) currentHolder = edfCore.TextForHeader;
                    }

                    // A column with an identifier is paired with every later identified column in
                    // its group. The scan stops at the first later column that opens another
                    // group. For example, identifiers A, B, C with header values 0, -1, 1 pair A
                    // with B but not C.
                    if (edfCore.Response.ColIdentifier != ' ')
                    {
                        for (int j = i + 1; j < TrdCols.NumNormal; j++)
                        {
                            EntryDataFiguresResponseInfo edfOppo = TrdCols.Edf.EdfriList[j];
                            if (formatSHG == 2 || formatSHG == 12)
                            {
                                if (edfOppo.TextForOver >= 0 && edfOppo.TextForOver != currentHolder) break;
                            }
                            else
                            {
                                if (edfOppo.TextForHeader >= 0 && edfOppo.TextForHeader != currentHolder) break;
                            }
                            if (edfOppo.Response.ColIdentifier != ' ')
                            {
                                AddCompareBothWays(i, j);
                            }
                        }

                        // Each character of StrColPlus names further partners by identifier,
                        // searched first among all later columns, across groups. '?' pairs with
                        // every later identified column until it meets one whose StrColPlus starts
                        // with '?'.
                        if (!string.IsNullOrWhiteSpace(edfCore.Response.StrColPlus))
                        {
                            string strCore = edfCore.Response.StrColPlus;
                            for (int iChar = 0; iChar < strCore.Length; iChar++)
                            {
                                char chrCheck = strCore[iChar];
                                bool hasDone = false;
                                for (int j = i + 1; j < TrdCols.NumNormal; j++)
                                {
                                    EntryDataFiguresResponseInfo edfOppo = TrdCols.Edf.EdfriList[j];
                                    if (edfOppo.Response.ColIdentifier != ' ')
                                    {
                                        if (chrCheck == '?' && !string.IsNullOrWhiteSpace(edfOppo.Response.StrColPlus) && edfOppo.Response.StrColPlus[0] == '?') break;
                                        if (edfOppo.Response.ColIdentifier == chrCheck || chrCheck == '?')
                                        {
                                            AddCompareBothWays(i, j);
                                            hasDone = true;
                                        }
                                    }
                                }
                                // A forward match or a '?' ends the scan of the remaining
                                // characters. Otherwise the nearest earlier column with that
                                // identifier is paired, and the next character is tried.
                                if (hasDone || chrCheck == '?') break;

                                for (int j = i - 1; j >= 0; j--)
                                {
                                    EntryDataFiguresResponseInfo edfOppo = TrdCols.Edf.EdfriList[j];
                                    if (edfOppo.Response.ColIdentifier != ' ')
                                    {
                                        if (edfOppo.Response.ColIdentifier == chrCheck)
                                        {
                                            AddCompareBothWays(i, j);
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure leaves no comparisons at all and rethrows as a generic
                // ArgumentException; the original exception is not kept.
                ColumnsToCompare = null;
                throw new System.ArgumentException(AllTexts.ERR_Program_Fail + " - GetColumnsToCompare");
            }
        }

        /// <summary>
        /// Records the pair in both directions and skips duplicates. Each list stays sorted
        /// ascending. ColumnsToCompare must already be allocated.
        /// </summary>
        private void AddCompareBothWays(int col1, int col2)
        {
            if (ColumnsToCompare[col1] == null)
            {
                ColumnsToCompare[col1] = new List<int>() { col2 };
            }
            else
            {
                if (!ColumnsToCompare[col1].Contains(col2))
                {
                    ColumnsToCompare[col1].Add(col2);
                    ColumnsToCompare[col1].Sort();
                }
            }

            if (ColumnsToCompare[col2] == null)
            {
                ColumnsToCompare[col2] = new List<int>() { col1 };
            }
            else
            {
                if (!ColumnsToCompare[col2].Contains(col1))
                {
                    ColumnsToCompare[col2].Add(col1);
                    ColumnsToCompare[col2].Sort();
                }
            }
        }
    }

    public class RimFiguresExtra
    {
        public double StatsCount { get; set; }
        public double StatsBase { get; set; }
        public double StatsSum { get; set; }
        public double StatsSumSquares { get; set; }

        public RimFiguresExtra()
        {
        }
    }

    /// <summary>
    /// The slot layout of one side of the table. Indices run from 0 to NumAll-1, and -1 marks an
    /// absent slot.
    /// </summary>
    public class TableRimDetails
    {
        public EntryDataFigures Edf { get; set; }
        public List<TableRim> TrWhichToShow { get; set; }
        public TableColOrRow Tcor { get; set; }

        public int NumNormal { get; set; }
        public int NumNormalPlus { get; set; }
        public int NumNormalToShow { get; set; }

        public int NumAll { get; set; }
        public int WhichIsTotal { get; set; }
        public int WhichIsTotalRest { get; set; }
        public int WhichIsUnweighted { get; set; }
        public int WhichIsMissing { get; set; }
        public int WhichIsCount { get; set; }

        public int WhichIsStatsBase { get; set; }
        public int WhichIsStatsBaseRest { get; set; }
        public int WhichIsStatsSum { get; set; }
        public int WhichIsStatsSumSquares { get; set; }
        public int WhichIsStatsMean { get; set; }
        public int WhichIsStatsSDV { get; set; }

        public TableRimDetails()
        {
            ClearRimSettings();
        }

        public TableRimDetails(TableColOrRow tcorNew)
        {
            ClearRimSettings();
            Tcor = tcorNew;
        }

        /// <summary>
        /// Resets counts and indices only; Edf, Tcor and NumNormalToShow are left untouched.
        /// </summary>
        public void ClearRimSettings()
        {
            NumNormal = 0;
            NumNormalPlus = 0;

            NumAll = 0;
            WhichIsTotal = -1;
            WhichIsTotalRest = -1;
            WhichIsUnweighted = -1;
            WhichIsMissing = -1;
            WhichIsCount = -1;

            WhichIsStatsBase = -1;
            WhichIsStatsBaseRest = -1;
            WhichIsStatsSum = -1;
            WhichIsStatsSumSquares = -1;
            WhichIsStatsMean = -1;
            WhichIsStatsSDV = -1;

            TrWhichToShow = new List<TableRim>();
        }

        /// <summary>
        /// Expects an index of 0 or more, because -1 would match every absent slot.
        /// </summary>
        public bool IsRimTotal(int Num)
        {
            return (Num == WhichIsTotal || Num == WhichIsUnweighted);
        }

        /// <summary>
        /// Covers the bookkeeping slots (rest, count, stats base, base rest, sum, sum of squares),
        /// but not mean or SDV.
        /// </summary>
        public bool IsRimExtra(int Num)
        {
            return (Num == WhichIsTotalRest || Num == WhichIsCount || Num == WhichIsStatsBase || Num == WhichIsStatsBaseRest || Num == WhichIsStatsSum || Num == WhichIsStatsSumSquares);
        }

        public bool IsRimMissing(int Num)
        {
            return Num == WhichIsMissing;
        }

        public bool IsRimStats(int Num)
        {
            return Num == WhichIsStatsMean || Num == WhichIsStatsSDV;
        }

        /// <summary>
        /// True for anything outside the named slots, so an index of NumAll or more also counts as
        /// normal; the range is not checked.
        /// </summary>
        public bool IsRimNormal(int Num)
        {
            return !IsRimTotal(Num) && !IsRimExtra(Num) && !IsRimMissing(Num) && !IsRimStats(Num);
        }


    }

    /// <summary>
    /// One displayed block on a side of the table. The flags overlap: Missing counts as both
    /// regular and standard, and Normal as both.
    /// </summary>
    public class TableRim
    {
        public TableRimType Trt { get; set; }
        public int PositionInView { get; set; }

        public TableRim(TableRimType trtIn)
        {
            Trt = trtIn;
        }

        public bool IsTotal
        {
            get
            {
                return Trt == TableRimType.TotalNormal || Trt == TableRimType.TotalUnweighted || Trt == TableRimType.TotalESS;
            }
        }

        public bool IsRegular
        {
            get
            {
                return Trt == TableRimType.Normal || Trt == TableRimType.Count || Trt == TableRimType.Missing;
            }
        }

        public bool IsStandard
        {
            get
            {
                return Trt == TableRimType.Normal || Trt == TableRimType.TotalNormal || Trt == TableRimType.Missing;
            }
        }

        public bool IsMean
        {
            get
            {
                return Trt == TableRimType.StatsMean;
            }
        }

        public bool IsSDV
        {
            get
            {
                return Trt == TableRimType.StatsStandardDeviation;
            }
        }

        public bool IsStats
        {
            get
            {
                return Trt == TableRimType.StatsMean || Trt == TableRimType.StatsStandardDeviation;
            }
        }

        

        /// <summary>
        /// Normal blocks get an empty label, and any type not listed gets "?".
        /// </summary>
        public string GetLabel()
        {
            if (Trt == TableRimType.Normal) return "";
            if (Trt == TableRimType.TotalNormal) return AllTexts.INF_Table_Total;
            if (Trt == TableRimType.TotalUnweighted) return AllTexts.INF_Table_Unweighted;
            if (Trt == TableRimType.TotalESS) return AllTexts.INF_Table_ESS;
            if (Trt == TableRimType.Missing) return AllTexts.INF_Table_Missing;
            if (Trt == TableRimType.Count) return AllTexts.INF_Table_Count;
            if (Trt == TableRimType.StatsMean) return AllTexts.INF_Table_Mean;
            if (Trt == TableRimType.StatsStandardDeviation) return AllTexts.INF_Table_SDV;

            return "?";
        }

    }

    /// <summary>
    /// The parameterless constructor starts at TableCellType.None.
    /// </summary>
    public class TableRowCellType
    {
        public TableCellType Tct { get; set; }
        public bool IsFirst { get; set; }
        public bool IsLast { get; set; }

        public TableRowCellType()
        {
            Tct = TableCellType.None;
        }

        public TableRowCellType(TableCellType tctNew)
        {
            Tct = tctNew;
        }
    }

    public class DistinctionCompareResult : IComparable
    {
        /// <summary>
        /// Ways of comparing two samples (format SigDifferenceBracket); in these the records in both samples are counted in each
        /// </summary>
        public enum DistinctDisplay
        {
            /// <summary>The total takes records in one sample or the other</summary>
            TotalBoundaryIsOr,
            /// <summary>The total takes records in one sample and the other</summary>
            TotalBoundaryIsAnd
        }

        public DistinctionCompareType Dct { get; set; }
        public EntryDataFigures Edf { get; set; }
        public Response Response { get; set; }

        public double[] SampleTest { get; set; }
        public double[] TotalTest { get; set; }
        public double[] TotalSquaredTest { get; set; }
        public double[] CountTest { get; set; }
        public double[] SumTest { get; set; }
        public double[] SsqTest { get; set; }

        public double formatSIG { get; set; }
        public double ValueSigMax { get; set; }
        public int ResponseNumber { get; set; }
        public int SequenceInList { get; set; }
        public bool Worse { get; set; }

        public DistinctionCompareResult()
        {
        }

        /// <summary>
        /// The copy is shallow, so the test arrays and Response are shared with the original.
        /// </summary>
        public DistinctionCompareResult Clone()
        {
            return (DistinctionCompareResult) this.MemberwiseClone();
        }

        /// <summary>
        /// Orders by ValueSigMax descending, then SequenceInList ascending, then formatSIG
        /// descending. For example, 0.99 sorts before 0.95. Any other type, or null, throws when
        /// cast or read.
        /// </summary>
        public int CompareTo(object dcrOther)
        {
            int Ret = this.ValueSigMax.CompareTo(((DistinctionCompareResult)dcrOther).ValueSigMax);
            if (Ret != 0) return -Ret;
            Ret = this.SequenceInList.CompareTo(((DistinctionCompareResult)dcrOther).SequenceInList);
            if (Ret != 0) return Ret;
            return -this.formatSIG.CompareTo(((DistinctionCompareResult)dcrOther).formatSIG);
        }
    }


}
