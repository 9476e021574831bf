/*
 * Computes summary statistics and significance tests for a cross-tabulated TableFigures grid, and
 * writes the results back into that object's arrays. StatsCreateArrays has to run before the
 * marker and total tests: it allocates the marker and test-value arrays and fills the rest rows
 * that StatsTotalPropTests and StatsTotalMeanTests read. StatsCalculateVertical and
 * StatsCalculateHorizontal turn base, sum and sum-of-squares cells into means and standard
 * deviations through StatsCounts. The column tests pick their arrays through StatsWhichFigures and
 * score each pair with GetPropValue or GetTTestProbability. They turn scores into confidence
 * percentages with ZValuetoPercentage or Tprob, then store marker strings once in the shared
 * StrAllMarkers list and point to them by index from IntMarkers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library

    {
    /// <summary>
    /// Holds only static methods, nested helper types and a read-only coefficient array, so it
    /// keeps no mutable state; all working state lives in the TableFigures instance passed to each
    /// method.
    /// </summary>
    public class PortableStats
        {



        /// <summary>
        /// structure holding counts etc for a 'cell'
        /// </summary>
        public class StatsCounts
            {
            /// <summary>
            /// Count of cases without weighting; the variance divisor is this minus one, and values
            /// of 1 or less stop StatsCalculate before the variance is formed.
            /// </summary>
            public double Unweighted { get; set; }
            /// <summary>
            /// Divisor for the mean and for the squared-sum correction, weighted or raw depending
            /// on the caller; zero or NaN yields an all-zero result.
            /// </summary>
            public double Base { get; set; }
            /// <summary>
            /// Total of the observed values across the cell's cases, the numerator of the mean.
            /// </summary>
            public double Sum { get; set; }
            /// <summary>
            /// Total of squared values, combined with Sum to get the sum of squared deviations.
            /// </summary>
            public double SSQ { get; set; }

            /// <summary>
            /// Empty Constructor
            /// </summary>
            public StatsCounts()
                {
                }
            ///<summary>
            /// Constructor
            ///</summary>
            public StatsCounts(double UnweightedNew, double BaseNew, double SumNew, double SSQNew)
                {
                Unweighted = UnweightedNew;
                Base = BaseNew;
                Sum = SumNew;
                SSQ = SSQNew;
                }
            /// <summary>
            /// Produces mean, variance and standard deviation
            /// </summary>
            public StatsReady StatsCalculate()
                {
                // All three results start at zero, so each early return below hands back zeros for
                // whatever it has not yet reached.
                StatsReady rt = new StatsReady();
                rt.Mean = 0.0;
                rt.Variance = 0.0;
                rt.StandardDeviation = 0.0;

                // NaN compares unequal to everything, so it needs its own check; without it a NaN
                // base would pass the zero test and give a NaN mean.
                if (Double.IsNaN(Base) || Base == 0)
                    return rt;

                // Example with the values 1, 2, 3 and 4, unweighted: Unweighted 4, Base 4, Sum 10,
                // SSQ 30, so the mean is 10 / 4 = 2.5.
                double Mean = Sum / Base;
                rt.Mean = Mean;

                // With one case or fewer the divisor Unweighted - 1 would be zero or negative, so
                // only the mean is returned.
                if (Unweighted <= 1)
                    return rt;

                // Continuing the example: (30 - 10 * 10 / 4) / (4 - 1) = 5 / 3, about 1.667; the
                // squared-sum correction uses Base while the divisor uses Unweighted.
                double Variance = (SSQ - (Sum * Sum) / Base) / (Unweighted - 1.0);
                rt.Variance = Variance;

                // Rounding can leave a zero or slightly negative variance; it is still stored in
                // Variance, but the square root is skipped, so the standard deviation stays 0.
                if (Variance <= 0.0)
                    return rt;

                // Continuing the example: the square root of 1.667 gives a standard deviation of
                // about 1.291.
                double StD = Math.Sqrt(Variance);
                rt.StandardDeviation = StD;
                return rt;
                }
            }

        // need a class to store the return results ...
        public class StatsReady
            {
            /// <summary>
            /// Plain result holder filled by StatsCalculate; a field left at zero means that step
            /// was skipped or the value really is zero.
            /// </summary>
            public double Mean { get; set; }
            public double Variance { get; set; }
            public double StandardDeviation { get; set; }
            }



        /// <summary>
        /// sets up a table figures array to the sizr we need to store our calculations and results in: should be called right at start of stats ...
        /// </summary>
        public static void  StatsCreateArrays(TableFigures tf)
            {
            // Any exception from allocation or indexing is rethrown as an ArgumentException whose
            // message carries the method name and the inner message text, but not the inner
            // exception object.
            try
                {
                // Sized over all rows and columns, extras included, so StatsTotalPropTests can
                // write by normal row index and StatsTotalMeanTests by the mean row index.
                tf.StatsTotalTestValues = new Double[tf.TrdRows.NumAll, tf.TrdCols.NumAll];

                // Marker storage is created only when both axes have an Edf and the columns carry
                // identifiers; the marker tests index IntMarkers and StrAllMarkers without a null
                // check, so they depend on this having happened.
                if ((tf.TrdRows.Edf != null) && (tf.TrdCols.Edf != null) && (tf.TrdCols.Edf.HasIdentifiers))
                    {
                    // Each cell starts at 0, which points at the empty string placed first in
                    // StrAllMarkers, so cells without a marker need no write.
                    tf.IntMarkers = new int[tf.TrdRows.NumAll, tf.TrdCols.NumAll];
                    // Index 0 is reserved for no marker; marker strings are appended from index 1
                    // onward and looked up again by value.
                    tf.StrAllMarkers = new List<String> { "" };
                    // Per-test levels are kept only when all significance levels are shown; each
                    // cell list then gets one entry per compared column, NaN where no test ran.
                    if (tf.Tos.ShowAllSigLevels)
                        {
                        tf.AllMarkerPropLevels = new List<Double>[tf.TrdRows.NumAll, tf.TrdCols.NumAll];
                        for (int iRowLp = 0; iRowLp < tf.TrdRows.NumAll; iRowLp++)
                            {
                            for (int iColLp = 0; iColLp < tf.TrdCols.NumAll; iColLp++)
                                {
                                tf.AllMarkerPropLevels[iRowLp, iColLp] = new List<Double>();
                                }
                            }
                        // Mean tests mark a single mean row, so one list per column is enough for
                        // them.
                        tf.AllMarkerMeanLevels = new List<Double>[tf.TrdCols.NumAll];
                        for (int iColLp = 0; iColLp < tf.TrdCols.NumAll; iColLp++)
                            {
                            tf.AllMarkerMeanLevels[iColLp] = new List<Double>();
                            }
                        }

                    }

                // calculate the rest ...
                if (tf.TrdRows.Edf != null)
                    {
                    // Fills the rest row for each normal column as grand total minus column total,
                    // the complement the total tests compare against. Example: a grand total of
                    // 500 and a column total of 120 give a rest of 380.
                    for (int iColLp = 0; iColLp < tf.TrdCols.NumNormal; iColLp++)
                        {
                        int RestRow = tf.TrdRows.WhichIsTotalRest;
                        tf.RawCounts[RestRow, iColLp] = tf.RawCounts[tf.TrdRows.WhichIsTotal, tf.TrdCols.WhichIsTotal] - tf.RawCounts[tf.TrdRows.WhichIsTotal, iColLp];
                        tf.WeightedCounts[RestRow, iColLp] = tf.WeightedCounts[tf.TrdRows.WhichIsTotal, tf.TrdCols.WhichIsTotal] - tf.WeightedCounts[tf.TrdRows.WhichIsTotal, iColLp];
                        tf.WeightedSquared[RestRow, iColLp] = tf.WeightedSquared[tf.TrdRows.WhichIsTotal, tf.TrdCols.WhichIsTotal] - tf.WeightedSquared[tf.TrdRows.WhichIsTotal, iColLp];
                        // Effective sample size is the squared weighted count divided by the
                        // matching WeightedSquared value. Example: a weighted count of 80 with
                        // WeightedSquared 100 gives 64. A non-positive denominator leaves the cell
                        // as it was.
                        if (tf.TftToShow == TableFiguresType.Weighted && tf.WeightedSquared[RestRow, iColLp] > 0)
                            {
                            double WC = tf.WeightedCounts[RestRow, iColLp];
                            tf.EffectiveSampleSize[RestRow, iColLp] = (WC * WC) / tf.WeightedSquared[RestRow, iColLp];
                            }

                        // The same complement is built for the stats base row so the mean total
                        // test has a rest base; WhichIsStatsBaseRest must be a valid row whenever
                        // HasStats is set.
                        if (tf.TrdRows.Edf.HasStats)
                            {
                            int StatsRestRow = tf.TrdRows.WhichIsStatsBaseRest;
                            tf.RawCounts[StatsRestRow, iColLp] = tf.RawCounts[tf.TrdRows.WhichIsStatsBase, tf.TrdCols.WhichIsTotal] - tf.RawCounts[tf.TrdRows.WhichIsStatsBase, iColLp];
                            tf.WeightedCounts[StatsRestRow, iColLp] = tf.WeightedCounts[tf.TrdRows.WhichIsStatsBase, tf.TrdCols.WhichIsTotal] - tf.WeightedCounts[tf.TrdRows.WhichIsStatsBase, iColLp];
                            tf.WeightedSquared[StatsRestRow, iColLp] = tf.WeightedSquared[tf.TrdRows.WhichIsStatsBase, tf.TrdCols.WhichIsTotal] - tf.WeightedSquared[tf.TrdRows.WhichIsStatsBase, iColLp];
                            if (tf.TftToShow == TableFiguresType.Weighted && tf.WeightedSquared[StatsRestRow, iColLp] > 0)
                                {
                                double WC = tf.WeightedCounts[StatsRestRow, iColLp];
                                tf.EffectiveSampleSize[StatsRestRow, iColLp] = (WC * WC) / tf.WeightedSquared[StatsRestRow, iColLp];
                                }
                            }
                        }
                    }
                }
            catch (Exception e)
                {
                // would rather an exception here than a process crash
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsCreateArrays: " + e.Message);
                }

            }

        /// <summary>
        /// Finds which arrays to use - normal ones or the overlapping versions that are needed for prop and mean tests to get the effective sample sizes
        /// </summary>
        public static void StatsWhichFigures(bool overlap,TableFigures tf, out double[,] CountsToUse, out double[,] CountsSquaredToUse, out double[,] SamplesToUse,
            out List<double[]> CountsToUseO, out List<double[]> CountsSquaredToUseO, out List<double[]> SamplesToUseO)
            {
            // All outputs are assigned first so the out parameters are set on every path; the
            // overlap lists stay null when overlap is false.
            CountsToUse = null; CountsSquaredToUse = null;SamplesToUse = null;
            CountsToUseO = null; CountsSquaredToUseO = null; SamplesToUseO = null;


            try
                {
                // Counts always come from the weighted arrays; only the sample sizes switch
                // between effective sample size and raw counts.
                CountsToUse = tf.WeightedCounts;
                CountsSquaredToUse = tf.WeightedSquared;
                if (tf.TftToShow == TableFiguresType.Weighted)
                    {
                    SamplesToUse = tf.EffectiveSampleSize;
                    }
                else
                    {
                    SamplesToUse = tf.RawCounts;
                    }

                // Each overlapping list holds one array per column pair, at the position
                // WhichOverlapping maps the pair to, and each array is indexed by row.
                if (overlap)
                    {
                    CountsToUseO = tf.WeightedCountsOverlapping;
                    CountsSquaredToUseO = tf.WeightedSquaredOverlapping;

                    if (tf.TftToShow == TableFiguresType.Weighted)
                        {
                        SamplesToUseO = tf.EffectiveSampleSizeOverlapping;
                        }
                    else
                        {
                        SamplesToUseO = tf.RawCountsOverlapping;
                        }

                    }
                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsWhichFigures: " + e.Message);
                }
            }


        /// <summary>
        /// Does vertical mean stat ...
        /// </summary>
        public static void StatsCalculateVertical(TableFigures tf)
            {
            // Writes means and optional standard deviations into the stats rows of whichever array
            // is shown, one column at a time; the base, sum and sum-of-squares rows must already
            // be filled.
            try
                {
                // which figures should we be showing ?
                double[,] WhichCounts =null;
                // Weighted tables take their totals from WeightedCounts and others from RawCounts;
                // the results are written back into the same array.
                if (tf.TftToShow == TableFiguresType.Weighted)
                    WhichCounts = tf.WeightedCounts;
                else
                    WhichCounts = tf.RawCounts;

                // calculate the vertical ...
                for (int iColLp = 0; iColLp < tf.TrdCols.NumAll; iColLp++)
                    {
                    // Columns for which IsRimExtra returns true are skipped, so their mean and SDV
                    // cells keep their existing values.
                    if (!tf.TrdCols.IsRimExtra(iColLp))
                        {
                        // The unweighted count always comes from RawCounts, so the variance
                        // divisor is a raw case count even for weighted figures.
                        StatsCounts sc_3 = new StatsCounts(tf.RawCounts[tf.TrdRows.WhichIsStatsBase, iColLp], WhichCounts[tf.TrdRows.WhichIsStatsBase, iColLp], WhichCounts[tf.TrdRows.WhichIsStatsSum, iColLp],
                            WhichCounts[tf.TrdRows.WhichIsStatsSumSquares, iColLp]);
                        StatsReady sr3 = sc_3.StatsCalculate();

                        // Overwrites the mean row cell in place; a zero here can mean an empty
                        // base rather than a true mean of zero.
                        WhichCounts[tf.TrdRows.WhichIsStatsMean, iColLp] = sr3.Mean;
                        // Without SDVRow the standard deviation row cell is left untouched.
                        if(tf.Tos.SDVRow)
                            WhichCounts[tf.TrdRows.WhichIsStatsSDV, iColLp] = sr3.StandardDeviation;
                        }
                    }
                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsCalculateVertical: " + e.Message);
                }
            }

        /// <summary>
        /// Does horizonatal mean stats
        /// </summary>
        public static void StatsCalculateHorizontal(TableFigures tf)
            {
            // Same procedure as StatsCalculateVertical with rows and columns swapped: each row's
            // stats columns feed that row's mean and SDV columns.
            try
                {
                // which figures should we be showing ?
                double[,] WhichCounts = null;
                if (tf.TftToShow == TableFiguresType.Weighted)
                    WhichCounts = tf.WeightedCounts;
                else
                    WhichCounts = tf.RawCounts;

                // calculate the horizontal ...
                for (int iRowLp = 0; iRowLp < tf.TrdRows.NumAll; iRowLp++)
                    {
                    // Rows for which IsRimExtra returns true are skipped.
                    if (!tf.TrdRows.IsRimExtra(iRowLp))
                        {
                        // Base, sum and sum of squares come from this row's stats columns, with
                        // the raw base as the unweighted count.
                        StatsCounts sc_3 = new StatsCounts(tf.RawCounts[iRowLp, tf.TrdCols.WhichIsStatsBase], WhichCounts[iRowLp, tf.TrdCols.WhichIsStatsBase], WhichCounts[iRowLp, tf.TrdCols.WhichIsStatsSum],
                        WhichCounts[iRowLp, tf.TrdCols.WhichIsStatsSumSquares]);
                        StatsReady sr3 = sc_3.StatsCalculate();


                        // The mean column cell is overwritten in place in the chosen array.
                        WhichCounts[iRowLp, tf.TrdCols.WhichIsStatsMean] = sr3.Mean;
                        // SDVCol controls the standard deviation column the same way SDVRow
                        // controls the row.
                        if (tf.Tos.SDVCol)
                            WhichCounts[iRowLp, tf.TrdCols.WhichIsStatsSDV] = sr3.StandardDeviation;
                        }
                    }
                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsCalculateHorizontal: " + e.Message);
                }
            }








        /// <summary>
        /// Within the Stat Proportions 
        /// </summary>
        public static void StatsPropTestMarkers(FormatInfo[] Fi, TableFigures tf)
            {
            // Without a comparison list there are no pairs to test, so markers are left untouched.
            if (tf.ColumnsToCompare == null)
                return;         // none set , so return ...
            else
                {
                try
                    {

                    // need to know significance levels to use
                    double sla = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLA, tf.Tos.fsl);
                    double slb = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLB, tf.Tos.fsl);
                    double slc = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLC, tf.Tos.fsl);
                    // get the minimum base size
                    double MinCellTest = HandleFormats.GetFormatValueNumeric(Fi, FormatID.MCT, tf.Tos.fsl);

                    // SIG selects the formula in GetPropValue: methods 1 and 2 are converted
                    // through the SigValues lookup, 3 and above through the t distribution, and 7
                    // and 8 also subtract the overlap below.
                    int iMcMethod = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.SIG, tf.Tos.fsl);
                
                    int iMcTotal = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.TTV, tf.Tos.fsl);
                    
                    // Overlap data is loaded for methods 5 to 8 or for TTV above 2. Example: SIG 3
                    // with TTV 4 loads overlaps; case 3 in GetPropValue ignores sampleO, but the
                    // overlap still lowers the degrees of freedom passed to Tprob.
                    bool OverlappingQ = (iMcMethod > 4) || (iMcTotal > 2);
                    double[,] CountsToUse;
                    double[,] CountsSquaredToUse;

                    double[,] SamplesToUse;                 // sampe size, or effective sample size if weights used
                    List<double[]> CountsToUseO;
                    List<double[]> CountsSquaredToUseO;
                    List<double[]> SampleToUseO;

                    // Proportions use weighted counts, while bases use sample or effective sample
                    // sizes.
                    StatsWhichFigures(OverlappingQ, tf, out CountsToUse, out CountsSquaredToUse, out SamplesToUse, out CountsToUseO, out CountsSquaredToUseO, out SampleToUseO);

                    // Only normal rows are tested; a row whose weighted total is zero or less is
                    // skipped across all its columns.
                    for (int iRowLp = 0; iRowLp < tf.TrdRows.NumNormal; iRowLp++)
                        {
                        double CountRow = CountsToUse[iRowLp, tf.TrdCols.WhichIsTotal];
                        if (CountRow > 0)
                            {
                            // check one base - if this fails we can skip across all the columns for this row; if it is >0 we have to test
						    for (int iColLp = 0; iColLp < tf.TrdCols.NumNormal; iColLp++)
							    {
                                // The column's base is its sample size at the total row, and it
                                // must reach MinCellTest inclusively, unlike the strict checks in
                                // StatsTotalPropTests and the mean tests.
                                double CountTotal = SamplesToUse[tf.TrdRows.WhichIsTotal,iColLp];
                                Boolean TotalBaseOkay = CountTotal >= MinCellTest;
                                // A blank identifier cannot appear in a marker, and a null list
                                // means no partners, so either skips testing; such cells keep
                                // IntMarkers 0.
                                if (TotalBaseOkay && tf.TrdCols.Edf.EdfriList[iColLp].Response.ColIdentifier != ' ' && tf.ColumnsToCompare[iColLp] != null)
                                    {
                                    // Despite the name, this is the column's weighted total, the
                                    // denominator of the cell proportion.
                                    double CountTotalRest = CountsToUse[tf.TrdRows.WhichIsTotal, iColLp];
                                    double CountCell = CountsToUse[iRowLp, iColLp];
                                    StringBuilder markerText = new StringBuilder();
                                    // need to do all possible iid colums that can be compared with each other - also construct the set on columns to check
                                    foreach (int iCmp in tf.ColumnsToCompare[iColLp])
                                        {
                                        // Working copies are reset for each partner, so an overlap
                                        // subtraction for one pair does not carry into the next.
                                        double CountTotal1 = CountTotal;
                                        double CountTotalRest1 = CountTotalRest;
                                        double CountCell1 = CountCell;
                                        double CountTotal2 = SamplesToUse[tf.TrdRows.WhichIsTotal, iCmp];

                                        Boolean TotalBaseOkay2 = CountTotal2 >= MinCellTest;

                                        // A partner below the minimum base is not tested; when all
                                        // levels are shown, a NaN keeps the level list aligned
                                        // with the partner order.
                                        if (!TotalBaseOkay2)
                                            {
                                            // if CountTotal2 cannot have a count (does not have an identifier) should not have got this far - if less than 5 or 0 skip and continue ...
                                            if (tf.Tos.ShowAllSigLevels)
                                                tf.AllMarkerPropLevels[iRowLp,iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                            continue; 
                                            }

                                        // The partner's weighted total must be positive because
                                        // GetPropValue divides the partner's cell count by it.
                                        double CountTotalRest2 = CountsToUse[tf.TrdRows.WhichIsTotal, iCmp];
                                        if (CountTotalRest2 <= 0)
                                            {
                                            if (tf.Tos.ShowAllSigLevels)
                                                tf.AllMarkerPropLevels[iRowLp, iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                            continue;
                                            }
                                        double CountCell2 = CountsToUse[iRowLp, iCmp];

                                        // With no overlap these stay zero, which removes the
                                        // overlap terms in GetPropValue and the overlap from the
                                        // degrees of freedom.
                                        double OverlapCountSample = 0; double OverlapCountAll = 0; double OverlapCountCell = 0;

                                        // if overlapping testing needed to find values and change samples sizes (and totals)
                                        if (OverlappingQ)
                                            {

                                            long LeftSmall32 = -1; // init ?
                                            // Packs the smaller column index into the high 32 bits
                                            // and the larger into the low 32 bits, so both orders
                                            // give one key. Example: columns 7 and 3 give (3 <<
                                            // 32) | 7 = 12884901895.
                                            if (iColLp < iCmp)
                                                {
                                                LeftSmall32 = ((long)iColLp) << 32; LeftSmall32 = LeftSmall32 | (uint)iCmp;
                                                }
                                            else
                                                {
                                                LeftSmall32 = ((long)iCmp) << 32; LeftSmall32 = LeftSmall32 | (uint)iColLp;
                                                }
                                            int WhichInListNdx;
                                            // A pair not found in WhichOverlapping is treated as
                                            // having no overlap.
                                            if (tf.WhichOverlapping.TryGetValue(LeftSmall32, out WhichInListNdx))
                                                {
                                                // The overlap sample uses the same
                                                // sample-or-effective choice as the bases; the
                                                // overlap total and overlap cell come from the
                                                // weighted overlap counts at the total row and the
                                                // current row.
                                                OverlapCountSample = SampleToUseO[WhichInListNdx][tf.TrdRows.WhichIsTotal];
                                                OverlapCountAll = CountsToUseO[WhichInListNdx][tf.TrdRows.WhichIsTotal];
                                                OverlapCountCell = CountsToUseO[WhichInListNdx][iRowLp];

                                                // Methods 7 and 8 remove the shared cases from both
                                                // columns and then test the remainders as
                                                // independent, so the overlap values are zeroed
                                                // afterwards. Example: bases 200 and 150 with 40
                                                // shared become 160 and 110.
                                                if (iMcMethod > 6)
                                                    {
                                                    // all options where we need to reduce the totals by the overlap amount ...
                                                    CountTotal1 = CountTotal1 - OverlapCountSample;
                                                    // If removing the overlap drops the first base below
                                                    // the minimum, the pair is skipped, with a NaN level
                                                    // when all levels are shown.
                                                    if (CountTotal1 < MinCellTest)
                                                        {
                                                        if (tf.Tos.ShowAllSigLevels)
                                                            tf.AllMarkerPropLevels[iRowLp, iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                        continue;
                                                        }

                                                    // The weighted total and cell count lose their
                                                    // overlap as well, so the proportion covers only the
                                                    // cases that are not shared.
                                                    CountTotalRest1 = CountTotalRest1 - OverlapCountAll; CountCell1 = CountCell1 - OverlapCountCell;

                                                    // check reduction hasn't made the second sample too small
                                                    CountTotal2 = CountTotal2 - OverlapCountSample;
                                                    // The same minimum-base check is applied to the
                                                    // partner after its reduction.
                                                    if (CountTotal2 < MinCellTest)
                                                        {
                                                        if (tf.Tos.ShowAllSigLevels)
                                                            tf.AllMarkerPropLevels[iRowLp, iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                        continue;
                                                        }

                                                    CountTotalRest2 = CountTotalRest2 - OverlapCountAll; CountCell2 = CountCell2 - OverlapCountCell;

                                                    OverlapCountSample = 0; OverlapCountAll = 0; OverlapCountCell = 0;
                                                    };
                                                } // otherwise just drop through with OverlapCountSample==0

                                            };


                                        Boolean WorseQ;
                                        // The argument order is the two sample sizes, then the
                                        // overlap, then the two weighted totals, then the two cell
                                        // counts. The result is a non-negative score, with WorseQ
                                        // set when this column's proportion is below the
                                        // partner's.
                                        double zvalue = GetPropValue(iMcMethod, CountTotal1, CountTotal2, OverlapCountSample, CountTotalRest1, CountTotalRest2, CountCell1, CountCell2, out WorseQ, false);


                                        double therevalue = 0.0;
                                        // Methods 1 and 2 map the score through the SigValues
                                        // lookup; higher methods treat it as a t value with n1 +
                                        // n2 - overlap - 2 degrees of freedom (example: bases 160
                                        // and 110 with no overlap give 268). A method of 0 or less
                                        // leaves the percentage at 0.
                                        if (iMcMethod == 1 || iMcMethod == 2)
                                            therevalue = ZValuetoPercentage(zvalue);
                                        else if (iMcMethod > 2)
                                            therevalue = ProbabilityToPercentage(Tprob(CountTotal1 + CountTotal2 - OverlapCountSample - 2.0, zvalue));

                                        // The stored level is negated when this column is worse,
                                        // so the sign gives the direction and the magnitude gives
                                        // the confidence.
                                        if (tf.Tos.ShowAllSigLevels)
                                            {
                                            if (WorseQ)
                                                tf.AllMarkerPropLevels[iRowLp, iColLp].Add(-therevalue);
                                            else
                                                tf.AllMarkerPropLevels[iRowLp, iColLp].Add(therevalue);
                                            }


                                        // only have to worry about the negatives when all the levels are being shown
                                        if (WorseQ != true && zvalue > 0.0)
                                            { // added the check to remove cases when there is only a value of 1 of the option (which is 85, or whatever it is)
                                            // Only a column higher than its partner can earn a
                                            // marker, and only when the confidence reaches at
                                            // least one of the three levels; a zero score never
                                            // qualifies.
                                            if ((therevalue >= sla) || (therevalue >= slb) || (therevalue >= slc))
                                                {
                                                // only add existing ones ...
                                                if (markerText.Length > 0 && tf.Tos.SeparateMarkers)
                                                    markerText.Append('.');

                                                // The marker is the partner's identifier, so the
                                                // cell shows which columns it is above. Example with
                                                // levels 90, 95 and 99 and identifier c: 91 gives c,
                                                // 96 gives C, 99.5 gives C+.
                                                Char siginc = tf.TrdCols.Edf.EdfriList[iCmp].Response.ColIdentifier; string siguse = siginc.ToString();
                                                // Reaching slb upper-cases the identifier unless the
                                                // identifiers are already upper case, in which case
                                                // the character is used as it is.
                                                if (therevalue >= slb)
                                                    {
                                                    // always set to uppercase when in the middle level - per prev meeting comments ...
                                                    if (!tf.TrdCols.Edf.HasUpperIdentifiers)
                                                        siguse = siguse.ToUpper();
                                                    }

                                                // Reaching slc appends a plus sign, independent of
                                                // the slb step.
                                                if (therevalue >= slc) // its always bigger here ...
                                                    siguse += "+";

                                                markerText.Append(siguse);
                                                }
                                            }
                                        }
                                    // now set marker up
                                   
                                    if (markerText.Length != 0)
                                        {
                                        // Each marker string is stored only once: the cell keeps
                                        // an index into StrAllMarkers and reuses the existing
                                        // index for an identical string. Example: if C+ is the
                                        // first marker it is appended at index 1, and later C+
                                        // cells also get 1.
                                        String use = markerText.ToString();
                                        if (tf.StrAllMarkers.Contains(use))
                                            {
                                            int prevloc = tf.StrAllMarkers.IndexOf(use);    // means didn't have to make addition to the 'path'
                                            tf.IntMarkers[iRowLp, iColLp] = prevloc;
                                            }
                                        else
                                            {
                                            // A new string takes the current count as its index
                                            // before it is added, which equals its position after
                                            // Add.
                                            tf.IntMarkers[iRowLp, iColLp] = tf.StrAllMarkers.Count;
                                            tf.StrAllMarkers.Add(use);
                                            }
                                        }
                                    }

                                }
                            }
                        }

                    }
                catch (Exception ee)
                    {
                    // was happening from trying to reference this from excel chart test data: shoulnot happen except when running tests - but leave here to catch any sily issues that may cause this ...
                    throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsPropTestMarkers: " + ee.Message);
                    }

                }
            }


        /// <summary>
        /// Just gets total prop tests - not done in loop as percentages look different
        /// </summary>
        public static void StatsTotalPropTests(FormatInfo[] Fi, TableFigures tf)
            {
            // Tests each cell's column against the rest of the table in the same row and stores a
            // signed confidence percentage in StatsTotalTestValues; it relies on StatsCreateArrays
            // for that array and for the TotalRest row.
            try
                {
                int iMcMethod = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.SIG, tf.Tos.fsl);

                double[,] CountsToUse;
                double[,] CountsSquaredToUse;

                double[,] SamplesToUse;                 // sampe size, or effective sample size if weights used

                // levels
                List<double[]> CountsToUseO;
                List<double[]> CountsSquaredToUseO;
                List<double[]> SampleToUseO;

                // No overlap is used because a column and its complement share no cases.
                StatsWhichFigures(false, tf, out CountsToUse, out CountsSquaredToUse, out SamplesToUse, out CountsToUseO, out CountsSquaredToUseO, out SampleToUseO);

                // The minimum-base comparisons below are strict, so a base exactly equal to
                // MinCellTest is not tested here.
                double MinCellTest = HandleFormats.GetFormatValueNumeric(Fi, FormatID.MCT, tf.Tos.fsl);

                for (int iRowLp = 0; iRowLp < tf.TrdRows.NumNormal; iRowLp++)
                    {
                    double CountRow = CountsToUse[iRowLp, tf.TrdCols.WhichIsTotal];
                    // Rows without a positive weighted total are skipped and keep the zero written
                    // when the array was allocated.
                    if (CountRow > 0)
                        {
                        for (int iColLp = 0; iColLp < tf.TrdCols.NumNormal; iColLp++)
                            {
                            double CountTotal1 = SamplesToUse[tf.TrdRows.WhichIsTotal, iColLp];
                            Boolean TotalBaseOkay1 = CountTotal1 > MinCellTest;
                            if(TotalBaseOkay1)
                                {
                                // Sample or effective size of the rest of the table, read from the
                                // TotalRest row built in StatsCreateArrays.
                                double CountTotalRest1 = SamplesToUse[tf.TrdRows.WhichIsTotalRest, iColLp];

                                Boolean NoRestOkay = CountTotalRest1 > MinCellTest;
                                if (NoRestOkay)
                                    {
                                    // Weighted column total; the rest total below is the weighted
                                    // grand total minus this.
                                    double CountTotal2 = CountsToUse[tf.TrdRows.WhichIsTotal, iColLp];

                                    double CountTotalRest2 = CountsToUse[tf.TrdRows.WhichIsTotal, tf.TrdCols.WhichIsTotal] - CountTotal2;
                                    if (CountTotalRest2 > 0)
                                        {
                                        // The cell proportion is cell over column total, and the
                                        // rest proportion is rest of row over rest of table.
                                        // Example: grand total 1000, column 300, row 200 and cell
                                        // 90 give 0.3 against 110 / 700, about 0.157.
                                        double CountCell2 = CountsToUse[iRowLp, iColLp];
                                        double CountCellRest2 = CountsToUse[iRowLp, tf.TrdCols.WhichIsTotal] - CountCell2;

                                        double zvalue;
                                        Boolean WorseQ;

                                        // The column is side A and the rest is side B, with zero
                                        // overlap and NotIfWorse false, so direction comes back
                                        // through WorseQ.
                                        zvalue = GetPropValue(iMcMethod, CountTotal1, CountTotalRest1, 0, CountTotal2, CountTotalRest2, CountCell2, CountCellRest2, out WorseQ, false);
                                        double therevalue = 0.0;
                                        // Same conversion as in the marker test; the t degrees of
                                        // freedom are the column base plus the rest base minus 2.
                                        if (iMcMethod == 1 || iMcMethod == 2)
                                            therevalue = ZValuetoPercentage(zvalue);
                                        else if (iMcMethod > 2)
                                            therevalue = ProbabilityToPercentage(Tprob(CountTotal1 + CountTotalRest1 - 2.0, zvalue));

                                        // A negative value means the column is below the rest, and
                                        // the magnitude is the confidence percentage.
                                        tf.StatsTotalTestValues[iRowLp, iColLp] = (WorseQ == true) ? -therevalue : therevalue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsTotalPropTests: " + e.Message);
                }
            }

        /// <summary>
        /// Mean counterpart of StatsPropTestMarkers: compares each column's weighted mean with each
        /// partner's by t test and stores the marker index at the mean row of IntMarkers. It
        /// returns at once when there is no mean row or no comparison list.
        /// </summary>
        public static void StatsMeanTestMarkers(FormatInfo[] Fi, TableFigures tf)
            {
            try
                {
                if (tf.TrdRows.WhichIsStatsMean < 0 || tf.ColumnsToCompare == null)
                    return;         // none set , so return ...

                // need to know significance levels to use
                double sla = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLA, tf.Tos.fsl);
                double slb = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLB, tf.Tos.fsl);
                double slc = HandleFormats.GetSigValueAsDouble(Fi, FormatID.SLC, tf.Tos.fsl);
                // get the minimum base size
                double MinCellTest = HandleFormats.GetFormatValueNumeric(Fi, FormatID.MCM, tf.Tos.fsl);
                // Overlaps are loaded under the same SIG and TTV rule as for proportions, but only
                // TTV 4 subtracts them from the bases below.
                int iMcMethod = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.SIG, tf.Tos.fsl);
                int iMcTotal = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.TTV, tf.Tos.fsl);
                bool OverlappingQ = (iMcMethod > 4) || (iMcTotal > 2);

                double[,] CountsToUse;
                double[,] CountsSquaredToUse;
                double[,] SamplesToUse;
                // levels
                List<double[]> CountsToUseO;
                List<double[]> CountsSquaredToUseO;
                List<double[]> SampleToUseO;

                StatsWhichFigures(OverlappingQ, tf, out CountsToUse, out CountsSquaredToUse, out SamplesToUse, out CountsToUseO, out CountsSquaredToUseO, out SampleToUseO);
                // All mean markers are written on this single row.
                int WhichMeanInCounts = tf.TrdRows.WhichIsStatsMean;

                int NumMeanCols = tf.TrdCols.NumNormal;
                for (int iColLp = 0; iColLp < NumMeanCols; iColLp++)
                    {
                    // The sample or effective base must exceed the mean minimum; this check is
                    // strict.
                    double CountBase1 = SamplesToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                    if(CountBase1 > MinCellTest)
                        {
                        // The weighted base divides the sum to give the mean and must exceed 1,
                        // which keeps the baseA - 1.0 divisor of TTV 2 positive.
                        double CountBase1Not1 = CountsToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                        if (CountBase1Not1 > 1)
                            {
                            if (tf.TrdCols.Edf.EdfriList[iColLp].Response.ColIdentifier != ' ' && tf.ColumnsToCompare[iColLp] != null)
                                {
                                // The column-side inputs for the t test are read once here and
                                // copied for each partner below.
                                double CountBaseSquared1 = CountsSquaredToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                                double CountSum1 = CountsToUse[tf.TrdRows.WhichIsStatsSum, iColLp];
                                double CountSumSquared1 = CountsToUse[tf.TrdRows.WhichIsStatsSumSquares, iColLp];


                                StringBuilder markerText = new StringBuilder();
                                // need to do all possible iid colums that can be compared with each other - also construct the set on columns to check
                                foreach (int iCmp in tf.ColumnsToCompare[iColLp])
                                    {
                                    // Fresh copies are made for each partner so an overlap
                                    // subtraction is not carried to the next pair.
                                    double CountBase11 = CountBase1;
                                    double CountBase1Not11 = CountBase1Not1;
                                    double CountBaseSquared11 = CountBaseSquared1;
                                    double CountSum11 = CountSum1;
                                    double CountSumSquared11 = CountSumSquared1;

                                    double CountBase2 = SamplesToUse[tf.TrdRows.WhichIsStatsBase, iCmp];
                                    // A partner that fails the minimum base gets a NaN in the
                                    // column's level list when all levels are shown, keeping that
                                    // list aligned with the partner order.
                                    if (CountBase2  <= MinCellTest)
                                        {
                                        // if CountTotal2 cannot have a count (does not have an identifier) should not have got this far - if less than 5 or 0 skip and continue ...
                                        if (tf.Tos.ShowAllSigLevels)
                                            tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                        continue;
                                        }

                                    // The partner's weighted base must also exceed 1.
                                    double CountBase2Not1 = CountsToUse[tf.TrdRows.WhichIsStatsBase, iCmp];
                                    if (CountBase2Not1 <= 1)
                                        {
                                        if (tf.Tos.ShowAllSigLevels)
                                            tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                        continue;
                                        }

                                    double CountBaseSquared2 = CountsSquaredToUse[tf.TrdRows.WhichIsStatsBase, iCmp];
                                    double CountSum2 = CountsToUse[tf.TrdRows.WhichIsStatsSum, iCmp];
                                    double CountSumSquared2 = CountsToUse[tf.TrdRows.WhichIsStatsSumSquares, iCmp];

                                    double OverlapCountBase = 0; double OverlapCountBaseNot1 = 0; double OverlapCountBaseSquared = 0; double OverlapCountSum = 0; double OverlapCountSumSquared = 0;

                                    // if overlapping testing needed to find values and change samples sizes (and totals)
                                    if (OverlappingQ)
                                        {
                                        // Same order-independent pair key as in the proportion
                                        // test.
                                        long LeftSmall32 = -1; // init ?
                                        if (iColLp < iCmp)
                                            {
                                            LeftSmall32 = ((long)iColLp)<<32;LeftSmall32 = LeftSmall32 | (uint)iCmp;
                                            }
                                        else
                                            {
                                            LeftSmall32 = ((long)iCmp) << 32; LeftSmall32 = LeftSmall32 | (uint)iColLp;
                                            }
                                        int WhichInList;
                                        if (tf.WhichOverlapping.TryGetValue(LeftSmall32, out WhichInList))
                                            {
                                            // The overlap base comes from the sample-or-effective
                                            // array; the other overlap values come from the
                                            // weighted overlap counts at the stats rows.
                                            OverlapCountBase = SampleToUseO[WhichInList][tf.TrdRows.WhichIsStatsBase];
                                            OverlapCountBaseNot1 = CountsToUseO[WhichInList][tf.TrdRows.WhichIsStatsBase];
                                            OverlapCountBaseSquared = CountsSquaredToUseO[WhichInList][tf.TrdRows.WhichIsStatsBase];
                                            OverlapCountSum = CountsToUseO[WhichInList][tf.TrdRows.WhichIsStatsSum];
                                            OverlapCountSumSquared = CountsToUseO[WhichInList][tf.TrdRows.WhichIsStatsSumSquares];
                                  

                                            // With TTV 4 the shared cases are removed from both
                                            // columns and the pair is then tested as independent;
                                            // each reduced base is checked again against the
                                            // minimum and against 1. Example: bases 120 and 90
                                            // sharing 30 become 90 and 60.
                                            if (iMcTotal == 4)
                                                {
                                                // dealing with the 1st 
                                                CountBase11 = CountBase11 - OverlapCountBase;
                                                if (CountBase11 <= MinCellTest)
                                                    {
                                                    if (tf.Tos.ShowAllSigLevels)
                                                        tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                    continue;
                                                    }
                                                CountBase1Not11 = CountBase1Not11 - OverlapCountBaseNot1;
                                                if (CountBase1Not11 <= 1)
                                                    {
                                                    if (tf.Tos.ShowAllSigLevels)
                                                        tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                    continue;
                                                    }

                                                // Base squares, sums and sums of squares lose the
                                                // overlap too, so the means below describe only the
                                                // cases that are not shared.
                                                CountBaseSquared11 = CountBaseSquared11 - OverlapCountBaseSquared;
                                                CountSum11 = CountSum11 - OverlapCountSum;
                                                CountSumSquared11 = CountSumSquared11 - OverlapCountSumSquared;

                                                // now deal with the second base - also similarly
                                                CountBase2 = CountBase2 - OverlapCountBase;
                                                if (CountBase2 <= MinCellTest)
                                                    {
                                                    if (tf.Tos.ShowAllSigLevels)
                                                        tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                    continue;
                                                    }
                                                CountBase2Not1 = CountBase2Not1 - OverlapCountBaseNot1;
                                                if (CountBase2Not1 <= 1)
                                                    {
                                                    if (tf.Tos.ShowAllSigLevels)
                                                        tf.AllMarkerMeanLevels[iColLp].Add(Double.NaN);              // possible a valid case : need something to say no test carried out 
                                                    continue;
                                                    }

                                                CountBaseSquared2 = CountBaseSquared2 - OverlapCountBaseSquared;
                                                CountSum2 = CountSum2 - OverlapCountSum;
                                                CountSumSquared2 = CountSumSquared2 - OverlapCountSumSquared;

                                                // down here we concentrate on the mean values ans not sums etc so just reset ot 0
                                                OverlapCountBase = 0; OverlapCountBaseNot1 = 0; OverlapCountSum = 0; OverlapCountSumSquared = 0;
                                                }
                                            };
                                        }

                                    // Weighted mean of this column after any overlap removal.
                                    double meanvalue = CountSum11 / CountBase1Not11;

                                    // When this column's mean is below the partner's, no marker is
                                    // possible, and the test runs only to record a negative level.
                                    // Equal means go to the else branch, where the t value is 0
                                    // and the percentage is 0.
                                    if (meanvalue < (CountSum2 / CountBase2Not1))   // as simple mean of the numbers is all that is used in the sums ...
                                        {
                                        if (tf.Tos.ShowAllSigLevels)
                                            {
                                            // Only OverlapCountBase reaches the t test, as its
                                            // overlap sample, and it is zero after a TTV 4
                                            // subtraction.
                                            double worsevalue = ProbabilityToPercentage(GetTTestProbability(iMcTotal, CountBase11, CountBase2, OverlapCountBase, CountBase1Not11, CountBase2Not1,
                                                CountBaseSquared11, CountBaseSquared2, CountSum11, CountSum2, CountSumSquared11, CountSumSquared2));
                                            tf.AllMarkerMeanLevels[iColLp].Add(-worsevalue);
                                            }
                                        }
                                    else
                                        {
                                        // Confidence percentage that this column's mean exceeds
                                        // the partner's.
                                        double signvalue = ProbabilityToPercentage(GetTTestProbability(iMcTotal, CountBase11, CountBase2, OverlapCountBase, CountBase1Not11, CountBase2Not1,
                                            CountBaseSquared11, CountBaseSquared2, CountSum11, CountSum2, CountSumSquared11, CountSumSquared2));
                                        if (tf.Tos.ShowAllSigLevels)
                                            tf.AllMarkerMeanLevels[iColLp].Add(signvalue);
                                        // A level counts only when it is set above 0, so a zero
                                        // level turns that tier off; the identifier is then built
                                        // as in the proportion markers.
                                        if ((sla > 0.0 && signvalue >= sla) || (slb > 0.0 && signvalue >= slb) || (slc > 0.0 && signvalue >= slc))
                                            {
                                            // only add existing whole numbers ...
                                            if (markerText.Length > 0 && tf.Tos.SeparateMarkers)
                                                markerText.Append('.');

                                            Char siginc = tf.TrdCols.Edf.EdfriList[iCmp].Response.ColIdentifier; string siguse = siginc.ToString();

                                            if (slb > 0.0 && signvalue >= slb)
                                                {
                                                // always set to uppercase when in the middle level - per prev meeting comments ...
                                                if (!tf.TrdCols.Edf.HasUpperIdentifiers)
                                                    siguse = siguse.ToUpper();
                                                }

                                            if (slc > 0.0 && signvalue >= slc) // its always bigger here ...
                                                siguse += "+";

                                            markerText.Append(siguse);
                                            }
                                        }
                                    }

                                // now set marker up
                                if (markerText.Length != 0)
                                    {
                                    // Marker strings are stored and reused by index as in the
                                    // proportion test, but the index is written at the mean row.
                                    String use = markerText.ToString();
                                    if (tf.StrAllMarkers.Contains(use))
                                        {
                                        int prevloc = tf.StrAllMarkers.IndexOf(use);    // means didn't have to make addition to the 'path'
                                        tf.IntMarkers[WhichMeanInCounts, iColLp] = prevloc;
                                        }
                                    else
                                        {
                                        tf.IntMarkers[WhichMeanInCounts, iColLp] = tf.StrAllMarkers.Count;
                                        tf.StrAllMarkers.Add(use);
                                        }
                                    }
                                }

                            }
                        }
					}

                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsMeanTestMarkers " + e.Message);
                }

            }


        /// <summary>
        /// Calculates the sample means for all comparison columns, so only useful when we actually have a stats row
        /// </summary>
        public static void StatsTotalMeanTests(FormatInfo[] Fi, TableFigures tf)
            {
            // Compares each column's mean with the mean of all other cases and stores a signed
            // percentage at the mean row of StatsTotalTestValues; it relies on the StatsBaseRest
            // row built in StatsCreateArrays.
            try
                {

                if (tf.TrdRows.WhichIsStatsMean < 0)
                    return;         // none set , so return ...

                double[,] CountsToUse;
                double[,] CountsSquaredToUse;
                double[,] SamplesToUse;
                // levels
                List<double[]> CountsToUseO;
                List<double[]> CountsSquaredToUseO;
                List<double[]> SampleToUseO;

                // No overlap is used because the column and its rest share no cases.
                StatsWhichFigures(false, tf, out CountsToUse, out CountsSquaredToUse, out SamplesToUse, out CountsToUseO, out CountsSquaredToUseO, out SampleToUseO);

                // MCM sets the minimum base for mean tests, and TTV picks the t test variant.
                double MinCellTest = HandleFormats.GetFormatValueNumeric(Fi, FormatID.MCM, tf.Tos.fsl);
                int iMcTotal = (int)HandleFormats.GetFormatValueNumeric(Fi, FormatID.TTV, tf.Tos.fsl);

                int WhichMeanInCounts = tf.TrdRows.WhichIsStatsMean;

                int NumMeanCols = tf.TrdCols.NumNormal;
                for (int iColLp = 0; iColLp < NumMeanCols; iColLp++)
                    {
                    // The column and rest bases must both exceed the minimum, and both weighted
                    // bases must exceed 1, or the cell keeps its allocated zero.
                    double CountBase1 = SamplesToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                    if (CountBase1 > MinCellTest)
                        {
                        double CountRestBase1 = SamplesToUse[tf.TrdRows.WhichIsStatsBaseRest, iColLp];
                        if (CountRestBase1 > MinCellTest)
                            {
                            double CountBase1Not1 = CountsToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                            if (CountBase1Not1 > 1)
                                {
                                double CountBaseSquared1 = CountsSquaredToUse[tf.TrdRows.WhichIsStatsBase, iColLp];
                                double CountRestBase1Not1 = CountsToUse[tf.TrdRows.WhichIsStatsBaseRest, iColLp];
                                if (CountRestBase1Not1 > 1)
                                    {
                                    double CountRestBaseSquared1 = CountsSquaredToUse[tf.TrdRows.WhichIsStatsBaseRest, iColLp];
                                    double CountSum1 = CountsToUse[tf.TrdRows.WhichIsStatsSum, iColLp];
                                    // good laugh as almost last thing noticed this was meant to be using the total, not the rest as it was before .
                                    double CountRestSum1 = CountsToUse[tf.TrdRows.WhichIsStatsSum, tf.TrdCols.WhichIsTotal] - CountSum1;
                                    // The rest sum and sum of squares are the total column minus
                                    // this column. Example: a total sum of 4000 and a column sum
                                    // of 900 leave 3100 for the rest.
                                    double CountSSQ1 = CountsToUse[tf.TrdRows.WhichIsStatsSumSquares, iColLp];
                                    double CountRestSSQ1 = CountsToUse[tf.TrdRows.WhichIsStatsSumSquares, tf.TrdCols.WhichIsTotal] - CountSSQ1;

                                    double meanvalue = CountSum1 / CountBase1Not1;

                                    // The sign flag is set when the rest mean is higher; equal
                                    // means leave the result positive.
                                    Boolean worseQ = ((CountRestSum1 / CountRestBase1Not1) > meanvalue);

                                    // The column is side A and the rest is side B, with zero
                                    // overlap.
                                    double previous = ProbabilityToPercentage(GetTTestProbability(iMcTotal, CountBase1, CountRestBase1, 0,
                                                CountBase1Not1, CountRestBase1Not1,
                                                CountBaseSquared1, CountRestBaseSquared1,
                                                CountSum1, CountRestSum1,
                                                CountSSQ1, CountRestSSQ1));

                                    if (worseQ)
                                        previous = -previous;

                                    // Stored at the mean row, matching the row index
                                    // StatsTotalPropTests does not use.
                                    tf.StatsTotalTestValues[WhichMeanInCounts, iColLp] = previous;
                                    }
                                }
                            }
                        }
                    }

                }
            catch (Exception e)
                {
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - StatsTotalMeanTests: " + e.Message);
                }
            }




        /// <summary>
        /// Returns the two-tailed p-value for the difference of two means, built from the sample
        /// sizes, the shared sample, the weighted bases, the sums and the sums of squares; it
        /// returns 1.0 when no standard error can be formed.
        /// </summary>
        public static double GetTTestProbability(int formatTTV, double sampleA, double sampleB, double sampleO, double baseA, double baseB,
                double baseSquaredA, double baseSquaredB, double sumA, double sumB, double sumSquaresA, double sumSquaresB)
            {
            // 1 Equal Sample Sizes, Equal Variances
            // 2 Unequal Sample Sizes, Unequal Variances
            // 3 Unequal Sample Sizes, Equal Variances
            // 4 Equal Sample Sizes, Unequal Variances

            double returnProb = 1.0;

            // Weighted means of each side; the callers only pass bases above 1.
            double meanA = sumA / baseA;
            double meanB = sumB / baseB;
            // Sum of squared deviations as the sum of squares minus the sum times the mean.
            // Example: the values 1 to 4 give 30 - 10 * 2.5 = 5.
            double x1sqr = sumSquaresA - sumA * meanA;        //  = Sxx1 : equivalent of the v1 * n1 --
            double x2sqr = sumSquaresB - sumB * meanB;


            // Any TTV other than 1 to 4 leaves this at 0, so the method returns 1.0, which the
            // callers turn into 0 percent.
            double ValueToUse = 0.0;
            // type 1 = equal variances, type 2 = non equal variances, ttype 3 = unequal sample sizes; 4 = equal sample sizes and unequal variances
            if (formatTTV == 3)
                {
                //TYpes.UnequalSample
                double Multiplier=2.0 * sampleO/ (sampleA * sampleB);
                // Pooled variance; the denominator base - base / sample reduces to n - 1 per side
                // when base equals sample. Example: 10 and 20 unweighted cases give 9 + 19 = 28.
                double sp = (x1sqr + x2sqr) / (baseA - baseA / sampleA + baseB - baseB / sampleB);

                // Standard error with 2 * sampleO / (sampleA * sampleB) subtracted for shared
                // cases; with no overlap it matches the TTV 1 and 4 branch.
                ValueToUse = Math.Sqrt(sp) * Math.Sqrt(1.0 / sampleA + 1.0 / sampleB - Multiplier);
                }
            else if (formatTTV == 2)
                {
                //   TYpes.UnequalVariance
                if (baseA > 1.0 && baseB > 1.0)
                    {
                    // Separate variances per side, each divided by its own sample size, without
                    // pooling; if either base is 1 or less the standard error stays 0.
                    double v = x1sqr / (baseA - 1.0);
                    double v2 = x2sqr / (baseB - 1.0);
                    ValueToUse = Math.Sqrt(v / sampleA + v2 / sampleB);
                    }
                }
            else if (formatTTV == 1 || formatTTV == 4)
                {
                //Type.EqualVariance, type.unequalSampleSizeVs
                double sp = (x1sqr + x2sqr) / (baseA - baseA / sampleA + baseB - baseB / sampleB);
                // Pooled standard error with no overlap term, shared by TTV 1 and 4.
                ValueToUse = Math.Sqrt(sp)*Math.Sqrt(1.0 / sampleA + 1.0 / sampleB);
                }

            // A zero standard error, or the NaN from a negative square root argument, fails this
            // test and leaves the probability at 1.0.
            if (ValueToUse > 0)
                {
                // The absolute difference makes the result the same whichever side is larger; the
                // callers track direction themselves.
                double tValue = (Math.Abs(meanA - meanB) / ValueToUse);


                // The degrees of freedom are both sample sizes less the overlap less 2. Example:
                // 10 and 20 with no overlap give 28.
                returnProb = Tprob(sampleA + sampleB - sampleO - 2.0, tValue);
                }

            return returnProb;

            }


        /// <summary>
        /// New version of prop test - will return actual value or zero
        /// </summary>
        public static double GetPropValue(int formatSIG, double sampleA, double sampleB, double sampleO, double totA, double totB, double valA, double valB, out Boolean worse, Boolean NotIfWorse)
            {
            // Returns a non-negative score for the difference of two proportions and reports
            // direction through worse; 0 means equal proportions, a variance too small to use, a
            // difference removed by the correction, or an unknown method.
            worse = false;
            // Both totals are divisors; the marker and total tests check that totB is positive
            // before calling.
            double valueP1 = valA/totA;
            double valueP2 = valB/totB;
            // at one point I was taking the abs here at first operation ...
            double valueP = valueP1-valueP2;
            // Equal proportions return 0 before any sample size is used.
            if(valueP==0.0)
                return 0.0;
            else
                { 
                // A lower A is marked worse; with NotIfWorse the score is 0, otherwise the
                // difference is made positive for the formulas below.
                if (valueP < 0.0)
                    {
                    worse = true;
                    if (NotIfWorse)
                        return 0.0;
                    else
                        valueP = -valueP;       // for following calc
                    }
                }

            // Pooled proportion over both totals. Example: 30 of 100 and 20 of 100 give 0.25, so
            // pmq is 0.1875.
            double pm = (valA + valB) / (totA + totB);
            double pmq = pm * (1.0 - pm);
            // Sum of the reciprocal sample sizes; with 100 and 100 it is 0.02.
            double rec11 = (1.0 / sampleA + 1.0 / sampleB);
            // Factor 1 - 1 / (nA + nB); with 100 and 100 it is 0.995, which slightly enlarges the
            // variance in the methods that divide by it.
            double p21p = 1.0 - 1 / (sampleA + sampleB);        // to counter version where self reference has not been removed ...
            double overlapCorrect = 0.0;
            // Only methods 5 and 6 set the overlap term, to rec11 less 2 * sampleO / (sampleA *
            // sampleB); for all other methods it stays 0.
            if (formatSIG == 5 || formatSIG == 6)
                overlapCorrect = (rec11 - 2.0 * sampleO / (sampleA * sampleB));

            double denom = 0.0;
            switch (formatSIG)
                {
                case 1:
                    // overlapCorrect is 0 for this method, so the variance is pmq * rec11.
                    // Example: 0.1875 * 0.02 = 0.00375, whose square root is about 0.0612, so a
                    // difference of 0.1 scores about 1.633.
                    denom = pmq * (rec11 - overlapCorrect);
                    break;
                case 2:
                    // Unpooled: each side's own p(1 - p) divided by its sample size.
                    denom = valueP1 * (1.0 - valueP1) / sampleA + valueP2 * (1.0 - valueP2) / sampleB;
                    break;
                case 3:
                    // Pooled variance divided by p21p.
                    denom = pmq * rec11 / p21p;
                    break;
                case 4:
                    {
                    denom = pmq * rec11 / p21p;
                    // Methods 4, 6 and 8 subtract half of rec11 from the difference as a
                    // continuity correction, and a difference no larger than that scores 0.
                    // Example: rec11 0.02 gives 0.01, leaving 0.09 of a 0.1 difference.
                    double halfrec = rec11 / 2.0;
                    if (halfrec >= valueP)   // provide a little bit of Error protection with the near equal test : the halfrec check in there was already there .
                        return 0.0;
                    else
                        valueP = valueP - halfrec;
                    break;
                    }
                case 5:
                    // Pooled variance scaled by the overlap-corrected reciprocal sum, so shared
                    // cases shrink the variance.
                    denom = pmq * overlapCorrect / p21p;
                    break;
                case 6:
                    {
                    denom = pmq * overlapCorrect / p21p;
                    double halfrec = rec11 / 2.0;
                    if (halfrec >= valueP)   // provide a little bit of Error protection with the near equal test
                        return 0.0;
                    else
                        valueP = valueP - halfrec;
                    break;
                    }
                case 7:
                    // Methods 7 and 8 use the same formulas as 3 and 4; the caller has already
                    // removed the overlap from both sides.
                    denom = pmq * rec11 / p21p;
                    break;
                case 8:
                    {
                    denom = pmq * rec11 / p21p;
                    double halfrec = rec11 / 2.0;
                    if (halfrec >= valueP)   // provide a little bit of Error protection with the near equal test
                        return 0.0;
                    else
                        valueP = valueP - halfrec;
                    break;
                    }

                }
            // A method outside 1 to 8 leaves denom at 0 and returns 0, as does a near-zero
            // variance; this avoids dividing by a zero square root.
            if (denom < 1.0E-10)
                return 0.0;                 // near as damnit will make no difference, but avoids errors in muliplication by 0 etc
            else
                {
                double denom2 = Math.Sqrt(denom);
                return valueP / denom2;
                }
            }


        /// <summary>
        /// Converts all the zvalues to percentage confidence values
        /// </summary>
        public static double ZValuetoPercentage(double propSigValue)
            {
            // Maps a score to a percentage with one decimal by finding the first SigValues entry
            // above it, where index i gives i / 10; scores at or above entry 998 give 99.9.
            if (propSigValue >= StatsConstants.SigValues[998])
                return 99.9;

            // The band checks only choose where the linear search starts; the table has to stay in
            // ascending order for the search to be right.
            if (propSigValue > StatsConstants.SigValues[900])
                {
                // Example: a score above entry 900 but below entry 901 returns 90.1, and one equal
                // to entry 903 and below entry 904 returns 90.4.
                for (int i = 901; i < 999; i++)
                    {
                    if (propSigValue < StatsConstants.SigValues[i])
                        return ((double)i / 10.0);
                    }
                }
            else if (propSigValue > StatsConstants.SigValues[600])
                {
                for (int i = 601; i < 999; i++)
                    {
                    if (propSigValue < StatsConstants.SigValues[i])
                        return ((double)i / 10.0);
                    }
                }
            else if (propSigValue > StatsConstants.SigValues[300])
                {
                for (int i = 301; i < 999; i++)
                    {
                    if (propSigValue < StatsConstants.SigValues[i])
                        return ((double)i / 10.0);
                    }
                }
            else if (propSigValue > StatsConstants.SigValues[0])
                {
                for (int i = 1; i < 999; i++)
                    {
                    if (propSigValue < StatsConstants.SigValues[i])
                        return ((double)i / 10.0);
                    }
                }
            // Scores at or below entry 0, including 0 and NaN, fall through every check and return
            // 0.0.
            return 0.0;           // default get the messages 'small'
            }



        /// <summary>
        /// Takes a probability and converts it a percentage , though leaves decimal places left
        /// </summary>
        public static double ProbabilityToPercentage(double prob)
            {
            // Turns a p-value into a confidence percentage. Example: p 0.032 gives 96.8, and p
            // 1.0, the no-test result of GetTTestProbability, gives 0.
            return (1.0 - prob) * 100.0;
            }

        /// <summary>
        /// Truncates to one decimal rather than rounding, and the 1e-10 lifts values stored just
        /// below a tenth. Example: p 0.03257 gives 967.43 tenths, truncated to 96.7.
        /// </summary>
        public static double ProbabilityToPercentageTruncated(double prob) { return ((int)((1.0 - prob) * 100.0 * 10.0 + 1e-10)) / 10.0; }


        /// <summary>
        /// Six series coefficients used by Gammln; each is divided by the argument plus 1 through 6
        /// and the results are summed.
        /// </summary>
        private static readonly double[] cof = new double[] { 76.18009172947146, -86.50532032941678,
        24.01409824083091, -1.231739572450155, .001208650973866179, -.000005395239384953 };

        /// <summary>
        /// uses the incomplete beta function
        /// </summary>
        private static double Tprob(double df, double tvalue)
            {
            // Two-tailed Student t probability from the regularized incomplete beta at df / (df +
            // t squared) with parameters df / 2 and 1 / 2. Example: t 0 gives x 1 and a
            // probability of 1, while a large t drives both toward 0. df must be positive for
            // Gammln.
            double Results = Betai(0.5 * df, 0.5, df / (df + tvalue * tvalue));

            return Results;

            }
        /// <summary>
        /// Incomplete Beta
        /// </summary>
        private static double Betai(double a, double b, double x)
            {
            // An x outside [0, 1] throws, and the calling stats methods rethrow it under their own
            // name.
            if (x < 0.0 || x > 1.0)
                throw new ArgumentException("betai value must be between 0 and 1", "x");

            // The continued fraction converges nicely for x < (a+1)/(a+b+2), otherwise use
            // the symmetry relationship
            double betain = 0.0;
            // The prefactor x^a (1 - x)^b / B(a, b) is built in log space from Gammln; at x 0 or 1
            // it stays 0, so Betai returns exactly 0 or 1.
            if (x != 0.0 && x != 1.0)
                betain = Math.Exp(Gammln(a + b) - Gammln(a) - Gammln(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));

            // I_x(a, b) = 1 - I_(1-x)(b, a), so the else branch evaluates the fraction with the
            // parameters swapped.
            if (x < (a + 1.0) / (a + b + 2.0))
                return betain * Betacf(a, b, x) / a;
            else
                return 1.0 - betain * Betacf(b, a, 1.0 - x) / b;
            }

        /// <summary>
        /// Method uses a continued fraction expansion - needs a (a positive),b(b positive) and x between 0 and 1
        /// </summary>
        //		0<x<1; ab positive
        private static double Betacf(double a, double b, double x)
            {
            int m, m2;
            double aa;
            double c;
            double d;
            double del;
            double h;
            double qab;
            double qam;
            double qap;

            // qab, qap and qam stay fixed for the whole expansion, while c, d and h carry its
            // running state.
            qab = a + b; // used in the denominators constant throughout
            qap = a + 1.0;
            qam = a - 1.0;
            c = 1.0; // first step of Lentz's method
            d = 1.0 - qab * x / qap;

            // Each divisor is floored at 1e-30 in magnitude so a zero term cannot cause a division
            // by zero.
            if (Math.Abs(d) < 1.0e-30)
                d = 1.0e-30; // lower limit of precision

            d = 1.0 / d;

            h = d;

            // Each pass applies one even and one odd term of the fraction, and del is the factor
            // contributed by the odd step.
            for (m = 1; m <= 400; m++)
                {
                m2 = 2 * m;
                // Even term m(b - m)x / ((a + 2m - 1)(a + 2m)).
                aa = m * (b - m) * x / ((qam + m2) * (a + m2));
                d = 1.0 + aa * d; // first step Lentz's method

                if (Math.Abs(d) < 1.0e-30)
                    d = 1.0e-30;

                c = 1.0 + aa / c;

                if (Math.Abs(c) < 1.0e-30)
                    c = 1.0e-30;

                d = 1.0 / d;
                h *= d * c;

                // Odd term -(a + m)(a + b + m)x / ((a + 2m)(a + 1 + 2m)).
                aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));

                d = 1.0 + aa * d; // second step

                if (Math.Abs(d) < 1.0e-30)
                    d = 1.0e-30;

                c = 1.0 + aa / c;

                if (Math.Abs(c) < 1.0e-30)
                    c = 1.0e-30;

                d = 1.0 / d;
                // The loop stops once the last factor is within 3e-7 of 1; a 400th pass that
                // converges breaks before the timeout check, and one that does not throws
                // TimeoutException.
                del = d * c;
                h *= del;

                // are we done?
                if (Math.Abs(del - 1.0) < 3e-7)
                    break;

                // we have not converged yet
                if (m == 400)
                    throw new TimeoutException("Failed to converge");
                }

            // we are done
            return h;
            }

        /// <summary>
        /// Natural log of the gamma function
        /// </summary>
        private static double Gammln(double xx)
            {
            double tmp;
            double ser;
            double x;
            double y;

            x = xx;
            y = xx;
            // tmp becomes (x + 5.5) - (x + 0.5) ln(x + 5.5), and its negation is added to the log
            // of the series below.
            tmp = x + 5.5;
            tmp -= (x + 0.5) * Math.Log(tmp);

            ser = 1.000000000190015;
            // The pre-increment makes the divisors x + 1 through x + 6.
            for (int i = 0; i < 6; i++)
                ser += cof[i] / ++y;

            // xx must be positive, since it divides the series inside the logarithm.
            return -tmp + Math.Log(2.5066282746310007 * ser / x);
            }


        /// <summary>
        /// Ascending lookup table read only by ZValuetoPercentage, where position i stands for i /
        /// 10 percent, so inserting or removing an entry shifts every percentage after it.
        /// </summary>
        public static class StatsConstants
            {
            // holds the value used to convert back to the tvalues from persentage values

#region SigValuesList
            public static readonly double[] SigValues = new double[]  {
            0.00125, 0.00251, 0.00376, 0.00501, 0.00627, 0.00752, 0.00877, 0.01003, 0.01128, 0.01253, 0.01379, 0.01504, 0.01629, 0.01755, 0.0188, 0.02005, 0.02131, 
            0.02256, 0.02382, 0.02507, 0.02632, 0.02758, 0.02883, 0.03008, 0.03134, 0.03259, 0.03385, 0.0351, 0.03635, 0.03761, 0.03886, 0.04012, 0.04137, 
                    0.04263, 0.04388, 0.04513, 0.04639, 0.04764, 0.0489, 0.05015, 0.05141, 0.05266, 0.05392, 0.05517, 0.05643, 0.05768, 0.05894, 0.0602, 0.06145, 
            0.06271, 0.06396, 0.06522, 0.06647, 0.06773, 0.06899, 0.07024, 0.0715, 0.07276, 0.07401, 0.07527, 0.07653, 0.07778, 0.07904, 0.0803, 0.08156, 
            0.08281, 0.08407, 0.08533, 0.08659, 0.08784, 0.0891, 0.09036, 0.09162, 0.09288, 0.09414, 0.0954, 0.09666, 0.09791, 0.09917, 0.10043, 0.10169, 
            0.10295, 0.10421, 0.10547, 0.10673, 0.10799, 0.10926, 0.11052, 0.11178, 0.11304, 0.1143, 0.11556, 0.11682, 0.11809, 0.11935, 0.12061, 0.12187,
            0.12314, 0.1244, 0.12566, 0.12692, 0.12819, 0.12945, 0.13072, 0.13198, 0.13324, 0.13451, 0.13577, 0.13704, 0.1383, 0.13957, 0.14084, 0.1421, 
            0.14337, 0.14463, 0.1459, 0.14717, 0.14843, 0.1497, 0.15097, 0.15224, 0.15351, 0.15477, 0.15604, 0.15731, 0.15858, 0.15985, 0.16112, 0.16239, 
            0.16366, 0.16493, 0.1662, 0.16747, 0.16874, 0.17001, 0.17128, 0.17256, 0.17383, 0.1751, 0.17637, 0.17765, 0.17892, 0.18019, 0.18147, 0.18274, 
            0.18402, 0.18529, 0.18657, 0.18784, 0.18912, 0.19039, 0.19167, 0.19295, 0.19422, 0.1955, 0.19678, 0.19806, 0.19934, 0.20061, 0.20189, 0.20317, 
            0.20445, 0.20573, 0.20701, 0.20829, 0.20957, 0.21086, 0.21214, 0.21342, 0.2147, 0.21598, 0.21727, 0.21855, 0.21983, 0.22112, 0.2224, 0.22369, 
            0.22497, 0.22626, 0.22754, 0.22883, 0.23012, 0.23141, 0.23269, 0.23398, 0.23527, 0.23656, 0.23785, 0.23914, 0.24043, 0.24172, 0.24301, 0.2443, 
            0.24559, 0.24688, 0.24817, 0.24947, 0.25076, 0.25205, 0.25335, 0.25464, 0.25594, 0.25723, 0.25853, 0.25982, 0.26112, 0.26242, 0.26371, 0.26501, 
            0.26631, 0.26761, 0.26891, 0.27021, 0.27151, 0.27281, 0.27411, 0.27541, 0.27671, 0.27802, 0.27932, 0.28062, 0.28193, 0.28323, 0.28454, 0.28584, 
            0.28715, 0.28845, 0.28976, 0.29107, 0.29237, 0.29368, 0.29499, 0.2963, 0.29761, 0.29892, 0.30023, 0.30154, 0.30286, 0.30417, 0.30548, 0.30679, 
            0.30811, 0.30942, 0.31074, 0.31205, 0.31337, 0.31469, 0.316, 0.31732, 0.31864, 0.31996, 0.32128, 0.3226, 0.32392, 0.32524, 0.32656, 0.32788, 
            0.32921, 0.33053, 0.33185, 0.33318, 0.3345, 0.33583, 0.33716, 0.33848, 0.33981, 0.34114, 0.34247, 0.3438, 0.34513, 0.34646, 0.34779, 0.34912, 
            0.35045, 0.35178, 0.35312, 0.35445, 0.35579, 0.35712, 0.35846, 0.3598, 0.36113, 0.36247, 0.36381, 0.36515, 0.36649, 0.36783, 0.36917, 0.37051, 
            0.37186, 0.3732, 0.37454, 0.37589, 0.37723, 0.37858, 0.37993, 0.38127, 0.38262, 0.38397, 0.38532, 0.38667, 0.38802, 0.38937, 0.39073, 0.39208, 
            0.39343, 0.39479, 0.39614, 0.3975, 0.39886, 0.40021, 0.40157, 0.40293, 0.40429, 0.40565, 0.40701, 0.40837, 0.40974, 0.4111, 0.41246, 0.41383, 
            0.41519, 0.41656, 0.41793, 0.4193, 0.42066, 0.42203, 0.4234, 0.42478, 0.42615, 0.42752, 0.42889, 0.43027, 0.43164, 0.43302, 0.4344, 0.43577, 
            0.43715, 0.43853, 0.43991, 0.44129, 0.44268, 0.44406, 0.44544, 0.44683, 0.44821, 0.4496, 0.45099, 0.45237, 0.45376, 0.45515, 0.45654, 0.45793, 
            0.45933, 0.46072, 0.46211, 0.46351, 0.4649, 0.4663, 0.4677, 0.4691, 0.4705, 0.4719, 0.4733, 0.4747, 0.4761, 0.47751, 0.47891, 0.48032, 0.48173, 
            0.48313, 0.48454, 0.48595, 0.48736, 0.48878, 0.49019, 0.4916, 0.49302, 0.49443, 0.49585, 0.49727, 0.49869, 0.50011, 0.50153, 0.50295, 0.50437, 
            0.5058, 0.50722, 0.50865, 0.51007, 0.5115, 0.51293, 0.51436, 0.51579, 0.51722, 0.51866, 0.52009, 0.52153, 0.52296, 0.5244, 0.52584, 0.52728, 
            0.52872, 0.53016, 0.5316, 0.53305, 0.53449, 0.53594, 0.53739, 0.53884, 0.54029, 0.54174, 0.54319, 0.54464, 0.5461, 0.54755, 0.54901, 0.55047, 
            0.55192, 0.55338, 0.55485, 0.55631, 0.55777, 0.55924, 0.5607, 0.56217, 0.56364, 0.56511, 0.56658, 0.56805, 0.56952, 0.571, 0.57248, 0.57395, 
            0.57543, 0.57691, 0.57839, 0.57987, 0.58136, 0.58284, 0.58433, 0.58581, 0.5873, 0.58879, 0.59028, 0.59178, 0.59327, 0.59477, 0.59626, 0.59776, 
            0.59926, 0.60076, 0.60226, 0.60376, 0.60527, 0.60678, 0.60828, 0.60979, 0.6113, 0.61281, 0.61433, 0.61584, 0.61736, 0.61887, 0.62039, 0.62191, 
            0.62343, 0.62496, 0.62648, 0.62801, 0.62953, 0.63106, 0.63259, 0.63412, 0.63566, 0.63719, 0.63873, 0.64027, 0.6418, 0.64335, 0.64489, 0.64643, 
            0.64798, 0.64952, 0.65107, 0.65262, 0.65417, 0.65573, 0.65728, 0.65884, 0.6604, 0.66196, 0.66352, 0.66508, 0.66664, 0.66821, 0.66978, 0.67135, 
            0.67292, 0.67449, 0.67606, 0.67764, 0.67922, 0.6808, 0.68238, 0.68396, 0.68555, 0.68713, 0.68872, 0.69031, 0.6919, 0.69349, 0.69509, 0.69668, 
            0.69828, 0.69988, 0.70149, 0.70309, 0.7047, 0.7063, 0.70791, 0.70952, 0.71114, 0.71275, 0.71437, 0.71599, 0.71761, 0.71923, 0.72085, 0.72248, 
            0.72411, 0.72574, 0.72737, 0.729, 0.73064, 0.73228, 0.73392, 0.73556, 0.7372, 0.73885, 0.74049, 0.74214, 0.7438, 0.74545, 0.74711, 0.74876, 
            0.75042, 0.75208, 0.75375, 0.75542, 0.75708, 0.75875, 0.76043, 0.7621, 0.76378, 0.76546, 0.76714, 0.76882, 0.77051, 0.77219, 0.77388, 0.77557,
            0.77727, 0.77897, 0.78066, 0.78237, 0.78407, 0.78577, 0.78748, 0.78919, 0.7909, 0.79262, 0.79434, 0.79606, 0.79778, 0.7995, 0.80123, 0.80296, 
            0.80469, 0.80642, 0.80816, 0.8099, 0.81164, 0.81338, 0.81513, 0.81687, 0.81863, 0.82038, 0.82214, 0.82389, 0.82565, 0.82742, 0.82918, 0.83095, 
            0.83272, 0.8345, 0.83628, 0.83805, 0.83984, 0.84162, 0.84341, 0.8452, 0.84699, 0.84879, 0.85058, 0.85239, 0.85419, 0.856, 0.85781, 0.85962, 
            0.86143, 0.86325, 0.86507, 0.86689, 0.86872, 0.87055, 0.87238, 0.87422, 0.87606, 0.8779, 0.87974, 0.88159, 0.88344, 0.88529, 0.88715, 0.88901, 
            0.89087, 0.89273, 0.8946, 0.89647, 0.89835, 0.90023, 0.90211, 0.90399, 0.90588, 0.90777, 0.90966, 0.91156, 0.91346, 0.91537, 0.91727, 0.91918, 
            0.9211, 0.92301, 0.92493, 0.92686, 0.92879, 0.93072, 0.93265, 0.93459, 0.93653, 0.93848, 0.94042, 0.94238, 0.94433, 0.94629, 0.94825, 0.95022, 
            0.95219, 0.95417, 0.95614, 0.95812, 0.96011, 0.9621, 0.96409, 0.96609, 0.96809, 0.97009, 0.9721, 0.97411, 0.97613, 0.97815, 0.98017, 0.9822, 
            0.98423, 0.98627, 0.98831, 0.99036, 0.99241, 0.99446, 0.99651, 0.99858, 1.00064, 1.00271, 1.00479, 1.00686, 1.00895, 1.01103, 1.01313, 1.01522, 
            1.01732, 1.01943, 1.02154, 1.02365, 1.02577, 1.02789, 1.03002, 1.03215, 1.03429, 1.03643, 1.03858, 1.04073, 1.04289, 1.04505, 1.04722, 1.04939, 
            1.05156, 1.05374, 1.05593, 1.05812, 1.06032, 1.06252, 1.06473, 1.06694, 1.06915, 1.07138, 1.0736, 1.07584, 1.07808, 1.08032, 1.08257, 1.08482, 
            1.08708, 1.08935, 1.09162, 1.0939, 1.09618, 1.09847, 1.10076, 1.10306, 1.10537, 1.10768, 1.11, 1.11232, 1.11465, 1.11699, 1.11933, 1.12168, 
            1.12403, 1.12639, 1.12876, 1.13113, 1.13351, 1.1359, 1.13829, 1.14069, 1.14309, 1.14551, 1.14792, 1.15035, 1.15278, 1.15522, 1.15767, 1.16012, 
            1.16258, 1.16505, 1.16752, 1.17, 1.17249, 1.17499, 1.17749, 1.18, 1.18252, 1.18504, 1.18758, 1.19012, 1.19267, 1.19522, 1.19779, 1.20036, 1.20294, 
            1.20553, 1.20812, 1.21073, 1.21334, 1.21596, 1.21859, 1.22123, 1.22387, 1.22653, 1.22919, 1.23186, 1.23454, 1.23723, 1.23993, 1.24264, 1.24536, 
            1.24808, 1.25082, 1.25357, 1.25632, 1.25908, 1.26186, 1.26464, 1.26743, 1.27024, 1.27305, 1.27587, 1.27871, 1.28155, 1.28441, 1.28727, 1.29015, 
            1.29303, 1.29593, 1.29884, 1.30176, 1.30469, 1.30763, 1.31058, 1.31354, 1.31652, 1.31951, 1.32251, 1.32552, 1.32854, 1.33157, 1.33462, 1.33768, 
            1.34076, 1.34384, 1.34694, 1.35005, 1.35317, 1.35631, 1.35946, 1.36263, 1.36581, 1.369, 1.3722, 1.37542, 1.37866, 1.38191, 1.38517, 1.38845, 
            1.39174, 1.39505, 1.39838, 1.40172, 1.40507, 1.40844, 1.41183, 1.41523, 1.41865, 1.42209, 1.42554, 1.42901, 1.4325, 1.43601, 1.43953, 1.44307, 
            1.44663, 1.45021, 1.45381, 1.45742, 1.46106, 1.46471, 1.46838, 1.47208, 1.47579, 1.47953, 1.48328, 1.48706, 1.49085, 1.49467, 1.49851, 1.50238, 
            1.50626, 1.51017, 1.5141, 1.51806, 1.52204, 1.52604, 1.53007, 1.53412, 1.5382, 1.5423, 1.54643, 1.55059, 1.55477, 1.55898, 1.56322, 1.56749, 
            1.57179, 1.57611, 1.58047, 1.58485, 1.58927, 1.59371, 1.59819, 1.6027, 1.60725, 1.61183, 1.61644, 1.62108, 1.62576, 1.63048, 1.63523, 1.64002, 
            1.64485, 1.64972, 1.65463, 1.65957, 1.66456, 1.66959, 1.67466, 1.67978, 1.68494, 1.69015, 1.6954, 1.7007, 1.70604, 1.71144, 1.71689, 1.72238, 
            1.72793, 1.73354, 1.7392, 1.74491, 1.75069, 1.75652, 1.76241, 1.76836, 1.77438, 1.78046, 1.78661, 1.79283, 1.79912, 1.80548, 1.81191, 1.81842, 
            1.82501, 1.83167, 1.83842, 1.84526, 1.85218, 1.85919, 1.8663, 1.8735, 1.88079, 1.88819, 1.8957, 1.90331, 1.91104, 1.91888, 1.92684, 1.93492, 
            1.94313, 1.95148, 1.95996, 1.96859, 1.97737, 1.9863, 1.99539, 2.00465, 2.01409, 2.02371, 2.03352, 2.04353, 2.05375, 2.06419, 2.07485, 2.08576, 
            2.09693, 2.10836, 2.12007, 2.13208, 2.14441, 2.15707, 2.17009, 2.18349, 2.19729, 2.21152, 2.22621, 2.2414, 2.25713, 2.27343, 2.29037, 2.30798, 
            2.32635, 2.34553, 2.36562, 2.38671, 2.40892, 2.43238, 2.45726, 2.48377, 2.51214, 2.5427, 2.57583, 2.61205, 2.65207, 2.69684, 2.74778, 2.80703, 
            2.87816, 2.96774, 3.09023, 3.29053
            };
#endregion
            }

        
        }

    }
