/*
 * Reads and writes a project held as text lines that each start with a short letter code, filling
 * or reading a ProjectDistinct and its ProjectDetailsPortable. LoadFromProjectFile reads the input
 * once. It copies the leading global lines into a buffer for EntryGlobalParse, then cuts the rest
 * into one section per entry at begin lines such as "Q B" or "V B", and EntryParse turns each
 * section into an entry added to the project. Grid sections are parsed into a clone of the global
 * settings and then expanded into plain questions. SaveToProjectFile writes the same forms back:
 * global lines, each entry through SaveEntryToQDF, and a closing "Z" line, so each line form and
 * default on the writing side has to agree with what the readers accept. Line faults go to an
 * EntryLog, while an exception that escapes a whole load or save is shown in a message box.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// All members are static and keep no state between calls. Everything a load or save needs is
    /// passed in, and results go into the ProjectDistinct or TextWriter given.
    /// </summary>
    public class QDFParsingClass
    {
        /// <summary>
        /// Populates the project details held in a ProjectDistinct object from a file of QDF formatted lines.
        /// </summary>
        /// <param name="elLog">EntryLog object for checking details of lines and entries as they are read.</param>
        /// <param name="trQDF">TextReader object containing the QDF data, which may be a file or an array.</param>
        /// <param name="pdParse">ProjectDistinct object holding details of the project being parsed.</param>
        public static void LoadFromProjectFile(EntryLog elLog, TextReader trQDF, ProjectDistinct pdParse)
        {
            // Exceptions the inner blocks do not catch land in the catch at the end, which shows a
            // message box and returns. A failed load therefore leaves the project partly filled,
            // and the caller sees no exception.
            try
            {
                // Holds the clone that a grid section is parsed into. It is set fresh for each
                // grid and is not used for other entry types.
                ProjectDistinct Pd;
                // A running count of the lines taken from trQDF, blank and skipped ones included.
                // It is the line number in faults raised here and the starting point handed to
                // EntryParse.
                int LinesRead;
                // Set at the top of each pass of the entry loop, when strQDFLine already holds the
                // header line and that line has been counted, so it is the number of that header
                // line.
                int LinesAfterQDFEntryHeader;
                string strQDFLine;
                // The prefix of the end line that closes the current section, such as "Q E". It
                // stays null for program and table lines, which end after one line and never test
                // it.
                string strQDFEntryName;
                // Passed by reference to EntryParse, which sets it to the name of each entry it
                // adds, and grid expansion also sets it to the grid name. It stays null until the
                // first entry is added, and that decides which form the unknown-line fault below
                // takes.
                string CheckForHeaderLine;

                // Used only as the source label of the empty-input fault. A clipboard load has no
                // path, so a fixed name stands in its place.
                string strSource = pdParse.Pdp.FullPath;
                if (pdParse.Pdp.IsClipboard)
                {
                    strSource = AllTexts.CON_Clipboard_Name;
                }
                else
                {
                    // Global flags are cleared only for a file load. A clipboard paste adds to the
                    // project that is already open.
                    pdParse.Pdp.ClearGlobalFlags();
                }

                //
                //25/06/12 - 08/09/17 this is an all singing all dancing code that handles the 4 versions of the program and
                //           detects association with entries
                //           Re-factored for portable
                //           Re-factored for dual content and functions
                LinesRead = 0;
                // Leading blank lines are skipped. A source that is empty or all blank is logged
                // as empty, and the load stops before any setting is read.
                do
                {
                    // ReadLine returns null at the end of the input, which is the only way this
                    // loop can stop early.
                    strQDFLine = trQDF.ReadLine();
                    if (strQDFLine == null)
                    {
                        // Nothing has been read into the project yet, so returning here leaves it
                        // unchanged apart from the global flags cleared above for a file load.
                        elLog.AddFault(strSource, AllTexts.ERR_File_Empty);
                        return;
                    }
                    // The count rises for each line actually read, so blank lines skipped here
                    // still count toward the line numbers used later.
                    LinesRead++;
                }
                while (strQDFLine.Trim() == "");

                // Clipboard text may begin with a marker line. It is skipped along with any blank
                // lines after it, and a clipboard holding only that marker counts as empty.
                if (pdParse.Pdp.IsClipboard && String.Compare(strQDFLine, AllTexts.CON_Clipboard_Entries, true) == 0)
                {
                    do
                    {
                        strQDFLine = trQDF.ReadLine();
                        if (strQDFLine == null)
                        {
                            elLog.AddFault(strSource, AllTexts.ERR_File_Empty);
                            return;
                        }
                        LinesRead++;
                    }
                    while (strQDFLine.Trim() == "");
                }

                // The global lines collected here are handed over as one block, and
                // EntryGlobalParse counts lines inside that block from 1, not from the first line
                // of the input.
                StringBuilder sbEntry = new StringBuilder();
                StringWriter twwEntry = new StringWriter(sbEntry);        // QDF representation of entry being processed
                // When this loop starts, strQDFLine already holds the first non-blank line, so
                // that line is tested and written before the next read.
                while (true)
                {
                    // The global section ends at the first entry header line. It also ends if the
                    // "C Q" line is missing, because no such line is needed to start the entry
                    // loop.
                    if (strQDFLine.StartsWith("P ") ||
                        strQDFLine.StartsWith("M ") ||
                        strQDFLine.StartsWith("F B") ||
                        strQDFLine.StartsWith("G B") ||
                        strQDFLine.StartsWith("K B") ||
                        strQDFLine.StartsWith("Q B") ||
                        strQDFLine.StartsWith("V B"))
                    {
                        break;                          // allow for someone having missed the C Q line
                    }
                    // Every line before the first entry header goes into the global buffer, blank
                    // lines and lines that fit no setting included. EntryGlobalParse then skips or
                    // logs them.
                    twwEntry.WriteLine(strQDFLine);

                    strQDFLine = trQDF.ReadLine();
                    // With no entry header anywhere in the input, strQDFLine is left null, the
                    // entry loop below never runs, and only the global settings are loaded.
                    if (strQDFLine == null)
                    {
                        break;
                    }
                    LinesRead++;
                }

                try
                {
                    // EntryGlobalParse logs its own line faults. This catch covers only an
                    // exception that escapes it, and loading then goes on to the entries with
                    // whatever settings were set before the exception.
                    EntryGlobalParse(elLog, sbEntry, pdParse);
                }
                catch (Exception ex)
                {
                    // The value 0 is passed in place of a line number because the failure belongs
                    // to the global block as a whole, not to one line.
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, ex);
                }

                // Card numbers are sorted after all the global lines have been read, so "C R"
                // lines can appear in any order.
                if (pdParse.Pdp.CardNumberCollection != null)
                {
                    // The sort runs once on the whole collection, and SaveToProjectFile later
                    // writes the card numbers in the order left here.
                    pdParse.Pdp.CardNumberCollection.Sort();
                }

                try
                {
                    // EntryLocsGlobalChanged is called once the global settings are complete and
                    // before any entry is parsed. A failure is logged the same way as a global
                    // parse failure, and the load goes on.
                    pdParse.Pdp.EntryLocsGlobalChanged();
                }
                catch (Exception ex)
                {
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, ex);
                }

                //
                // main loop for entry parsing
                //
                CheckForHeaderLine = null;
                // At the top of each pass strQDFLine holds a line that has been read but not yet
                // handled, because every path through the pass reads one line beyond what it deals
                // with.
                while (strQDFLine != null)
                {
                    // The fault line number for an entry is the line of its header, taken before
                    // the section is read ahead.
                    LinesAfterQDFEntryHeader = LinesRead;
                    // A "Z" line ends the project even when it comes straight after an entry with
                    // no end line.
                    if (strQDFLine.StartsWith("Z"))          // 09/01/12 needed to breakout when X type entry
                    {                                       // contain bugger all but 'Z' in section
                        break;
                    }

                    // Both values are reset on each pass, so a line that matches no header leaves
                    // etFound as None and is handled as an unknown line.
                    EntryTypes etFound = EntryTypes.None;
                    strQDFEntryName = null;
                    // Only the start of the line is compared. "P " and "M " match any line
                    // starting with that letter and a space, while the other types need their
                    // begin form, such as "F B".
                    if (strQDFLine.StartsWith("P "))
                    {
                        // Program and table sections get no end name, because they take a single
                        // line.
                        etFound = EntryTypes.Program;
                    }
                    else if (strQDFLine.StartsWith("M "))
                    {
                        etFound = EntryTypes.Table;
                    }
                    else if (strQDFLine.StartsWith("F B"))
                    {
                        etFound = EntryTypes.Filter;
                        strQDFEntryName = "F E";
                    }
                    else if (strQDFLine.StartsWith("G B"))
                    {
                        etFound = EntryTypes.Grid;
                        strQDFEntryName = "G E";
                    }
                    else if (strQDFLine.StartsWith("K B"))
                    {
                        etFound = EntryTypes.Infor;
                        strQDFEntryName = "K E";
                    }
                    else if (strQDFLine.StartsWith("Q B"))
                    {
                        etFound = EntryTypes.Question;
                        strQDFEntryName = "Q E";
                    }
                    else if (strQDFLine.StartsWith("V B"))
                    {
                        etFound = EntryTypes.Variable;
                        strQDFEntryName = "V E";
                    }

                    // An unknown line outside any section is logged and skipped, and the next line
                    // is then tried as a header, so stray lines between entries do not stop the
                    // load.
                    if (etFound == EntryTypes.None)
                    {
                        // Before any entry has been named, unknown lines are reported without an
                        // entry name. After that they are reported as following the last named
                        // entry.
                        if (CheckForHeaderLine == null)
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_Unknown, strQDFLine, AllTexts.ERR_Line_Ignored);
                        }
                        else
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_After + CheckForHeaderLine, strQDFLine, AllTexts.ERR_Line_Ignored);
                        }

                        // Reading on here, rather than inside the section loop, keeps the unknown
                        // line out of every entry's section.
                        strQDFLine = trQDF.ReadLine();
                        if (strQDFLine == null)
                        {
                            break;
                        }
                        LinesRead++;
                        continue;
                    }

                    // A new buffer and writer are made for each section, so no lines from the
                    // previous section reach EntryParse.
                    sbEntry = new StringBuilder();
                    twwEntry = new StringWriter(sbEntry);
                    // The header line is written before the loop checks for the next header, so a
                    // section always starts with its own header.
                    do
                    {
                        twwEntry.WriteLine(strQDFLine);     // write this line
                        // The next line is read ahead so that a new entry header can end the
                        // current section even when its end line is missing. That header line is
                        // not consumed and is handled on the next pass.
                        strQDFLine = trQDF.ReadLine();      // pre-reading as we need to test for next line being an all new entry
                        // At the end of the input the section is passed on as it stands, and if it
                        // has no end line EntryParse logs it as incomplete.
                        if (strQDFLine == null)
                        {
                            break;
                        }
                        LinesRead++;

                        // Program and table entries take exactly one line.
                        if (etFound == EntryTypes.Program || etFound == EntryTypes.Table)
                        {
                            // Leaving here keeps the line just read in strQDFLine, unwritten, so
                            // it becomes the header candidate on the next pass.
                            break;                          // single line entries
                        }
                        // The end line belongs to the section. The line after it is read ahead to
                        // start the next pass.
                        if (strQDFLine.StartsWith(strQDFEntryName))
                        {
                            // The end line is written into this section before the read-ahead, so
                            // EntryParse sees it and sets its end flag.
                            twwEntry.WriteLine(strQDFLine);
                            strQDFLine = trQDF.ReadLine();
                            // LinesRead rises only when a line was actually read, so the count
                            // stays right at the end of the input.
                            if (strQDFLine != null)
                            {
                                LinesRead++;
                            }
                            // The loop is left after the end line even when the next line is not a
                            // header. That line is then checked as a header, or logged as unknown,
                            // on the next pass.
                            break;
                        }
                    }
                    // strQDFLine cannot be null when this condition runs, because a null read has
                    // already left the loop with break. A header line stops the loop without being
                    // written, so it starts the next section.
                    while (!strQDFLine.StartsWith("P ") &&
                        !strQDFLine.StartsWith("M ") &&
                        !strQDFLine.StartsWith("F B") &&
                        !strQDFLine.StartsWith("G B") &&
                        !strQDFLine.StartsWith("K B") &&
                        !strQDFLine.StartsWith("Q B") &&
                        !strQDFLine.StartsWith("V B"));

                    // we now have a QDF section in sbEntry, lines of which are read into a file as an entry with a sequential line number LinesRead or an array of strings without line numbers

                    //
                    // 29/10/20 - exception to this is where a grid entry occurs in a question
                    //
                    if (etFound == EntryTypes.Grid)
                    {
                        // A grid is never stored as itself. It is parsed into a clone of the
                        // global settings and then expanded into plain questions on the real
                        // project. This flag records that such a conversion happened.
                        pdParse.Pdp.GridsConverted = true;
                        // Any exception while parsing or expanding the grid is caught below and
                        // logged against the grid header line, and the load goes on with the next
                        // section.
                        try
                        {
                            // Parsing into a clone keeps the grid's own header and row entries out
                            // of pdParse. Only the questions generated below are added to the real
                            // project.
                            Pd = pdParse.CloneGlobal();

                            // EntryParse adds each finished entry to Pd. For a grid, the header is
                            // added when the first "Q [" row starts, each row is added when the
                            // next row starts, and the last row is added at the end if the section
                            // began with "G B".
                            EntryParse(elLog, etFound, sbEntry, LinesAfterQDFEntryHeader, ref CheckForHeaderLine, Pd);
                            // A usable grid needs its header entry plus at least one row entry.
                            // The input line has already moved past the grid, so continue goes
                            // straight on to the next section.
                            if (Pd.Pdp.Entries.Count < 2)
                            {
                                // The fault uses CheckForHeaderLine, which by now holds the name
                                // of the last entry EntryParse added, or the earlier value if it
                                // added none.
                                elLog.AddFault(LinesAfterQDFEntryHeader, CheckForHeaderLine, null, AllTexts.ERR_Grid_Parse);
                                continue;
                            }
                            // The first entry is the grid header. Its name is the stem of every
                            // generated question name.
                            GridQuestionEntry Qe = (GridQuestionEntry)Pd.Pdp.Entries[0];
                            // From here on, faults for this grid name the grid header, not its
                            // last row.
                            CheckForHeaderLine = Qe.Name;

                            //
                            // pick up last entry for defining location
                            //
                            QueVarEntry Qv = (GridQuestionEntry)Pd.Pdp.Entries[Pd.Pdp.Entries.Count - 1];
                            // ResponseWidth is the number of columns one generated question takes
                            // up. For example, a width of 2 with 3 repeats gives 6. With no width,
                            // it is one past the highest response location, so responses at
                            // offsets 0 to 4 give 5.
                            int ResponseWidth = 0;
                            // A width above 0 takes priority, so response locations are looked at
                            // only when the last row has no width.
                            if (Qv.DataWidth > 0)
                            {
                                ResponseWidth = Qv.DataWidth;
                                // With no repeats, ResponseWidth stays at the width alone, for
                                // example 2.
                                if (Qv.DataRepeats > 0)
                                {
                                    ResponseWidth = Qv.DataWidth * Qv.DataRepeats;
                                }
                            }
                            else
                            {                                       // need to find length of longest response
                                // Each response's DataLocationPlusValue is compared with the
                                // running width, and the width becomes one more than the highest
                                // value found, so the order of the responses does not change the
                                // result.
                                foreach (QuestionResponse Qr in Qv.ResponseList)
                                {
                                    if (Qr.DataLocationPlusValue >= ResponseWidth)
                                    {
                                        ResponseWidth = Qr.DataLocationPlusValue + 1;
                                    }
                                }
                            }

                            //
                            // now turn each grid entry into a question entry
                            //
                            int ElementNumber = 0;
                            char ElementLetter = 'A';
                            // This starts at 1 to skip the header at index 0. Each row's elements
                            // become questions laid out side by side from the row's own location.
                            for (int i = 1; i < Pd.Pdp.Entries.Count; i++)
                            {
                                GridQuestionEntry rQx = (GridQuestionEntry)Pd.Pdp.Entries[i];
                                // locWork starts again at each row's own location, while the
                                // letter and the count carry on from the previous row.
                                int locWork = rQx.DataLocation;
                                foreach (string strElement in rQx.GridInElements)
                                {
                                    // Element letters run from A to Z, so a grid can produce at
                                    // most 26 questions. The count runs across all rows, not per
                                    // row. Once it passes 26, the rest of that row is dropped and
                                    // logged.
                                    if (++ElementNumber > 26)
                                    {
                                        elLog.AddFault(LinesAfterQDFEntryHeader, CheckForHeaderLine, null, AllTexts.ERR_Grid_Element);
                                        break;
                                    }
                                    // TurnIntoQuestion gives a new QuestionEntry built from the
                                    // row. Its response list, name, text and location are then set
                                    // here from the grid.
                                    QuestionEntry Qy = rQx.TurnIntoQuestion();

                                    // Each generated question gets its own copy of the response
                                    // list, so later edits to one question do not affect the
                                    // others.
                                    Qy.ResponseList = Qv.ResponseList.Clone();
                                    // Generated names are the header name, "%", and a letter. For
                                    // example, header G1 gives G1%A, G1%B and so on, in the order
                                    // the elements were read.
                                    Qy.Name = Qe.Name + "%" + ElementLetter.ToString();
                                    // The question text holds both the row text and the element
                                    // text, joined by the separator text.
                                    Qy.Text = rQx.Text + AllTexts.INF_Separator_Text + strElement.ToString();
                                    // Each element takes the next place along the row, starting at
                                    // the row's own DataLocation.
                                    Qy.DataLocation = locWork;

                                    // This passes true to AddEntry, as every other place in this
                                    // file that adds an entry does.
                                    pdParse.Pdp.AddEntry(Qy, true);

                                    // Locations step by one question's width. For example, a start
                                    // of 10 with a width of 6 gives 10, 16, 22.
                                    locWork += ResponseWidth;
                                    // Incrementing a char moves to the next letter, so A becomes
                                    // B. The limit of 26 above stops this before it passes Z.
                                    ElementLetter++;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Questions added to pdParse before the exception stay in the project;
                            // only the rest of the grid is dropped.
                            elLog.AddFault(LinesAfterQDFEntryHeader, CheckForHeaderLine, null, AllTexts.ERR_Entry_Ignored, ex);
                        }
                    }
                    else
                    {
                        //
                        // all other cases
                        //
                        try
                        {
                            // Non-grid sections go straight into pdParse, where EntryParse adds
                            // the entry if its begin line matched the expected type.
                            EntryParse(elLog, etFound, sbEntry, LinesAfterQDFEntryHeader, ref CheckForHeaderLine, pdParse);
                        }
                        catch (Exception ex)
                        {
                            elLog.AddFault(LinesAfterQDFEntryHeader, CheckForHeaderLine, null, AllTexts.ERR_Entry_Ignored, ex);
                        }
                    }
                }

                // All data locations are worked out once, after every entry has been added.
                pdParse.Pdp.DataLocs.DataLocsChanged();                 // calculate up absolutely everything
            }
            catch (Exception ex)                                        // 25/04/20
            {
                // The exception is not rethrown, so the caller carries on with whatever was loaded
                // before it.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Parses the lines of information from a QDF file containing global information as used in prepartion of an study for analysis.
        /// </summary>
        /// <param name="elLog">EntryLog object for checking details of lines and entries as they are read.</param>
        /// <param name="sbEntryAsQDF">StringBuilder object containing the global QDF lines.</param>
        /// <param name="pdParse">ProjectDistinct object holding details of the project being populated.</param>
        public static bool EntryGlobalParse(EntryLog elLog, StringBuilder sbEntryAsQDF, ProjectDistinct pdParse)
        {
            // The line is kept after each pass so that the fault logged at the top of the next
            // pass can quote it.
            string strQDFLine = null;       // line read
            // A branch records its fault here and moves on with continue, and the fault is logged
            // at the top of the next pass, before the next read. Only one fault is logged per
            // line, the last one set. For example, a duplicate "C C" line whose values also fail
            // to parse is reported as ERR_Global_Card, not as a duplicate.
            string strQDFFaultText = null;  // text to go with any fault found
            Exception exSource = null;      // exception if one was thrown
            // This counts lines within the global block only. The block starts at the first
            // non-blank line, so after leading blank lines in the input these numbers are lower
            // than the input's own line numbers.
            int LinesRead = 0;
            // Set once a "C L" line has been read, even one whose value failed. It is used both
            // for the duplicate check and to decide at the end whether the 80-column default
            // applies.
            bool HasRoll = false;           // track narrative for older entries
            // Set once a "C K" line has been accepted with 2 or 3 digits. A rejected value does
            // not set it.
            bool HasWrap = false;           // track narrative for older entries
            // Set after any "C U" line and used only to log a second one as a duplicate.
            bool HasProjectOptions = false;
            // Set by the first "C S" line whether or not its values parse. It stops the serial
            // default at the end from overwriting them.
            bool HasLocationGlobSerial = false;

            // Every setting is written straight into this object, so a setting that appears in the
            // block replaces whatever the project held before.
            ProjectDetailsPortable Pdp = pdParse.Pdp;

            // Reading through a StringReader over the block makes ReadLine return null after its
            // last line, which ends the loop.
            StringReader strQDFdata = new StringReader(sbEntryAsQDF.ToString());    // QDF representation of entry being parsed
            while (true)
            {
                // Global faults are reported under the global entry label rather than an entry
                // name.
                if (strQDFFaultText != null)
                {
                    if (exSource != null)
                    {
                        elLog.AddFault(LinesRead, AllTexts.INF_Entry_Global, strQDFLine, strQDFFaultText, exSource);
                    }
                    else
                    {
                        elLog.AddFault(LinesRead, AllTexts.INF_Entry_Global, strQDFLine, strQDFFaultText);
                    }
                }
                strQDFFaultText = null;
                exSource = null;

                strQDFLine = strQDFdata.ReadLine();
                // "Z" marks the end of the project, so nothing after it is read as a global
                // setting.
                if (strQDFLine == null || strQDFLine.StartsWith("Z")) { break; }
                // The count rises only after the end checks, so a "Z" line is never counted.
                LinesRead++;

                // Blank lines are skipped but still counted, so later line numbers stay in step
                // with the block.
                if (strQDFLine.Trim() == "")
                {
                    continue;
                }
                //
                // these first fifteen descend from Corvid
                //
                if (strQDFLine.StartsWith("C C "))                  // Card
                {
                    // The card setting is taken again even when a duplicate fault is logged, so
                    // the last "C C" line wins.
                    if (Pdp.WidthCard > 0)                          // CARD
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    try
                    {
                        // Substring(3) hands the regex the text from the space after "C C", for
                        // example " 5L2" from "C C 5L2", and the location and width are read from
                        // its named groups. Any exception from the match or the group lookup is
                        // caught below and logged as a card fault.
                        Match matchLocWid = RegexStoreParse.regexLocationWidth.Match(strQDFLine.Substring(3));
                        // A value that is not a whole number is stored as 0 and flagged. For
                        // example, "C C xL2" leaves LocationCard at 0 and logs ERR_Global_Card.
                        Pdp.LocationCard = UseIntFromString(matchLocWid.Result("${location}"), out bool Failed);        // start with
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Card; }
                        Pdp.WidthCard = UseIntFromString(matchLocWid.Result("${width}"), out Failed);           // for length
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Card; }
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Card;
                        exSource = e;
                        continue;
                    }
                }

                // D is Corvid 1&2 (data is QDT/QTX for Corvid 1 and HalfDots for Corvid 2)
                if (strQDFLine.StartsWith("C D "))
                {
                    // "C D" sets the data path only for projects that are not reflect projects,
                    // and "C F" only for reflect projects. The other one is skipped without a
                    // fault.
                    if (!Pdp.ProjectIsReflect)
                    {
                        if (Pdp.DataFullPath != null)
                        {
                            strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                        }
                        // Remove(0, 4) drops "C D " and passes the rest of the line, untrimmed, to
                        // SetDataRelativePath, which sets DataFullPath on Pdp.
                        GeneralProject.SetDataRelativePath(Pdp, strQDFLine.Remove(0, 4));
                        // DataFullPathAtStart keeps the data path as it was loaded, apart from any
                        // later change to DataFullPath.
                        Pdp.DataFullPathAtStart = Pdp.DataFullPath;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C E "))                  // reuse from Corvid for length check in entries for import
                {
                    // Remove(0, 4) leaves only the number. For example, "C E 12" sets EntryNameMax
                    // to 12, while "C E 4" or "C E x" logs ERR_Global_Setting.
                    int lengthEntryNameMax = UseIntFromString(strQDFLine.Remove(0, 4), out bool Failed);
                    // Maximum entry name lengths below 6 are rejected, and the value already set
                    // is kept.
                    if (Failed || lengthEntryNameMax < 6)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Setting;
                    }
                    else
                    {
                        Pdp.EntryNameMax = lengthEntryNameMax;
                    }
                    continue;
                }
                // F is Corvid 1&2
                if (strQDFLine.StartsWith("C F "))
                {
                    if (Pdp.ProjectIsReflect)
                    {
                        if (Pdp.DataFullPath != null)
                        {
                            strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                        }
                        // This is the same as "C D" on the other side of the ProjectIsReflect
                        // test, so each kind of project takes its data path from only one of the
                        // two lines.
                        GeneralProject.SetDataRelativePath(Pdp, strQDFLine.Remove(0, 4));
                        Pdp.DataFullPathAtStart = Pdp.DataFullPath;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C G "))                  // Job // Corvid 1&2 - odata
                {
                    // The duplicate test is LocationJob above 0, so a first line that set location
                    // 0 does not make a second one a duplicate.
                    if (Pdp.LocationJob > 0)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    try
                    {
                        // The regex yields a width as well, but only the location is read.
                        // SaveToProjectFile writes the width as the length of JobName.
                        Match JobMatch = RegexStoreParse.regexLocationWidth.Match(strQDFLine.Substring(3));
                        Pdp.LocationJob = UseIntFromString(JobMatch.Result("${location}"), out bool Failed);           // start with
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Job; }
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Job;
                        exSource = e;
                        continue;
                    }
                }
                if (strQDFLine.StartsWith("C I S "))                  // Reserved Serials
                {
                    // Substring(5) keeps the space after "C I S", so the first value carries a
                    // leading space. Int64.TryParse accepts it because its default style allows
                    // white space around the number. For example, "C I S 1,2,3,4,5,6" gives six
                    // values.
                    string[] reservedSerials = strQDFLine.Substring(5).Split(new char[] { ',' });
                    // At least six comma-separated values are needed. Only the first six are used,
                    // and any that fail to parse stay 0.
                    if (reservedSerials.Length >= 6)
                    {
                        // The list is built as six zeros, so a value that fails to parse stays 0
                        // while the others are still set. A line with fewer than six values leaves
                        // any earlier list unchanged.
                        Pdp.ReservedSerials = new List<long>(new long[6]);
                        for (int i = 0; i < 6; i++)
                        {
                            if (Int64.TryParse(reservedSerials[i], out long vRes))
                            {
                                Pdp.ReservedSerials[i] = vRes;
                            }
                        }
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C I D"))                  // Download
                {
                    // The fields are split on '%' and must be in the order URL, user, password.
                    // Fewer than three is a fault, and any after the third are ignored.
                    string[] strWorkDownload = strQDFLine.Remove(0, 6).Split(new char[] { '%' });
                    // Remove(0, 6) drops "C I D ", so "C I D a%b%c" gives the three fields a, b
                    // and c.
                    if (strWorkDownload.Length < 3)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        // UsesDownload is only ever turned on here, so a short line after a good
                        // one keeps the earlier values.
                        Pdp.UsesDownload = true;
                        Pdp.StrDownloadURL = strWorkDownload[0];
                        Pdp.StrDownloadUser = strWorkDownload[1];
                        Pdp.StrDownloadPassword = strWorkDownload[2];
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C I U"))                  // Upload
                {
                    // This has the same form as the download line: Remove(0, 6) drops "C I U " and
                    // the fields are split on '%'.
                    string[] strWorkUpload = strQDFLine.Remove(0, 6).Split(new char[] { '%' });
                    if (strWorkUpload.Length < 3)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        // The upload values are set only when all three fields are present.
                        Pdp.UsesUpload = true;
                        Pdp.StrUploadURL = strWorkUpload[0];
                        Pdp.StrUploadUser = strWorkUpload[1];
                        Pdp.StrUploadPassword = strWorkUpload[2];
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C J "))                  // Job // Corvid 1&2
                {
                    // The duplicate test is on JobName, but a second line's name and title still
                    // replace the first.
                    if (Pdp.JobName != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    try
                    {
                        // The whole line is matched. The name comes from the regex group name, and
                        // the title from the group text, which TextFromQDF converts from its QDF
                        // form.
                        Match jobMatch = RegexStoreParse.regexNameText.Match(strQDFLine);
                        Pdp.JobName = jobMatch.Result("${name}");
                        Pdp.AnalysisTitle = ParseGeneral.TextFromQDF(jobMatch.Result("${text}"));
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Job;
                        exSource = e;
                        continue;
                    }
                }
                if (strQDFLine.StartsWith("C K "))                  // Digits // Corvid 1&2
                {
                    if (HasWrap)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;      // only process first occurence
                    }
                    // Remove(0, 3) leaves a leading space, for example " 3", which int.TryParse
                    // accepts.
                    int cardDigits = UseIntFromString(strQDFLine.Remove(0, 3), out bool Failed);
                    // Only 2 or 3 digits are accepted. SaveToProjectFile writes "C K" only for 3,
                    // so 2 is taken to be the usual value.
                    if (Failed || cardDigits < 2 || cardDigits > 3)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Digits;
                    }
                    else
                    {
                        // An accepted second value still replaces the first, although it is logged
                        // as a duplicate.
                        Pdp.DigitsForCard = cardDigits;
                        HasWrap = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C L "))                  // Record // Corvid 1&2
                {
                    if (HasRoll)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;      // only process first occurence
                    }
                    // The value is stored even when it fails to parse, as 0, and HasRoll is set
                    // all the same, so the 80-column default at the end does not apply.
                    Pdp.RecordLength = UseIntFromString(strQDFLine.Remove(0, 3), out bool Failed);            // start with
                    if (Failed) { strQDFFaultText = AllTexts.ERR_Global_RecordLength; }
                    HasRoll = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C M "))                  // Minimum to show // Corvid 1&2
                {
                    // Remove(0, 3) leaves " 5" for "C M 5", which parses to 5.
                    int vMinimum = UseIntFromString(strQDFLine.Remove(0, 3), out bool Failed);
                    // The minimum can only rise. With several "C M" lines, or a value that fails
                    // to parse (0), the largest value wins.
                    if (vMinimum > Pdp.MinimumToShow)
                    {
                        Pdp.MinimumToShow = vMinimum;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C N "))                  // New options for Corvid 1&2
                {
                    // Each option is looked for with IndexOf anywhere in the text, so the order of
                    // options does not matter and unknown ones are passed over without a fault.
                    string strWorkOptions = strQDFLine.Remove(0, 3).Trim();
                    // Options are only ever turned on here. A flag already set, by an earlier "C
                    // N" line or before the load, stays set when this line lacks it.
                    if (strWorkOptions.IndexOf("(AEET)") >= 0)
                    {
                        Pdp.AllowEmptyTexts = true;
                    }
                    if (strWorkOptions.IndexOf("(ICFT)") >= 0)
                    {
                        Pdp.IgnoreCarryForward = true;
                    }
                    if (strWorkOptions.IndexOf("(IATN)") >= 0)
                    {
                        Pdp.IgnoreAmbiguous = true;
                    }
                    if (strWorkOptions.IndexOf("(IFN)") >= 0)
                    {
                        Pdp.IndividualForNew = true;
                    }
                    if (strWorkOptions.IndexOf("(MFR)") >= 0)
                    {
                        Pdp.MultiFixedResponses = true;
                    }
                    if (strWorkOptions.IndexOf("(NEE)") >= 0)
                    {
                        Pdp.NoExportEmpty = true;
                    }
                    if (strWorkOptions.IndexOf("(NEU)") >= 0)
                    {
                        Pdp.NoExportUnallocated = true;
                    }
                    if (strWorkOptions.IndexOf("(NSBS)") >= 0)
                    {
                        Pdp.NoScanBeforeSave = true;
                    }
                    if (strWorkOptions.IndexOf("(NU)") >= 0)
                    {
                        Pdp.NamesUpper = true;
                    }
                    if (strWorkOptions.IndexOf("(OSCL)") >= 0)
                    {
                        Pdp.OldStyleLabelsSTP = true;
                    }
                    if (strWorkOptions.IndexOf("(PAM)") >= 0)
                    {
                        Pdp.PasteAsMulti = true;
                    }
                    if (strWorkOptions.IndexOf("(UNI)") >= 0)
                    {
                        Pdp.UniText = true;
                    }
                    if (strWorkOptions.IndexOf("(ZFR)") >= 0)
                    {
                        Pdp.ZeroFillResponses = true;
                    }
                    if (strWorkOptions.IndexOf("(NCI)") >= 0)
                    {
                        Pdp.ClassicInput = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C O "))                  // New options for Corvid 1&2
                {
                    string strWorkOptions = strQDFLine.Remove(0, 3).Trim();
                    // The code order is stored only when DataCodeOrderOK accepts it. Otherwise the
                    // earlier value is kept and the line is logged.
                    if (CheckEntryClass.DataCodeOrderOK(strWorkOptions))
                    {
                        Pdp.DataCodeOrder = strWorkOptions;
                    }
                    else
                    {
                        strQDFFaultText = AllTexts.ERR_Global_CodeOrder;
                    }
                    continue;
                }
                // Lines of this form are read and dropped so they do not reach the
                // unrecognised-line fault at the bottom.
                if (strQDFLine.StartsWith("C P "))                  // Corvid 1&2 - not used
                {
                    continue;
                }
                if (strQDFLine.StartsWith("C Q "))                  // Title & Name // Corvid 1&2
                {
                    // As with the job line, a second "C Q" line is logged as a duplicate but still
                    // replaces the name and title.
                    if (Pdp.ProjectTitle != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    try
                    {
                        Match TitleMatch = RegexStoreParse.regexNameText.Match(strQDFLine);
                        Pdp.ProjectName = TitleMatch.Result("${name}");
                        Pdp.ProjectTitle = ParseGeneral.TextFromQDF(TitleMatch.Result("${text}"));
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Title;
                        exSource = e;
                        continue;
                    }
                }
                if (strQDFLine.StartsWith("C R "))                  // Card Number // Corvid 1&2
                {
                    // The collection is created on the first "C R" line, before that line is
                    // parsed, so it exists even if the line's number then fails.
                    if (Pdp.CardNumberCollection == null)
                    {
                        Pdp.CardNumberCollection = new CardNumberCollection();
                    }
                    try
                    {
                        // Remove(0, 4) drops "C R " and Trim clears spaces at both ends, leaving
                        // either a number or a number followed by " O".
                        string strCardString = strQDFLine.Remove(0, 4).Trim();
                        if (strCardString.EndsWith(" O"))
                        {
                            // For example, "C R 3 O" gives "3 O", TrimEnd removes the trailing 'O'
                            // and spaces to leave "3", and an over card numbered 3 is added.
                            // Convert.ToInt16 throws for text that is not a number or lies outside
                            // -32768 to 32767, and the catch logs that.
                            CardNumber cnOver = new CardNumber(Convert.ToInt16(strCardString.TrimEnd(new char[] { ' ', 'O' })), CardTypes.OverCard);
                            Pdp.CardNumberCollection.Add(cnOver);
                        }
                        else
                        {
                            // Any other text, such as "12", is read as a single card.
                            CardNumber cnWork = new CardNumber(Convert.ToInt16(strCardString), CardTypes.SingleCard);
                            Pdp.CardNumberCollection.Add(cnWork);
                        }
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Card;
                        exSource = e;
                        continue;
                    }
                }
                if (strQDFLine.StartsWith("C S "))                  // Serial Number // Corvid 1&2 - odata
                {
                    // Unlike "C C", the duplicate test here uses its own flag, so even a first
                    // line with values of 0 makes a second one a duplicate.
                    if (HasLocationGlobSerial)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    HasLocationGlobSerial = true;
                    try
                    {
                        // This has the same form as "C C": location and width come from the regex
                        // groups, and Substring(3) keeps the space after "C S".
                        Match matchSer = RegexStoreParse.regexLocationWidth.Match(strQDFLine.Substring(3));
                        Pdp.LocationSerial = UseIntFromString(matchSer.Result("${location}"), out bool Failed);           // start with
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Serial; }
                        Pdp.WidthSerial = UseIntFromString(matchSer.Result("${width}"), out Failed);              // for length
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Serial; }
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Serial;
                        exSource = e;
                        continue;
                    }
                }
                if (strQDFLine.StartsWith("C T A "))                  // Corvid 1&2 - setting options
                {
                    // Splitting on single spaces means a doubled space gives an empty field. For
                    // example, "C T A 2  5" splits into "2", "" and "5", and the empty second
                    // field fails to parse.
                    string[] strWorkTry = strQDFLine.Remove(0, 6).Split(new char[] { ' ' });
                    if (strWorkTry.Length < 2)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        // Only the first two fields are read, and any after them are ignored.
                        int xVal = UseIntFromString(strWorkTry[0], out bool Failed);
                        // The start must be at least 2 and the end no lower than the start. For
                        // example, "C T A 2 5" is accepted, while "1 5" or "5 2" is rejected.
                        if (Failed || xVal < 2)
                        {
                            strQDFFaultText = AllTexts.ERR_Global_Value;
                        }
                        else
                        {
                            int yVal = UseIntFromString(strWorkTry[1], out Failed);
                            if (Failed || yVal < xVal)
                            {
                                strQDFFaultText = AllTexts.ERR_Global_Value;
                            }
                            else
                            {
                                // Both values are stored together, and only after both checks
                                // pass, so a rejected line leaves the earlier pair as it was.
                                Pdp.ResponseAppStart = xVal;
                                Pdp.ResponseAppEnd = yVal;
                            }
                        }
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C T B"))                  // Corvid 1&2 - setting options
                {
                    // The test has no trailing space, so any line starting "C T B" turns this on,
                    // and no line form turns it off.
                    Pdp.BackupEveryRecord = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C T D "))                  // Corvid 1&2 - setting options
                {
                    // The same rules as "C T A" apply: two space-separated whole numbers, a start
                    // of at least 2 and an end no lower than the start.
                    string[] strWorkTry = strQDFLine.Remove(0, 6).Split(new char[] { ' ' });
                    if (strWorkTry.Length < 2)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        int xVal = UseIntFromString(strWorkTry[0], out bool Failed);
                        if (Failed || xVal < 2)
                        {
                            strQDFFaultText = AllTexts.ERR_Global_Value;
                        }
                        else
                        {
                            int yVal = UseIntFromString(strWorkTry[1], out Failed);
                            if (Failed || yVal < xVal)
                            {
                                strQDFFaultText = AllTexts.ERR_Global_Value;
                            }
                            else
                            {
                                // As with "C T A", both ends are set only when both checks pass.
                                Pdp.ResponseDeadStart = xVal;
                                Pdp.ResponseDeadEnd = yVal;
                            }
                        }
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C T E"))                  // Corvid 1&2 - setting options
                {
                    // Like "C T B", this flag is only ever set by its line. SaveToProjectFile
                    // writes "C T E" back only when NeedsDialler is set.
                    Pdp.NeedsCallEndInfo = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C T H"))                  // Corvid 1&2 - setting options
                {
                    Pdp.PhoneNumbersHide = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C T K"))                  // Corvid 1&2 - setting options
                {
                    // Remove(0, 6) drops "C T K ", and the fields split on '%' give the project
                    // key, the password key and the key identifier, in that order. Any fields
                    // after the third are ignored.
                    string[] strWorkKeys = strQDFLine.Remove(0, 6).Split(new char[] { '%' });
                    if (strWorkKeys.Length < 3)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        Pdp.StrProjectKey = strWorkKeys[0];
                        Pdp.StrPasswordKey = strWorkKeys[1];
                        Pdp.StrKeyIdentifier = strWorkKeys[2];
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C T M "))                  // Corvid 1&2 - setting options
                {
                    // Remove(0, 6) drops "C T M ", leaving only the number of hours.
                    int vTryHours = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                    if (Failed)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        // The stored value is one more than the file value, so 0 means the option
                        // was never set. For example, "C T M 0" stores 1, and SaveToProjectFile
                        // subtracts 1 to write "C T M 0" again.
                        Pdp.HoursWaitForMeAPP = vTryHours + 1;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C T P "))                  // Corvid 1&2 - setting options
                {
                    // For example, "C T P 30" sets 30 seconds, while "C T P 3" is logged and
                    // ignored.
                    int vWaitSecs = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                    // Waits below 5 seconds are rejected. SaveToProjectFile leaves out 90, so 90
                    // is taken to be the usual value.
                    if (Failed || vWaitSecs < 5)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Value;
                    }
                    else
                    {
                        Pdp.SecondsWaitForPDS = vWaitSecs;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C T S I"))                  // Corvid 1&2 - setting options
                {
                    // The last "C T S" line read decides the socket, since neither form checks for
                    // an earlier one.
                    Pdp.SocketToUse = SocketCATI.Simul;
                    continue;
                }
                if (strQDFLine.StartsWith("C T S N"))                  // Corvid 1&2 - setting options
                {
                    Pdp.SocketToUse = SocketCATI.Native;
                    continue;
                }
                if (strQDFLine.StartsWith("C U "))                  // for Corvid 2
                {
                    if (HasProjectOptions)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // The text after "C U " is padded with 20 spaces, so the column reads below
                    // (up to index 16) never run off a short line. A missing column counts as a
                    // space, which means the option is off.
                    string strWorkProject = strQDFLine.Remove(0, 4) + "                    ";
                    // These three defaults apply only when a "C U " line is present, and the
                    // column flags below then override them.
                    Pdp.QuestionNames = false;                  // set values for those not using C U card
                    // StartAsZero and BlankAsZero are set true here and can then only be turned
                    // off, by marks in columns 13 and 9.
                    Pdp.StartAsZero = true;
                    Pdp.BlankAsZero = true;
                    // Columns 0 and 1 together choose the treatment. A mark in column 0 means
                    // WithResponses whatever column 1 holds, a mark only in column 1 means
                    // WithEntry, and neither means Continuous. SaveToProjectFile writes "DL", " L"
                    // or two spaces to match.
                    if (strWorkProject[0] != ' ')
                    {
                        Pdp.DataLocationTreatment = DataLocationTreatments.WithResponses;
                    }
                    else if (strWorkProject[1] != ' ')
                    {
                        Pdp.DataLocationTreatment = DataLocationTreatments.WithEntry;
                    }
                    else
                    {
                        Pdp.DataLocationTreatment = DataLocationTreatments.Continuous;
                    }
                    // A reflect mark in column 2 is valid only in a reflect project. Otherwise it
                    // is logged and everything else on the line still applies.
                    if (strWorkProject[2] != ' ' && !Pdp.ProjectIsReflect)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Reflect;
                    }
                    // From column 3 on, each mark only turns a flag on, apart from columns 9 and
                    // 13, which turn BlankAsZero and StartAsZero off.
                    if (strWorkProject[3] != ' ')
                    {
                        Pdp.FarEast = true;
                    }
                    if (strWorkProject[4] != ' ')
                    {
                        // This fault is logged at once with AddFault, not through the deferred
                        // fault text, so one line can produce both this fault and a deferred one
                        // such as a duplicate.
                        elLog.AddFault(LinesRead, AllTexts.INF_Entry_Global, strQDFLine, AllTexts.ERR_Global_Thai);
                    }
                    if (strWorkProject[5] != ' ')
                    {
                        Pdp.RejectUnallocated = true;
                    }
                    // Any character other than 'A' means binary, including a space. A "C U" line
                    // with nothing after it therefore turns binary format on.
                    if (strWorkProject[6] != 'A')
                    {
                        Pdp.BinaryDataFormat = true;
                    }
                    if (strWorkProject[7] != ' ')
                    {
                        // QuestionNames was set false above, so it ends up true only when column 7
                        // holds a mark.
                        Pdp.QuestionNames = true;
                    }
                    if (strWorkProject[8] != ' ')
                    {
                        Pdp.MeansAsQuestion = true;
                    }
                    if (strWorkProject[9] != ' ')
                    {
                        Pdp.BlankAsZero = false;
                    }
                    if (strWorkProject[10] != ' ')
                    {
                        // As with column 4, a mark in column 10 is only logged, at once, and sets
                        // nothing.
                        elLog.AddFault(LinesRead, AllTexts.INF_Entry_Global, strQDFLine, AllTexts.ERR_Global_Fixed);
                    }
                    // As with column 6, any character other than 'S' turns card format on.
                    if (strWorkProject[11] != 'S')
                    {
                        Pdp.CardDataFormat = true;
                    }
                    if (strWorkProject[12] != ' ')
                    {
                        Pdp.LocationsInInput = true;
                    }
                    if (strWorkProject[13] != ' ')
                    {
                        Pdp.StartAsZero = false;
                    }
                    // Column 14 is never read, so a character there has no effect, and column 15
                    // comes next.
                    if (strWorkProject[15] != ' ')
                    {
                        Pdp.UseAllDigits = true;
                    }
                    if (strWorkProject[16] != ' ')
                    {
                        Pdp.HasCSVData = true;
                    }
                    HasProjectOptions = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C V "))                  // Version of Corvid 1&2 being worked on
                {
                    // Remove(0, 4) and Trim leave only the version text.
                    string strWorkVersion = strQDFLine.Remove(0, 4).Trim();
                    // The version is compared as text, ignoring case, only when it starts with 1
                    // or 2. A later version than this program is logged, but it is still stored.
                    if (strWorkVersion[0] == '1' || strWorkVersion[0] == '2')
                    {
                        // The comparison is by characters, not by number, so for example "2.10"
                        // counts as earlier than "2.9".
                        if (string.Compare(strWorkVersion, EntryConstants.ProgramVersionShort, true) > 0)
                        {
                            strQDFFaultText = AllTexts.ERR_Release_Later;
                        }
                    }
                    // The version read is kept in ProgramVersion, but SaveToProjectFile writes
                    // this program's own short version, not the stored one.
                    Pdp.ProgramVersion = strWorkVersion;
                    continue;
                }
                if (strQDFLine.StartsWith("C W Q "))                  // Corvid 2 - quota
                {
                    if (Pdp.QuotaFullPath != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // Remove(0, 6) and Trim leave just the path, which SetQuotaRelativePath stores
                    // on Pdp. The saved line is built again from GetQuotaRelativePath.
                    GeneralProject.SetQuotaRelativePath(Pdp, strQDFLine.Remove(0, 6).Trim());
                    continue;
                }
                if (strQDFLine.StartsWith("C W T "))                  // Corvid 2 - tables
                {
                    if (Pdp.TablesFullPath != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // This is the same as the quota path, using the table setters and getters.
                    GeneralProject.SetTableRelativePath(Pdp, strQDFLine.Remove(0, 6).Trim());
                    continue;
                }
                if (strQDFLine.StartsWith("C X B A"))
                {
                    // Each of these four lines sets one hide flag. No line form clears one, and
                    // SaveToProjectFile writes back only the flags that are set.
                    Pdp.HideButtonAddSerial = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C X B N"))
                {
                    Pdp.HideButtonNotTried = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C X B P"))
                {
                    Pdp.HideButtonPDS = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C X B S"))
                {
                    Pdp.HideButtonSample = true;
                    continue;
                }
                if (strQDFLine.StartsWith("C X E A"))
                {
                    Pdp.UsesExecute = true;
                    // Remove(0, 8) keeps everything after "C X E A " as the file to run, without
                    // trimming.
                    Pdp.StrExecuteFile = strQDFLine.Remove(0, 8);
                    continue;
                }
                if (strQDFLine.StartsWith("C X F D"))          // 31/10/17 global formats for all questions - old style label text
                {
                    // The text after "C X F D " is trimmed and kept whole, and SaveToProjectFile
                    // writes it back as it is.
                    Pdp.StrGlobalFormats = strQDFLine.Remove(0, 8).Trim();
                    continue;
                }
                if (strQDFLine.StartsWith("C X N "))
                {
                    if (Pdp.strPipeName != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // The name is stored even when empty, but NeedsPipe is set only for a
                    // non-empty one. NeedsPipe is never cleared here, so one non-empty pipe line
                    // is enough to set it.
                    Pdp.strPipeName = strQDFLine.Remove(0, 6).Trim();
                    if (Pdp.strPipeName.Length > 0)
                    {
                        Pdp.NeedsPipe = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C X P "))
                {
                    if (Pdp.strDiallerPort != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // Either a port line or an address line is enough to set NeedsDialler, and
                    // SaveToProjectFile then writes both lines back.
                    Pdp.strDiallerPort = strQDFLine.Remove(0, 6).Trim();
                    if (Pdp.strDiallerPort.Length > 0)
                    {
                        Pdp.NeedsDialler = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C X Q "))
                {
                    if (Pdp.strDiallerAddress != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    Pdp.strDiallerAddress = strQDFLine.Remove(0, 6).Trim();
                    if (Pdp.strDiallerAddress.Length > 0)
                    {
                        Pdp.NeedsDialler = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C X S "))          // 10/03/14 Study field for backups
                {
                    if (Pdp.strStudyName != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // The study name is stored even if empty, and SaveToProjectFile leaves out a
                    // blank one.
                    Pdp.strStudyName = strQDFLine.Remove(0, 6).Trim();
                    continue;
                }
                if (strQDFLine.StartsWith("C X T "))
                {
                    if (Pdp.strPipeType != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // The same rule as the pipe name applies: a non-empty type alone sets
                    // NeedsPipe, and SaveToProjectFile then writes both "C X N" and "C X T".
                    Pdp.strPipeType = strQDFLine.Remove(0, 6).Trim();
                    if (Pdp.strPipeType.Length > 0)
                    {
                        Pdp.NeedsPipe = true;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C Y Q "))          // 06/02/18 populate with paths for reports etc
                {
                    if (Pdp.PRSQuestionnaires != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    string strWorkPath = strQDFLine.Remove(0, 6).Trim();
                    // A relative path is joined to the project directory, so the stored path is
                    // always a full one. SaveToProjectFile writes the full stored value back.
                    if (Path.IsPathRooted(strWorkPath))
                    {
                        Pdp.PRSQuestionnaires = strWorkPath;
                    }
                    else
                    {
                        Pdp.PRSQuestionnaires = Path.Combine(Pdp.ProjectDirectory, strWorkPath);
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C Y R "))          // 06/02/18 populate with paths for reports etc
                {
                    if (Pdp.PRSReports != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // As with the questionnaires path, a relative path is joined to
                    // ProjectDirectory.
                    string strWorkPath = strQDFLine.Remove(0, 6).Trim();
                    if (Path.IsPathRooted(strWorkPath))
                    {
                        Pdp.PRSReports = strWorkPath;
                    }
                    else
                    {
                        Pdp.PRSReports = Path.Combine(Pdp.ProjectDirectory, strWorkPath);
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("C Y T "))          // 06/02/18 populate with paths for reports etc
                {
                    if (Pdp.PRSTables != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // As with the questionnaires path, a relative path is joined to
                    // ProjectDirectory.
                    string strWorkPath = strQDFLine.Remove(0, 6).Trim();
                    if (Path.IsPathRooted(strWorkPath))
                    {
                        Pdp.PRSTables = strWorkPath;
                    }
                    else
                    {
                        Pdp.PRSTables = Path.Combine(Pdp.ProjectDirectory, strWorkPath);
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("S P "))
                {
                    // The character at index 4 picks the layout value. The number starts at index
                    // 6, for example "S P W 80".
                    if (strQDFLine[4] == 'C')
                    {
                        // Remove(0, 6) leaves the number after the letter and its space, so "S P C
                        // 3" sets ValueQuestCols to 3. A value that fails is stored as 0 and
                        // logged.
                        Pdp.GlobalLayoutValues.ValueQuestCols = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'G')
                    {
                        Pdp.GlobalLayoutValues.ValueQuestGridWidth = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'L')
                    {
                        Pdp.GlobalLayoutValues.ValueQuestLength = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'N')
                    {
                        Pdp.GlobalLayoutValues.ValueQuestBefore = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'R')
                    {
                        Pdp.GlobalLayoutValues.ValueTabsLength = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'S')
                    {
                        Pdp.GlobalLayoutValues.ValueTabsWidth = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else if (strQDFLine[4] == 'W')
                    {
                        Pdp.GlobalLayoutValues.ValueQuestWidth = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed) { strQDFFaultText = AllTexts.ERR_Global_Setting; }
                    }
                    else
                    {
                        // Letters other than C, G, L, N, R, S and W are logged and change nothing.
                        strQDFFaultText = AllTexts.ERR_Global_Setting;
                    }
                    continue;
                }
                if (strQDFLine.StartsWith("S X F "))
                {
                    if (Pdp.Footer != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Global_Duplicate;
                    }
                    // Remove(0, 6) drops "S X F ", and TextFromQDF converts the rest from its QDF
                    // form. A second footer line is logged but still replaces the first.
                    Pdp.Footer = ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 6));
                    continue;
                }
                // Any line that matches no setting is logged. Lines in the ignored "C P" form are
                // skipped with no fault.
                strQDFFaultText = AllTexts.ERR_Line_Ignored;                                // none of the above
            }

            // Clipboard pastes skip these defaults, so a paste does not change the record length
            // or serial settings of the open project.
            if (!Pdp.IsClipboard)
            {
                // Card-format projects with no "C L" line default to 80-column records.
                if (!HasRoll && Pdp.CardDataFormat)
                {
                    Pdp.RecordLength = 80;
                }
                // Projects that are neither continuous nor card-format must have a serial field.
                // Without a "C S" line, it is set to location 0 and width 0.
                if (!HasLocationGlobSerial && Pdp.DataLocationTreatment != DataLocationTreatments.Continuous && !Pdp.CardDataFormat)
                {
                    Pdp.LocationSerial = 0;         // we need a serial number but export using answer positions
                    Pdp.WidthSerial = 0;
                }
            }

            // The method returns true in every case, and faults are reported only through elLog.
            return true;
        }

        /// <summary>
        /// Process a project entry that is held as QDF lines in memory.
        /// </summary>
        /// <param name="elLog">EntryLog object for checking details of lines and entries as they are read.</param>
        /// <param name="etExpected">EntryTypes value of the entry expected.</param>
        /// <param name="sbEntryAsQDF">StringBuilder object containing the QDF lines representing the entry.</param>
        /// <param name="linesReadEntry">Integer value containing the last line number read from the project file.</param>
        /// <param name="sLastEntryName">Reference string containing the last entry name read from the project file.</param>
        /// <param name="pdParse">ProjectDistinct object holding details of the project being parsed.</param>
        public static bool EntryParse(EntryLog elLog, EntryTypes etExpected, StringBuilder sbEntryAsQDF, int linesReadEntry,
            ref string sLastEntryName, ProjectDistinct pdParse)
        {
            // The response being built. It is null until the first "R" line, and lines that change
            // a response are acted on only once ResponseBlock is set.
            Response Rs = null;
            // newEntry is the entry finally added. Qv, Qx, Qg, Vx and Fx are typed views of that
            // same object, set from the expected type, so each line can reach the members it needs
            // without a cast.
            Entry newEntry = null;
            QueVarEntry Qv = null;
            QuestionEntry Qx = null;
            GridQuestionEntry Qg = null;
            VariableEntry Vx = null;
            FilterEntry Fx = null;

            // True only while the grid header is being built. The first "Q [" row clears it, so "T
            // H" and "T V" are accepted and ignored only on the header.
            bool GridIsQuestion = false;
            if (etExpected == EntryTypes.Question)
            {
                Qx = new QuestionEntry();
                Qv = Qx;
                newEntry = Qx;
            }
            else if (etExpected == EntryTypes.Grid)
            {
                GridIsQuestion = true;
                Qg = new GridQuestionEntry();
                Qx = Qg;
                Qv = Qg;
                newEntry = Qg;
            }
            else if (etExpected == EntryTypes.Variable)
            {
                Vx = new VariableEntry();
                Qv = Vx;
                newEntry = Vx;
            }
            else if (etExpected == EntryTypes.Filter)
            {
                Fx = new FilterEntry();
                newEntry = Fx;
            }
            else if (etExpected == EntryTypes.Program)
            {
                newEntry = new ProgramEntry();
            }

            // Faults give linesReadEntry plus the number of lines read from the section so far.
            int LinesRead = linesReadEntry;
            // loc and dp hold the location and 1-based code that a response without an "L" line of
            // its own would take next. They start at the entry's location with code 1, and
            // NextFreeDataCode moves them on.
            int loc = 0;
            int dp = 0;
            // Set once the end line is read, or by a "P R" line. Any later non-blank line is
            // logged as unwanted, and reaching the end of the input with this set is the normal
            // finish.
            bool Eofd = false;
            // Becomes true at the first "R" line and stays true. From then on, lines such as "O",
            // "S L", "T", "X" and "Y" apply to the current response instead of the entry.
            bool ResponseBlock = false;
            // True when the current response took its location from its own "L" line. It is reset
            // at each "R" line, so the next response is placed by loc and dp unless it has an "L"
            // line too.
            bool UsesResponses = false;
            // Used to log a second answer type line as a duplicate, and reset for each grid row.
            bool HasAnswerType = false;
            // This local flag is separate from Qv.IndividualLocations. It records that the
            // question location has already been taken from a response, so a lower response
            // location later moves it down instead of setting it afresh.
            bool IndividualLocations = false;
            string strQDFLine = null;           // line read
            string strQDFFaultText = null;      // text to go with any fault found
            Exception exSource = null;          // exception if one was thrown
            // Set by the begin line, for example "Q E" after "Q B", and then used to spot the end
            // line.
            string strQDFEntryName = null;      // keep track of entry name for continuity
            // Set by the begin line. The entry is added at the end only if this equals etExpected,
            // so a section whose begin line is missing or of the wrong type is dropped.
            EntryTypes etFound = EntryTypes.None;
            StringReader strQDFdata = new StringReader(sbEntryAsQDF.ToString());    // QDF representation of entry being parsed
            while (true)
            {
                #region Fault Setting
                // Faults recorded while handling a line are logged here on the next pass, before
                // the next read, so each fault carries the line it belongs to. Only the last fault
                // set for a line is logged.
                if (strQDFFaultText != null)
                {
                    // Before the entry has a name, faults are reported against the last entry that
                    // was named.
                    if (newEntry.Name == null)
                    {
                        if (exSource != null)
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_After + sLastEntryName, strQDFLine, strQDFFaultText, exSource);
                        }
                        else
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_After + sLastEntryName, strQDFLine, strQDFFaultText);
                        }
                    }
                    else
                    {
                        if (exSource != null)
                        {
                            elLog.AddFault(LinesRead, newEntry.Name, strQDFLine, strQDFFaultText, exSource);
                        }
                        else
                        {
                            elLog.AddFault(LinesRead, newEntry.Name, strQDFLine, strQDFFaultText);
                        }
                    }
                }
                #endregion

                strQDFFaultText = null;
                exSource = null;

                strQDFLine = strQDFdata.ReadLine();
                // The input ran out with no end line ("Q E", "V E", "F E" or "G E"). The entry is
                // logged as incomplete and the loop stops. It is still added at the end if its
                // header type was matched.
                if (strQDFLine == null)         // truly EOF as there was no end of entry indicator
                {
                    // Reaching the end after the end line is the normal finish, and no fault is
                    // logged.
                    if (Eofd)
                    {
                        break;
                    }
                    // This fault is logged at once and the loop stops, so it does not go through
                    // the deferred check at the top.
                    strQDFFaultText = AllTexts.ERR_Entry_Incomplete;
                    if (newEntry.Name == null)
                    {
                        if (exSource != null)
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_After + sLastEntryName, strQDFLine, strQDFFaultText, exSource);
                            break;
                        }
                        else
                        {
                            elLog.AddFault(LinesRead, AllTexts.INF_Entry_After + sLastEntryName, strQDFLine, strQDFFaultText);
                            break;
                        }
                    }
                    else
                    {
                        if (exSource != null)
                        {
                            elLog.AddFault(LinesRead, newEntry.Name, strQDFLine, strQDFFaultText, exSource);
                            break;
                        }
                        else
                        {
                            elLog.AddFault(LinesRead, newEntry.Name, strQDFLine, strQDFFaultText);
                            break;
                        }
                    }
                }
                // The count rises before the blank-line check, so blank lines still move the line
                // number on.
                LinesRead += 1;

                if (strQDFLine.Trim() == "")
                {
                    continue;
                }

                // parse line, first A to s ==============================================================
                if (Eofd)                       // should only have skipped end of entry line that's already processed
                {
                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                }
                else if (strQDFEntryName != null && strQDFLine.StartsWith(strQDFEntryName))
                {
                    // The end-name test comes before every other line form, so the end line is
                    // never read as anything else.
                    Eofd = true;
                }
                else if (strQDFLine.StartsWith("B "))
                {
                    // Filter lines are accepted only for questions, variables and grids. A filter
                    // or program entry logs them as unwanted.
                    if (newEntry.EntryType == EntryTypes.Question || newEntry.EntryType == EntryTypes.Variable || newEntry.EntryType == EntryTypes.Grid)
                    {
                        // Inside a response block, a "B" line is a filter on that single response.
                        // This applies to questions and grids only, so a response of a variable
                        // rejects it as unwanted.
                        if (ResponseBlock)
                        {
                            if (Qv.EntryType == EntryTypes.Question || newEntry.EntryType == EntryTypes.Grid)
                            {
                                try
                                {
                                    // The filter name is taken from the regex group name and
                                    // trimmed.
                                    Match BaseMatch = RegexStoreParse.regexName.Match(strQDFLine);
                                    ((QuestionResponse)Rs).BaseFilter = new BaseFilter(FilterTypes.ResponseOnly, BaseMatch.Result("${name}").Trim());
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    strQDFFaultText = AllTexts.ERR_Filter_Missing;
                                    exSource = e;
                                    continue;
                                }
                            }
                            strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        else
                        {
                            FilterTypes filType;
                            // The filter kind comes from the text after "B ". "Q T" and a bare "Q"
                            // both mean question, and "R T" and a bare "R" both mean response.
                            // Anything unrecognised counts as a question filter.
                            if (strQDFLine.Remove(0, 2).StartsWith("Q T "))
                            {
                                filType = FilterTypes.Question;
                            }
                            else if (strQDFLine.Remove(0, 2).StartsWith("Q F "))
                            {
                                filType = FilterTypes.QuestionFlip;
                            }
                            else if (strQDFLine.Remove(0, 2).StartsWith("R T "))
                            {
                                filType = FilterTypes.Response;
                            }
                            else if (strQDFLine.Remove(0, 2).StartsWith("R F "))
                            {
                                filType = FilterTypes.ResponseFlip;
                            }
                            else if (strQDFLine.Remove(0, 2).StartsWith("Q "))
                            {
                                filType = FilterTypes.Question;
                            }
                            else if (strQDFLine.Remove(0, 2).StartsWith("R "))
                            {
                                filType = FilterTypes.Response;
                            }
                            else
                            {
                                filType = FilterTypes.Question;
                            }

                            // The block is created by the first filter line or base text line that
                            // needs it.
                            if (Qv.FiltersApplied == null)
                            {
                                Qv.FiltersApplied = new FiltersAppliedBlock();
                            }
                            try
                            {
                                string filName = RegexStoreParse.regexName.Match(strQDFLine).Result("${name}").Trim();
                                BaseFilter blFilter = new BaseFilter(filType, filName);
                                // Each base filter line adds one more filter to the list, in file
                                // order, and none replaces an earlier one.
                                Qv.FiltersApplied.AddBase(blFilter);
                                continue;
                            }
                            catch (Exception e)
                            {
                                strQDFFaultText = AllTexts.ERR_Filter_Missing;
                                exSource = e;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("D "))
                {
                    if (newEntry.EntryType == EntryTypes.Question || newEntry.EntryType == EntryTypes.Variable)
                    {
                        if (Qv.FiltersApplied == null)
                        {
                            Qv.FiltersApplied = new FiltersAppliedBlock();
                        }
                        // Remove(0, 2) drops "D ", and TextFromQDF converts the rest from its QDF
                        // form.
                        Qv.FiltersApplied.BaseText = ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 2));
                        continue;
                    }
                    else
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("E"))             // added 16/08/12
                {
                    if (etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // There is no continue here, but no code follows the chain of tests, so the
                    // loop goes straight on to the next line. Each element line adds one element
                    // to the current row, in file order.
                    Qg.GridInElements.Add(strQDFLine.Remove(0, 2));
                }
                else if (strQDFLine.StartsWith("F B"))
                {
                    if (etExpected != EntryTypes.Filter)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    else if (etFound != EntryTypes.None)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    // The begin line sets the type and the end name but no entry name, which comes
                    // from the "F [" line.
                    etFound = EntryTypes.Filter;
                    strQDFEntryName = "F E";
                }
                else if (strQDFLine.StartsWith("F ["))
                {
                    if (etExpected != EntryTypes.Filter)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    else if (newEntry.Name != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        // The name and text come from the regex groups name and text, and the text
                        // is converted from its QDF form.
                        Match QuestionNameMatch = RegexStoreParse.regexNameText.Match(strQDFLine);
                        newEntry.Name = QuestionNameMatch.Result("${name}").Trim();
                        newEntry.Text = ParseGeneral.TextFromQDF(QuestionNameMatch.Result("${text}").Trim());
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Name;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("G B"))
                {
                    if (etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    else if (etFound != EntryTypes.None)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    etFound = EntryTypes.Grid;
                    strQDFEntryName = "G E";

                    try
                    {
                        // The grid header takes its name and text from this line. Unlike "Q ["
                        // text, this text is only trimmed and is not converted from its QDF form.
                        Match GridIdMatch = RegexStoreParse.regexNameText.Match(strQDFLine);
                        newEntry.Name = GridIdMatch.Result("${name}").Trim();
                        newEntry.Text = GridIdMatch.Result("${text}").Trim();
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Name;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("G Q"))
                {
                    if (etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("G R"))
                {
                    if (etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("L "))            // 05/01/12 could also be for K as well
                {
                    // Program entries log an "L" line as unwanted.
                    if (etExpected != EntryTypes.Grid && etExpected != EntryTypes.Question &&
                        etExpected != EntryTypes.Variable && etExpected != EntryTypes.Filter)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // For a filter, "L" gives the location where its result is stored and sets
                    // StoreInData. SaveEntryToQDF writes the "L" line only when StoreInData is
                    // set.
                    if (etExpected == EntryTypes.Filter)
                    {
                        // StoreInData is set before the location is parsed, so it stays set even
                        // if the location then fails and is stored as 0.
                        Fx.StoreInData = true;
                        // Substring(1) drops the letter, leaving for example " 12" from "L 12".
                        Match FilterLocation = RegexStoreParse.regexLocation.Match(strQDFLine.Substring(1));
                        Fx.DataLocation = UseIntFromString(FilterLocation.Result("${location}"), out bool Failed);
                        if (Failed)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Location;
                        }
                    }
                    else if (etExpected == EntryTypes.Variable)
                    {
                        try
                        {
                            // An 'R' in the line means the form with location, width and repeats.
                            // An 'L' after the first character means location and width. Otherwise
                            // only a location is given, with width and repeats set to 0.
                            if (strQDFLine.IndexOf('R') > 0)
                            {
                                // This is the form SaveEntryToQDF writes for multi-choice entries:
                                // a location, "L", a width, "R" and repeats, as in "L 10L2R3". The
                                // whole line goes to the regex here, while the other two forms
                                // pass the text after the first character.
                                Match SerialLocation = RegexStoreParse.regexLocationRepeats.Match(strQDFLine);
                                Vx.DataLocation = UseIntFromString(SerialLocation.Result("${location}"), out bool Failed);       // start with
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Location; }
                                // A variable is stored in the data only when it has a location
                                // above 0.
                                if (Vx.DataLocation > 0)
                                {
                                    Vx.StoreInData = true;
                                }
                                Vx.DataWidth = UseIntFromString(SerialLocation.Result("${width}"), out Failed);         // for length
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Width; }
                                Vx.DataRepeats = UseIntFromString(SerialLocation.Result("${repeats}"), out Failed);     // to find how far to go for serial
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Repeats; }
                            }
                            else if (strQDFLine.Substring(1).IndexOf('L') > 0)
                            {
                                Match SerialLocation = RegexStoreParse.regexLocationWidth.Match(strQDFLine.Substring(1));
                                Vx.DataLocation = UseIntFromString(SerialLocation.Result("${location}"), out bool Failed);       // start with
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Location; }
                                if (Vx.DataLocation > 0)
                                {
                                    Vx.StoreInData = true;
                                }
                                Vx.DataWidth = UseIntFromString(SerialLocation.Result("${width}"), out Failed);         // for length
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Width; }
                                Vx.DataRepeats = 0;                                         // to find how far to go for serial
                            }
                            else
                            {
                                Match SerialLocation = RegexStoreParse.regexLocation.Match(strQDFLine.Substring(1));
                                Vx.DataLocation = UseIntFromString(SerialLocation.Result("${location}"), out bool Failed);       // start with
                                if (Failed) { strQDFFaultText = AllTexts.ERR_Entry_Location; }
                                if (Vx.DataLocation > 0)
                                {
                                    Vx.StoreInData = true;
                                }
                                Vx.DataWidth = 0;                                           // for length
                                Vx.DataRepeats = 0;                                         // to find how far to go for serial
                            }
                            // The variable's location becomes the starting point for its
                            // responses, at code 1.
                            loc = Vx.DataLocation;                              // remember what we need mainly for responses
                            dp = 1;
                            continue;
                        }
                        catch (Exception e)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Location;
                            exSource = e;
                            continue;
                        }
                    }
                    else if (ResponseBlock)
                    {
                        try
                        {
                            // A response "L" line gives both a location and a code, and the code
                            // is looked up in the project's DataCodeOrder below.
                            Match ResponseLocation = RegexStoreParse.regexLocationResp.Match(strQDFLine);
                            loc = UseIntFromString(ResponseLocation.Result("${location}"), out bool Failed);
                            if (Failed)
                            {
                                // Inside a grid, a location that fails to parse becomes offset 0
                                // without a fault, while in a question it is logged.
                                if (etExpected == EntryTypes.Grid)
                                {
                                    loc = 0;
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Response_Location;
                                }
                            }
                            // dp is the 1-based position of the code within the project's
                            // DataCodeOrder, so the first code gives 1. A code not in the order
                            // gives 0.
                            dp = pdParse.Pdp.DataCodeOrder.IndexOf(ResponseLocation.Result("${code}").Trim()) + 1;
                            if (etExpected == EntryTypes.Grid)
                            {
                                // Inside a grid, response "L" lines are offsets from the
                                // question's location. A location that fails to parse counts as
                                // offset 0 and is not logged as a fault.
                                loc += Qx.DataLocation;
                            }
                            // With individual locations, the question's location must be the
                            // lowest of its response locations. The first response sets it, and a
                            // lower one found later moves it down.
                            if (Qv.IndividualLocations && etExpected != EntryTypes.Grid)
                            {
                                if (!IndividualLocations)
                                {
                                    IndividualLocations = true;
                                    Qx.DataLocation = loc;
                                }
                                else if (loc < Qx.DataLocation)
                                {
                                    // Each earlier response that needs a location is read with
                                    // DataLocationGet against the old question location and stored
                                    // again with DataLocationSet against the new one.
                                    if (Qv.ResponseList != null)
                                    {
                                        foreach (QuestionResponse qw in Qv.ResponseList)
                                        {
                                            if (qw.NeedsDataLocation)
                                            {
                                                int OldCode = qw.DataLocationGet(Qx.DataLocation);
                                                qw.DataLocationSet(loc, OldCode);
                                            }
                                        }
                                    }
                                    Qx.DataLocation = loc;
                                }
                            }
                            ((QuestionResponse)Rs).DataLocationSet(Qx.DataLocation, loc);
                            ((QuestionResponse)Rs).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, dp);
                            // Marks that this response has its own location, so the next "R" line
                            // does not place it again.
                            UsesResponses = true;
                        }
                        catch (Exception e)
                        {
                            strQDFFaultText = AllTexts.ERR_Response_Location;
                            exSource = e;
                            continue;
                        }
                        // added 05/01/12 to keep track of next available location
                        pdParse.Pdp.NextFreeDataCode(Qv, ref loc, ref dp);
                        continue;
                    }
                    else
                    {
                        try
                        {
                            // These are the same three forms as for a variable, but a question's
                            // location sets no StoreInData flag here.
                            if (strQDFLine.IndexOf('R') > 0)
                            {
                                Match QuestionLocation = RegexStoreParse.regexLocationRepeats.Match(strQDFLine);
                                Qx.DataLocation = UseIntFromString(QuestionLocation.Result("${location}"), out bool Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Location;
                                }
                                Qx.DataWidth = UseIntFromString(QuestionLocation.Result("${width}"), out Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Width;
                                }
                                Qx.DataRepeats = UseIntFromString(QuestionLocation.Result("${repeats}"), out Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Repeats;
                                }
                            }
                            else if (strQDFLine.Substring(1).IndexOf('L') > 0)
                            {
                                Match QuestionLocation = RegexStoreParse.regexLocationWidth.Match(strQDFLine.Substring(1));
                                Qx.DataLocation = UseIntFromString(QuestionLocation.Result("${location}"), out bool Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Location;
                                }
                                Qx.DataWidth = UseIntFromString(QuestionLocation.Result("${width}"), out Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Width;
                                }
                                // When only a location and a width are given, repeats are set to
                                // 0.
                                Qx.DataRepeats = 0;
                                // 26/12/17 only allow multiple locations for a single response when singles are fed from a list
                                if (Qx.HasResponseFromList && Qx.DataWidth == 0)
                                {
                                    Qv.IndividualLocations = true;
                                }
                            }
                            else
                            {
                                Match QuestionLocation = RegexStoreParse.regexLocation.Match(strQDFLine.Substring(1));
                                Qx.DataLocation = UseIntFromString(QuestionLocation.Result("${location}"), out bool Failed);
                                if (Failed)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Location;
                                }
                                Qx.DataWidth = 0;
                                Qx.DataRepeats = 0;
                                // With a location alone and no width, any question fed from a
                                // response list gets individual locations.
                                if (Qx.HasResponseFromList)
                                {
                                    Qv.IndividualLocations = true;
                                }
                            }
                            // The question location becomes the starting point, at code 1, for
                            // responses that have no "L" line of their own.
                            loc = Qx.DataLocation;                              // remember what we need mainly for responses
                            dp = 1;
                            continue;
                        }
                        catch (Exception e)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Location;
                            exSource = e;
                            continue;
                        }
                    }
                }
                else if (strQDFLine.StartsWith("O "))
                {
                    // "O" lines apply only to a response, so one that comes before the first "R"
                    // line is logged.
                    if (!ResponseBlock)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // The character after "O " picks the flag. Each flag is only set to true, so
                    // repeating a line has no further effect.
                    switch (strQDFLine[2])
                    {
                        case 'B':
                            Rs.BaseForFollowing = true;
                            break;

                        case 'C':
                            Rs.Sum = true;
                            break;

                        case 'P':
                            Rs.PageThrow = true;
                            break;

                        case 'Q':
                            Rs.Ignore = true;
                            break;

                        case 'R':
                            Rs.RankBegin = true;
                            break;

                        case 'S':
                            Rs.Suppress = true;
                            break;

                        case 'E':
                            Rs.RankEnd = true;
                            break;

                        case 'V':
                            // Score is set to NaN before parsing, so a value that fails to parse
                            // leaves no score rather than an old one.
                            Rs.Score = Double.NaN;
                            // "O V U" leaves the score as NaN, meaning no score. SaveEntryToQDF
                            // writes "O V" only for a score that is not NaN.
                            if (strQDFLine[4] != 'U')
                            {
                                try
                                {
                                    // The score is read with invariant culture, so a decimal point
                                    // always parses the same way whatever the machine's regional
                                    // settings.
                                    Rs.Score = Convert.ToDouble(strQDFLine.Remove(0, 3).Trim(), NumberFormatInfo.InvariantInfo);
                                }
                                catch (Exception e)
                                {
                                    strQDFFaultText = AllTexts.ERR_Response_Score;
                                    exSource = e;
                                    continue;
                                }
                            }
                            break;

                        case 'X':
                            Rs.NoFigures = true;
                            break;

                        case 'Z':
                            Rs.ZeroSuppress = true;
                            break;

                        default:
                            // An unknown letter is logged through the deferred fault on the next
                            // pass.
                            strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                            break;
                    }
                }
                else if (strQDFLine.StartsWith("P R "))          // 24/06/12 another exception to case of first char distinct !!
                {
                    if (newEntry.EntryType != EntryTypes.Program)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // Program entries are one line long, so this line is also their end. It ends
                    // parsing at once with break, not continue.
                    Eofd = true;
                    // The character after "P R " picks the begin or the end of a random block. Any
                    // other letter logs the line, and the entry is not added because etFound is
                    // still None.
                    switch (strQDFLine[4])
                    {
                        case 'B':
                            {
                                ((ProgramEntry)newEntry).ProgramEntryType = ProgramEntryTypes.BeginRandom;
                                try
                                {
                                    // The begin form can hold a second bracketed name, which
                                    // SaveEntryToQDF writes when RandomName is set, and the rand
                                    // group picks it up.
                                    Match rndBeginMatch = RegexStoreParse.regexNameRand.Match(strQDFLine);
                                    newEntry.Name = rndBeginMatch.Result("${name}").Trim();
                                    string jRand = rndBeginMatch.Result("${rand}");
                                    if (!string.IsNullOrWhiteSpace(jRand))
                                    {
                                        ((ProgramEntry)newEntry).RandomName = jRand.Trim();
                                    }
                                }
                                catch (Exception e)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Name;
                                    exSource = e;
                                    continue;
                                }
                                break;
                            }

                        case 'E':
                            {
                                ((ProgramEntry)newEntry).ProgramEntryType = ProgramEntryTypes.EndRandom;
                                try
                                {
                                    // Remove(0, 6) drops "P R E " before the name is matched.
                                    Match rdnEndMatch = RegexStoreParse.regexName.Match(strQDFLine.Remove(0, 6));
                                    newEntry.Name = rdnEndMatch.Result("${name}").Trim();
                                }
                                catch (Exception e)
                                {
                                    strQDFFaultText = AllTexts.ERR_Entry_Name;
                                    exSource = e;
                                    continue;
                                }
                                break;
                            }

                        default:
                            {
                                strQDFFaultText = AllTexts.ERR_Line_Ignored;
                                continue;
                            }
                    }

                    // This overwrites the name read in the switch above with the first bracketed
                    // name on the line. Program entries are named by this match.
                    try
                    {
                        Match pBlockMatch = RegexStoreParse.regexName.Match(strQDFLine);
                        newEntry.Name = pBlockMatch.Result("${name}").Trim();
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Name;
                        exSource = e;
                        continue;
                    }

                    // break leaves the read loop at once and skips the end-of-input check, so no
                    // incomplete fault is logged for a one-line program entry.
                    etFound = EntryTypes.Program;
                    break;
                }
                else if (strQDFLine.StartsWith("Q B"))          // 05/05/12 merged programs and tables with questions and variables
                {
                    // The begin line falls through the chain to the next read, and no name is set
                    // here.
                    if (etExpected != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                    }
                    else if (etFound != EntryTypes.None)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                    }
                    else
                    {
                        etFound = EntryTypes.Question;
                        strQDFEntryName = "Q E";
                    }
                }
                else if (strQDFLine.StartsWith("Q ["))
                {
                    // In a grid, each "Q [" line starts a new row. The entry built so far,
                    // starting with the grid header, is stored first, and the answer type check
                    // starts again for the new row.
                    if (etExpected == EntryTypes.Grid)
                    {
                        if (GridIsQuestion)
                        {
                            GridIsQuestion = false;                 // can only handle one at the end of a question
                        }
                        // When LoadFromProjectFile calls this for a grid, pdParse is the clone it
                        // made, so the header and each finished row are added to that clone. A new
                        // GridQuestionEntry is then made for the row, and the typed views are
                        // pointed at it.
                        pdParse.Pdp.AddEntry(newEntry, true);
                        Qg = new GridQuestionEntry();
                        Qx = Qg;
                        Qv = Qg;
                        newEntry = Qg;
                        HasAnswerType = false;
                    }
                    else if (etExpected != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }

                    // The name check applies only outside grids, where a second "Q [" line means a
                    // repeated name.
                    if (newEntry.Name != null && etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match QuestionNameMatch = RegexStoreParse.regexNameText.Match(strQDFLine);
                        // The name and text come from the name and text groups of the regex, and
                        // the text is converted from its QDF form.
                        newEntry.Name = QuestionNameMatch.Result("${name}").Trim();
                        newEntry.Text = ParseGeneral.TextFromQDF(QuestionNameMatch.Result("${text}").Trim());
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Name;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("R "))
                {
                    // Response lines are accepted only for questions, variables and grids.
                    if (etExpected != EntryTypes.Question && etExpected != EntryTypes.Variable && etExpected != EntryTypes.Grid)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (!ResponseBlock)
                    {
                        // Only the first "R" line creates the response list and starts locations
                        // at the entry's own location, with code 1.
                        Qv.ResponseListMake();
                        loc = Qv.DataLocation;
                        dp = 1;
                    }
                    else
                    {
                        // Reaching a new "R" line closes the previous response. If that response
                        // had no "L" line of its own, it gets the next free location here, but
                        // only if it takes input.
                        IndividualLocations = true;
                        if (Qv.EntryType == EntryTypes.Question || Qv.EntryType == EntryTypes.Grid)
                        {
                            if (Qv.IndividualLocations && !UsesResponses)
                            {
                                try
                                {
                                    // 30/09/13 response may not need data location if it does not accept input
                                    if (Rs.NeedsDataLocation)
                                    {
                                        ((QuestionResponse)Rs).DataLocationSet(Qv.DataLocation, loc);
                                        ((QuestionResponse)Rs).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, dp);
                                        // 05/01/12 to keep track when rewriting project file
                                        pdParse.Pdp.NextFreeDataCode(Qv, ref loc, ref dp);
                                    }
                                }
                                catch (Exception e)
                                {
                                    strQDFFaultText = AllTexts.ERR_Response_Location;
                                    exSource = e;
                                }
                            }
                        }
                    }
                    // The response text is converted from QDF form, with true passed as the second
                    // argument.
                    String strResptest = ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 2), true);
                    // Texts starting with "<?>" are placeholders. SaveEntryToQDF writes them for
                    // responses that have no text, so they are read back as null rather than kept
                    // as text.
                    if (strResptest.StartsWith("<?>"))
                    {
                        strResptest = null;
                    }

                    if (etExpected == EntryTypes.Question || etExpected == EntryTypes.Grid)
                    {
                        // Response numbers follow on from the highest number already in the list,
                        // so the first response is 1.
                        Rs = new QuestionResponse
                        {
                            Text = strResptest,
                            ResponseNumber = Qv.ResponseList.HighestResponseNumber + 1
                        };
                        // A response with no text is given ZeroSuppress.
                        if (strResptest == null)
                        {
                            Rs.ZeroSuppress = true;
                        }
                        ((QueVarEntry)Qv).ResponseList.Add(Rs);
                    }

                    if (etExpected == EntryTypes.Variable)
                    {
                        // Variable responses are not given ZeroSuppress when their text is
                        // missing.
                        Rs = new VariableResponse
                        {
                            Text = strResptest,
                            ResponseNumber = Qv.ResponseList.HighestResponseNumber + 1
                        };
                        ((QueVarEntry)Qv).ResponseList.Add(Rs);
                    }
                    // ResponseBlock stays set for the rest of the entry. UsesResponses is cleared
                    // so the new response is placed by loc and dp unless an "L" line follows.
                    ResponseBlock = true;
                    UsesResponses = false;
                    continue;
                }
                else if (strQDFLine.StartsWith("S D "))
                {
                    // The decimal places are stored even when the value fails to parse (as 0) or
                    // is negative. Only the fault tells these cases apart.
                    int QvDecimalPlaces = UseIntFromString(strQDFLine.Remove(0, 3), out bool Failed);
                    Qv.DecimalPlaces = QvDecimalPlaces;
                    if (!Failed)
                    {
                        if (QvDecimalPlaces >= 0)
                        {
                            continue;
                        }
                    }
                    // A negative value reaches this fault with the value already stored, while a
                    // value of 0 or more has ended the line without one.
                    strQDFFaultText = AllTexts.ERR_Decimal_Places;
                }
                else if (strQDFLine.StartsWith("S E "))
                {
                    // IsQuestionOrVariable decides whether "S E" lines apply. For any other entry
                    // they are skipped with no fault.
                    if (newEntry.IsQuestionOrVariable)
                    {
                        // The character after "S E " picks the setting. Cases that end with break
                        // fall out of the chain to the next read, the same as continue.
                        switch (strQDFLine[4])
                        {
                            case 'A':
                                if (etExpected == EntryTypes.Question)
                                {
                                    try
                                    {
                                        // The bracketed name is the entry to preselect from. 'A',
                                        // 'P' and 'Y' differ in the two flags passed, and
                                        // SaveEntryToQDF chooses among "S E A", "S E P" and "S E
                                        // Y" by the block's AutoSelect and ConstantSelect.
                                        Match matchPreSelect = RegexStoreParse.regexName.Match(strQDFLine);
                                        ((QuestionEntry)newEntry).EntryPreSelect = new EntryPreSelectBlock(matchPreSelect.Result("${name}").Trim(), true, false);
                                        continue;
                                    }
                                    catch (Exception e)
                                    {
                                        strQDFFaultText = AllTexts.ERR_Preselect_Missing;
                                        exSource = e;
                                        continue;
                                    }
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                    continue;
                                }

                            case 'B':
                                // Flags like this one are only turned on, and nothing in this
                                // parser turns them off.
                                Qv.BlankAllowed = true;
                                break;

                            case 'C':
                                // For other entry types, "S E C" is logged as ignored and
                                // AnswerLock stays off.
                                if (newEntry.EntryType == EntryTypes.Question)          // only taken for question entries
                                {
                                    Qv.AnswerLock = true;
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Ignored;
                                }
                                break;

                            case 'D':
                                Qv.SuspendInput = true;
                                break;

                            case 'E':
                                // The last placement line read wins, since each one sets
                                // DataLocationPlacement outright.
                                Qv.DataLocationPlacement = DataLocationPlacements.Ends;
                                break;

                            case 'F':
                                Qv.DataLocationPlacement = DataLocationPlacements.Front;
                                break;

                            case 'I':
                                Qv.IgnoreCase = true;
                                break;

                            case 'L':
                                Qv.CaseLower = true;
                                break;

                            case 'M':
                                if (etExpected == EntryTypes.Question)
                                {
                                    // Only questions take "S E M", and other entries log it as
                                    // unwanted.
                                    Qv.MoveOnFull = true;
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                }
                                break;

                            case 'O':
                                Qv.ZeroStart = true;
                                break;

                            case 'P':
                                if (etExpected == EntryTypes.Question)
                                {
                                    try
                                    {
                                        Match mterSetP = RegexStoreParse.regexName.Match(strQDFLine);
                                        ((QuestionEntry)newEntry).EntryPreSelect = new EntryPreSelectBlock(mterSetP.Result("${name}").Trim(), false, false);
                                        continue;
                                    }
                                    catch (Exception e)
                                    {
                                        strQDFFaultText = AllTexts.ERR_Preselect_Missing;
                                        exSource = e;
                                        continue;
                                    }
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                    continue;
                                }

                            case 'Q':
                                Qv.UseForQuota = true;
                                break;

                            case 'R':
                                // RandomizeResponses is set even when the bracketed name then
                                // fails to parse.
                                Qv.RandomizeResponses = true;
                                if (strQDFLine.IndexOf('[') >= 0)
                                {
                                    try
                                    {
                                        // Remove(0, 6) drops "S E R " so that the regex finds the
                                        // bracketed name, as SaveEntryToQDF writes it in "S E R
                                        // [name]".
                                        Match rndMatch = RegexStoreParse.regexName.Match(strQDFLine.Remove(0, 6));
                                        Qx.StrRandomName = rndMatch.Result("${name}").Trim();
                                        continue;
                                    }
                                    catch (Exception e)
                                    {
                                        strQDFFaultText = AllTexts.ERR_RandomEntry_Value;
                                        exSource = e;
                                        continue;
                                    }
                                }
                                else
                                {
                                    continue;
                                }

                            case 'S':
                                Qv.UseForSample = true;
                                break;

                            case 'U':
                                Qv.CaseUpper = true;
                                break;

                            case 'V':
                                // Qx is null for variables, so only questions and grids accept a
                                // valid range.
                                if (Qx == null)
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                }
                                else
                                {
                                    // The text after "S E V " splits on '<', '>' and spaces. For
                                    // example, "1<>99 5 7" gives ["1","","99","5","7"]. Index 0 is
                                    // the low end and index 2 the high end, and from index 3 on
                                    // come the accepted keys.
                                    string[] strWorkValid = strQDFLine.Remove(0, 6).Trim().Split(new char[] { '<', '>', ' ' });
                                    // String.Split always returns at least one element, so index 0
                                    // is always there.
                                    if (strWorkValid.GetLength(0) > 0)
                                    {
                                        if (strWorkValid[0] != null)
                                        {
                                            // A value of "U" or an empty value leaves that end of
                                            // the range unset. This matches the "U" that
                                            // SaveEntryToQDF writes for a null bound.
                                            if (strWorkValid[0].Trim().Length > 0 && strWorkValid[0][0] != 'U')
                                            {
                                                Qx.ValidRangeLow = strWorkValid[0];
                                            }
                                            else
                                            {
                                                Qx.ValidRangeLow = null;
                                            }
                                        }
                                    }
                                    // Index 2 exists only when the text had something on both
                                    // sides of "<>".
                                    if (strWorkValid.GetLength(0) > 2)
                                    {
                                        if (strWorkValid[2] != null)
                                        {
                                            if (strWorkValid[2].Trim().Length > 0 && strWorkValid[2][0] != 'U')
                                            {
                                                Qx.ValidRangeHigh = strWorkValid[2];
                                            }
                                            else
                                            {
                                                Qx.ValidRangeHigh = null;
                                            }
                                        }
                                    }

                                    // Any responses read so far are dropped. Only the keys listed
                                    // on this line become responses, each with the standard
                                    // valid-response text.
                                    Qx.ResponseList = null;                            // override responses if any listed other than those listed against valids
                                    // ResponseListMake is called for each key that is not blank.
                                    // If no keys are listed, the response list stays null after
                                    // being cleared above.
                                    for (int iii = 3; iii < strWorkValid.GetLength(0); iii++)
                                    {
                                        if (strWorkValid[iii].Trim().Length > 0)
                                        {
                                            Qx.ResponseListMake();
                                            QuestionResponse Rw = new QuestionResponse
                                            {
                                                Text = AllTexts.INF_Response_Valid,   // catch all strg for these respoonse
                                                InputKey = strWorkValid[iii],
                                                ResponseNumber = Qx.ResponseList.HighestResponseNumber + 1,
                                            };
                                            Qx.ResponseList.Add(Rw);
                                        }
                                    }
                                }
                                break;

                            // The text after "S E X " is trimmed and stored as the question's
                            // process record.
                            case 'X':
                                ((QuestionEntry)newEntry).strProcessRecord = strQDFLine.Remove(0, 6).Trim();
                                break;

                            case 'Y':
                                // The text after "S E Y " is kept as given, trimmed only at the
                                // end. SaveEntryToQDF writes "S E Y" back only for currency
                                // questions.
                                if (etExpected == EntryTypes.Question)
                                {
                                    try
                                    {
                                        ((QuestionEntry)newEntry).EntryPreSelect = new EntryPreSelectBlock(strQDFLine.Remove(0, 6).TrimEnd(), false, true);
                                        continue;
                                    }
                                    catch (Exception e)
                                    {
                                        strQDFFaultText = AllTexts.ERR_Constant_Missing;
                                        exSource = e;
                                        continue;
                                    }
                                }
                                else
                                {
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                    continue;
                                }

                            case 'Z':
                                Qv.UndefinedAsZero = true;
                                break;

                            default:
                                // Letters not handled above are logged as ignored.
                                strQDFFaultText = AllTexts.ERR_Line_Ignored;
                                continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("S F B"))
                {
                    ((QuestionEntry)newEntry).strPictureFullPath = GeneralProject.SetRelativeToProject(pdParse.Pdp, strQDFLine.Remove(0, 6).Trim());
                }
                else if (strQDFLine.StartsWith("S L "))
                {
                    // Layout marks apply only to a response, so before the first "R" line they are
                    // logged as unwanted.
                    if (ResponseBlock)
                    {
                        // The character after "S L " picks blank, dash or underline, and each is a
                        // separate flag.
                        switch (strQDFLine[4])
                        {
                            case 'B':
                                Rs.LayoutBlank = true;
                                break;

                            case 'D':
                                Rs.LayoutDash = true;
                                break;

                            case 'U':
                                Rs.LayoutUnderline = true;
                                break;

                            default:
                                strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                continue;
                        }
                    }
                    else
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("S N "))
                {
                    // Remove(0, 3) and Trim leave the list text, for example
                    // "(EG,Alpha,256,Beta,)".
                    string strEGbit = strQDFLine.Remove(0, 3).Trim();
                    int pEle = strEGbit.IndexOf("(EG,");
                    int ixEle = -1;
                    if (pEle >= 0)
                    {
                        // The index of ")" is found relative to the start of "(EG,", not to the
                        // whole string.
                        ixEle = strEGbit.Substring(pEle).IndexOf(")");
                    }
                    // A line with no "(EG," list, or one left unclosed, is skipped quietly without
                    // setting a fault.
                    if (pEle < 0) { continue; }
                    if (ixEle < 0) { continue; }
                    // Any group list the entry already had is replaced, never merged.
                    newEntry.EntryGroupCollection = new EntryGroupCollection();
                    try
                    {
                        // The substring starts just after "(EG," and runs for ixEle minus 3
                        // characters, which reaches the closing bracket. For
                        // "(EG,Alpha,256,Beta,)", ")" is at index 19, which gives Substring(4,
                        // 16), "Alpha,256,Beta,)".
                        MatchCollection mcGroups = RegexStoreParse.regexCommaList.Matches(strEGbit.Substring(pEle + 4, ixEle - 3));
                        bool bFirst = true;
                        EntryGroup wEgrp = null;
                        foreach (Match mEG in mcGroups)
                        {
                            string strEG = mEG.Result("${item}");
                            if (bFirst)
                            {
                                // The group is looked up by name on the project, with true passed
                                // as the second argument, so entries that name the same group
                                // share one object.
                                wEgrp = pdParse.Pdp.GetEntryGroup(strEG, true);
                                // The group is added to the entry before its colour is read, so a
                                // group with an empty or missing colour is still listed.
                                newEntry.EntryGroupCollection.Add(wEgrp);
                            }
                            else
                            {
                                // An empty colour slot leaves the group's colour as it was.
                                if (strEG.Length > 0)
                                {
                                    int cRGB = UseIntFromString(strEG, out bool Failed);
                                    if (Failed)
                                    {
                                        strQDFFaultText = AllTexts.ERR_Entry_Group;
                                    }
                                    // Colours are stored in the file as a Win32 colour plus one,
                                    // so 0 means no colour. For example, a file value of 1 gives
                                    // Win32 colour 0. The colour is kept as an 8-digit hex ARGB
                                    // string.
                                    System.Drawing.Color groupColour = System.Drawing.ColorTranslator.FromWin32(cRGB - 1);
                                    // For example, a file value of 256 gives Win32 colour 255,
                                    // which is full red, so the stored text is "FFFF0000".
                                    string argbHex = groupColour.ToArgb().ToString("X8");
                                    wEgrp.GroupColourARGB = argbHex;
                                }
                            }
                            // Items alternate between a group name and its colour. A colour item
                            // therefore applies to the group named just before it.
                            bFirst = !bFirst;
                        }
                    }
                    catch
                    {
                        // Any exception in the list, such as from the regex or the colour
                        // conversion, logs a single group fault, and groups already added stay on
                        // the entry.
                        strQDFFaultText = AllTexts.ERR_Entry_Group;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("S P "))
                {
                    // Layout lines are used only for questions, and other entries skip them
                    // without a fault.
                    if (newEntry.EntryType == EntryTypes.Question)
                    {
                        // A layout block is created for the value and then checked. A block whose
                        // values are all zero is not written out by SaveEntryToQDF.
                        Qx.CreateLayoutValuesBlock();
                        // Remove(0, 6) leaves the number after the letter, so "S P W 40" gives 40.
                        // A value that fails is stored as 0 and logged.
                        int layoutValue = UseIntFromString(strQDFLine.Remove(0, 6), out bool Failed);
                        if (Failed)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Page;
                        }
                        if (strQDFLine[4] == 'C')
                        {
                            Qx.LayoutValues.ValueQuestCols = layoutValue;
                        }
                        else if (strQDFLine[4] == 'G')
                        {
                            Qx.LayoutValues.ValueQuestGridWidth = layoutValue;
                        }
                        else if (strQDFLine[4] == 'L')
                        {
                            Qx.LayoutValues.ValueQuestLength = layoutValue;
                        }
                        else if (strQDFLine[4] == 'N')
                        {
                            Qx.LayoutValues.ValueQuestBefore = layoutValue;
                        }
                        else if (strQDFLine[4] == 'W')
                        {
                            Qx.LayoutValues.ValueQuestWidth = layoutValue;
                        }
                        else
                        {
                            // Entry layout takes C, G, L, N and W. The global-only letters R and S
                            // are logged here.
                            strQDFFaultText = AllTexts.ERR_Entry_Page;
                        }
                        Qx.IsEmptyLayoutValuesBlock();
                    }
                }
                else if (strQDFLine.StartsWith("S V F"))
                {
                    // Only variables take "S V F", and for any other entry it is skipped without a
                    // fault.
                    if (newEntry.EntryType == EntryTypes.Variable)
                    {
                        ((VariableEntry)newEntry).AllowForward = true;
                    }
                    continue;
                }
                else if (strQDFLine.StartsWith("T "))
                {
                    // For a filter only "T H" is accepted, and it sets FilterEntryType to
                    // IncludeRecordHL.
                    if (newEntry.EntryType == EntryTypes.Filter)
                    {
                        switch (strQDFLine[2])
                        {
                            case 'H':
                                ((FilterEntry)newEntry).FilterEntryType = FilterEntryTypes.IncludeRecordHL;
                                break;

                            default:
                                strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                break;
                        }
                        continue;
                    }
                    else if (newEntry.EntryType == EntryTypes.Grid && GridIsQuestion)
                    {
                        switch (strQDFLine[2])
                        {
                            case 'H':
                                break;

                            case 'V':
                                break;

                            default:
                                strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                break;
                        }
                        continue;
                    }
                    else if (newEntry.EntryType == EntryTypes.Question || newEntry.EntryType == EntryTypes.Grid)
                    {
                        // Once responses have started, "T" lines set flags on the current response
                        // instead of the answer type, so the answer type has to come before the
                        // first "R" line.
                        if (ResponseBlock)
                        {
                            switch (strQDFLine[2])
                            {
                                case 'F':
                                    Rs.FixedPosition = true;
                                    break;

                                case 'I':
                                    Rs.IgnoreFilter = true;
                                    break;

                                case 'D':
                                    Rs.SuspendInput = true;
                                    break;

                                case 'K':
                                    Rs.RefuseInput = true;
                                    break;

                                case 'P':
                                    Rs.PrintOnly = true;
                                    break;

                                case 'R':
                                    Rs.RejectEmbedded = true;
                                    break;

                                case 'S':
                                    Rs.SingleOnly = true;
                                    break;

                                case 'U':
                                    Rs.RejectSupplemental = true;
                                    break;

                                default:
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                    break;
                            }
                            continue;
                        }
                        else
                        {
                            // The character after "T " picks the answer type.
                            switch (strQDFLine[2])
                            {
                                case 'C':
                                    newEntry.AnswerType = AnswerType.Currency;
                                    break;

                                case 'H':
                                    newEntry.AnswerType = AnswerType.Other;
                                    break;

                                case 'I':
                                    newEntry.AnswerType = AnswerType.Integer;
                                    break;

                                case 'M':
                                    newEntry.AnswerType = AnswerType.MultiChoice;
                                    break;

                                case 'S':
                                    newEntry.AnswerType = AnswerType.SingleChoice;
                                    break;

                                case 'T':
                                    newEntry.AnswerType = AnswerType.NA;
                                    break;

                                case 'V':
                                    newEntry.AnswerType = AnswerType.Scan;
                                    break;

                                case 'W':
                                    newEntry.AnswerType = AnswerType.Decimal;
                                    break;

                                case 'Y':
                                    newEntry.AnswerType = AnswerType.Memo;
                                    break;

                                default:
                                    strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                    continue;
                            }
                            // A second answer type line still takes effect, but it is logged as a
                            // duplicate.
                            if (HasAnswerType) { strQDFFaultText = AllTexts.ERR_Entry_Duplicate; }
                            else { HasAnswerType = true; }
                        }
                    }
                    else if (newEntry.EntryType == EntryTypes.Variable)
                    {
                        // Variables take a smaller set of answer types, and the others are logged
                        // as unwanted.
                        switch (strQDFLine[2])
                        {
                            case 'C':
                                newEntry.AnswerType = AnswerType.Currency;
                                break;

                            case 'I':
                                newEntry.AnswerType = AnswerType.Integer;
                                break;

                            case 'M':
                                newEntry.AnswerType = AnswerType.MultiChoice;
                                break;

                            case 'S':
                                newEntry.AnswerType = AnswerType.SingleChoice;
                                break;

                            case 'W':
                                newEntry.AnswerType = AnswerType.Decimal;
                                break;

                            default:
                                strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                                continue;
                        }
                        if (HasAnswerType) { strQDFFaultText = AllTexts.ERR_Entry_Duplicate; }
                        else { HasAnswerType = true; }
                    }
                    else
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("V B"))
                {
                    // A wrong or repeated begin line is logged, and the section's type stays as it
                    // was first set.
                    if (etExpected != EntryTypes.Variable)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                    }
                    else if (etFound != EntryTypes.None)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                    }
                    else
                    {
                        etFound = EntryTypes.Variable;
                        strQDFEntryName = "V E";
                    }
                }
                else if (strQDFLine.StartsWith("V ["))
                {
                    if (etExpected != EntryTypes.Variable)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    else if (newEntry.Name != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match matchNameText = RegexStoreParse.regexNameText.Match(strQDFLine);
                        newEntry.Name = matchNameText.Result("${name}").Trim();
                        newEntry.Text = ParseGeneral.TextFromQDF(matchNameText.Result("${text}").Trim());
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Name;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("X A "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // Additional texts go to the current response once responses have started, and
                    // to the question before that.
                    if (ResponseBlock)
                    {
                        QuestionResponse Qr = (QuestionResponse)Rs;
                        if (Qr.AdditionalTextList == null)
                        {
                            Qr.AdditionalTextList = new AdditionalTextCollection();
                        }
                        // Remove(0, 4) drops "X A " and the text is converted from its QDF form.
                        // Each line adds one more item.
                        Qr.AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ListNumbers, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                    else
                    {
                        if (((QuestionEntry)newEntry).AdditionalTextList == null)
                        {
                            ((QuestionEntry)newEntry).AdditionalTextList = new AdditionalTextCollection();
                        }
                        ((QuestionEntry)newEntry).AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ListNumbers, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                }
                else if (strQDFLine.StartsWith("X B "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (ResponseBlock)
                    {
                        QuestionResponse Qr = (QuestionResponse)Rs;
                        if (Qr.AdditionalTextList == null)
                        {
                            Qr.AdditionalTextList = new AdditionalTextCollection();
                        }
                        // This has the same form as "X A", stored as a button title.
                        Qr.AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ButtonTitle, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                    else
                    {
                        if (((QuestionEntry)newEntry).AdditionalTextList == null)
                        {
                            ((QuestionEntry)newEntry).AdditionalTextList = new AdditionalTextCollection();
                        }
                        ((QuestionEntry)newEntry).AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ButtonTitle, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                }
                else if (strQDFLine.StartsWith("X C "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // A second "X C" line is logged, and the first name is kept.
                    if (((QuestionEntry)newEntry).strCodeToEntryName != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        // The name is stored as matched, without Trim.
                        Match toMatch = RegexStoreParse.regexName.Match(strQDFLine);
                        ((QuestionEntry)newEntry).strCodeToEntryName = toMatch.Result("${name}");
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_CodeTo;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("X I "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (((QuestionEntry)newEntry).Instruct != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        // The line holds a number and then text, taken from the number and text
                        // groups of the regex.
                        Match instructMatch = RegexStoreParse.regexNumberText.Match(strQDFLine);
                        int rgb = UseIntFromString(instructMatch.Result("${number}"), out bool Failed);
                        if (Failed)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Interviewer;
                        }
                        string instrText = ParseGeneral.TextFromQDF(instructMatch.Result("${text}")).Trim();
                        // Text that is empty or only white space is stored as null.
                        if (string.IsNullOrWhiteSpace(instrText))
                        {
                            instrText = null;
                        }
                        // A zero number means the instruction has no colour, so ARGB stays null.
                        // Any other value is shifted back by one before conversion.
                        if (rgb != 0)
                        {
                            // For example, a file number of 1 gives Win32 colour 0, which is
                            // black, stored as "FF000000".
                            System.Drawing.Color xrgb = System.Drawing.ColorTranslator.FromWin32(rgb - 1);
                            ((QuestionEntry)newEntry).Instruct = new TextColourBlock(instrText, xrgb.ToArgb().ToString("X8"));
                        }
                        else
                        {
                            ((QuestionEntry)newEntry).Instruct = new TextColourBlock(instrText, null);
                        }
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Interviewer;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("X P "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (ResponseBlock)
                    {
                        QuestionResponse Qr = (QuestionResponse)Rs;
                        if (Qr.AdditionalTextList == null)
                        {
                            Qr.AdditionalTextList = new AdditionalTextCollection();
                        }
                        // This has the same form as "X A", stored as extra text.
                        Qr.AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ExtraText, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                    else
                    {
                        if (((QuestionEntry)newEntry).AdditionalTextList == null)
                        {
                            ((QuestionEntry)newEntry).AdditionalTextList = new AdditionalTextCollection();
                        }
                        ((QuestionEntry)newEntry).AdditionalTextList.Add(new AdditionalText(AdditionalTexts.ExtraText, ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4))));
                    }
                }
                else if (strQDFLine.StartsWith("X Q "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // Inside a response, a go-to routing applies to that response, and a second
                    // one for the same response is logged while the first is kept.
                    if (ResponseBlock)
                    {
                        QuestionResponse Qr = (QuestionResponse)Rs;
                        if (Qr.RoutingAfter != null)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        try
                        {
                            Match rtMatch = RegexStoreParse.regexName.Match(strQDFLine);
                            // The name is stored as matched, without Trim.
                            Qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.GoTo, rtMatch.Result("${name}"));
                            continue;
                        }
                        catch (Exception e)
                        {
                            strQDFFaultText = AllTexts.ERR_Response_Routing;
                            exSource = e;
                            continue;
                        }
                    }
                    if (((QuestionEntry)newEntry).RoutingAfter != null)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match routingMatch = RegexStoreParse.regexName.Match(strQDFLine);
                        ((QuestionEntry)newEntry).RoutingAfter = new RoutingAfterBlock(RoutingTypes.GoTo, routingMatch.Result("${name}"));
                        continue;
                    }
                    catch (Exception e)
                    {
                        strQDFFaultText = AllTexts.ERR_Entry_Routing;
                        exSource = e;
                        continue;
                    }
                }
                else if (strQDFLine.StartsWith("X R "))
                {
                    if (newEntry.EntryType != EntryTypes.Question)
                    {
                        strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (ResponseBlock)
                    {
                        QuestionResponse Qr = (QuestionResponse)Rs;
                        if (Qr.RoutingAfter != null)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        string rText = ParseGeneral.TextFromQDF(strQDFLine.Remove(0, 4));
                        // The text is compared with the close and ineligible constants, ignoring
                        // case. Those two become their own routing types with no text, and
                        // anything else is kept as logic text.
                        if (string.Compare(rText, AllTexts.CON_Routing_Close, true) == 0)
                        {
                            Qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.Postcode, null);
                        }
                        else if (string.Compare(rText, AllTexts.CON_Routing_Ineligible, true) == 0)
                        {
                            Qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.Ineligible, null);
                        }
                        else
                        {
                            Qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.Logic, rText);
                        }
                    }
                    else
                    {
                        // At entry level, the text after "X R " is stored as logic, with no QDF
                        // conversion and no special values.
                        if (((QuestionEntry)newEntry).RoutingAfter != null)
                        {
                            strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        ((QuestionEntry)newEntry).RoutingAfter = new RoutingAfterBlock(RoutingTypes.Logic, strQDFLine.Remove(0, 4));
                    }
                }
                else if (strQDFLine.StartsWith("Y "))
                {
                    // For a question response, a "Y" line is skipped with no fault.
                    if (ResponseBlock)                              // this is the definition for responses
                    {
                        if (newEntry.EntryType == EntryTypes.Variable)
                        {
                            VariableResponse vrs = (VariableResponse)Rs;
                            // A response definition of "f" does not count as already set, so it
                            // can be replaced without a duplicate fault.
                            if (vrs.DefinitionTestSyntax != null && vrs.DefinitionTestSyntax != "f")
                            {
                                strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            }
                            else
                            {
                                // Remove(0, 2) drops "Y " and Trim leaves the definition.
                                vrs.DefinitionTestSyntax = strQDFLine.Remove(0, 2).Trim();
                            }
                        }
                    }
                    else
                    {
                        // An arithmetic definition is taken only for integer and decimal
                        // variables. A type line that comes after the "Y" line makes it unwanted,
                        // so the order of lines matters.
                        if (newEntry.EntryType == EntryTypes.Variable && (newEntry.AnswerType == AnswerType.Integer || newEntry.AnswerType == AnswerType.Decimal))
                        {
                            if (Vx.DefinitionArithSyntax != null)
                            {
                                strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            }
                            else
                            {
                                Vx.DefinitionArithSyntax = strQDFLine.Remove(0, 2).Trim();
                            }
                        }
                        else if (newEntry.EntryType == EntryTypes.Filter)
                        {
                            // An empty definition does not count as set, so it can be replaced
                            // without a fault.
                            if (((FilterEntry)newEntry).DefinitionTestSyntax != null && ((FilterEntry)newEntry).DefinitionTestSyntax != "")
                            {
                                strQDFFaultText = AllTexts.ERR_Entry_Duplicate;
                            }
                            else
                            {
                                ((FilterEntry)newEntry).DefinitionTestSyntax = strQDFLine.Remove(0, 2).Trim();
                            }
                        }
                        else
                        {
                            strQDFFaultText = AllTexts.ERR_Line_Unwanted;
                        }
                    }
                }
                else
                {
                    // Any line form not handled above is logged as ignored.
                    strQDFFaultText = AllTexts.ERR_Line_Ignored;
                }
                // QDT final bits ===========================================

            }   //end of loop - do ===============================================================

            // final processing
            // ================
            if (ResponseBlock)                                      // this is a material change for project and analysis mode 07/06/12
            {
                // The last response has no following "R" line to give it its location, so it is
                // placed here using the same rule.
                if (newEntry.EntryType == EntryTypes.Question || Qv.EntryType == EntryTypes.Grid)
                {
                    // 30/09/13 response does not need data location if it does not take input
                    if (Qx.IndividualLocations && !UsesResponses && Rs.NeedsDataLocation)
                    {
                        ((QuestionResponse)Rs).DataLocationSet(Qx.DataLocation, loc);
                        ((QuestionResponse)Rs).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, dp);
                    }
                }
            }
            // The entry is added only when its begin line matched the expected type. A section
            // with no valid begin line is dropped. Only an added entry becomes the name used in
            // later fault messages.
            if (etFound == etExpected)
            {
                // sLastEntryName changes only here, so faults in later sections name this entry.
                sLastEntryName = newEntry.Name;
                pdParse.Pdp.AddEntry(newEntry, true);
            }
            // The method returns true in every case, and faults go to elLog.
            return true;
        }

        /// <summary>
        /// Writes the project as text: the global lines first, then an optional serial question,
        /// then each entry through SaveEntryToQDF, then a "Z" line. LastQ is the highest entry
        /// index whose stored variables are turned back into questions when a reflect file is being
        /// made. An exception is shown in a message box and not rethrown, so twQDF may then hold
        /// only part of the file.
        /// </summary>
        public static void SaveToProjectFile(TextWriter twQDF, ProjectDetailsPortable Pdp, int LastQ)
        {
            try
            {
                // "C Q" is written first. LoadFromProjectFile does not rely on it, since it ends
                // the global lines at the first entry header.
                twQDF.WriteLine("C Q [" + Pdp.ProjectName + "] " + TextToQDF(Pdp.ProjectTitle));
                if (Pdp.WidthCard > 0)
                {
                    // This is written as location, "L", width, such as "C C 5L2".
                    twQDF.WriteLine("C C " + Pdp.LocationCard.ToString() + "L" + Pdp.WidthCard.ToString());
                }
                if (!string.IsNullOrWhiteSpace(Pdp.DataFullPath))
                {
                    // When a reflect file is being made, only the file name is written, with no
                    // folder.
                    if (Pdp.IsMakingReflect)
                    {
                        twQDF.WriteLine("C D " + Path.GetFileName(Pdp.DataFullPath));
                    }
                    else
                    {
                        twQDF.WriteLine("C D " + GeneralProject.GetDataRelativePath(Pdp));
                    }
                }
                // 30 is left out when writing, so 30 is taken to be the usual value.
                if (Pdp.EntryNameMax > 0 && Pdp.EntryNameMax != 30)
                {
                    twQDF.WriteLine("C E " + Pdp.EntryNameMax.ToString());
                }
                if (Pdp.IsMakingReflect)
                {
                    twQDF.WriteLine("C F " + Path.GetFileName(Pdp.DataFullPath));
                }
                // The width written is the length of JobName, and EntryGlobalParse reads back only
                // the location.
                if (Pdp.JobName != null && Pdp.LocationJob > 0)
                {
                    twQDF.WriteLine("C G " + Pdp.LocationJob.ToString() + "L" + Pdp.JobName.Length.ToString());
                }
                if (Pdp.ReservedSerials != null && Pdp.ReservedSerials.Count >= 6)
                {
                    StringBuilder sbSer = new StringBuilder();
                    sbSer.Append("C I S ");
                    // The six values are joined with commas and no spaces, for example "C I S
                    // 1,2,3,4,5,6".
                    for (int i = 0; i < 6; i++)
                    {
                        sbSer.Append(Pdp.ReservedSerials[i].ToString());
                        if (i < 5)
                        {
                            sbSer.Append(",");
                        }
                    }
                    twQDF.WriteLine(sbSer.ToString());
                }
                // All three download fields have to be present, because the reader needs three
                // '%'-separated fields.
                if (Pdp.UsesDownload && !string.IsNullOrWhiteSpace(Pdp.StrDownloadURL) && !string.IsNullOrWhiteSpace(Pdp.StrDownloadUser) && !string.IsNullOrWhiteSpace(Pdp.StrDownloadPassword))
                {
                    twQDF.WriteLine("C I D " + Pdp.StrDownloadURL + "%" + Pdp.StrDownloadUser + "%" + Pdp.StrDownloadPassword);
                }
                if (Pdp.UsesUpload && !string.IsNullOrWhiteSpace(Pdp.StrUploadURL) && !string.IsNullOrWhiteSpace(Pdp.StrUploadUser) && !string.IsNullOrWhiteSpace(Pdp.StrUploadPassword))
                {
                    twQDF.WriteLine("C I U " + Pdp.StrUploadURL + "%" + Pdp.StrUploadUser + "%" + Pdp.StrUploadPassword);
                }
                // "C J" is written when either the job name or the analysis title is set, and a
                // null name is written as "[]".
                if (Pdp.JobName != null || Pdp.AnalysisTitle != null)
                {
                    twQDF.WriteLine("C J [" + Pdp.JobName + "] " + TextToQDF(Pdp.AnalysisTitle));
                }
                // Only the value 3 is written, and any other value is left out.
                if (Pdp.DigitsForCard == 3)
                {
                    twQDF.WriteLine("C K " + Pdp.DigitsForCard.ToString());
                }
                if (Pdp.RecordLength > 0)
                {
                    // A record length of 80 is left out only for card data, where reading gives 80.
                    if (!Pdp.CardDataFormat || Pdp.RecordLength != 80)
                    {
                        twQDF.WriteLine("C L " + Pdp.RecordLength.ToString());
                    }
                }
                if (Pdp.MinimumToShow > 0)
                {
                    twQDF.WriteLine("C M " + Pdp.MinimumToShow.ToString());
                }
                // The options line is written only when at least one option is set. The reader
                // finds options with IndexOf, so the order here does not matter to it.
                if (Pdp.NamesUpper || Pdp.NoExportUnallocated || Pdp.NoExportEmpty || Pdp.NoScanBeforeSave || Pdp.IndividualForNew
                    || Pdp.PasteAsMulti || Pdp.ZeroFillResponses || Pdp.MultiFixedResponses || Pdp.ClassicInput
                    || Pdp.AllowEmptyTexts || Pdp.IgnoreCarryForward || Pdp.IgnoreAmbiguous || Pdp.OldStyleLabelsSTP || Pdp.UniText)
                {
                    string strCnop = "C N";
                    if (Pdp.AllowEmptyTexts)
                    {
                        strCnop += " (AEET)";
                    }
                    if (Pdp.IgnoreCarryForward)
                    {
                        strCnop += " (ICFT)";
                    }
                    if (Pdp.IgnoreAmbiguous)
                    {
                        strCnop += " (IATN)";
                    }
                    if (Pdp.IndividualForNew)
                    {
                        strCnop += " (IFN)";
                    }
                    if (Pdp.MultiFixedResponses)
                    {
                        strCnop += " (MFR)";
                    }
                    if (Pdp.NoExportEmpty)
                    {
                        strCnop += " (NEE)";
                    }
                    if (Pdp.NoExportUnallocated)
                    {
                        strCnop += " (NEU)";
                    }
                    if (Pdp.NoScanBeforeSave)
                    {
                        strCnop += " (NSBS)";
                    }
                    if (Pdp.NamesUpper)
                    {
                        strCnop += " (NU)";
                    }
                    if (Pdp.OldStyleLabelsSTP)
                    {
                        strCnop += " (OSCL)";
                    }
                    if (Pdp.PasteAsMulti)
                    {
                        strCnop += " (PAM)";
                    }
                    if (Pdp.UniText)
                    {
                        strCnop += " (UNI)";
                    }
                    if (Pdp.ZeroFillResponses)
                    {
                        strCnop += " (ZFR)";
                    }
                    if (Pdp.ClassicInput)
                    {
                        strCnop += " (NCI)";
                    }
                    twQDF.WriteLine(strCnop);
                }
                // The code order is written as stored, and the reader stores it again only if
                // DataCodeOrderOK accepts it.
                if (!string.IsNullOrEmpty(Pdp.DataCodeOrder))
                {
                    twQDF.WriteLine("C O " + Pdp.DataCodeOrder);
                }
                if (Pdp.CardNumberCollection != null)
                {
                    // Cards are written in collection order, which LoadFromProjectFile sorted on
                    // the last load, and an over card gets " O" after its number.
                    foreach (CardNumber cn in Pdp.CardNumberCollection)
                    {
                        twQDF.WriteLine("C R " + cn.CardNumberValue.ToString() + (cn.CardType == CardTypes.OverCard ? " O" : ""));
                    }
                }
                // A "C S" line is always written unless the layout is continuous, even with a
                // width of 0. This matches the serial default set during global parsing.
                if (Pdp.WidthSerial > 0 || Pdp.DataLocationTreatment != DataLocationTreatments.Continuous)
                {
                    twQDF.WriteLine("C S " + Pdp.LocationSerial.ToString() + "L" + Pdp.WidthSerial.ToString());
                }
                // This is written only for a start above 0 with an end no lower than the start.
                if (Pdp.ResponseAppStart > 0 && Pdp.ResponseAppEnd >= Pdp.ResponseAppStart)
                {
                    twQDF.WriteLine("C T A " + Pdp.ResponseAppStart.ToString() + " " + Pdp.ResponseAppEnd.ToString());
                }
                if (Pdp.BackupEveryRecord)
                {
                    twQDF.WriteLine("C T B");
                }
                if (Pdp.ResponseDeadStart > 0 && Pdp.ResponseDeadEnd >= Pdp.ResponseDeadStart)
                {
                    twQDF.WriteLine("C T D " + Pdp.ResponseDeadStart.ToString() + " " + Pdp.ResponseDeadEnd.ToString());
                }
                // Call-end info and the socket choice are written only when NeedsDialler is set,
                // and so are the wait time and the dialler port and address below. They are
                // therefore left out for a project without a dialler.
                if (Pdp.NeedsDialler)
                {
                    if (Pdp.NeedsCallEndInfo)
                    {
                        twQDF.WriteLine("C T E");
                    }
                    // The socket line is written only for Simul or Native, and any other value
                    // writes no line.
                    if (Pdp.SocketToUse == SocketCATI.Simul)
                    {
                        twQDF.WriteLine("C T S I");
                    }
                    else if (Pdp.SocketToUse == SocketCATI.Native)
                    {
                        twQDF.WriteLine("C T S N");
                    }
                }
                if (Pdp.PhoneNumbersHide)
                {
                    twQDF.WriteLine("C T H");
                }
                // The identifier is written even when blank, as long as both keys are set.
                if (!string.IsNullOrWhiteSpace(Pdp.StrProjectKey) && !string.IsNullOrWhiteSpace(Pdp.StrPasswordKey))
                {
                    twQDF.WriteLine("C T K " + Pdp.StrProjectKey + "%" + Pdp.StrPasswordKey + "%" + Pdp.StrKeyIdentifier);
                }
                // This undoes the +1 applied when reading, so a stored 1 is written back as 0.
                if (Pdp.HoursWaitForMeAPP > 0)
                {
                    twQDF.WriteLine("C T M " + (Pdp.HoursWaitForMeAPP - 1).ToString());
                }
                if (Pdp.NeedsDialler && Pdp.SecondsWaitForPDS > 0 && Pdp.SecondsWaitForPDS != 90)
                {
                    twQDF.WriteLine("C T P " + Pdp.SecondsWaitForPDS.ToString());
                }
                // The option line is built as 20 spaces and each flag goes into a fixed column.
                // The reader pads the same line with 20 spaces and tests the same columns. To keep
                // the round trip, a column must keep the same meaning in both places. Columns 4,
                // 10 and 14 are never set here.
                StringBuilder sbWork = new StringBuilder("                    ");
                // Columns 0 and 1 hold "DL" for WithResponses and " L" for WithEntry. For
                // Continuous both stay as spaces, which the reader also maps to Continuous.
                if (Pdp.DataLocationTreatment == DataLocationTreatments.WithResponses)
                {
                    sbWork[0] = 'D';
                    sbWork[1] = 'L';
                }
                else if (Pdp.DataLocationTreatment == DataLocationTreatments.WithEntry)
                {
                    sbWork[1] = 'L';
                }
                // Column 2 is marked only when a reflect file is being made. On reading, the mark
                // is checked only against ProjectIsReflect.
                if (Pdp.IsMakingReflect)
                {
                    sbWork[2] = 'M';
                }
                if (Pdp.FarEast)
                {
                    sbWork[3] = 'D';
                }
                if (Pdp.RejectUnallocated)
                {
                    sbWork[5] = 'U';
                }
                // Column 6 is always written as 'A' or 'B'. The reader sets BinaryDataFormat for
                // anything other than 'A', so leaving a space here would read back as binary.
                sbWork[6] = 'A';
                if (Pdp.BinaryDataFormat)
                {
                    sbWork[6] = 'B';
                }
                if (Pdp.QuestionNames)
                {
                    sbWork[7] = 'Q';
                }
                if (Pdp.MeansAsQuestion)
                {
                    sbWork[8] = 'T';
                }
                // Column 9 marks BlankAsZero as off, and the reader turns BlankAsZero off when
                // that column is not a space.
                if (!Pdp.BlankAsZero)
                {
                    sbWork[9] = 'E';
                }
                // Column 11 is always written as 'S' or 'M'. The reader sets CardDataFormat for
                // anything other than 'S', so this column can never be left blank.
                sbWork[11] = 'S';
                if (Pdp.CardDataFormat)
                {
                    sbWork[11] = 'M';
                }
                if (Pdp.LocationsInInput)
                {
                    sbWork[12] = 'R';
                }
                // Column 13 marks StartAsZero as off in the same way.
                if (!Pdp.StartAsZero)
                {                           // using blank as 1
                    sbWork[13] = 'F';
                }
                if (Pdp.UseAllDigits)
                {
                    sbWork[15] = 'W';
                }
                if (Pdp.HasCSVData)
                {
                    sbWork[16] = 'D';
                }
                // The StringBuilder is joined through its ToString, giving "C U " followed by all
                // 20 columns, trailing spaces included.
                twQDF.WriteLine("C U " + sbWork);
                // This program's short version is written, not the version read from the file.
                twQDF.WriteLine("C V " + EntryConstants.ProgramVersionShort);
                if (Pdp.TablesFullPath != null)
                {
                    // The tables and quota paths are written relative, through
                    // GetTableRelativePath and GetQuotaRelativePath.
                    twQDF.WriteLine("C W T " + GeneralProject.GetTableRelativePath(Pdp));
                }
                if (Pdp.QuotaFullPath != null)
                {
                    twQDF.WriteLine("C W Q " + GeneralProject.GetQuotaRelativePath(Pdp));
                }
                if (Pdp.HideButtonAddSerial)
                {
                    twQDF.WriteLine("C X B A");
                }
                if (Pdp.HideButtonNotTried)
                {
                    twQDF.WriteLine("C X B N");
                }
                if (Pdp.HideButtonPDS)
                {
                    twQDF.WriteLine("C X B P");
                }
                if (Pdp.HideButtonSample)
                {
                    twQDF.WriteLine("C X B S");
                }
                if (Pdp.UsesExecute && !string.IsNullOrWhiteSpace(Pdp.StrExecuteFile))
                {
                    // The execute file is written as loaded, untrimmed, after "C X E A ".
                    twQDF.WriteLine("C X E A " + Pdp.StrExecuteFile);
                }
                if (!string.IsNullOrWhiteSpace(Pdp.StrGlobalFormats))
                {
                    twQDF.WriteLine("C X F D " + Pdp.StrGlobalFormats);
                }
                // The pipe name and type are written as a pair under NeedsPipe even if one of them
                // is empty. A null value writes an empty field.
                if (Pdp.NeedsPipe)
                {
                    twQDF.WriteLine("C X N " + Pdp.strPipeName);
                }
                if (Pdp.NeedsDialler)
                {
                    // The port and the address are both written under NeedsDialler even if one is
                    // null, which writes an empty value.
                    twQDF.WriteLine("C X P " + Pdp.strDiallerPort);
                    twQDF.WriteLine("C X Q " + Pdp.strDiallerAddress);
                }
                if (!string.IsNullOrWhiteSpace(Pdp.strStudyName))
                {
                    twQDF.WriteLine("C X S " + Pdp.strStudyName);
                }
                if (Pdp.NeedsPipe)
                {
                    twQDF.WriteLine("C X T " + Pdp.strPipeType);
                }
                // These paths are written in full as stored, since the reader made them full when
                // loading.
                if (Pdp.PRSQuestionnaires != null)
                {
                    twQDF.WriteLine("C Y Q " + Pdp.PRSQuestionnaires);
                }
                if (Pdp.PRSReports != null)
                {
                    twQDF.WriteLine("C Y R " + Pdp.PRSReports);
                }
                if (Pdp.PRSTables != null)
                {
                    twQDF.WriteLine("C Y T " + Pdp.PRSTables);
                }
                if (Pdp.Footer != null)
                {
                    // The footer is converted by TextToQDF so that it stays on one line.
                    twQDF.WriteLine("S X F " + TextToQDF(Pdp.Footer));
                }
                // All seven global layout lines are written every time, including values of 0, in
                // a fixed order.
                twQDF.WriteLine("S P W " + Pdp.GlobalLayoutValues.ValueQuestWidth.ToString());
                twQDF.WriteLine("S P L " + Pdp.GlobalLayoutValues.ValueQuestLength.ToString());
                twQDF.WriteLine("S P C " + Pdp.GlobalLayoutValues.ValueQuestCols.ToString());
                twQDF.WriteLine("S P S " + Pdp.GlobalLayoutValues.ValueTabsWidth.ToString());
                twQDF.WriteLine("S P R " + Pdp.GlobalLayoutValues.ValueTabsLength.ToString());
                twQDF.WriteLine("S P G " + Pdp.GlobalLayoutValues.ValueQuestGridWidth.ToString());
                twQDF.WriteLine("S P N " + Pdp.GlobalLayoutValues.ValueQuestBefore.ToString());
                // When making a reflect copy of a project that is not a reflect project, the
                // serial number is written first as a question with a fixed name. This happens
                // only if it has a width.
                if (!Pdp.ProjectIsReflect && Pdp.IsMakingReflect)
                {
                    // MakeSerialEntry builds a variable for the serial number, which is written as
                    // a question named CON_Serial_OldName ahead of all other entries.
                    VariableEntry Vcn = Pdp.MakeSerialEntry();
                    if (Vcn.DataWidth > 0)
                    {
                        Entry Qcn = Pdp.MakeQuestionFromVariable(Vcn);
                        Qcn.Name = AllTexts.CON_Serial_OldName;
                        SaveEntryToQDF(Pdp, twQDF, Qcn);
                    }
                }
                // Entries are written in list order, which is the order the reader added them.
                for (int i = 0; i < Pdp.Entries.Count; i++)
                {
                    Entry entryHere = Pdp.Entries[i];
                    // Only stored variables up to LastQ are turned into questions. Later
                    // variables, and those with no column, are written as variables.
                    if (!Pdp.ProjectIsReflect && Pdp.IsMakingReflect && i <= LastQ)     // If projectIsReflect false and wantReflect true: Is work project - convert variables back to questions for reflect file
                    {
                        VariableEntry veHere = entryHere as VariableEntry;
                        // Variables not stored in the data stay variables even when they fall
                        // within LastQ.
                        if (veHere != null && veHere.StoreInData)
                        {
                            entryHere = Pdp.MakeQuestionFromVariable(veHere);      // we want question but are dealing with variable - convert
                        }
                    }
                    SaveEntryToQDF(Pdp, twQDF, entryHere);
                }
                // The "Z" line ends the file. LoadFromProjectFile stops at it.
                twQDF.WriteLine("Z ");
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, and nothing more is written after the error.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Process a single project entry to file in QDF.
        /// </summary>
        /// <param name="Pdp">ProjectDetailsPortable object holding values being checked</param>
        /// <param name="twQDF">TextWriter object containing the QDF data, which may be a file or an array.</param>
        /// <param name="entry">Entry object being checked</param>
        public static void SaveEntryToQDF(ProjectDetailsPortable Pdp, TextWriter twQDF, Entry entry)
        {
            // These track the location and code that the reader would give the next response
            // without an "L" line. They are used only while writing question responses with
            // individual locations.
            int dptoutHold = 0;
            int locbitHold = 0;

            switch (entry.EntryType)
            {
                #region Filter

                case EntryTypes.Filter:
                    {
                        FilterEntry fv = (FilterEntry)entry;

                        // "F B" goes first and "F [" second, the begin-then-name order that
                        // EntryParse expects.
                        twQDF.WriteLine("F B");
                        twQDF.WriteLine("F [" + fv.Name + "] " + TextToQDF(fv.Text));
                        // Only IncludeRecordHL has a line, and other filter types write none.
                        if (fv.FilterEntryType == FilterEntryTypes.IncludeRecordHL)
                        {
                            twQDF.WriteLine("T H");
                        }
                        // The location line is written only when StoreInData is set, as reading
                        // "L" sets it again.
                        if (fv.StoreInData)
                        {
                            twQDF.WriteLine("L " + fv.DataLocation.ToString());
                        }
                        // The definition line is always written, even when empty.
                        twQDF.WriteLine("Y " + fv.DefinitionTestSyntax);

                        // Entry Groups
                        if (fv.EntryGroupCollection != null && fv.EntryGroupCollection.Count > 0)
                        {
                            // The group list is built by EntryGroupToQDF and placed after "S N".
                            string strWriteGroups = "S N";
                            strWriteGroups += EntryGroupToQDF(entry);
                            twQDF.WriteLine(strWriteGroups);
                        }

                        // The end line closes the section, so LoadFromProjectFile stops reading it
                        // there.
                        twQDF.WriteLine("F E");
                        break;
                    }

                #endregion Filter

                #region Program

                case EntryTypes.Program:
                    {
                        // An entry whose type is Program but that is not a ProgramEntry writes
                        // nothing, and neither does a program type other than the two handled.
                        ProgramEntry pv = entry as ProgramEntry;
                        if (pv != null)
                        {
                            switch (pv.ProgramEntryType)
                            {
                                case ProgramEntryTypes.BeginRandom:
                                    {
                                        // The random group name, when there is one, is written as
                                        // a second bracketed name before the fixed text. TrimEnd
                                        // drops the trailing space left when there is no text.
                                        string lineW = "P R B [" + pv.Name + "] ";
                                        if (!string.IsNullOrWhiteSpace(pv.RandomName))
                                        {
                                            lineW += "[" + pv.RandomName + "] ";
                                        }
                                        lineW += AllTexts.INF_Random_Begin;
                                        twQDF.WriteLine(lineW.TrimEnd());
                                        // The method returns with no end line, since program
                                        // entries are one line long.
                                        return;
                                    }

                                case ProgramEntryTypes.EndRandom:
                                    {
                                        // Unlike the begin form, the end form has no random name
                                        // and is not trimmed.
                                        string lineW = "P R E [" + entry.Name + "] " + AllTexts.INF_Random_End;
                                        twQDF.WriteLine(lineW);
                                        return;
                                    }
                            }
                        }
                        break;
                    }

                #endregion Program

                #region Question

                case EntryTypes.Question:
                    {
                        QuestionEntry qv = (QuestionEntry)entry;

                        // The instruction, code-to, routing and additional text lines are written
                        // between "Q B" and the name line.
                        twQDF.WriteLine("Q B");

                        if (qv.Instruct != null)
                        {
                            // 0 is written when the instruction has no ARGB value, and the reader
                            // keeps that as no colour.
                            int rgb = 0;
                            if (qv.Instruct.ARGB != null)
                            {
                                // This is the reverse of the +1 applied on reading. The hex ARGB
                                // text goes back to a Win32 colour plus one, so a set colour never
                                // writes as 0, which the reader treats as no colour.
                                System.Drawing.Color ol = System.Drawing.Color.FromArgb(int.Parse(qv.Instruct.ARGB, NumberStyles.HexNumber));
                                // For example, a stored ARGB of "FF000000" is black, Win32 colour
                                // 0, which is written as 1.
                                rgb = System.Drawing.ColorTranslator.ToWin32(ol) + 1;
                            }
                            // The instruction text is converted by TextToQDF so that it stays on
                            // one line.
                            twQDF.WriteLine("X I " + rgb.ToString() + " " + TextToQDF(qv.Instruct.Text));
                        }

                        if (qv.strCodeToEntryName != null)
                        {
                            twQDF.WriteLine("X C [" + qv.strCodeToEntryName + "]");
                        }
                        // Only go-to and logic routing are written at entry level. Postcode and
                        // ineligible routing are written only for responses, below.
                        if (qv.RoutingAfter != null && qv.RoutingAfter.RoutingType == RoutingTypes.GoTo)
                        {
                            twQDF.WriteLine("X Q [" + qv.RoutingAfter.RoutingText + "]");
                        }
                        if (qv.RoutingAfter != null && qv.RoutingAfter.RoutingType == RoutingTypes.Logic)
                        {
                            twQDF.WriteLine("X R " + qv.RoutingAfter.RoutingText);
                        }

                        // Additional texts are written in list order, each in its own line form,
                        // matching the three forms EntryParse reads.
                        if (qv.AdditionalTextList != null)
                        {
                            foreach (AdditionalText Axt in qv.AdditionalTextList)
                            {
                                switch (Axt.AddType)
                                {
                                    case AdditionalTexts.ExtraText:
                                        twQDF.WriteLine("X P " + TextToQDF(Axt.AddText));
                                        break;

                                    case AdditionalTexts.ButtonTitle:
                                        twQDF.WriteLine("X B " + TextToQDF(Axt.AddText));
                                        break;

                                    case AdditionalTexts.ListNumbers:
                                        twQDF.WriteLine("X A " + TextToQDF(Axt.AddText));
                                        break;
                                }
                            }
                        }
                        // The "X" lines are written before the name line. The reader accepts them
                        // anywhere in the section, because it checks only the entry type.
                        twQDF.WriteLine("Q [" + qv.Name + "] " + TextToQDF(qv.Text));

                        // Entry Groups
                        if (qv.EntryGroupCollection != null && qv.EntryGroupCollection.Count > 0)
                        {
                            string strWriteGroups = "S N";
                            strWriteGroups += EntryGroupToQDF(entry);
                            twQDF.WriteLine(strWriteGroups);
                        }

                        // Only non-zero values are written, and only for the five letters that the
                        // entry reader accepts.
                        if (!qv.IsEmptyLayoutValuesBlock())
                        {
                            if (qv.LayoutValues.ValueQuestWidth != 0)
                            {
                                twQDF.WriteLine("S P W " + qv.LayoutValues.ValueQuestWidth.ToString());
                            }
                            if (qv.LayoutValues.ValueQuestLength != 0)
                            {
                                twQDF.WriteLine("S P L " + qv.LayoutValues.ValueQuestLength.ToString());
                            }
                            if (qv.LayoutValues.ValueQuestCols != 0)
                            {
                                twQDF.WriteLine("S P C " + qv.LayoutValues.ValueQuestCols.ToString());
                            }
                            if (qv.LayoutValues.ValueQuestGridWidth != 0)
                            {
                                twQDF.WriteLine("S P G " + qv.LayoutValues.ValueQuestGridWidth.ToString());
                            }
                            if (qv.LayoutValues.ValueQuestBefore != 0)
                            {
                                twQDF.WriteLine("S P N " + qv.LayoutValues.ValueQuestBefore.ToString());
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(qv.strProcessRecord))
                        {
                            twQDF.WriteLine("S E X " + qv.strProcessRecord);
                        }

                        // Blank-allowed is not written for NA questions.
                        if (qv.BlankAllowed && qv.AnswerType != AnswerType.NA)
                        {
                            twQDF.WriteLine("S E B");
                        }
                        if (qv.AnswerLock)
                        {
                            twQDF.WriteLine("S E C");
                        }
                        // With a random name the line is "S E R [name]", and without one it is the
                        // bare "S E R".
                        if (qv.RandomizeResponses)
                        {
                            if (!string.IsNullOrWhiteSpace(qv.StrRandomName))
                            {
                                twQDF.WriteLine("S E R [" + qv.StrRandomName + "]");
                            }
                            else
                            {
                                twQDF.WriteLine("S E R");
                            }
                        }
                        if (qv.CaseUpper)
                        {
                            twQDF.WriteLine("S E U");
                        }
                        if (qv.CaseLower)
                        {
                            twQDF.WriteLine("S E L");
                        }
                        if (qv.MoveOnFull)
                        {
                            twQDF.WriteLine("S E M");
                        }
                        if (qv.ZeroStart)
                        {
                            twQDF.WriteLine("S E O");
                        }
                        if (qv.strPictureFullPath != null)
                        {
                            twQDF.WriteLine("S F B " + GeneralProject.GetRelativeToProject(Pdp, qv.strPictureFullPath));
                        }
                        // The valid-range line is written only for integer and decimal questions,
                        // and only when a bound is set or there are responses.
                        if (qv.AnswerType == AnswerType.Integer || qv.AnswerType == AnswerType.Decimal)
                        {
                            if (qv.ValidRangeLow != null || qv.ValidRangeHigh != null || (qv.ResponseList != null && qv.ResponseList.Count > 0))
                            {
                                StringBuilder sbValr = new StringBuilder("S E V ");
                                // For example, no low bound, a high bound of 99 and keys 5 and 7
                                // give "S E V U<>99 5 7".
                                if (qv.ValidRangeLow != null)
                                {
                                    sbValr.Append(qv.ValidRangeLow);
                                }
                                else
                                {
                                    sbValr.Append("U");
                                }
                                sbValr.Append("<>");
                                if (qv.ValidRangeHigh != null)
                                {
                                    sbValr.Append(qv.ValidRangeHigh);
                                }
                                else
                                {
                                    sbValr.Append("U");
                                }
                                if (qv.HasOnePlusResponses)
                                {
                                    foreach (QuestionResponse Rs in qv.ResponseList)
                                    {
                                        // 26/12/17 need to make sure responses have InputKeys that are numeric
                                        if (Rs.InputKey != null)
                                        {
                                            // Each response's input key is written after a space,
                                            // and responses without one are skipped.
                                            sbValr.Append(" ");
                                            sbValr.Append(Rs.InputKey);
                                        }
                                    }
                                }
                                twQDF.WriteLine(sbValr);
                            }
                        }
                        if (qv.DataLocationPlacement == DataLocationPlacements.Front)        // added 13/01/12
                        {
                            twQDF.WriteLine("S E F");
                        }
                        if (qv.DataLocationPlacement == DataLocationPlacements.Ends)        // added 13/01/12
                        {
                            twQDF.WriteLine("S E E");
                        }
                        // Sample and quota marks are kept only for single-choice questions.
                        if (qv.UseForSample && qv.AnswerType == AnswerType.SingleChoice)
                        {
                            twQDF.WriteLine("S E S");
                        }
                        if (qv.UseForQuota && qv.AnswerType == AnswerType.SingleChoice)
                        {
                            twQDF.WriteLine("S E Q");
                        }
                        if (qv.EntryPreSelect != null)
                        {
                            // A constant preselect is written as "S E Y" only for currency
                            // questions. Otherwise it falls through to the auto or plain preselect
                            // form.
                            if (qv.EntryPreSelect.ConstantSelect && qv.AnswerType == AnswerType.Currency)
                            {
                                twQDF.WriteLine("S E Y " + qv.EntryPreSelect.SelectFromEntryName);
                            }
                            else if (qv.EntryPreSelect.AutoSelect)
                            {
                                twQDF.WriteLine("S E A [" + qv.EntryPreSelect.SelectFromEntryName + "]");
                            }
                            else
                            {
                                twQDF.WriteLine("S E P [" + qv.EntryPreSelect.SelectFromEntryName + "]");
                            }
                        }
                        if (qv.SuspendInput)
                        {
                            twQDF.WriteLine("S E D");
                        }
                        // Filters are written in list order. Plain question filters use the short
                        // "B [name]" form, which the reader takes as a question filter.
                        if (qv.FiltersApplied != null)
                        {
                            foreach (BaseFilter Bf in qv.FiltersApplied.BaseList)
                            {
                                switch (Bf.FilterType)
                                {
                                    case FilterTypes.ResponseFlip:
                                        twQDF.WriteLine("B R F [" + Bf.BaseName + "]");
                                        break;

                                    case FilterTypes.Response:
                                        twQDF.WriteLine("B R T [" + Bf.BaseName + "]");
                                        break;

                                    case FilterTypes.QuestionFlip:
                                        twQDF.WriteLine("B Q F [" + Bf.BaseName + "]");
                                        break;

                                    default:
                                        twQDF.WriteLine("B [" + Bf.BaseName + "]");
                                        break;
                                }
                            }
                            // The base text goes after the filters.
                            if (qv.FiltersApplied.BaseText != null)
                            {
                                twQDF.WriteLine("D " + TextToQDF(qv.FiltersApplied.BaseText));
                            }
                        }
                        // The answer type line is written before its location line, and NA writes
                        // no location line.
                        switch (qv.AnswerType)
                        {
                            case AnswerType.Currency:
                                twQDF.WriteLine("T C");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;

                            case AnswerType.Memo:
                                twQDF.WriteLine("T Y");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;

                            case AnswerType.Integer:
                                twQDF.WriteLine("T I");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;

                            case AnswerType.SingleChoice:
                                twQDF.WriteLine("T S");
                                // With individual locations, the question line has width 0, and
                                // the locations are written with each response.
                                if (qv.IndividualLocations)
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L0");
                                }
                                else
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                }
                                break;

                            case AnswerType.MultiChoice:
                                twQDF.WriteLine("T M");
                                if (qv.IndividualLocations)
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L0");
                                }
                                else
                                {
                                    // For example, location 10, width 2 and 3 repeats give "L
                                    // 10L2R3", which the reader picks out by its 'R'.
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString() + "R" + qv.DataRepeats);
                                }
                                break;

                            case AnswerType.NA:
                                twQDF.WriteLine("T T");
                                break;

                            case AnswerType.Other:
                                twQDF.WriteLine("T H");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;

                            case AnswerType.Decimal:
                                twQDF.WriteLine("T W");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                // Decimal places of 0 are left out.
                                if (qv.DecimalPlaces > 0)
                                {
                                    twQDF.WriteLine("S D " + qv.DecimalPlaces.ToString());
                                }
                                break;

                            // 03/03/17 added for scan
                            case AnswerType.Scan:
                                twQDF.WriteLine("T V");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;
                        }
                        // Responses are written only when HasResponseFromList is true and a list
                        // exists.
                        if (qv.HasResponseFromList && qv.ResponseList != null)
                        {
                            // These start where the reader starts for the first response: at the
                            // question's location with code 1.
                            dptoutHold = qv.DataLocation;
                            locbitHold = 1;
                            for (int i = 0; i < qv.ResponseList.Count; i++)
                            {
                                QuestionResponse Rs = (QuestionResponse)qv.ResponseList[i];
                                string strRespw = Rs.Text;
                                // A response with no text is written as "<?> n", where n is its
                                // 1-based position, plus "REF" if it refuses input. The reader
                                // turns any "<?>" text back into null.
                                if (strRespw == null || strRespw.Length == 0)
                                {
                                    if (Rs.RefuseInput)
                                    {
                                        strRespw = "<?> " + (i + 1).ToString() + "REF";
                                    }
                                    else
                                    {
                                        strRespw = "<?> " + (i + 1).ToString();
                                    }
                                }
                                // The response text goes through TextToQDF so that it stays on one
                                // line.
                                twQDF.WriteLine("R " + TextToQDF(strRespw));
                                // Response flags come straight after the "R" line, where the
                                // reader applies "T" lines to the current response.
                                if (Rs.SingleOnly) { twQDF.WriteLine("T S"); }
                                if (Rs.RejectEmbedded) { twQDF.WriteLine("T R"); }
                                if (Rs.RejectSupplemental) { twQDF.WriteLine("T U"); }
                                if (Rs.PrintOnly) { twQDF.WriteLine("T P"); }
                                if (Rs.FixedPosition) { twQDF.WriteLine("T F"); }
                                if (Rs.IgnoreFilter) { twQDF.WriteLine("T I"); }
                                if (Rs.RefuseInput) { twQDF.WriteLine("T K"); }
                                if (Rs.SuspendInput) { twQDF.WriteLine("T D"); }

                                // A response filter is written as a plain "B [name]", which inside
                                // a response block the reader turns into a ResponseOnly filter. A
                                // blank name writes nothing.
                                if (Rs.BaseFilter != null)
                                {
                                    if (Rs.BaseFilter.BaseName != null && Rs.BaseFilter.BaseName != "")
                                    {
                                        twQDF.WriteLine("B [" + Rs.BaseFilter.BaseName + "]");
                                    }
                                }

                                if (qv.IndividualLocations)
                                {
                                    if (Rs.NeedsDataLocation)
                                    {
                                        // dptoutHold and locbitHold track the location and code
                                        // the reader would give the next response on its own. An
                                        // "L" line is written only when a response's actual
                                        // location or code differs from that, which keeps the file
                                        // short while reading back the same way.
                                        if (Rs.DataLocationGet(qv.DataLocation) != dptoutHold || Rs.DataCodeAsIntBase1(Pdp.DataCodeOrder) != locbitHold)
                                        {
                                            // An "L" line is written only for a code within
                                            // DataCodeOrder. A code of 0 (not found) writes no
                                            // line, and the tracking goes on from the last written
                                            // value.
                                            if (Rs.DataCodeAsIntBase1(Pdp.DataCodeOrder) > 0 && Rs.DataCodeAsIntBase1(Pdp.DataCodeOrder) <= Pdp.DataCodeOrder.Length)
                                            {
                                                // DataLocationDisplay gives the location text for
                                                // the line, and the tracking values then take this
                                                // response's actual location and code.
                                                twQDF.WriteLine("L " + Rs.DataLocationDisplay(qv.DataLocation));
                                                dptoutHold = Rs.DataLocationGet(qv.DataLocation);
                                                locbitHold = Rs.DataCodeAsIntBase1(Pdp.DataCodeOrder);
                                            }
                                        }
                                        // The code moves to the next position. Once it passes the
                                        // end of DataCodeOrder, the location moves on one column
                                        // and the code goes back to 1. For example, with 12 codes,
                                        // code 12 is followed by the next column at code 1.
                                        if (++locbitHold > Pdp.DataCodeOrder.Length)
                                        {
                                            dptoutHold += 1;
                                            locbitHold = 1;
                                        }
                                        // In non-binary multi-choice data, each response takes a
                                        // whole column. Any partly used column is therefore closed
                                        // off.
                                        if (!Pdp.BinaryDataFormat && qv.AnswerType == AnswerType.MultiChoice)
                                        {
                                            if (locbitHold > 1)
                                            {
                                                dptoutHold += 1;
                                                locbitHold = 1;
                                            }
                                        }
                                    }
                                }

                                // Layout marks follow the location line.
                                if (Rs.LayoutBlank) { twQDF.WriteLine("S L B"); }
                                if (Rs.LayoutDash) { twQDF.WriteLine("S L D"); }
                                if (Rs.LayoutUnderline) { twQDF.WriteLine("S L U"); }

                                // Postcode and ineligible routing are written as "X R" with their
                                // fixed texts, which the reader compares, ignoring case, to turn
                                // them back into those types.
                                if (Rs.RoutingAfter != null)
                                {
                                    if (Rs.RoutingAfter.RoutingType == RoutingTypes.Postcode)
                                    {
                                        twQDF.WriteLine("X R " + AllTexts.CON_Routing_Close);
                                    }
                                    if (Rs.RoutingAfter.RoutingType == RoutingTypes.Ineligible)
                                    {
                                        twQDF.WriteLine("X R " + AllTexts.CON_Routing_Ineligible);
                                    }
                                    if (Rs.RoutingAfter.RoutingType == RoutingTypes.GoTo)
                                    {
                                        twQDF.WriteLine("X Q [" + Rs.RoutingAfter.RoutingText + "]");
                                    }
                                    if (Rs.RoutingAfter.RoutingType == RoutingTypes.Logic)
                                    {
                                        twQDF.WriteLine("X R " + Rs.RoutingAfter.RoutingText);
                                    }
                                }

                                if (Rs.AdditionalTextList != null)
                                {
                                    foreach (AdditionalText Axt in Rs.AdditionalTextList)
                                    {
                                        switch (Axt.AddType)
                                        {
                                            case AdditionalTexts.ExtraText:
                                                twQDF.WriteLine("X P " + TextToQDF(Axt.AddText));
                                                break;

                                            case AdditionalTexts.ButtonTitle:
                                                twQDF.WriteLine("X B " + TextToQDF(Axt.AddText));
                                                break;

                                            case AdditionalTexts.ListNumbers:
                                                twQDF.WriteLine("X A " + TextToQDF(Axt.AddText));
                                                break;
                                        }
                                    }
                                }

                                // Question responses write these output flags; "O C" and "O Q" are
                                // written only in the variable branch below.
                                if (Rs.BaseForFollowing) { twQDF.WriteLine("O B"); }
                                if (Rs.RankEnd) { twQDF.WriteLine("O E"); }
                                if (Rs.PageThrow) { twQDF.WriteLine("O P"); }
                                if (Rs.RankBegin) { twQDF.WriteLine("O R"); }
                                if (Rs.Suppress) { twQDF.WriteLine("O S"); }
                                // The reader parses this score text with invariant culture.
                                if (!Double.IsNaN(Rs.Score))
                                {
                                    twQDF.WriteLine("O V " + Rs.ScoreAsText);
                                }
                                if (Rs.NoFigures) { twQDF.WriteLine("O X"); }
                                if (Rs.ZeroSuppress) { twQDF.WriteLine("O Z"); }
                            }
                        }
                        // The end line is written last, after all responses.
                        twQDF.WriteLine("Q E");
                        break;
                    }

                #endregion Question

                #region Table

                case EntryTypes.Table:
                    {
                        twQDF.WriteLine("Missing syntax" + entry);
                        break;
                    }

                #endregion Table

                #region Infor

                case EntryTypes.Infor:
                    {
                        twQDF.WriteLine("Missing table" + entry);
                        break;
                    }

                #endregion Infor

                #region Variable

                case EntryTypes.Variable:
                    {
                        VariableEntry qv = (VariableEntry)entry;

                        // Groups and flags are written between "V B" and the name line, and the
                        // reader accepts them anywhere in the section.
                        twQDF.WriteLine("V B");

                        // Entry Groups
                        if (qv.EntryGroupCollection != null && qv.EntryGroupCollection.Count > 0)
                        {
                            string strWriteGroups = "S N";
                            strWriteGroups += EntryGroupToQDF(entry);
                            twQDF.WriteLine(strWriteGroups);
                        }

                        // Variables write sample and quota marks without the single-choice
                        // condition used for questions.
                        if (qv.UseForSample)
                        {
                            twQDF.WriteLine("S E S");
                        }
                        if (qv.UseForQuota)
                        {
                            twQDF.WriteLine("S E Q");
                        }
                        if (qv.IgnoreCase)              // added 26/12/17
                        {
                            twQDF.WriteLine("S E I");
                        }
                        if (qv.UndefinedAsZero)         // added 26/12/17
                        {
                            twQDF.WriteLine("S E Z");
                        }
                        if (qv.AllowForward)
                        {
                            twQDF.WriteLine("S V F");
                        }
                        // The name and text line comes after the flags and is followed by the
                        // filters.
                        twQDF.WriteLine("V [" + qv.Name + "] " + TextToQDF(qv.Text));
                        if (qv.FiltersApplied != null)
                        {
                            foreach (BaseFilter Bf in qv.FiltersApplied.BaseList)
                            {
                                switch (Bf.FilterType)
                                {
                                    case FilterTypes.ResponseFlip:
                                        twQDF.WriteLine("B R F [" + Bf.BaseName + "]");
                                        break;

                                    case FilterTypes.Response:
                                        twQDF.WriteLine("B R T [" + Bf.BaseName + "]");
                                        break;

                                    case FilterTypes.QuestionFlip:
                                        twQDF.WriteLine("B Q F [" + Bf.BaseName + "]");
                                        break;

                                    default:
                                        twQDF.WriteLine("B [" + Bf.BaseName + "]");
                                        break;
                                }
                            }
                            if (qv.FiltersApplied != null && qv.FiltersApplied.BaseText != null)
                            {
                                twQDF.WriteLine("D " + TextToQDF(qv.FiltersApplied.BaseText));
                            }
                        }
                        // Only currency variables always get a location line. The other types
                        // write one only when StoreInData is set, which the reader sets again from
                        // a location above 0.
                        switch (qv.AnswerType)
                        {
                            case AnswerType.Currency:
                                twQDF.WriteLine("T C");
                                twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                break;

                            case AnswerType.Integer:
                                twQDF.WriteLine("T I");
                                if (qv.StoreInData)
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                }
                                break;

                            case AnswerType.SingleChoice:
                                twQDF.WriteLine("T S");
                                if (qv.StoreInData)
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                }
                                break;

                            case AnswerType.MultiChoice:
                                twQDF.WriteLine("T M");
                                if (qv.StoreInData)
                                {
                                    // This is the same "L 10L2R3" form as for questions.
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString() + "R" + qv.DataRepeats);
                                }
                                break;

                            case AnswerType.Decimal:
                                twQDF.WriteLine("T W");
                                if (qv.StoreInData)
                                {
                                    twQDF.WriteLine("L " + qv.DataLocation.ToString() + "L" + qv.DataWidth.ToString());
                                }
                                if (qv.DecimalPlaces > 0)
                                {
                                    twQDF.WriteLine("S D " + qv.DecimalPlaces.ToString());
                                }
                                break;
                        }
                        if (qv.AnswerType == AnswerType.Integer || qv.AnswerType == AnswerType.Decimal)
                        {
                            // Integer and decimal variables always get a "Y" line, even when the
                            // definition is null.
                            twQDF.WriteLine("Y " + qv.DefinitionArithSyntax);
                        }
                        if (qv.HasResponseFromList && qv.ResponseList != null)
                        {
                            for (int i = 0; i < qv.ResponseList.Count; i++)
                            {
                                VariableResponse Rs = (VariableResponse)qv.ResponseList[i];
                                string ResponseNamei = Rs.Text;
                                // Only a null text is replaced by "<?> n", and an empty text is
                                // written as an empty "R " line.
                                if (ResponseNamei == null)
                                {
                                    ResponseNamei = "<?> " + (i + 1).ToString();
                                }
                                // Variable responses write no location lines.
                                twQDF.WriteLine("R " + TextToQDF(ResponseNamei));
                                // Each response of a variable always gets a "Y" line.
                                twQDF.WriteLine("Y " + Rs.DefinitionTestSyntax);
                                if (Rs.Suppress) { twQDF.WriteLine("O S"); }
                                if (Rs.BaseForFollowing) { twQDF.WriteLine("O B"); }
                                if (Rs.Sum) { twQDF.WriteLine("O C"); }
                                if (Rs.Ignore) { twQDF.WriteLine("O Q"); }
                                if (Rs.PageThrow) { twQDF.WriteLine("O P"); }
                                if (Rs.RankBegin) { twQDF.WriteLine("O R"); }
                                if (Rs.RankEnd) { twQDF.WriteLine("O E"); }
                                if (!Double.IsNaN(Rs.Score))
                                {
                                    twQDF.WriteLine("O V " + Rs.ScoreAsText);
                                }
                                if (Rs.NoFigures) { twQDF.WriteLine("O X"); }
                                if (Rs.ZeroSuppress) { twQDF.WriteLine("O Z"); }
                            }
                        }
                        // The end line closes the variable section.
                        twQDF.WriteLine("V E");
                        break;
                    }

                #endregion Variable

                // Only the entry types handled above can be written. Any other type throws.
                default:
                    throw new ArgumentException(AllTexts.ERR_Entry_Type);
            }
        }

        /// <summary>
        /// Line breaks become " *", keeping each text on one QDF line. Null text is written as
        /// empty.
        /// </summary>
        private static string TextToQDF(string Text)
        {
            if (Text == null) { return ""; }
            // Only the exact Environment.NewLine sequence is replaced. For example, on Windows,
            // where it is "\r\n", "One\r\nTwo" becomes "One *Two".
            return Text.Replace(Environment.NewLine, " *");
        }

        /// <summary>
        /// Builds the " (EG,...)" text that follows "S N" in a saved entry, with a name slot and a
        /// colour slot for each group, and returns an empty string when the entry has no groups.
        /// For example, a group Alpha coloured red and a group Beta with no colour give "
        /// (EG,Alpha,256,Beta,)".
        /// </summary>
        private static string EntryGroupToQDF(Entry entry)
        {
            if (entry.EntryGroupCollection != null && entry.EntryGroupCollection.Count > 0)
            {
                // This writes "(EG,name,colour,name,colour...)". The reader pairs the items in
                // turn: each odd item is a group name and each even item is a colour.
                string strReturns = " (EG";
                // Groups are written in collection order, which is the order the reader added
                // them.
                foreach (EntryGroup egw in entry.EntryGroupCollection)
                {
                    strReturns += ",";
                    strReturns += egw.strGroupName;
                    strReturns += ",";
                    if (egw.GroupColourARGB != null)
                    {
                        // int.Parse with HexNumber reads the eight hex digits as a 32-bit pattern,
                        // so "FFFF0000" gives a negative int, which FromArgb takes as alpha FF and
                        // red FF.
                        System.Drawing.Color ol = System.Drawing.Color.FromArgb(int.Parse(egw.GroupColourARGB, NumberStyles.HexNumber));
                        // The colour is written with the same +1 offset that "S N" parsing
                        // removes. A group with no colour leaves an empty slot after its trailing
                        // comma.
                        strReturns += (System.Drawing.ColorTranslator.ToWin32(ol) + 1).ToString();
                    }
                }
                // The closing bracket is what the reader's "S N" parsing looks for to end the
                // list.
                strReturns += ")";
                return strReturns;
            }
            return "";
        }

        /// <summary>
        /// Returns 0 when the value is not a whole number, so callers must check Failed to tell 0
        /// apart from a bad value.
        /// </summary>
        private static int UseIntFromString(string strValue, out bool Failed)
        {
            Failed = false;
            // int.TryParse uses the current culture and the default integer style, which allows a
            // sign and white space at either end, so " 12" parses to 12 while "12L" fails.
            if (int.TryParse(strValue, out int Result))
            {
                return Result;
            }
            Failed = true;
            // Failed is set together with the 0 return, and callers read that flag to tell a bad
            // value from a real 0.
            return 0;
        }
    }
}
