using System.Collections.Generic;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What applies to all tables of a tables file: header, footer, filter, weight, formats, data files and output options
    /// </summary>
    public class TablesDetailsClassicGlobal
    {
        /// <summary>Header of every table</summary>
        public string StrGlobalHeader { get; set; }
        /// <summary>Footer of every table</summary>
        public string StrGlobalFooter { get; set; }
        /// <summary>Sheet name of the output</summary>
        public string StrGlobalSheet { get; set; }
        /// <summary>Filter of every table as text</summary>
        public string StrGlobalFilterText { get; set; }
        /// <summary>Filter of every table</summary>
        public DefTestCollection DtcGlobalFilter { get; set; }
        /// <summary>Name of the weight of every table</summary>
        public string StrGlobalWeightName { get; set; }
        /// <summary>Weight entry, found when the tables are checked</summary>
        public Entry EntryGlobalWeight { get; set; }
        /// <summary>Tables are unweighted</summary>
        public bool Unweighted { get; set; }
        /// <summary>Filters are written the new way</summary>
        public bool NewStyleFilters { get; set; }
        /// <summary>Formats of every table</summary>
        public FormatSettingList FsListGlobal { get; set; }
        /// <summary>Data files, relative to the project</summary>
        public List<string> StrRelativeDataNames { get; set; } = new List<string>();
        /// <summary>The data files are CSV</summary>
        public bool IsDataAsCSV { get; set; }
        /// <summary>How the tables are exported</summary>
        public TableClassicExportType Tcet { get; set; }
        /// <summary>Look and output options</summary>
        public TableOptionsSettings Tos { get; set; } = new TableOptionsSettings();
        /// <summary>Blank lines between rows</summary>
        public bool BlankLinesBetweenRows { get; set; }
        /// <summary>Output global significance</summary>
        public bool OutputGlobalSig { get; set; }
        /// <summary>Output an information line</summary>
        public bool OutputInfoLine { get; set; }
        /// <summary>Join markers to the figures</summary>
        public bool OutputMarkersJoin { get; set; }
        /// <summary>Output labels of the markers</summary>
        public bool OutputMarkersLabels { get; set; }
        /// <summary>Output markers in a column of their own</summary>
        public bool OutputMarkersColumn { get; set; }
        /// <summary>Round figures as in the tables</summary>
        public bool OutputRoundFigures { get; set; }
        /// <summary>Decimal places of figures</summary>
        public int DecimalsForFigures { get; set; }
        /// <summary>Decimal places of percentages</summary>
        public int DecimalsForPercentages { get; set; }
        /// <summary>Decimal places of statistics</summary>
        public int DecimalsForStats { get; set; }

        /// <summary>
        /// Some decimal places are chosen for the CSV output
        /// </summary>
        public bool HasDecimalsCSV
        {
            get { return DecimalsForFigures > 0 || DecimalsForPercentages > 0 || DecimalsForStats > 0; }
        }

        /// <summary>
        /// A copy with its own lists and options
        /// </summary>
        public TablesDetailsClassicGlobal Clone()
        {
            TablesDetailsClassicGlobal tdcgNew = (TablesDetailsClassicGlobal)MemberwiseClone();
            tdcgNew.FsListGlobal = FsListGlobal?.Clone();
            tdcgNew.StrRelativeDataNames = StrRelativeDataNames?.ToList();
            tdcgNew.Tos = Tos?.Clone();
            return tdcgNew;
        }
    }
}
