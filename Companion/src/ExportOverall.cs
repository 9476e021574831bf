namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The overall kind of a data export, chosen on the output tab and kept in the export details file.
    /// </summary>
    public enum ExportOverall
    {
        /// <summary>
        /// Readable values to an Open XML workbook.
        /// </summary>
        ReadableOpenXML = 0,
        /// <summary>
        /// Portable (coded) values to an Open XML workbook.
        /// </summary>
        PortableOpenXML,
        /// <summary>
        /// Readable values to a CSV file.
        /// </summary>
        ReadableCSV,
        /// <summary>
        /// Portable (coded) values to a CSV file.
        /// </summary>
        PortableCSV,
        /// <summary>
        /// A listing of the data.
        /// </summary>
        DataListing,
        /// <summary>
        /// Older details files: a spreadsheet, read as readable CSV.
        /// </summary>
        Spreadsheet,
        /// <summary>
        /// Older details files: classic output, read as portable CSV.
        /// </summary>
        Classic,
        /// <summary>
        /// Older details files: an Excel workbook, read as readable Open XML.
        /// </summary>
        Excel = ReadableOpenXML
    }
}
