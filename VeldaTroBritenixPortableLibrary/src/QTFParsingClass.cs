/*
 * Reads and writes a line-based tables file in which each line starts with a short letter code
 * such as "C A", "K B B" or "M T", and a line starting with "Z" ends the file. LoadFromTablesFile
 * splits the incoming text into a global block and then one buffer per table or special entry. It
 * passes the global buffer to TableGlobalParse and each table buffer to TableParse, which fill the
 * shared TablesDetailsClassic and report problems to the EntryLog with source line numbers.
 * SaveToTablesFile writes the same codes back from that object: the global lines first, then one
 * SaveTable block per TcList entry, then "Z ". The global block must be parsed before the tables,
 * because the creator project name found there decides, through a Yes/No prompt, whether loading
 * carries on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Holds only static methods. All state passes through the TablesDetailsClassic argument and,
    /// while loading, through the running table name that TableParse receives by ref.
    /// </summary>
    public class QTFParsingClass
    {
        /// <summary>
        /// Returns false when the input has no non-blank line, when the user declines the
        /// project-mismatch prompt, when TableGlobalParse returns false, or when an exception
        /// escapes. Faults inside the global block or a single table are logged and loading
        /// continues, so true does not mean the log is empty.
        /// </summary>
        public static bool LoadFromTablesFile(ProjectDetailsPortable Pdp, EntryLog elLog, TextReader trQTF, TablesDetailsClassic tdcParse)
        {
            // Name of the last entry parsed, shared with TableParse by ref so that stray lines
            // between tables can be reported as coming after it. It is null before the first entry
            // and after any entry without a K N line.
            string currentTableName = null;

            try
            {
                string curFileName;
                // Faults found before line numbering applies are logged against the clipboard
                // label or the file path.
                if (tdcParse.IsClipboard)
                    curFileName = AllTexts.CON_Clipboard_Name;
                else
                    curFileName = tdcParse.StrFullPath;

                // Skip leading blank lines
                string curLine;
                // Counts every line taken from the reader, including skipped blanks, so logged
                // line numbers match the source text.
                int linesReadTable = 0;
                do
                {
                    curLine = trQTF.ReadLine();
                    if (curLine == null)
                    {
                        elLog.AddFault(curFileName, AllTexts.ERR_File_Empty);
                        return false;
                    }
                    linesReadTable++;
                }
                while (curLine.Trim() == "");

                // Clipboard text may start with a header line equal to CON_Clipboard_Entries,
                // compared ignoring case. That line and any blank lines after it are skipped, and
                // running out of input here also counts as an empty input.
                if (tdcParse.IsClipboard && string.Compare(curLine, AllTexts.CON_Clipboard_Entries, true) == 0)
                {
                    do
                    {
                        curLine = trQTF.ReadLine();
                        if (curLine == null)
                        {
                            elLog.AddFault(curFileName, AllTexts.ERR_File_Empty);
                            return false;
                        }
                        linesReadTable++;
                    }
                    while (curLine.Trim() == "");
                }
                // Get to first table global / table / special or end delimeter
                StringBuilder sbGlobalQTF = new StringBuilder();
                // Everything before the first table marker is gathered into this buffer and parsed
                // as the global block in one go.
                StringWriter twGlobalStage = new StringWriter(sbGlobalQTF);

                while (true)
                {
                    // These six prefixes are the markers the table loop recognises. The line that
                    // stops this loop stays in curLine and becomes the first line handled below.
                    // Reaching the end of input leaves curLine null, so no tables are read.
                    if (curLine.StartsWith("K B B") || curLine.StartsWith("M T") || curLine.StartsWith("M M") ||
                        curLine.StartsWith("M H") || curLine.StartsWith("M F") || curLine.StartsWith("Z"))
                        break;

                    twGlobalStage.WriteLine(curLine);
                    curLine = trQTF.ReadLine();
                    if (curLine == null)
                        break;
                    linesReadTable++;
                }

                try
                {
                    // The global parse runs before any table so that StrCreatorProject is known
                    // for the comparison below.
                    if (TableGlobalParse(Pdp, elLog, sbGlobalQTF, tdcParse) == false)
                        return false;

                    // The project name is compared with the file name part of the creator path, so
                    // a creator of Sales.prj matches a project named Sales. On a mismatch the user
                    // is asked, with No as the default button. Any answer but Yes clears the path,
                    // flags the document not to open and stops loading.
                    if (Pdp.ProjectName != Path.GetFileNameWithoutExtension(tdcParse.StrCreatorProject))
                    {
                        if (System.Windows.Forms.MessageBox.Show(AllTexts.QUE_Project_Created, AllTexts.INF_Banner_Question, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                        {
                            tdcParse.StrFullPath = null;
                            tdcParse.DoNotOpen = true;
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, ex);
                }

                // Each pass starts with curLine holding a line not yet consumed: a marker, a stray
                // line, or a Z line that ends the file.
                while (curLine != null)
                {
                    StringBuilder sbTableAsQTF = new StringBuilder();
                    StringWriter twTableStage = new StringWriter(sbTableAsQTF);
                    string endTable;
                    // Line count at the entry's first line. It is passed to TableParse as the base
                    // for its own line numbers and used here if that call throws.
                    int linesReadTableThis = linesReadTable;
                    if (curLine.StartsWith("Z"))
                        break;
                    TableClassicType tctThis = TableClassicType.Unknown;
                    endTable = null;

                    // Only a K B B table spans several lines and closes with K E E. The M entries
                    // are single lines, so endTable stays null for them.
                    if (curLine.StartsWith("K B B"))
                    {
                        tctThis = TableClassicType.Standard;
                        endTable = "K E E";
                    }
                    else if (curLine.StartsWith("M T"))
                        tctThis = TableClassicType.SyntaxTables;
                    else if (curLine.StartsWith("M M"))
                        tctThis = TableClassicType.SyntaxManip;
                    else if (curLine.StartsWith("M H"))
                        tctThis = TableClassicType.SpecialHeader;
                    else if (curLine.StartsWith("M F"))
                        tctThis = TableClassicType.SpecialFooter;

                    // A line that is not a marker is logged, naming the previous table when there
                    // is one. Such lines are skipped one at a time until a marker or the end of
                    // input.
                    if (tctThis == TableClassicType.Unknown)
                    {
                        if (currentTableName == null)
                            elLog.AddFault(linesReadTable, AllTexts.INF_Entry_Unknown, curLine, AllTexts.ERR_Line_Ignored);
                        else
                            elLog.AddFault(linesReadTable, AllTexts.INF_Entry_After + currentTableName, curLine, AllTexts.ERR_Line_Ignored);
                        curLine = trQTF.ReadLine();
                        if (curLine == null)
                            break;
                        linesReadTable++;
                    }
                    else
                    {
                        // Copies lines into this entry's buffer. The breaks on a null line are
                        // needed because the while condition would otherwise call StartsWith on
                        // null.
                        do
                        {
                            twTableStage.WriteLine(curLine);
                            curLine = trQTF.ReadLine();
                            if (curLine == null)
                                break;

                            linesReadTable++;

                            // Single-line M entries stop right after their marker line, and the
                            // line just read becomes the next pass's start. This break comes
                            // before the endTable test, which these types could not use because
                            // their endTable is null.
                            if (tctThis == TableClassicType.SyntaxTables || tctThis == TableClassicType.SyntaxManip || tctThis == TableClassicType.SpecialHeader || tctThis == TableClassicType.SpecialFooter)
                                break;

                            // The K E E line is kept in the buffer so TableParse sees the closing
                            // line. The next line is then read so the outer loop starts on fresh
                            // input.
                            if (curLine.StartsWith(endTable))
                            {
                                twTableStage.WriteLine(curLine);
                                curLine = trQTF.ReadLine();
                                if (curLine == null)
                                    break;
                                linesReadTable++;
                                break;
                            }
                        }
                        // Without a K E E line, a table still ends at the next marker or Z line,
                        // and TableParse then reports it as incomplete.
                        while (!curLine.StartsWith("K B B") &&
                                !curLine.StartsWith("M T") &&
                                !curLine.StartsWith("M M") &&
                                !curLine.StartsWith("M H") &&
                                !curLine.StartsWith("M F") &&
                                !curLine.StartsWith("Z"));

                        try
                        {
                            // TableParse appends its result to tdcParse.TcList and updates
                            // currentTableName. An exception from it is logged with this entry's
                            // starting line, and the next entry is still read.
                            TableParse(elLog, tctThis, sbTableAsQTF, linesReadTableThis, ref currentTableName, tdcParse);
                        }
                        catch (Exception ex)
                        {
                            elLog.AddFault(linesReadTableThis, currentTableName, null, AllTexts.ERR_Entry_Ignored, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unexpected failure while reading is shown to the user and the load returns
                // false. Entries already added to TcList stay there.
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the buffered global lines into tdcParse and tdcParse.Tdcg; only C A and C F lines
        /// are understood. Each error is stored in curError and logged at the top of the next pass,
        /// so the log gets the faulty line's text and number before the following line is read. As
        /// written, the method always returns true.
        /// </summary>
        public static bool TableGlobalParse(
            ProjectDetailsPortable Pdp,
            EntryLog elLog, 
            StringBuilder sbTableAsQTF, 
            TablesDetailsClassic tdcParse)
        {
            int linesReadTable = 0;

            string curError = null;
            Exception curException = null;
            string entry = null;
        
            // These four settings are reset first because the file switches them only by the
            // presence of a line. The other output flags below are only ever set to true here, so
            // otherwise they keep whatever tdcParse already held.
            tdcParse.Tdcg.NewStyleFilters = false;
            tdcParse.Tdcg.Unweighted = false;
            tdcParse.Tdcg.Tos.OutputTXT = true;
            tdcParse.Tdcg.Tos.OutputNoXLSX = false;

            StringReader trTableAsQTF = new StringReader(sbTableAsQTF.ToString());
            while (true)
            {
                // Reporting at the top of the loop means that, after the continue statements
                // below, entry and linesReadTable still describe the line that caused the error.
                if (curError != null)
                {
                    if (curException != null)
                        elLog.AddFault(linesReadTable, AllTexts.INF_Entry_Global, entry, curError, curException);
                    else
                        elLog.AddFault(linesReadTable, AllTexts.INF_Entry_Global, entry, curError);
                }

                curError = null;
                curException = null;
                entry = trTableAsQTF.ReadLine();
                // A line starting with Z ends the block. LoadFromTablesFile stops collecting
                // before any marker, so normally the reader simply runs out.
                if (entry == null || entry.StartsWith("Z"))
                    break;
                linesReadTable++;

                if (string.IsNullOrWhiteSpace(entry))
                    continue;

                // C F carries the creator project path and may appear once; a second one is
                // reported as a duplicate and the first is kept. Any other line that is not C A is
                // logged and ignored.
                if (!entry.StartsWith("C A "))
                {
                    if (entry.StartsWith("C F "))
                    {
                        if (!string.IsNullOrWhiteSpace(tdcParse.StrCreatorProject))
                            curError = AllTexts.ERR_Global_Duplicate;
                        else
                            tdcParse.StrCreatorProject = entry.Remove(0, 4);
                    }
                    else
                        curError = AllTexts.ERR_Line_Ignored;
                    continue;
                }

                // The bracket form C A [name] text sets the global name and header, and is allowed
                // once. The whole entry is matched, and Match.Result throws on a failed match,
                // which the catch below reports as ERR_Global_Title.
                if (entry.Remove(0, 4).StartsWith("["))
                {
                    if (!string.IsNullOrWhiteSpace(tdcParse.StrGlobalName))
                    {
                        curError = AllTexts.ERR_Global_Duplicate;
                        continue;
                    }

                    try {
                        Match m = RegexStoreParse.regexNameText.Match(entry);
                        tdcParse.StrGlobalName = m.Result("${name}");

                        tdcParse.Tdcg.StrGlobalHeader = ParseGeneral.TextFromQDF(m.Result("${text}"));
                    }
                    catch (Exception ex) {
                        curError = AllTexts.ERR_Global_Title;
                        curException = ex;
                    }
                    continue;
                }

                // The remaining codes are tested on the text after "C A ", and the first matching
                // branch wins. Values are read from index 6, just past a one-letter code and its
                // space. N, U and S are matched by the letter alone, so any remainder starting
                // with those letters takes that branch.
                if (entry.Remove(0, 4).StartsWith("B "))
                {
                    // A second global filter is reported as a duplicate and the first one is kept.
                    if (tdcParse.Tdcg.DtcGlobalFilter != null)
                        curError = AllTexts.ERR_Entry_Duplicate;
                    else
                        tdcParse.Tdcg.DtcGlobalFilter = new DefTestCollection(entry.Remove(0, 6).Trim());
                }
                else if (entry.Remove(0, 4).StartsWith("E "))
                {
                    // Spaces are removed from the sheet name, which SaveToTablesFile also does.
                    tdcParse.Tdcg.StrGlobalSheet = entry.Remove(0, 6).Trim().Replace(" ", "");
                }
                else if (entry.Remove(0, 4).StartsWith("C I "))
                {
                    char [] splitChar = { '/' };
                    // Holds slash-separated fill colour, font colour, size and alignment, as
                    // SaveToTablesFile writes them. Colours are kept only when exactly 8
                    // characters long and the size only when it parses, so a bad part leaves the
                    // earlier value in place. For example, 11111111/22222222/12/Center sets all
                    // four values.
                    string[] strIdentifierParts = entry.Remove(0, 8).Trim().Split(splitChar);
                    if (strIdentifierParts.Length > 0 && strIdentifierParts[0].Length == 8)
                        tdcParse.Tdcg.Tos.StrFillColourIdentifier = strIdentifierParts[0];
                    if (strIdentifierParts.Length > 1 && strIdentifierParts[1].Length == 8)
                        tdcParse.Tdcg.Tos.StrFontColourIdentifier = strIdentifierParts[1];
                    int size;
                    if (strIdentifierParts.Length > 2 && strIdentifierParts[2].Length > 0 && int.TryParse(strIdentifierParts[2], out size))
                        tdcParse.Tdcg.Tos.SizeIdentifier = size;
                    if (strIdentifierParts.Length > 3)
                    {
                        if (strIdentifierParts[3].Length > 0)
                            tdcParse.Tdcg.Tos.AlignIdentifier = GetTextAlignFromText(strIdentifierParts[3]);
                    }
                }
                else if (entry.Remove(0, 4).StartsWith("C L "))
                {
                    char[] splitChar = { '/' };
                    // Same layout as C I, without the alignment part.
                    string[] strIdentifierParts = entry.Remove(0, 8).Trim().Split(splitChar);
                    if (strIdentifierParts.Length > 0 && strIdentifierParts[0].Length == 8)
                        tdcParse.Tdcg.Tos.StrFillColourLabel = strIdentifierParts[0];
                    if (strIdentifierParts.Length > 1 && strIdentifierParts[1].Length == 8)
                        tdcParse.Tdcg.Tos.StrFontColourLabel = strIdentifierParts[1];
                    if (strIdentifierParts.Length > 2)
                    {
                        if (strIdentifierParts[2].Length > 0)
                        {
                            int size;
                            if (int.TryParse(strIdentifierParts[2], out size))
                                tdcParse.Tdcg.Tos.SizeLabel = size;
                        }
                    }
                }
                else if (entry.Remove(0, 4).StartsWith("D "))
                    tdcParse.Tdcg.StrRelativeDataNames.Add(entry.Remove(0, 6));
                else if (entry.Remove(0, 4).StartsWith("F "))
                {
                        // SaveToTablesFile writes the footer through TextToQTF, which turns line
                        // breaks into " *", and here it is passed to ParseGeneral.TextFromQDF. A
                        // second non-blank footer is a duplicate.
                        if (!string.IsNullOrWhiteSpace(tdcParse.Tdcg.StrGlobalFooter))
                            curError = AllTexts.ERR_Global_Duplicate;
                        else
                            tdcParse.Tdcg.StrGlobalFooter = ParseGeneral.TextFromQDF(entry.Remove(0, 6));
                }
                else if (entry.Remove(0, 4).StartsWith("N"))
                    tdcParse.Tdcg.NewStyleFilters = true;
                else if (entry.Remove(0, 4).StartsWith("O "))
                {
                    // A global format list counts as present only when it is non-empty, so an
                    // earlier O line that produced an empty list can be replaced.
                    if (tdcParse.Tdcg.FsListGlobal != null && tdcParse.Tdcg.FsListGlobal.Count > 0)
                        curError = AllTexts.ERR_Global_Duplicate;
                    else
                        tdcParse.Tdcg.FsListGlobal = new FormatSettingList(entry.Remove(0, 6));
                }
                else if (entry.Remove(0, 4).StartsWith("U"))
                    tdcParse.Tdcg.Unweighted = true;
                else if (entry.Remove(0, 4).StartsWith("S"))
                {
                    // Any H or F in the text after index 6 switches on header or footer
                    // repetition. SaveToTablesFile writes this line only when at least one letter
                    // follows, as in C A S H F.
                    string str = entry.Remove(0, 6) + "  ";
                    if (str.Contains("H"))
                        tdcParse.Tdcg.Tos.OutputHeaderEvery = true;
                    if (str.Contains("F"))
                        tdcParse.Tdcg.Tos.OutputFooterEvery = true;
                }
                else if (entry.Remove(0, 4).StartsWith("W "))
                {
                    if (!string.IsNullOrWhiteSpace(tdcParse.Tdcg.StrGlobalWeightName))
                        curError = AllTexts.ERR_Global_Duplicate;
                    else
                        tdcParse.Tdcg.StrGlobalWeightName = entry.Remove(0, 6);
                }
                else if (entry.Remove(0, 4).StartsWith("X C "))
                {
                    // X C holds one-letter flags and decimal codes, as in C A X C 2 B R P2 F3
                    // written by SaveToTablesFile. Each flag letter is searched for anywhere in
                    // the text after index 8, so a letter inside another token also counts.
                    tdcParse.Tdcg.Tcet = TableClassicExportType.CSV;
                    // The two trailing spaces make sure two characters follow any code letter
                    // found before the last position, so Substring(pos + 1, 2) cannot run past the
                    // end.
                    string str = entry.Remove(0, 8) + "  ";   
                    if (str.Contains("B"))
                        tdcParse.Tdcg.BlankLinesBetweenRows = true;
                    if (str.Contains("G"))
                        tdcParse.Tdcg.OutputGlobalSig = true;
                    if (str.Contains("H"))
                        tdcParse.Tdcg.Tos.OutputHideContentsLink = true;
                    if (str.Contains("I"))
                        tdcParse.Tdcg.OutputInfoLine = true;
                    if (str.Contains("J"))
                        tdcParse.Tdcg.OutputMarkersJoin = true;
                    if (str.Contains("L"))
                        tdcParse.Tdcg.OutputMarkersLabels = true;
                    if (str.Contains("M"))
                        tdcParse.Tdcg.OutputMarkersColumn = true;
                    if (str.Contains("N"))
                        tdcParse.Tdcg.Tos.OutputTXT = false;
                    if (str.Contains("R"))
                        tdcParse.Tdcg.OutputRoundFigures = true;
                    if (str.Contains("S"))
                        tdcParse.Tdcg.Tos.OutputNoXLSX = true;
                    if (str.Contains("Z"))
                        tdcParse.Tdcg.Tos.OutputUseZeroFormats = true;                    
                    // Decimals come from the two characters after F, P or O, so at most two digits
                    // are read, and int.TryParse accepts the trailing space. In "2 B R P2 F3  ", P
                    // is followed by "2 ", giving 2, and F by "3 ", giving 3. A failed parse
                    // stores 0, which SaveToTablesFile then leaves out.
                    int pos = str.IndexOf('F');
                    if (pos >= 0 && pos < str.Length - 1)
                    {
                        int decs;
                        int.TryParse(str.Substring(pos + 1, 2), out decs);
                        tdcParse.Tdcg.DecimalsForFigures = decs;
                    }
                    pos = str.IndexOf('P');
                    if (pos >= 0 && pos < str.Length - 1)
                    {
                        int decs;
                        int.TryParse(str.Substring(pos + 1, 2), out decs);
                        tdcParse.Tdcg.DecimalsForPercentages = decs;
                    }
                    pos = str.IndexOf('O');
                    if (pos >= 0)
                    {
                        if (pos < str.Length - 1)
                        {
                            int decs;
                            int.TryParse(str.Substring(pos + 1, 2), out decs);
                            tdcParse.Tdcg.DecimalsForStats = decs;
                        }
                    }
                }
                else if (entry.Remove(0, 4).StartsWith("X S "))
                {
                    // When both T and E appear, E is tested last and wins. SaveToTablesFile always
                    // writes exactly one of C A X S T or C A X S E.
                    if (entry.Remove(0, 8).Contains("T"))
                        tdcParse.Tdcg.Tos.SpreadSingleSheet = true;
                    if (entry.Remove(0, 8).Contains("E"))
                        tdcParse.Tdcg.Tos.SpreadSingleSheet = false;
                }
                else if (entry.Remove(0, 4).StartsWith("X X "))
                {
                    // X X and X C both set the export type, so whichever appears later in the file
                    // decides it.
                    tdcParse.Tdcg.Tcet = TableClassicExportType.XTabML;
                    if (entry.Remove(0, 8).Contains("N"))
                        tdcParse.Tdcg.Tos.OutputTXT = false;
                    if (entry.Remove(0, 8).Contains("R"))
                        tdcParse.Tdcg.OutputRoundFigures = true;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Matching ignores case. "center" and "centre" give Center and "right" gives Right.
        /// Anything else, including the saved enum name Justify, gives Left.
        /// </summary>
        private static TextAlignment GetTextAlignFromText(string strAlign)
        {
            string str = strAlign.ToLower();
            TextAlignment alignIdentifier = TextAlignment.Left;
            if (str == "center" || str == "centre")
                alignIdentifier = TextAlignment.Center;
            else if (str == "right")
                alignIdentifier = TextAlignment.Right;
            return alignIdentifier;
        }

        /// <summary>
        /// Parses one buffered entry into a new TableClassic and appends it to tdcParse.TcList.
        /// tctExpected comes from the marker that started the buffer and decides which lines are
        /// allowed: K B B, K N and K T only in a standard block, and each M line only for its own
        /// type. Multi-line blocks finish at K E E, and single-line M entries finish as soon as
        /// their line is accepted. Faults are labelled with the table name once K N has set it,
        /// otherwise with the previous entry's name.
        /// </summary>
        public static bool TableParse(
            EntryLog elLog,
            TableClassicType tctExpected,
            StringBuilder sbTableAsQTF, 
            int linesReadTable, 
            ref string strLastTableName, 
            TablesDetailsClassic tdcParse)
        {
            StringReader trTableAsQTF;
            TableClassicType tct;
            string curError;
            Exception curException;
            string entry;
            string curName;

            TableClassic tcParse = new TableClassic();
            // Starts at the caller's count for the block's first line and rises by one per line
            // read, so logged numbers point into the source.
            int linesReadTableThis = linesReadTable;
            bool gotClosedTable = false;
            curError = null;
            curException = null;
            entry = null;
            curName = null;
            tct = TableClassicType.Unknown;
 
            trTableAsQTF = new StringReader(sbTableAsQTF.ToString());
            try
            {
                while (true)
                {
                    if (curError != null)
                    {
                        if (tcParse.StrName == null)
                        {
                            if (curException != null)
                                elLog.AddFault(linesReadTableThis, AllTexts.INF_Entry_After + strLastTableName, entry, curError, curException);
                            else
                                elLog.AddFault(linesReadTableThis, AllTexts.INF_Entry_After + strLastTableName, entry, curError);
                        }
                        else
                        {
                            if (curException != null)
                                elLog.AddFault(linesReadTableThis, tcParse.StrName, entry, curError, curException);
                            else
                                elLog.AddFault(linesReadTableThis, tcParse.StrName, entry, curError);
                        }
                    }

                    curError = null;
                    curException = null;
                    entry = trTableAsQTF.ReadLine();
                    // The buffer ran out before K E E, so the entry is reported as incomplete but
                    // is still added below. M entries whose marker line is accepted break out
                    // before reaching this point.
                    if (entry == null)
                    {
                        if (gotClosedTable == false)
                        {
                            curError = AllTexts.ERR_Entry_Incomplete;
                            if (tcParse.StrName == null)
                            {
                                if (curException != null)
                                    elLog.AddFault(linesReadTableThis, AllTexts.INF_Entry_After + strLastTableName, entry, curError, curException);
                                else
                                    elLog.AddFault(linesReadTableThis, AllTexts.INF_Entry_After + strLastTableName, entry, curError);
                            }
                            else
                            {
                                if (curException != null)
                                    elLog.AddFault(linesReadTableThis, tcParse.StrName, entry, curError, curException);
                                else
                                    elLog.AddFault(linesReadTableThis, tcParse.StrName, entry, curError);
                            }
                        }
                        break;
                    }
                    linesReadTableThis++;

                    if (entry.Trim() == "")
                        continue;

                    if (gotClosedTable == true)
                    {
                        curError = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }

                    // Check for end of table
                    if (curName != null && entry.StartsWith(curName))
                    {
                        gotClosedTable = true;
                        break;
                    }

                    // Parse Table details
                    if (entry.StartsWith("K A "))
                        tcParse.TacArithmetic = new TableArithCollection(entry.Remove(0, 4).Trim());
                    else if (entry.StartsWith("K B B"))
                    {
                        // K B B outside a standard block, or a second one inside it, is logged and
                        // ignored.
                        if (tctExpected != TableClassicType.Standard)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                        }
                        else if (tct != TableClassicType.Unknown)
                            curError = AllTexts.ERR_Entry_Duplicate;
                        else
                        {
                            tct = TableClassicType.Standard;
                            tcParse.Tct = tct;
                            curName = "K E E";
                        }
                    }
                    else if (entry.StartsWith("K D "))
                        tcParse.StrFilterText = entry.Remove(0, 4);
                    else if (entry.StartsWith("K F "))
                        tcParse.StrFootnote = entry.Remove(0, 4);
                    else if (entry.StartsWith("K G H "))
                        tcParse.StrColHeaderText = entry.Remove(0, 6);
                    else if (entry.StartsWith("K G T"))
                        tcParse.Transpose = true;
                    else if (entry.StartsWith("K H "))
                    {
                        // K H [name] (#bank) text is the column header form that SaveTable writes,
                        // with the bank part only when BankCol is above 0. A bank value that is
                        // not an integer logs ERR_Global_Digits and skips the text, leaving
                        // StrColName already set.
                        try {
                            Match m = RegexStoreParse.regexNameBankText.Match(entry);
                            tcParse.StrColName = m.Result("${name}").Trim();

                            string strBankCol = m.Result("${bank}");
                            if (!string.IsNullOrWhiteSpace(strBankCol))
                            {
                                int colBanked;
                                if (!int.TryParse(strBankCol, out colBanked))
                                {
                                    curError = AllTexts.ERR_Global_Digits;
                                    continue;
                                }
                                tcParse.BankCol = colBanked;
                            }

                            tcParse.StrColText = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        }
                        catch (Exception ex) {
                            curError = AllTexts.ERR_Entry_Name;
                            curException = ex;
                        }
                    }
                    else if (entry.StartsWith("K L "))
                    {
                        int trailerLevel;
                        // Remove(0, 3) leaves the space after L, which int.TryParse accepts as
                        // leading white space, so K L 2 gives 2.
                        if (!int.TryParse(entry.Remove(0, 3), out trailerLevel))
                        {
                            curError = AllTexts.ERR_Global_Digits;
                        }
                        else
                        {
                            tcParse.TrailerLevel = trailerLevel;
                        }
                    }
                    else if (entry.StartsWith("K N "))
                    {
                        // K N sets the table's name and title. Once it is set, later faults in
                        // this block are logged under that name.
                        if (tctExpected != TableClassicType.Standard)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        try {
                            Match m = RegexStoreParse.regexNameText.Match(entry);
                            tcParse.StrName = m.Result("${name}").Trim();
                            tcParse.StrTitle = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        }
                        catch (Exception ex) {
                            curError = AllTexts.ERR_Entry_Name;
                            curException = ex;
                        }
                    }
                    else if (entry.StartsWith("K O "))
                        tcParse.FsList = new FormatSettingList(entry.Remove(0, 4));
                    else if (entry.StartsWith("K T "))
                    {
                        if (tctExpected != TableClassicType.Standard)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                        }
                        else
                        {
                            TableClassicType tct2 = TableClassicType.Unknown;
                            // The letter at index 4 picks the type: D and S both give Standard, G
                            // gives Grid and M gives Arithmetic. Any other letter logs
                            // ERR_Missing_Type and leaves the type unchanged.
                            if (entry[4] == 'D')
                                tct2 = TableClassicType.Standard;
                            else if (entry[4] == 'G')
                                tct2 = TableClassicType.Grid;
                            else if (entry[4] == 'M')
                                tct2 = TableClassicType.Arithmetic;
                            else if (entry[4] == 'S')
                                tct2 = TableClassicType.Standard;
                            else
                            {
                                curError = AllTexts.ERR_Missing_Type;
                                continue;
                            }
                            tcParse.Tct = tct2;
                        }
                    }
                    else if (entry.StartsWith("K U F "))
                    {
                        // The letter at index 6 chooses columns (C) or rows (R). A space followed
                        // by S anywhere in the line chooses AlwaysShow over Used, so K U F R S
                        // gives rows AlwaysShow and K U F C gives columns Used.
                        if (entry[6] == 'C')
                        {
                            if (entry.Contains(" S"))
                                tcParse.TcfCols = TableClassicFilters.AlwaysShow;
                            else
                                tcParse.TcfCols = TableClassicFilters.Used;
                        }
                        else if (entry[6] == 'R')
                        {
                            if (entry.Contains(" S"))
                                tcParse.TcfRows = TableClassicFilters.AlwaysShow;
                            else
                                tcParse.TcfRows = TableClassicFilters.Used;
                        }
                        else
                            curError = AllTexts.ERR_Filter_Missing;
                    }
                    else if (entry.StartsWith("K V "))
                    {
                        try {
                            // Row header in the form K V [name] (max) text, matching SaveTable,
                            // which writes the count only when MaxRows is above 0. A count that is
                            // not an integer is handled the same way as the bank number in K H.
                            Match m = RegexStoreParse.regexNameMaxText.Match(entry);
                            tcParse.StrRowName = m.Result("${name}").Trim();

                            string strMaxRows = m.Result("${max}");
                            if (!string.IsNullOrWhiteSpace(strMaxRows))
                            {
                                int maxRows;
                                if (!int.TryParse(strMaxRows, out maxRows))
                                {
                                    curError = AllTexts.ERR_Global_Digits;
                                    continue;
                                }
                                tcParse.MaxRows = maxRows;
                            }

                            tcParse.StrRowText = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        }
                        catch (Exception ex) {
                            curError = AllTexts.ERR_Entry_Name;
                            curException = ex;
                        }
                    }
                    else if (entry.StartsWith("K W "))
                    {
                        // Only the bracketed name is kept as the weight; SaveTable writes K W
                        // [name] with no text after it.
                        try {
                            Match m = RegexStoreParse.regexNameText.Match(entry);
                            tcParse.StrWeight = m.Result("${name}").Trim();
                        }
                        catch (Exception ex) {
                            curError = AllTexts.ERR_Entry_Name;
                            curException = ex;
                        }
                    }
                    else if (entry.StartsWith("K Y "))
                        tcParse.DtcFilter = new DefTestCollection(entry.Remove(0, 4).Trim());
                    else if (entry.StartsWith("M M "))
                    {
                        // Syntax, header and footer entries each fit on one line, so each break
                        // ends parsing as soon as its line is accepted.
                        if (tctExpected != TableClassicType.SyntaxManip)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tcParse.Tct = TableClassicType.SyntaxManip;
                        tcParse.StrSyntax = entry.Remove(0, 4).Trim();
                        break;
                    }
                    else if (entry.StartsWith("M T "))
                    {
                        if (tctExpected != TableClassicType.SyntaxTables)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tcParse.Tct = TableClassicType.SyntaxTables;
                        tcParse.StrSyntax = entry.Remove(0, 4).Trim();
                        break;
                    }
                    else if (entry.StartsWith("M H"))
                    {
                        if (tctExpected != TableClassicType.SpecialHeader)
                        {
                            curError = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }                        
                        
                        // M H [sheet] text carries a sheet name and a special text. This branch
                        // has no local try, so a failed match goes to the outer catch, which logs
                        // a global fault and returns false without adding the entry.
                        tcParse.Tct = TableClassicType.SpecialHeader;
                        Match m = RegexStoreParse.regexNameText.Match(entry);
                        tcParse.StrSheet = m.Result("${name}").Trim();
                        tcParse.StrSpecial = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        break;
                    }
                    else if (entry.StartsWith("M F"))
                    {
                        // The footer text is everything after "M F " trimmed, which is the form
                        // SaveTable writes.
                        if (tctExpected == TableClassicType.SpecialFooter)
                        {
                            tcParse.Tct = TableClassicType.SpecialFooter;
                            tcParse.StrSpecial = entry.Remove(0, 4).Trim();
                            break;
                        }
                        curError = AllTexts.ERR_Line_Unwanted;
                    }
                }

                // The entry is appended even when faults were logged. Its name, null for entries
                // without K N, becomes the caller's last table name.
                if (tcParse != null)
                {
                    strLastTableName = tcParse.StrName;
                    tdcParse.TcList.Add(tcParse);
                }

                return true;
            }
            catch (Exception ex)
            {
                elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, ex);
            }

            return false;
        }

        /// <summary>
        /// Writes the global C A lines in a fixed order, then C F, then each table through
        /// SaveTable, then the closing Z line. Most lines are written only for settings that differ
        /// from their empty or default state; the header line and C A X S always appear. A table
        /// that fails to save is reported in a message box and skipped, so later tables still reach
        /// the file.
        /// </summary>
        public static void SaveToTablesFile(ProjectDetailsPortable Pdp, TextWriter twQTF, TablesDetailsClassic tdcParse)
        {
            try
            {               
                // TextToQTF turns line breaks in the header into " *"; a null header gives just
                // the bracketed name.
                twQTF.WriteLine("C A [" + tdcParse.StrGlobalName + "] " + TextToQTF(tdcParse.Tdcg.StrGlobalHeader));

                if (tdcParse.Tdcg.DtcGlobalFilter != null)
                    twQTF.WriteLine("C A B " + tdcParse.Tdcg.DtcGlobalFilter.ToStringQDF());

                if (!string.IsNullOrWhiteSpace(tdcParse.Tdcg.StrGlobalSheet))
                {
                    twQTF.WriteLine("C A E " + tdcParse.Tdcg.StrGlobalSheet.Trim().Replace(" ", ""));
                }

                // Colour and size lines are written only when IsDefaultIdentifier or
                // IsDefaultLabel reports that the styling differs. The loader accepts colours only
                // when they are exactly 8 characters long, and it reads Justify back as Left.
                if (!tdcParse.Tdcg.Tos.IsDefaultIdentifier())
                    twQTF.WriteLine("C A C I " + tdcParse.Tdcg.Tos.StrFillColourIdentifier + "/" + tdcParse.Tdcg.Tos.StrFontColourIdentifier + "/" + tdcParse.Tdcg.Tos.SizeIdentifier.ToString() + "/" + tdcParse.Tdcg.Tos.AlignIdentifier.ToString());
                if (!tdcParse.Tdcg.Tos.IsDefaultLabel())
                    twQTF.WriteLine("C A C L " + tdcParse.Tdcg.Tos.StrFillColourLabel + "/" + tdcParse.Tdcg.Tos.StrFontColourLabel + "/" + tdcParse.Tdcg.Tos.SizeLabel.ToString());

                if (tdcParse.Tdcg.StrRelativeDataNames.Count > 0)
                {
                    foreach (string str in tdcParse.Tdcg.StrRelativeDataNames)
                        twQTF.WriteLine("C A D " + str);
                }

                if (!string.IsNullOrWhiteSpace(tdcParse.Tdcg.StrGlobalFooter))
                    twQTF.WriteLine("C A F " + TextToQTF(tdcParse.Tdcg.StrGlobalFooter));

                if (tdcParse.Tdcg.NewStyleFilters)
                    twQTF.WriteLine("C A N");

                if (tdcParse.Tdcg.FsListGlobal != null && tdcParse.Tdcg.FsListGlobal.Count > 0)
                    twQTF.WriteLine("C A O " + tdcParse.Tdcg.FsListGlobal.ToString());

                // Both flags go on one line, as in C A S H F, which the loader reads by searching
                // for H and F.
                if (tdcParse.Tdcg.Tos.OutputHeaderEvery || tdcParse.Tdcg.Tos.OutputFooterEvery)
                {
                    StringBuilder sb = new StringBuilder("C A S");

                    if (tdcParse.Tdcg.Tos.OutputHeaderEvery)
                        sb.Append(" H");
                    if (tdcParse.Tdcg.Tos.OutputFooterEvery)
                        sb.Append(" F");

                    twQTF.WriteLine(sb.ToString());
                }

                if (tdcParse.Tdcg.Unweighted)
                    twQTF.WriteLine("C A U");

                if (!string.IsNullOrWhiteSpace(tdcParse.Tdcg.StrGlobalWeightName))
                    twQTF.WriteLine("C A W " + tdcParse.Tdcg.StrGlobalWeightName);

                // The flag letters match the ones the loader searches for. Decimals of 0 are left
                // out, and the loader then reads 0 for them; for example, round figures with 2
                // percentage decimals gives C A X C 2 R P2.
                if (tdcParse.Tdcg.Tcet == TableClassicExportType.CSV)
                {
                    StringBuilder sb = new StringBuilder();
                    if (tdcParse.Tdcg.BlankLinesBetweenRows)
                        sb.Append(" B");
                    if (tdcParse.Tdcg.OutputGlobalSig)
                        sb.Append(" G");
                    if (tdcParse.Tdcg.Tos.OutputHideContentsLink)
                        sb.Append(" H");
                    if (tdcParse.Tdcg.OutputInfoLine)
                        sb.Append(" I");
                    if (tdcParse.Tdcg.OutputMarkersJoin)
                        sb.Append(" J");                    
                    if (tdcParse.Tdcg.OutputMarkersLabels)
                        sb.Append(" L");
                    if (tdcParse.Tdcg.OutputMarkersColumn)
                        sb.Append(" M");                    
                    if (!tdcParse.Tdcg.Tos.OutputTXT)
                        sb.Append(" N");
                    if (tdcParse.Tdcg.OutputRoundFigures)
                        sb.Append(" R");
                    if (tdcParse.Tdcg.Tos.OutputNoXLSX)
                        sb.Append(" S");
                    if (tdcParse.Tdcg.Tos.OutputUseZeroFormats)
                        sb.Append(" Z");
                    if (tdcParse.Tdcg.DecimalsForPercentages > 0)
                        sb.Append(" P" + tdcParse.Tdcg.DecimalsForPercentages.ToString());
                    if (tdcParse.Tdcg.DecimalsForFigures > 0)
                        sb.Append(" F" + tdcParse.Tdcg.DecimalsForFigures.ToString());
                    if (tdcParse.Tdcg.DecimalsForStats > 0)
                        sb.Append(" O" + tdcParse.Tdcg.DecimalsForStats.ToString());
                    // The loader skips only the first eight characters, so this 2 falls into the
                    // flag text it searches, but it is not one of the letters it checks.
                    twQTF.WriteLine("C A X C 2" + sb.ToString());
                }

                // Always written, so a reload always sets SpreadSingleSheet explicitly.
                if (tdcParse.Tdcg.Tos.SpreadSingleSheet)
                    twQTF.WriteLine("C A X S T");
                else
                    twQTF.WriteLine("C A X S E");

                if (tdcParse.Tdcg.Tcet == TableClassicExportType.XTabML)
                {
                    StringBuilder sb = new StringBuilder();
                    if (!tdcParse.Tdcg.Tos.OutputTXT)
                        sb.Append(" N");
                    if (tdcParse.Tdcg.OutputRoundFigures)
                        sb.Append(" R");
                    // The space after "C A X X" is what the loader looks for, with no letters too.
                    twQTF.WriteLine("C A X X " + sb.ToString());
                }

                // C F comes after the C A lines. The loader accepts it anywhere in the global
                // block and uses it for the project name check.
                if (!string.IsNullOrWhiteSpace(tdcParse.StrCreatorProject))
                    twQTF.WriteLine("C F " + tdcParse.StrCreatorProject);

                foreach (TableClassic tcParse in tdcParse.TcList)
                {
                    try
                    {
                        SaveTable(Pdp, twQTF, tcParse);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                // The Z line stops the loader's table loop, which checks only the first character.
                twQTF.WriteLine("Z ");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one TcList entry. Syntax, header and footer kinds become a single M line;
        /// anything else becomes a K B B ... K E E block that TableParse reads back. K E E must
        /// come last because the loader stops at it.
        /// </summary>
        private static void SaveTable(ProjectDetailsPortable Pdp, TextWriter twQTF, TableClassic tcParse)
        {
            if (tcParse.Tct == TableClassicType.SyntaxTables)
            {
                twQTF.WriteLine("M T " + tcParse.StrSyntax);
                return;
            }
            else if (tcParse.Tct == TableClassicType.SyntaxManip)
            {
                twQTF.WriteLine("M M " + tcParse.StrSyntax);
                return;
            }
            else if (tcParse.Tct == TableClassicType.SpecialHeader)
            {
                // The M H line uses the bracket form that the loader matches for sheet and text.
                twQTF.WriteLine("M H [" + tcParse.StrSheet +"] " + TextToQTF(tcParse.StrSpecial));
                return;
            }
            else if (tcParse.Tct == TableClassicType.SpecialFooter)
            {
                twQTF.WriteLine("M F " + tcParse.StrSpecial);
                return;
            }

            twQTF.WriteLine("K B B");
            twQTF.WriteLine("K N [" + tcParse.StrName + "] " + TextToQTF(tcParse.StrTitle));

            // Grid and Arithmetic are checked before IsRowAValueOrText, so those types keep G or
            // M. A type that matches none of the four branches writes no K T line.
            if (tcParse.Tct == TableClassicType.Grid)
                twQTF.WriteLine("K T G");
            else if (tcParse.Tct == TableClassicType.Arithmetic)
                twQTF.WriteLine("K T M");
            else if (tcParse.IsRowAValueOrText)
                twQTF.WriteLine("K T S");
            else if (tcParse.Tct == TableClassicType.Standard)
                twQTF.WriteLine("K T D");
            if (tcParse.TrailerLevel > 0)
                twQTF.WriteLine("K L " + tcParse.TrailerLevel.ToString());

            // Column and row filters use the letters the loader checks at index 6, with S for
            // AlwaysShow. Other filter values write nothing.
            if (tcParse.TcfCols == TableClassicFilters.AlwaysShow)
                twQTF.WriteLine("K U F C S");
            else if (tcParse.TcfCols == TableClassicFilters.Used)
                twQTF.WriteLine("K U F C");

            if (tcParse.IsGrid)
            {
                if (!string.IsNullOrWhiteSpace(tcParse.StrColHeaderText))
                    twQTF.WriteLine("K G H " + tcParse.StrColHeaderText);
                if (tcParse.Transpose)
                    twQTF.WriteLine("K G T");
            }

            // The bank number goes in (#n) before the header text, so BankCol 3 gives K H [name]
            // (#3) text. A value of 0 or less leaves it out.
            string strTemp = "";
            if (tcParse.BankCol > 0)
                strTemp = "(#" + tcParse.BankCol.ToString() + ") ";
            twQTF.WriteLine("K H [" + tcParse.StrColName + "] " + strTemp + TextToQTF(tcParse.StrColText));

            if (tcParse.TcfRows == TableClassicFilters.AlwaysShow)
                twQTF.WriteLine("K U F R S");                
            else if (tcParse.TcfRows == TableClassicFilters.Used)
                twQTF.WriteLine("K U F R");

            strTemp = "";
            if (tcParse.MaxRows > 0)
                strTemp = "(" + tcParse.MaxRows.ToString() + ") ";
            twQTF.WriteLine("K V [" + tcParse.StrRowName + "] " + strTemp + TextToQTF(tcParse.StrRowText));

            // Arithmetic tables save their K A collection but no K Y filter or K W weight. The
            // loader itself reads all three lines for any type.
            if (tcParse.Tct == TableClassicType.Arithmetic)
            {
                if (tcParse.TacArithmetic != null && tcParse.TacArithmetic.Count > 0)
                    twQTF.WriteLine("K A " + tcParse.TacArithmetic.ToStringQTF());
            }

            if (tcParse.FsList != null && tcParse.FsList.Count > 0)
                twQTF.WriteLine("K O " + tcParse.FsList.ToString());

            if (tcParse.Tct != TableClassicType.Arithmetic && tcParse.DtcFilter != null && tcParse.DtcFilter.Count > 0)
                twQTF.WriteLine("K Y " + tcParse.DtcFilter.ToStringQDF());
            if (!string.IsNullOrWhiteSpace(tcParse.StrFilterText))
                twQTF.WriteLine("K D " + tcParse.StrFilterText);

            if (tcParse.Tct != TableClassicType.Arithmetic && !string.IsNullOrWhiteSpace(tcParse.StrWeight))
                twQTF.WriteLine("K W [" + tcParse.StrWeight + "]");

            if (!string.IsNullOrWhiteSpace(tcParse.StrFootnote))
                twQTF.WriteLine("K F " + tcParse.StrFootnote);

            twQTF.WriteLine("K E E");
        }

        /// <summary>
        /// Flattens multi-line text by turning each Environment.NewLine into " *", so the saved
        /// entry stays on one line. Null becomes an empty string.
        /// </summary>
        private static string TextToQTF(string Text)
        {
            if (Text == null)
                return "";
            return Text.Replace(Environment.NewLine, " *");
        }
    }
}
