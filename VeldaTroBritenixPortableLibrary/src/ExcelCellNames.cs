namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Names of spreadsheet columns, cells and ranges: column 1 is A, 26 is Z, 27 is AA.
    /// </summary>
    public static class ExcelCellNames
    {
        /// <summary>
        /// The letters of a column numbered from 1.
        /// </summary>
        public static string GetExcelColumnName(int col)
        {
            string name = "";
            while (col > 0)
            {
                int rest = (col - 1) % 26;
                name = (char)('A' + rest) + name;
                col = (col - 1) / 26;
            }
            return name;
        }

        /// <summary>
        /// The reference of a cell, e.g. column 2 row 4 is B4.
        /// </summary>
        public static string GetExcelCellName(int col, int row)
        {
            return GetExcelColumnName(col) + row.ToString();
        }

        /// <summary>
        /// The reference of a range from its top-left to its bottom-right cell, e.g. B2:D2.
        /// </summary>
        public static string GetExcelRangeName(int colBeg, int rowBeg, int colEnd, int rowEnd)
        {
            return GetExcelCellName(colBeg, rowBeg) + ":" + GetExcelCellName(colEnd, rowEnd);
        }

        /// <summary>
        /// The column number of a cell reference, e.g. AB12 gives 28.
        /// </summary>
        public static int ExcelExtractColumnNumber(string cellReference)
        {
            int col = 0;
            foreach (char c in cellReference.ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                    break;
                col = col * 26 + (c - 'A' + 1);
            }
            return col;
        }
    }
}
