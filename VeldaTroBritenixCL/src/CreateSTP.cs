using System;
using System.Collections.Generic;
using System.IO;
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
        /// Builds the whole script for the purpose given (ToRun for File > Save CL, Review for
        /// Analysis > Run tables, Tables for the tables window). Statements end with a comma,
        /// texts are in single quotes (a quote doubled), definitions in the project's own syntax
        /// in parentheses, and '`' escapes the pre-processor's brackets:
        /// the control section (unicode, csv data, and for runs from the program output=csv with
        /// "&lt;script&gt; Tables.csv", the file the program reads back), the data files, the project's questions, variables
        /// and filters under "start definitions", then under "start tables" the global header,
        /// footer, weight, filter and formats (the project's, then the tables file's), each table by its kind with its formats, filter and
        /// weight, the syntax tables as they are, and the manipulation syntax under "start manip".
        /// A table whose check logs a fault in elLog (an entry it names is not in the project) is
        /// left out; callers show the log instead of running the script.
        /// </summary>
        public static void SaveScriptAsString(EntryLog elLog, string strSetup, ProjectDetailsPortable Pdp, PurposeOfSTP pos, TablesDetailsClassic tdc, out string strScript)
        {
            TablesDetailsClassicGlobal tdcg = tdc.Tdcg;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("start control,");
            if (Pdp.ftiu == FileTypeInUse.Unicode || Pdp.ftiu == FileTypeInUse.BigEndianUnicode)
                sb.AppendLine("unicode,");
            if (tdcg.IsDataAsCSV)
                sb.AppendLine("csv,");
            // Runs from the program are read back from "<script> Tables.csv"; a saved script
            // keeps the export the tables file asks for.
            if (pos != PurposeOfSTP.ToRun || tdcg.Tcet == TableClassicExportType.CSV)
            {
                sb.AppendLine("output=csv,");
                sb.AppendLine("tables=" + Quote(Path.ChangeExtension(strSetup, null) + " Tables.csv") + ",");
            }
            else if (tdcg.Tcet == TableClassicExportType.XTabML)
                sb.AppendLine("output=xtabml,");
            sb.AppendLine("finish control,");

            sb.AppendLine("start data,");
            foreach (string strData in tdcg.StrRelativeDataNames)
            {
                string strName = strData;
                string strFixed = "";
                if (strName.EndsWith(AllTexts.CON_Data_FixedLen))
                {
                    strName = strName.Substring(0, strName.Length - AllTexts.CON_Data_FixedLen.Length);
                    strFixed = AllTexts.CON_Data_FixedLen;
                }
                sb.AppendLine(Quote(GeneralProject.SetRelativeToProject(Pdp, strName)) + strFixed + ",");
            }

            sb.AppendLine("start definitions,");
            foreach (Entry e in Pdp.Entries)
                AppendEntry(sb, e, tdcg.IsDataAsCSV);

            sb.AppendLine("start tables,");
            CheckTablesClass.CheckBuildTablesGlobal(elLog, Pdp, tdc);
            if (!string.IsNullOrWhiteSpace(tdcg.StrGlobalHeader))
                sb.AppendLine("header " + Quote(tdcg.StrGlobalHeader) + ",");
            if (!string.IsNullOrWhiteSpace(tdcg.StrGlobalFooter))
                sb.AppendLine("footer " + Quote(tdcg.StrGlobalFooter) + ",");
            if (tdcg.Unweighted)
                sb.AppendLine("unweighted,");
            else if (tdcg.EntryGlobalWeight != null)
                sb.AppendLine("weight " + tdcg.EntryGlobalWeight.Name + ",");
            if (tdcg.DtcGlobalFilter != null && tdcg.DtcGlobalFilter.Count > 0)
                sb.AppendLine("filter " + Definition(tdcg.DtcGlobalFilter.ToStringQDF()) + " " + Quote(tdcg.StrGlobalFilterText) + ",");
            if (!string.IsNullOrWhiteSpace(Pdp.StrGlobalFormats))
                sb.AppendLine("formats " + Escape(Pdp.StrGlobalFormats) + ",");
            if (tdcg.FsListGlobal != null && tdcg.FsListGlobal.Count > 0)
                sb.AppendLine("formats " + Escape(tdcg.FsListGlobal.ToString()) + ",");

            StringBuilder sbManip = new StringBuilder();
            for (int i = 0; i < tdc.TcList.Count; i++)
            {
                TableClassic tc = tdc.TcList[i];
                int faultsBefore = elLog.ErrorsCount;
                try
                {
                    CheckTablesClass.CheckBuildTable(elLog, Pdp, tdc, i, tc);
                }
                catch (Exception ex)
                {
                    elLog.AddFault(i + 1, tc.StrName, null, AllTexts.ERR_Entry_Syntax, ex);
                }
                if (elLog.ErrorsCount > faultsBefore)
                    continue;

                if (tc.IsSyntax)
                {
                    if (!string.IsNullOrWhiteSpace(tc.StrSyntax))
                        (tc.IsManipSyntax ? sbManip : sb).AppendLine(tc.StrSyntax);
                }
                else if (tc.IsTableHeader)
                    sb.AppendLine("header " + Quote(tc.StrSpecial) + (string.IsNullOrWhiteSpace(tc.StrSheet) ? "" : " sheet " + Quote(tc.StrSheet)) + ",");
                else if (tc.IsTableFooter)
                    sb.AppendLine("footer " + Quote(tc.StrSpecial) + ",");
                else
                    AppendTable(sb, elLog, Pdp, i, tc);
            }
            if (sbManip.Length > 0)
                sb.Append("start manip,").AppendLine().Append(sbManip);
            strScript = sb.ToString();
        }

        /// <summary>
        /// One question, variable or filter as a definition: kind, name, answer type, text, where
        /// it is in the data (fixed-column data only), then its responses, each with its own test
        /// for a variable; a value variable and a filter carry their definition after '='.
        /// </summary>
        private static void AppendEntry(StringBuilder sb, Entry e, bool isDataAsCSV)
        {
            FilterEntry fe = e as FilterEntry;
            if (fe != null)
            {
                sb.AppendLine("filter " + e.Name + " " + Quote(e.TextWithoutName) + " = " + Definition(fe.DefinitionTestSyntax) + ",");
                return;
            }
            QueVarEntry qve = e as QueVarEntry;
            if (qve == null)
                return;
            VariableEntry ve = e as VariableEntry;
            StringBuilder sbLine = new StringBuilder(ve != null ? "variable " : "question ");
            sbLine.Append(e.Name + " " + AnswerName(e.AnswerType) + " " + Quote(e.TextWithoutName));
            if (!isDataAsCSV && e.DataLocation > 0 && (ve == null || ve.StoreInData))
            {
                sbLine.Append(" at " + e.DataLocation.ToString() + " width " + qve.DataWidth.ToString());
                if (qve.DataRepeats > 1)
                    sbLine.Append(" repeats " + qve.DataRepeats.ToString());
            }
            if (ve != null && !e.HasResponseFromList)
                sbLine.Append(" = " + Definition(ve.DefinitionArithSyntax));
            sb.AppendLine(sbLine.Append(",").ToString());
            if (!e.HasResponseFromList || qve.ResponseList == null)
                return;
            foreach (Response r in qve.ResponseList)
            {
                VariableResponse vr = r as VariableResponse;
                sb.AppendLine(r.ResponseNumber.ToString() + " " + Quote(r.Text) + (vr != null ? " = " + Definition(vr.DefinitionTestSyntax) : "") + ",");
            }
        }

        /// <summary>
        /// One checked table: "table" (standard), "grid" or "arith", its name and title, then its
        /// rows (a grid's row entries, an arithmetic table's sum), columns, filter with its
        /// text (a grid's base joined in), weight, formats and footnote. A grid whose rows are
        /// not in the project is logged and left out.
        /// </summary>
        private static void AppendTable(StringBuilder sb, EntryLog elLog, ProjectDetailsPortable Pdp, int index, TableClassic tc)
        {
            string strRows = tc.StrRowName;
            string strBase = null;
            if (tc.IsGrid)
            {
                EntryCollection ecRows;
                List<string> listTexts;
                if (tc.IsOldGrid && GetGridRowEntries(Pdp, tc.StrRowName, out ecRows, out listTexts) > 0)
                {
                    List<string> names = new List<string>();
                    foreach (Entry e in ecRows)
                        names.Add(e.Name);
                    strRows = string.Join(" ", names);
                    strBase = CLGetGridBaseText(Pdp, ecRows);
                }
                else if (tc.IsOldGrid || tc.EntryRow == null)
                {
                    elLog.AddFault(index + 1, AllTexts.INF_Table_Table + " " + tc.StrName + " " + AllTexts.INF_Table_Row, tc.StrRowName, AllTexts.ERR_Entry_Missing);
                    return;
                }
            }
            sb.AppendLine((tc.IsGrid ? "grid " : tc.IsArithmetic ? "arith " : "table ") + tc.StrName + " " + Quote(tc.StrTitle) + ",");
            if (tc.IsArithmetic && tc.TacArithmetic != null)
                sb.AppendLine("sum " + Definition(tc.TacArithmetic.ToStringQTF()) + ",");
            if (!string.IsNullOrWhiteSpace(strRows))
                sb.AppendLine("rows " + strRows + (tc.IsRowAValueOrText ? " " + tc.MaxRows.ToString() : "") + ",");
            if (!string.IsNullOrWhiteSpace(tc.StrColName))
                sb.AppendLine("cols " + tc.StrColName + (tc.BankCol > 0 ? " bank " + tc.BankCol.ToString() : "") + ",");
            if (tc.IsGrid && !string.IsNullOrWhiteSpace(tc.StrColHeaderText))
                sb.AppendLine("heading " + Quote(tc.StrColHeaderText) + ",");
            if (tc.IsGrid && tc.Transpose)
                sb.AppendLine("transpose,");
            string strFilterLong;
            string strFilterText;
            CLTableFilter(elLog, Pdp, tc, strBase, out strFilterLong, out strFilterText);
            if (!tc.IsArithmetic && !string.IsNullOrWhiteSpace(strFilterLong))
                sb.AppendLine("filter " + Definition(strFilterLong) + " " + Quote(strFilterText) + ",");
            if (tc.EntryWeight != null)
                sb.AppendLine("weight " + tc.EntryWeight.Name + ",");
            if (tc.FsList != null && tc.FsList.Count > 0)
                sb.AppendLine("formats " + Escape(tc.FsList.ToString()) + ",");
            if (!string.IsNullOrWhiteSpace(tc.StrFootnote))
                sb.AppendLine("footnote " + Quote(tc.StrFootnote) + ",");
        }

        /// <summary>
        /// The script's name for an answer type.
        /// </summary>
        private static string AnswerName(AnswerType at)
        {
            switch (at)
            {
                case AnswerType.Single: return "single";
                case AnswerType.Multi: return "multi";
                case AnswerType.Integer: return "integer";
                case AnswerType.Float: return "float";
                case AnswerType.Date: return "date";
                case AnswerType.Time: return "time";
                case AnswerType.Character: return "character";
                case AnswerType.Verbatim: return "verbatim";
            }
            return "none";
        }

        /// <summary>
        /// A definition in parentheses, escaped for the pre-processor.
        /// </summary>
        private static string Definition(string strDefinition)
        {
            return "(" + Escape(strDefinition ?? "") + ")";
        }

        /// <summary>
        /// A text in single quotes: a quote doubled, line breaks as " *" (as the tables file
        /// keeps them), escaped for the pre-processor.
        /// </summary>
        private static string Quote(string strText)
        {
            string s = (strText ?? "").Replace("\r\n", " *").Replace("\n", " *").Replace("\r", " *").Replace("'", "''");
            return "'" + Escape(s) + "'";
        }

        /// <summary>
        /// Puts the pre-processor's escape '`' before '`', '[' and ']', so that they reach the
        /// script as text and not as pre-processor commands.
        /// </summary>
        private static string Escape(string strText)
        {
            return strText.Replace("`", "``").Replace("[", "`[").Replace("]", "`]");
        }
    }
}
