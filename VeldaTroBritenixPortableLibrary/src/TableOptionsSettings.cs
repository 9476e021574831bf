using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How tables look and what they show: font sizes, colours (as AARRGGBB), rows and columns added, output choices and decimal places
    /// </summary>
    public class TableOptionsSettings
    {
        /// <summary>
        /// Lists of decimal places in use, the first of each being the global one
        /// </summary>
        public class DecimalPlaces
        {
            /// <summary>Decimal places of unweighted figures</summary>
            public List<int> UnweightedFiguresDP = new List<int> { 0 };
            /// <summary>Decimal places of weighted figures</summary>
            public List<int> WeightedFiguresDP = new List<int> { 0 };
            /// <summary>Decimal places of percentages</summary>
            public List<int> PercentagesDP = new List<int> { 0 };
            /// <summary>Decimal places of means</summary>
            public List<int> MeansDP = new List<int> { 2 };
            /// <summary>Decimal places of standard deviations</summary>
            public List<int> StandardDeviationDP = new List<int> { 2 };

            /// <summary>A copy with copies of the lists</summary>
            public DecimalPlaces Clone()
            {
                return new DecimalPlaces
                {
                    UnweightedFiguresDP = UnweightedFiguresDP.ToList(), WeightedFiguresDP = WeightedFiguresDP.ToList(), PercentagesDP = PercentagesDP.ToList(),
                    MeansDP = MeansDP.ToList(), StandardDeviationDP = StandardDeviationDP.ToList()
                };
            }
        }

        private const string DefaultFill = "FFFFFFFF";
        private const string DefaultFont = "FF000000";
        private const int DefaultSize = 10;
        // kept as a number, so that the class loads where WPF is missing
        private int alignIdentifier = (int)TextAlignment.Left;

        /// <summary>
        /// Font size of titles
        /// </summary>
        public int SizeTitle { get; set; } = 12;
        /// <summary>
        /// Font size of labels
        /// </summary>
        public int SizeLabel { get; set; } = DefaultSize;
        /// <summary>
        /// Font size of identifiers
        /// </summary>
        public int SizeIdentifier { get; set; } = DefaultSize;
        /// <summary>
        /// Font size of figures
        /// </summary>
        public int SizeNormal { get; set; } = 10;
        /// <summary>
        /// Font size of percentages
        /// </summary>
        public int SizePercentage { get; set; } = 10;
        /// <summary>
        /// Font size of unweighted figures
        /// </summary>
        public int SizeUnweighted { get; set; } = 8;
        /// <summary>
        /// Font size of significance markers
        /// </summary>
        public int SizeMarker { get; set; } = 8;
        /// <summary>
        /// Font size of means
        /// </summary>
        public int SizeMeans { get; set; } = 10;
        /// <summary>
        /// Font size of statistics
        /// </summary>
        public int SizeStats { get; set; } = 10;
        /// <summary>
        /// Font size of headers
        /// </summary>
        public int SizeHeader { get; set; } = 10;
        /// <summary>
        /// Font size of footers
        /// </summary>
        public int SizeFooter { get; set; } = 8;
        /// <summary>
        /// Fill of empty cells
        /// </summary>
        public string StrFillColourWhite { get; set; } = "FFFFFFFF";
        /// <summary>
        /// Fill of labels
        /// </summary>
        public string StrFillColourLabel { get; set; } = DefaultFill;
        /// <summary>
        /// Fill of identifiers
        /// </summary>
        public string StrFillColourIdentifier { get; set; } = DefaultFill;
        /// <summary>
        /// Fill of cells significantly lower at the first level
        /// </summary>
        public string StrFillColourLowerA { get; set; } = "FFFFC7CE";
        /// <summary>
        /// Fill of cells significantly lower at the second level
        /// </summary>
        public string StrFillColourLowerB { get; set; } = "FFFFE0E6";
        /// <summary>
        /// Fill of cells significantly lower at the third level
        /// </summary>
        public string StrFillColourLowerC { get; set; } = "FFFFF0F3";
        /// <summary>
        /// Fill of cells significantly higher at the first level
        /// </summary>
        public string StrFillColourHigherA { get; set; } = "FFC6EFCE";
        /// <summary>
        /// Fill of cells significantly higher at the second level
        /// </summary>
        public string StrFillColourHigherB { get; set; } = "FFDDF5E2";
        /// <summary>
        /// Fill of cells significantly higher at the third level
        /// </summary>
        public string StrFillColourHigherC { get; set; } = "FFEEFAF0";
        /// <summary>
        /// Font colour of labels
        /// </summary>
        public string StrFontColourLabel { get; set; } = DefaultFont;
        /// <summary>
        /// Font colour of identifiers
        /// </summary>
        public string StrFontColourIdentifier { get; set; } = DefaultFont;
        /// <summary>
        /// Font colour of unweighted figures
        /// </summary>
        public string StrFontColourUnweighted { get; set; } = "FF808080";
        /// <summary>
        /// Font colour of significance markers
        /// </summary>
        public string StrFontColourMarker { get; set; } = "FFFF0000";
        /// <summary>
        /// Font colour of statistics
        /// </summary>
        public string StrFontColourStats { get; set; } = "FF000080";
        /// <summary>
        /// Font colour of horizontal figures
        /// </summary>
        public string StrFontColourHorizontal { get; set; } = "FF000000";
        /// <summary>
        /// Font colour of base titles
        /// </summary>
        public string StrFontColourBaseTitle { get; set; } = "FF000000";
        /// <summary>
        /// Colour of borders
        /// </summary>
        public string StrBorderColour { get; set; } = "FFC0C0C0";
        /// <summary>
        /// Show the count column
        /// </summary>
        public bool CountCol { get; set; }
        /// <summary>
        /// Show the count row
        /// </summary>
        public bool CountRow { get; set; }
        /// <summary>
        /// Show the effective sample size column
        /// </summary>
        public bool ESSCol { get; set; }
        /// <summary>
        /// Show the effective sample size row
        /// </summary>
        public bool ESSRow { get; set; }
        /// <summary>
        /// Show the missing column
        /// </summary>
        public bool MissingCol { get; set; }
        /// <summary>
        /// Show the missing row
        /// </summary>
        public bool MissingRow { get; set; }
        /// <summary>
        /// Show the standard deviation column
        /// </summary>
        public bool SDVCol { get; set; }
        /// <summary>
        /// Show the standard deviation row
        /// </summary>
        public bool SDVRow { get; set; }
        /// <summary>
        /// Show significance markers apart from the figures
        /// </summary>
        public bool SeparateMarkers { get; set; }
        /// <summary>
        /// Show markers of all significance levels
        /// </summary>
        public bool ShowAllSigLevels { get; set; }
        /// <summary>
        /// Put all tables on one sheet
        /// </summary>
        public bool SpreadSingleSheet { get; set; }
        /// <summary>
        /// Also write the tables as text
        /// </summary>
        public bool OutputTXT { get; set; }
        /// <summary>
        /// Write no spreadsheet
        /// </summary>
        public bool OutputNoXLSX { get; set; }
        /// <summary>
        /// Leave out the link back to the contents
        /// </summary>
        public bool OutputHideContentsLink { get; set; }
        /// <summary>
        /// Repeat the header on every table
        /// </summary>
        public bool OutputHeaderEvery { get; set; }
        /// <summary>
        /// Repeat the footer on every table
        /// </summary>
        public bool OutputFooterEvery { get; set; }
        /// <summary>
        /// Use the zero formats
        /// </summary>
        public bool OutputUseZeroFormats { get; set; }
        /// <summary>
        /// Hide rows whose total is zero
        /// </summary>
        public bool BlankSuppressRow { get; set; }
        /// <summary>
        /// Hide columns whose total is zero
        /// </summary>
        public bool BlankSuppressCol { get; set; }
        /// <summary>
        /// Colour significant cells in the spreadsheet
        /// </summary>
        public bool ColourSigSpread { get; set; } = true;
        /// <summary>
        /// Colour significant cells in the view
        /// </summary>
        public bool ColourSigView { get; set; } = true;
        /// <summary>
        /// Mark significant cells in the spreadsheet
        /// </summary>
        public bool MarkerSigSpread { get; set; } = true;
        /// <summary>
        /// Mark significant cells in the view
        /// </summary>
        public bool MarkerSigView { get; set; } = true;
        /// <summary>
        /// Leave records without an answer out of distinctions
        /// </summary>
        public bool DistinctionIgnoreEmpty { get; set; }
        /// <summary>
        /// Lowest significance level (percent) of distinctions shown, 0 for the default
        /// </summary>
        public double DistinctionSigLevel { get; set; }
        /// <summary>
        /// Most distinction rows shown
        /// </summary>
        public int MaxDistinctionRows { get; set; } = 1000;
        /// <summary>
        /// Show the confidence intervals when hovering over a cell
        /// </summary>
        public bool IntervalSigHover { get; set; }
        /// <summary>
        /// Width of the row labels
        /// </summary>
        public int RowLabelWidth { get; set; }
        /// <summary>
        /// Width of the columns
        /// </summary>
        public int ColumnWidth { get; set; }
        /// <summary>
        /// Decimal places in use
        /// </summary>
        public DecimalPlaces Dps { get; set; } = new DecimalPlaces();
        /// <summary>
        /// Formats set with these options (e.g. significance levels)
        /// </summary>
        public FormatSettingList fsl { get; set; }

        /// <summary>
        /// Alignment of identifiers
        /// </summary>
        public TextAlignment AlignIdentifier
        {
            get { return (TextAlignment)alignIdentifier; }
            set { alignIdentifier = (int)value; }
        }

        /// <summary>
        /// A copy with its own decimal places and formats
        /// </summary>
        public TableOptionsSettings Clone()
        {
            TableOptionsSettings tosNew = (TableOptionsSettings)MemberwiseClone();
            tosNew.Dps = Dps.Clone();
            tosNew.fsl = fsl?.Clone();
            return tosNew;
        }

        /// <summary>
        /// Identifiers back to their default look
        /// </summary>
        public void DefaultIdentifier()
        {
            StrFillColourIdentifier = DefaultFill;
            StrFontColourIdentifier = DefaultFont;
            SizeIdentifier = DefaultSize;
            alignIdentifier = (int)TextAlignment.Left;
        }

        /// <summary>
        /// Labels back to their default look
        /// </summary>
        public void DefaultLabel()
        {
            StrFillColourLabel = DefaultFill;
            StrFontColourLabel = DefaultFont;
            SizeLabel = DefaultSize;
        }

        /// <summary>
        /// Identifiers have their default look
        /// </summary>
        public bool IsDefaultIdentifier()
        {
            return StrFillColourIdentifier == DefaultFill && StrFontColourIdentifier == DefaultFont && SizeIdentifier == DefaultSize && alignIdentifier == (int)TextAlignment.Left;
        }

        /// <summary>
        /// Labels have their default look
        /// </summary>
        public bool IsDefaultLabel()
        {
            return StrFillColourLabel == DefaultFill && StrFontColourLabel == DefaultFont && SizeLabel == DefaultSize;
        }

        /// <summary>
        /// The lowest of the significance levels given that are above zero, 0 when none is
        /// </summary>
        public double GetLowestSigLevel(params double[] levels)
        {
            return levels.Where(l => l > 0).DefaultIfEmpty(0).Min();
        }

        /// <summary>
        /// Number format with the decimal places given, e.g. "0.00"
        /// </summary>
        private static string NumberFormat(List<int> dps, int which, string ending = "")
        {
            int decimals = which >= 0 && which < dps.Count ? dps[which] : dps[0];
            return (decimals > 0 ? "0." + new string('0', decimals) : "0") + ending;
        }

        /// <summary>
        /// Format of unweighted figures with the decimal places at the position given
        /// </summary>
        public string StrFormatUnweighted(int which) { return NumberFormat(Dps.UnweightedFiguresDP, which); }
        /// <summary>
        /// Format of weighted figures with the decimal places at the position given
        /// </summary>
        public string StrFormatWeightedFigures(int which) { return NumberFormat(Dps.WeightedFiguresDP, which); }
        /// <summary>
        /// Format of proportions shown as percentages with the decimal places at the position given
        /// </summary>
        public string StrFormatPercentages(int which) { return NumberFormat(Dps.PercentagesDP, which, "%"); }
        /// <summary>
        /// Format of percentages without the percent sign with the decimal places at the position given
        /// </summary>
        public string StrFormatPercentagesNPCS(int which) { return NumberFormat(Dps.PercentagesDP, which); }
        /// <summary>
        /// Format of means with the decimal places at the position given
        /// </summary>
        public string StrFormatMeans(int which) { return NumberFormat(Dps.MeansDP, which); }
        /// <summary>
        /// Format of standard deviations with the decimal places at the position given
        /// </summary>
        public string StrFormatStandardDeviation(int which) { return NumberFormat(Dps.StandardDeviationDP, which); }
    }
}
