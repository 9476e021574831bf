/*
 * Builds the cell formats a table export needs inside an OpenXML spreadsheet stylesheet, and keeps
 * their indices in public properties so cell-writing code can pick a style by number.
 * StylesFromOptionSettings reads sizes, colours, fills, alignment and decimal-place option lists
 * from a TableOptionsSettings object. It registers number formats, fills and fonts through an
 * ExcelStyles helper, then combines those indices with alignment "extra" styles into full cell
 * styles. Numeric styles are stored once per decimal-place option, and the shaded variants also
 * once per each of seven fill bands. Nothing is set at construction, so StylesFromOptionSettings
 * must run before any property is read.
 */
namespace VeldaTro.Britenix.Library
{
    using DocumentFormat.OpenXml.Spreadsheet;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Holds the stylesheet indices returned by ExcelStyles.AddOrGetOpenXMLStyle. It also keeps the
    /// font descriptors that were used to build them.
    /// </summary>
    public class TableStyleIndices
    {
        /// <summary>
        /// The single-valued IndexStyle properties each hold one cell-style index, set by
        /// StylesFromOptionSettings. Before that call they keep the int default of zero.
        /// </summary>
        public int IndexStyleHeader { get; set; }
        public int IndexStyleFooter { get; set; }
        public int IndexStyleEC { get; set; }
        public int IndexStyleTB { get; set; }
        public int IndexStyleBT { get; set; }
        public int IndexStyleVT { get; set; }
        public int IndexStyleHT { get; set; }
        public int IndexStyleFT { get; set; }
        public int IndexStyleCI { get; set; }
        public int IndexStyleCL { get; set; }
        public int IndexStyleCM { get; set; }
        public int IndexStyleRTL { get; set; }
        public int IndexStyleRWL { get; set; }
        public int IndexStyleRM { get; set; }
        public int IndexStyleRI { get; set; }
        public int IndexStyleCONT { get; set; }
        public int IndexStyleCONH { get; set; }
        /// <summary>
        /// The font descriptors are kept as well as the style indices they produced. Each is
        /// replaced by a new instance on every call to StylesFromOptionSettings.
        /// </summary>
        public ExcelCellFontStyle EcfsFontHeader { get; set; }
        public ExcelCellFontStyle EcfsFontFooter { get; set; }
        public ExcelCellFontStyle EcfsFontNormal { get; set; }
        public ExcelCellFontStyle EcfsFontTitle { get; set; }
        public ExcelCellFontStyle EcfsFontFootnote { get; set; }
        public ExcelCellFontStyle EcfsFontContents { get; set; }
        public ExcelCellFontStyle EcfsFontTitleUnderline { get; set; }
        public ExcelCellFontStyle EcfsFontBaseTitle { get; set; }
        public ExcelCellFontStyle EcfsFontColumnHeader { get; set; }
        public ExcelCellFontStyle EcfsFontColumnLabel { get; set; }
        public ExcelCellFontStyle EcfsFontColumnIdentifier { get; set; }
        public ExcelCellFontStyle EcfsFontRowHeader { get; set; }
        public ExcelCellFontStyle EcfsFontRowLabel { get; set; }
        public ExcelCellFontStyle EcfsFontColumnMarker { get; set; }
        /// <summary>
        /// Each List&lt;int&gt; is indexed by decimal-place option: entry i pairs a font with the
        /// number format built from option i of the matching Dps list. Entry 0 is created even when
        /// that Dps list is empty, so each list holds at least one entry.
        /// </summary>
        public List<int> IndexStyleBFR { get; set; }
        public List<int> IndexStyleBFU { get; set; }
        public List<int> IndexStyleBFW { get; set; }
        public List<int> IndexStyleBFPV { get; set; }
        public List<int> IndexStyleBFPH { get; set; }
        public List<int> IndexStyleBFPVU { get; set; }
        public List<int> IndexStyleBFPHU { get; set; }
        public List<int> IndexStyleSTATMU { get; set; }
        public List<int> IndexStyleSTATDU { get; set; }
        /// <summary>
        /// Each List&lt;int[]&gt; is indexed first by decimal-place option and then by fill band 0
        /// to 6. For example, IndexStyleNFPH[2][5] is the percent font with the HigherB fill and
        /// percentage format option 2.
        /// </summary>
        public List<int[]> IndexStyleNFU { get; set; }
        public List<int[]> IndexStyleNFW { get; set; }
        public List<int[]> IndexStyleNFPV { get; set; }
        public List<int[]> IndexStyleNFPH { get; set; }
        public List<int[]> IndexStyleNFPVNPCS { get; set; }
        public List<int[]> IndexStyleNFPHNPCS { get; set; }
        public List<int[]> IndexStyleSTATM { get; set; }
        public List<int[]> IndexStyleSTATD { get; set; }
        /// <summary>
        /// IndexStyleMK has one marker style per fill band 0 to 6, with no number format.
        /// </summary>
        public int[] IndexStyleMK { get; set; }
        /// <summary>
        /// Leaves every property at its default, so the lists and arrays stay null until
        /// StylesFromOptionSettings runs.
        /// </summary>
        public TableStyleIndices()
        {
        }

        /// <summary>
        /// Registers every format, fill, font and cell style in xlStyleSheet and stores the
        /// resulting indices. The steps run in a fixed order because each cell style is built from
        /// indices produced by the earlier steps. The stylesheet is saved at the end whether or not
        /// an exception occurred.
        /// </summary>
        public void StylesFromOptionSettings(Stylesheet xlStyleSheet, Portable.Library.TableOptionsSettings tos)
        {
            try
            {
                // The one helper instance is shared by every AddOrGet call below. This includes
                // AddOrGetExtraStyle, which is given no stylesheet and works only through this
                // instance.
                ExcelStyles es = new ExcelStyles();
                
                // Option 0 of each number-format list is added before the loops, which start at 1.
                // Each list therefore ends up with exactly Count entries, or one entry when the
                // Dps list is empty. For example, with PercentagesDP.Count of 3, ifsPercent holds
                // the indices for options 0, 1 and 2.
                List<int> ifsUnweighted = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatUnweighted(0)) };
                List<int> ifsWeighted = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatWeightedFigures(0)) };
                List<int> ifsPercent = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatPercentages(0)) };
                // The NPCS percentage formats share the PercentagesDP count with the plain
                // percentage formats. This keeps ifsPercent and ifsPercentNPS the same length, and
                // the later loops index both with the same i.
                List<int> ifsPercentNPS = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatPercentagesNPCS(0)) };
                List<int> ifsMean = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatMeans(0)) };
                List<int> ifsStDev = new List<int>() { es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatStandardDeviation(0)) };

                for (int i = 1; i < tos.Dps.UnweightedFiguresDP.Count; i++)
                {
                    ifsUnweighted.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatUnweighted(i)));
                }
                for (int i = 1; i < tos.Dps.WeightedFiguresDP.Count; i++)
                {
                    ifsWeighted.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatWeightedFigures(i)));
                }
                // A single loop fills both percentage lists, so their entries stay aligned by
                // option index.
                for (int i = 1; i < tos.Dps.PercentagesDP.Count; i++)
                {
                    ifsPercent.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatPercentages(i)));
                    ifsPercentNPS.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatPercentagesNPCS(i)));
                }
                for (int i = 1; i < tos.Dps.MeansDP.Count; i++)
                {
                    ifsMean.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatMeans(i)));
                }
                for (int i = 1; i < tos.Dps.StandardDeviationDP.Count; i++)
                {
                    ifsStDev.Add(es.AddOrGetFormatStyle(xlStyleSheet, tos.StrFormatStandardDeviation(i)));
                }

                // Eight fill indices are created here. The lower and higher A/B/C fills feed the
                // seven-band loop further down. The label and identifier fills go to the column
                // and row label styles.
                int intLabelFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourLabel);
                int intIdentifierFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourIdentifier);
                int intLowAFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourLowerA);
                int intLowBFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourLowerB);
                int intLowCFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourLowerC);
                int intHighAFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourHigherA);
                int intHighBFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourHigherB);
                int intHighCFillStyle = es.AddOrGetFillStyle(xlStyleSheet, tos.StrFillColourHigherC);

                // These fonts take null as the colour argument. Each one differs from the others
                // only in size and in its two flags, and the underline font adds a fifth argument
                // of true.
                EcfsFontHeader = new ExcelCellFontStyle(tos.SizeHeader, null, true, false);
                EcfsFontFooter = new ExcelCellFontStyle(tos.SizeFooter, null, false, true);
                EcfsFontNormal = new ExcelCellFontStyle(tos.SizeNormal, null, false, false);
                EcfsFontTitle = new ExcelCellFontStyle(tos.SizeTitle, null, true, false);
                // The footnote and contents fonts take the title size, not the normal size.
                EcfsFontFootnote = new ExcelCellFontStyle(tos.SizeTitle, null, false, false);
                EcfsFontContents = new ExcelCellFontStyle(tos.SizeTitle, null, false, false);
                EcfsFontTitleUnderline = new ExcelCellFontStyle(tos.SizeNormal, null, false, false, true);

                // These fonts take both a size and a colour from the options. The row header and
                // row label fonts use the same label size and colour as the column header and
                // column label fonts.
                EcfsFontBaseTitle = new ExcelCellFontStyle(tos.SizeTitle, tos.StrFontColourBaseTitle, true, false);
                EcfsFontColumnHeader = new ExcelCellFontStyle(tos.SizeLabel, tos.StrFontColourLabel, true, false);
                EcfsFontColumnLabel = new ExcelCellFontStyle(tos.SizeLabel, tos.StrFontColourLabel, false, false);
                EcfsFontColumnIdentifier = new ExcelCellFontStyle(tos.SizeIdentifier, tos.StrFontColourIdentifier, false, false);
                EcfsFontRowHeader = new ExcelCellFontStyle(tos.SizeLabel, tos.StrFontColourLabel, true, false);
                EcfsFontRowLabel = new ExcelCellFontStyle(tos.SizeLabel, tos.StrFontColourLabel, false, false);
                EcfsFontColumnMarker = new ExcelCellFontStyle(tos.SizeMarker, tos.StrFontColourMarker, false, false);

                // Each descriptor is registered in the stylesheet, and the returned font index is
                // what the cell styles below refer to.
                int fsHeader = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontHeader);
                int fsFooter = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontFooter);
                int fsNormal = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontNormal);
                int fsTitle = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontTitle);
                int fsFootnote = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontFootnote);
                int fsContents = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontContents);
                int fsTitleUnderline = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontTitleUnderline);
                int fsBaseTitle = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontBaseTitle);
                int fsColumnHeader = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnHeader);
                int fsColumnLabel = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnLabel);
                int fsColumnIdentifier = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnIdentifier);
                int fsRowHeader = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontRowHeader);
                int fsRowLabel = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontRowLabel);
                int fsColumnMarker = es.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnMarker);

                // fsRating uses the percentage size with no colour, and fsPercent adds the
                // horizontal colour. fsRating goes into the BFPV and NFPV styles, and fsPercent
                // into the BFPH and NFPH styles.
                int fsRating = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizePercentage, null, false, false));
                int fsPercent = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizePercentage, tos.StrFontColourHorizontal, false, false));
                // Both statistics fonts are built from SizeStats and StrFontColourStats. fsStatsM
                // feeds the STATM styles and fsStatsD the STATD styles.
                int fsStatsM = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeStats, tos.StrFontColourStats, false, false));
                int fsStatsD = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeStats, tos.StrFontColourStats, false, false));
                int fsUnweighted = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeUnweighted, tos.StrFontColourUnweighted, false, false));
                int fsPercentUnweighted = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeUnweighted, tos.StrFontColourUnweighted, false, false));
                int fsWeighted = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeUnweighted, tos.StrFontColourUnweighted, false, false));
                int fsPercentWeighted = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(tos.SizeUnweighted, tos.StrFontColourUnweighted, false, false));
                // The identifier alignment option reaches only exsCTL, which is used only by
                // IndexStyleCM.
                HorizontalAlignmentValues eha = GetAlignment(tos.AlignIdentifier);

                // Each extra style is built from a wrap-style flag, a horizontal alignment, a
                // vertical alignment and, for the row header, an extra argument of 1. The index
                // returned for each is stored for the cell styles below.
                int exsCHeading = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(false, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));
                int exsCFooter = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(false, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));
                int exsCColumnHeader = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Center, VerticalAlignmentValues.Bottom));
                int exsCColumnLabel = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Right, VerticalAlignmentValues.Bottom));
                int exsCTL = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, eha, VerticalAlignmentValues.Bottom));
                int exsCRowLabel = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top));
                int exsCRowHeader = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top, 1));
                int exsCCells = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(false, HorizontalAlignmentValues.Right, VerticalAlignmentValues.Top));
                int exsCContents = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top));
                int exsCNormal = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Bottom));
                es.AddOrGetExtraStyle(new ExcelCellExtraStyle(false, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));

                // ExcelCellStyle takes a font index, a fill index, a number-format index and an
                // extra-style index, in that order. These calls pass -1 in the slots they leave
                // unset.
                IndexStyleHeader = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsHeader, -1, -1, exsCHeading));
                IndexStyleFooter = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsFooter, -1, -1, exsCFooter));
                // IndexStyleTB is the only style here built with -1 for all three of fill, number
                // format and extra style.
                IndexStyleTB = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsTitle, -1, -1, -1));
                IndexStyleBT = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsBaseTitle, -1, -1, exsCNormal));
                IndexStyleVT = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsTitle, -1, -1, exsCNormal));
                IndexStyleHT = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsTitle, -1, -1, exsCNormal));
                IndexStyleFT = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsFootnote, -1, -1, exsCNormal));
                IndexStyleCI = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsColumnHeader, intLabelFillStyle, -1, exsCColumnHeader));
                IndexStyleCL = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsColumnLabel, intLabelFillStyle, -1, exsCColumnLabel));
                IndexStyleCM = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsColumnIdentifier, intIdentifierFillStyle, -1, exsCTL));
                IndexStyleRTL = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRowLabel, intLabelFillStyle, -1, exsCRowLabel));
                // IndexStyleRI pairs the row header font with the row label alignment.
                // IndexStyleRWL pairs the row label font with the row header alignment.
                IndexStyleRI = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRowHeader, intLabelFillStyle, -1, exsCRowLabel));
                IndexStyleRWL = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRowLabel, intLabelFillStyle, -1, exsCRowHeader));
                IndexStyleCONT = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsTitleUnderline, -1, -1, exsCContents));
                IndexStyleCONH = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsContents, -1, -1, exsCContents));

                // Option 0 of each numeric style list is created first, and the loops below append
                // options 1 onward. Entry i of each list always uses entry i of the number-format
                // list that was built with the same Dps count.
                IndexStyleBFR = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, -1, ifsUnweighted[0], exsCCells)) };
                IndexStyleBFU = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsUnweighted, -1, ifsUnweighted[0], exsCCells)) };
                IndexStyleBFW = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, -1, ifsWeighted[0], exsCCells)) };
                IndexStyleBFPV = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, -1, ifsPercent[0], exsCCells)) };
                IndexStyleBFPH = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, -1, ifsPercent[0], exsCCells)) };
                IndexStyleBFPVU = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentUnweighted, -1, ifsPercent[0], exsCCells)) };
                // Of the unweighted-style fonts, fsPercentUnweighted goes to BFPVU, fsWeighted to
                // BFPHU, and fsPercentWeighted to STATMU and STATDU.
                IndexStyleBFPHU = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsWeighted, -1, ifsPercent[0], exsCCells)) };
                IndexStyleSTATMU = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentWeighted, -1, ifsMean[0], exsCCells)) };
                IndexStyleSTATDU = new List<int> { es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentWeighted, -1, ifsStDev[0], exsCCells)) };

                // Each of these loops uses the same Dps count as the loop that built its format
                // list. Because of that, ifsUnweighted[i] and the other format lists always have
                // an entry for every i reached here.
                for (int i = 1; i < tos.Dps.UnweightedFiguresDP.Count; i++)
                {
                    IndexStyleBFR.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, -1, ifsUnweighted[i], exsCCells)));
                    IndexStyleBFU.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsUnweighted, -1, ifsUnweighted[i], exsCCells)));
                }
                for (int i = 1; i < tos.Dps.WeightedFiguresDP.Count; i++)
                {
                    IndexStyleBFW.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, -1, ifsWeighted[i], exsCCells)));
                }
                for (int i = 1; i < tos.Dps.PercentagesDP.Count; i++)
                {
                    IndexStyleBFPV.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, -1, ifsPercent[i], exsCCells)));
                    IndexStyleBFPH.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, -1, ifsPercent[i], exsCCells)));
                    IndexStyleBFPVU.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentUnweighted, -1, ifsPercent[i], exsCCells)));
                    IndexStyleBFPHU.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsWeighted, -1, ifsPercent[i], exsCCells)));
                }
                for (int i = 1; i < tos.Dps.MeansDP.Count; i++)
                {
                    IndexStyleSTATMU.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentWeighted, -1, ifsMean[i], exsCCells)));
                }
                for (int i = 1; i < tos.Dps.StandardDeviationDP.Count; i++)
                {
                    IndexStyleSTATDU.Add(es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercentWeighted, -1, ifsStDev[i], exsCCells)));
                }

                // Every outer entry is a new seven-slot array, one slot per fill band. All slots
                // start at zero and are filled in the band loop below.
                IndexStyleNFU = new List<int[]>() { new int[7] };
                IndexStyleNFW = new List<int[]>() { new int[7] };
                IndexStyleNFPV = new List<int[]>() { new int[7] };
                IndexStyleNFPH = new List<int[]>() { new int[7] };
                IndexStyleNFPVNPCS = new List<int[]>() { new int[7] };
                IndexStyleNFPHNPCS = new List<int[]>() { new int[7] };
                IndexStyleSTATM = new List<int[]>() { new int[7] };
                IndexStyleSTATD = new List<int[]>() { new int[7] };
                // One more array is added for each decimal-place option after 0. The outer length
                // then matches the format lists, which the band loop indexes with the same i.
                for (int i = 1; i < tos.Dps.UnweightedFiguresDP.Count; i++)
                {
                    IndexStyleNFU.Add(new int[7]);
                }
                for (int i = 1; i < tos.Dps.WeightedFiguresDP.Count; i++)
                {
                    IndexStyleNFW.Add(new int[7]);
                }
                for (int i = 1; i < tos.Dps.PercentagesDP.Count; i++)
                {
                    IndexStyleNFPV.Add(new int[7]);
                    IndexStyleNFPH.Add(new int[7]);
                    IndexStyleNFPVNPCS.Add(new int[7]);
                    IndexStyleNFPHNPCS.Add(new int[7]);
                }
                for (int i = 1; i < tos.Dps.MeansDP.Count; i++)
                {
                    IndexStyleSTATM.Add(new int[7]);
                }
                for (int i = 1; i < tos.Dps.StandardDeviationDP.Count; i++)
                {
                    IndexStyleSTATD.Add(new int[7]);
                }
                // The marker styles depend only on the fill band, so a single seven-slot array is
                // enough.
                IndexStyleMK = new int[7];

                // Each band j selects a fill, and every numeric style family gets a cell style for
                // that fill and every decimal-place option.
                for (int j = 0; j < 7; j++)
                {
                    // Bands 0 to 2 take the LowerC, LowerB and LowerA fills, and bands 4 to 6 take
                    // HigherA, HigherB and HigherC. Band 3 matches no test and keeps -1, so it is
                    // the unfilled middle band.
                    int ffID = -1; // default
                    if (j == 0) { ffID = intLowCFillStyle; }
                    if (j == 1) { ffID = intLowBFillStyle; }
                    if (j == 2) { ffID = intLowAFillStyle; }
                    if (j == 4) { ffID = intHighAFillStyle; }
                    if (j == 5) { ffID = intHighBFillStyle; }
                    if (j == 6) { ffID = intHighCFillStyle; }
                    // Slot 0 of each family is written outside the inner loops, because those
                    // loops start at 1. This mirrors how the lists were built.
                    IndexStyleNFU[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, ffID, ifsUnweighted[0], exsCCells));
                    IndexStyleNFW[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, ffID, ifsWeighted[0], exsCCells));
                    IndexStyleNFPV[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, ffID, ifsPercent[0], exsCCells));
                    IndexStyleNFPH[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, ffID, ifsPercent[0], exsCCells));
                    // The NPCS variants reuse the vertical and horizontal percentage fonts with
                    // the ifsPercentNPS formats.
                    IndexStyleNFPVNPCS[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, ffID, ifsPercentNPS[0], exsCCells));
                    IndexStyleNFPHNPCS[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, ffID, ifsPercentNPS[0], exsCCells));
                    IndexStyleSTATM[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsStatsM, ffID, ifsMean[0], exsCCells));
                    IndexStyleSTATD[0][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsStatsD, ffID, ifsStDev[0], exsCCells));
                    // Marker styles pass -1 for the number format and use the column marker font.
                    IndexStyleMK[j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsColumnMarker, ffID, -1, exsCCells));
                    // The inner loops reuse the counts from the earlier loops. Every i written
                    // here therefore falls inside the arrays already added for that family.
                    for (int i = 1; i < tos.Dps.UnweightedFiguresDP.Count; i++)
                    {
                        IndexStyleNFU[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, ffID, ifsUnweighted[i], exsCCells));
                    }
                    for (int i = 1; i < tos.Dps.WeightedFiguresDP.Count; i++)
                    {
                        IndexStyleNFW[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsNormal, ffID, ifsWeighted[i], exsCCells));
                    }
                    // A single loop covers all four percentage families, since they share
                    // PercentagesDP and were sized together.
                    for (int i = 1; i < tos.Dps.PercentagesDP.Count; i++)
                    {
                        IndexStyleNFPV[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, ffID, ifsPercent[i], exsCCells));
                        IndexStyleNFPH[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, ffID, ifsPercent[i], exsCCells));
                        IndexStyleNFPVNPCS[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsRating, ffID, ifsPercentNPS[i], exsCCells));
                        IndexStyleNFPHNPCS[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsPercent, ffID, ifsPercentNPS[i], exsCCells));
                    }
                    for (int i = 1; i < tos.Dps.MeansDP.Count; i++)
                    {
                        IndexStyleSTATM[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsStatsM, ffID, ifsMean[i], exsCCells));
                    }
                    for (int i = 1; i < tos.Dps.StandardDeviationDP.Count; i++)
                    {
                        IndexStyleSTATD[i][j] = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fsStatsD, ffID, ifsStDev[i], exsCCells));
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the steps above is shown in an error message box and not
                // rethrown. The properties set before the failure keep their new values, and any
                // not yet reached keep their earlier values.
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Save runs after the try block, so styles added before an exception are also written.
            xlStyleSheet.Save();
        }

        /// <summary>
        /// Maps a WPF TextAlignment to an OpenXML horizontal alignment. Center and Right map to
        /// themselves, and every other value, Justify included, falls back to Left.
        /// </summary>
        private HorizontalAlignmentValues GetAlignment(TextAlignment ta)
        {
            HorizontalAlignmentValues hav = HorizontalAlignmentValues.Left;
            if (ta == TextAlignment.Center)
            {
                hav = HorizontalAlignmentValues.Center;
            }
            else if (ta == TextAlignment.Right)
            {
                hav = HorizontalAlignmentValues.Right;
            }
            return hav;
        }
    }
}
