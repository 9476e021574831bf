using System;
using System.Collections.Generic;
using System.Text;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Writes the CL setup script (.stp) for a set of classic tables, and works out the grid rows and
    /// filters that the script uses. Callers name it VeldaTro.Britenix.Library.CreateSTP.
    /// </summary>
    public static class CreateSTP
    {
        /// <summary>
        /// Characters that part a grid's base name from the column suffix, as in "q5_1" or "q5.1".
        /// </summary>
        private static readonly char[] GridSeparators = { '%', '_', '.' };

        /// <summary>
        /// Collects the questions and variables named baseName, then one of '%', '_' or '.', then a
        /// suffix, in project order, with their texts without names. Returns how many were found.
        /// </summary>
        public static int GetGridRowEntries(ProjectDetailsPortable Pdp, string baseName, out EntryCollection ec, out List<string> lt)
        {
            ec = new EntryCollection();
            lt = new List<string>();
            foreach (Entry e in Pdp.Entries)
            {
                string name = e.Name;
                if (e.IsQuestionOrVariable && name.Length > baseName.Length + 1
                    && name.StartsWith(baseName, StringComparison.OrdinalIgnoreCase)
                    && name.LastIndexOfAny(GridSeparators) == baseName.Length)
                {
                    ec.Add(e);
                    lt.Add(e.TextWithoutName);
                }
            }
            return ec.Count;
        }

        /// <summary>
        /// The base of a grid: respondents who answered any of its rows, as the row names joined by OR.
        /// Null when there are no rows.
        /// </summary>
        public static string CLGetGridBaseText(ProjectDetailsPortable Pdp, EntryCollection ecRows)
        {
            if (ecRows == null || ecRows.Count == 0)
                return null;
            List<string> names = new List<string>();
            foreach (Entry e in ecRows)
                names.Add(e.Name);
            return string.Join(" OR ", names);
        }

        /// <summary>
        /// Joins a grid base (may be null) with the table's own filter by AND. The text shown is the
        /// table's filter text when it has one, otherwise the definition itself.
        /// </summary>
        public static void CLTableFilter(EntryLog elLog, ProjectDetailsPortable Pdp, TableClassic tc, string strBase, out string strFilterLong, out string strFilterText)
        {
            string strOwn = (tc.DtcFilter != null && tc.DtcFilter.Count > 0) ? tc.DtcFilter.ToStringQDF() : null;
            if (string.IsNullOrWhiteSpace(strBase))
                strFilterLong = strOwn;
            else if (string.IsNullOrWhiteSpace(strOwn))
                strFilterLong = strBase;
            else
                strFilterLong = "(" + strBase + ") AND (" + strOwn + ")";
            strFilterText = string.IsNullOrWhiteSpace(tc.StrFilterText) ? strFilterLong : tc.StrFilterText;
        }

        /// <summary>
        /// Builds the whole script: the control section, the data files and the tables section. Only
        /// tables that carry their own CL syntax are written; any other table is logged as a fault in
        /// elLog, which callers show instead of running the script.
        /// </summary>
        public static void SaveScriptAsString(EntryLog elLog, string strSetup, ProjectDetailsPortable Pdp, PurposeOfSTP pos, TablesDetailsClassic tdc, out string strScript)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("start control,");
            if (Pdp.ftiu == FileTypeInUse.Unicode || Pdp.ftiu == FileTypeInUse.BigEndianUnicode)
                sb.AppendLine("unicode,");
            sb.AppendLine("finish control,");
            sb.AppendLine("start data,");
            foreach (string strData in tdc.Tdcg.StrRelativeDataNames)
                sb.AppendLine("'" + strData + "',");
            sb.AppendLine("start tables,");
            foreach (TableClassic tc in tdc.TcList)
            {
                if (tc.IsSyntax)
                    sb.AppendLine(tc.StrSyntax);
                else if (!tc.IsSpecial)
                    elLog.AddFault(tc.StrName, AllTexts.ERR_Table_NotInScript);
            }
            strScript = sb.ToString();
        }
    }
}
