/*
 * Expands a script's bracketed preprocessor commands into plain text, reading the input one
 * character at a time. PP_Initialise sets the paths. PP_NoCompile opens the output and log files,
 * loads the main script or the supplied text, and applies the header settings. It then keeps
 * calling PP_GetChunk until the input is finished, unless a compiler caller pulls the text itself
 * through PP_GetChunk or RT_GetNextChar. All state is held in clDetails.PPDetails: the current
 * reading position, a stack of positions to return to, named indexes, loops, data set items and
 * loaded files. Any error sets ClpProgress to Failed, so every later read fails and each caller
 * unwinds.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Every method is static and keeps no data of its own. All run state lives in the CLDetails
    /// object passed in, mostly in its PPDetails, so two runs at once need two CLDetails objects.
    /// </summary>
    public class PP_Main
    {
        /// <summary>
        /// Gives the default log name "&lt;script&gt; Log.txt" next to the script, and deletes any
        /// old log so each run starts empty.
        /// </summary>
        public static void PP_Initialise(CLDetails clDetails, bool IsUsingCompiler)
        {
            // StrSetupDir is the base folder for every relative name used later: inserted scripts,
            // CSV data, table files, LINES files and formspec.stp.
            clDetails.StrSetupDir = Path.GetDirectoryName(clDetails.StrScriptFullName);
            // ChangeExtension with null removes the extension, so a script "D:\Jobs\Survey.stp"
            // gives the log "D:\Jobs\Survey Log.txt" in the same folder.
            clDetails.StrLogFullName = Path.ChangeExtension(clDetails.StrScriptFullName, null) + " Log.txt";
            // A new PPDetails replaces any earlier one, so indexes, loops, data sets and loaded
            // files from a previous run are not carried into this one.
            clDetails.PPDetails = new PPDetails();
            // When this is true, PP_NoCompile stops after setup and returns true without reading
            // any characters. The caller then drives reading through PP_GetChunk or
            // RT_GetNextChar.
            clDetails.PPDetails.IsUsingCompiler = IsUsingCompiler;
            // There is no try block here, so a log file that can't be deleted raises an exception
            // to the caller instead of being logged.
            if (File.Exists(clDetails.StrLogFullName))
            {
                File.Delete(clDetails.StrLogFullName);
            }
        }

        /// <summary>
        /// Writes the preprocessed text to "&lt;script&gt;.stpn" in the setup folder. Returns false
        /// after any failure has been logged.
        /// </summary>
        public static bool PP_NoCompile(CLDetails clDetails)
        {
            // This outer catch turns any exception not caught by the inner blocks into a logged
            // program failure, and the method then returns false.
            try
            {
                /* Make sure there is a PP output object (result of pre-process) */
                string strJustFileName = Path.GetFileNameWithoutExtension(clDetails.StrScriptFullName) + ".stpn";
                // The output goes to the setup folder with the extension ".stpn", so "Survey.stp"
                // gives "Survey.stpn". The full name is kept in StrPPOutFullName for error
                // messages from PP_WriteOutput.
                clDetails.StrPPOutFullName = Path.Combine(clDetails.StrSetupDir, strJustFileName);
                /* Open output file for Pre-process */
                try
                {
                    // The old output is removed before the writer is opened. A file that can't be
                    // deleted or opened is reported through the same catch.
                    if (File.Exists(clDetails.StrPPOutFullName))
                    {
                        File.Delete(clDetails.StrPPOutFullName);
                    }
                    // Encoding.UTF8 writes a byte order mark at the start of the output file.
                    clDetails.PPDetails.StreamPPOutput = new StreamWriter(clDetails.StrPPOutFullName, false, Encoding.UTF8);
                }
                catch (Exception e)
                {
                    // The failing file name is placed on its own line under the message text. The
                    // exception text is passed as the detail.
                    PP_Error(clDetails, CLTexts.PPERR_File_Write + Environment.NewLine + clDetails.StrPPOutFullName, e.Message);
                    return false;
                }
                /* Open log file for Pre-process */
                try
                {
                    // UTF8Encoding(true, false) writes a byte order mark and replaces invalid
                    // characters instead of throwing.
                    clDetails.StreamLog = new StreamWriter(clDetails.StrLogFullName, false, new UTF8Encoding(true, false));
                }
                catch (Exception e)
                {
                    PP_Error(clDetails, CLTexts.PPERR_File_Write + Environment.NewLine + clDetails.StrLogFullName, e.Message);
                    // The output writer opened just before is closed, so the .stpn file is not
                    // left open after the log could not be created.
                    clDetails.PPDetails.StreamPPOutput.Close();
                    return false;
                }
                DateTime thisDateTime = DateTime.Now;
                // Each log starts with a separator line showing the local date and time of this
                // run, followed by a start line.
                CLGeneral.CLineToLog(clDetails, "= ----- " + thisDateTime.ToShortDateString() + " " + thisDateTime.ToLongTimeString());
                CLGeneral.CLineToLog(clDetails, "Pre-process starting");
                /* Fill PP queue with scripts to process */
                /* Use whole display code that is worked out separately, not the file(s) from the path */
                if (clDetails.StrWholeScript != null)
                {
                    // Text supplied in StrWholeScript is used in place of the script file. It
                    // becomes entry 0 of ScriptDetailsAll under a fixed label instead of a file
                    // name, and dumps show that label as its location.
                    PPScriptDetails ppdWhole = new PPScriptDetails
                    {
                        StrFullFileName = "Companion generated",
                        StrScriptSyntax = clDetails.StrWholeScript,
                    };
                    clDetails.PPDetails.ScriptDetailsAll.Add(ppdWhole);
                    // Writes the "-->" entry marker into the recent-character history, the same as
                    // entering any other level of text.
                    PP_LastFewLevelChange(clDetails.PPDetails, true);
                    // AddressEnd is the index of the last character, so 500 characters of text
                    // give 499. Address isn't set here and keeps its initial value. FileNumber 0
                    // points at the entry just added.
                    clDetails.PPDetails.ScriptDetailsCurrent = new PPScriptProgress
                    {
                        AddressEnd = ppdWhole.StrScriptSyntax.Length - 1,
                        FileNumber = 0,
                        DoPPCode = true
                    };
                }
                else
                {
                    // -9 means nothing is open yet, so inserting the main script does not push a
                    // previous position.
                    clDetails.PPDetails.ScriptDetailsCurrent.FileNumber = -9;
                    // PP_InsertFile loads the main script into ScriptDetailsAll and makes it the
                    // current reading level. A non-zero result means the problem has already been
                    // reported, so both open files are closed and false is returned.
                    if (PP_InsertFile(clDetails, clDetails.StrScriptFullName) != 0)
                    {
                        clDetails.PPDetails.StreamPPOutput.Close();
                        clDetails.StreamLog.Close();
                        return false;
                    }
                    // This guards the ScriptDetailsAll[0] read below, so the header scan never
                    // indexes an empty list.
                    if (clDetails.PPDetails.ScriptDetailsAll.Count <= 0)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_File_Empty, clDetails.StrScriptFullName);
                        clDetails.PPDetails.StreamPPOutput.Close();
                        clDetails.StreamLog.Close();
                        return false;
                    }
                }
                /* Find all RCPs in first null terminated solid chunk of first script - must come before any PP code */
                string strCmdFirst = clDetails.PPDetails.ScriptDetailsAll[0].StrScriptSyntax;
                int intPlaceForFormspec = 0;
                // CLGetRCPs returns the header setting strings and also, through the out value,
                // the position in the first script after which formspec.stp should be inserted.
                // PP_GetNextChar acts on that position at the first newline past it.
                List<string> rcps = CLGeneral.CLGetRCPs(clDetails, strCmdFirst, out intPlaceForFormspec);
                clDetails.PPDetails.PlaceForFormspec = intPlaceForFormspec;
                // The settings take effect before any character is read, so INFO or PPname=value
                // already hold when the first command runs.
                PP_ScanRCPs(clDetails, rcps);

                // When the compiler drives the process, only the setup is done here and the chunks
                // are read by that caller.
                if (clDetails.PPDetails.IsUsingCompiler)
                {
                    return true;
                }
                /* Go round getting chunks */
                while (true)
                {
                    /* Get next chunk - just up to space between the parts */
                    if (PP_GetChunk(clDetails, out string strChunk))
                    {
                        /* No more expected - just find remains of current chunk */
                        PP_WriteOutput(clDetails, strChunk);
                        break;
                    }
                    /* Do not write out a lot of spaces unless there is some more non-space text */
                    if (!string.IsNullOrWhiteSpace(strChunk))
                    {
                        PP_WriteOutput(clDetails, strChunk + Environment.NewLine);
                        // With INFO on, the output is flushed after every written line, so a run
                        // that fails later still leaves the text produced up to that point on
                        // disk.
                        if (clDetails.PPDetails.PPInfo == true)
                        {
                            clDetails.PPDetails.StreamPPOutput.Flush();
                        }
                    }
                }
                /* At end, close Output stream, and the log file once its last line is written */
                clDetails.PPDetails.StreamPPOutput.Close();
                // Errors don't stop the loop directly. They set ClpProgress, and PP_GetChunk then
                // reports that it has finished.
                if (clDetails.ClpProgress == CLProgress.Failed)
                {
                    CLGeneral.CLineToLog(clDetails, "Pre-process not completed successfully");
                    clDetails.StreamLog.Close();
                    return false;
                }
                // Aborted is set outside this file. It is logged with a different line from
                // Failed, but both give false.
                if (clDetails.ClpProgress == CLProgress.Aborted)
                {
                    CLGeneral.CLineToLog(clDetails, "Pre-process aborted before completion");
                    clDetails.StreamLog.Close();
                    return false;
                }
                CLGeneral.CLineToLog(clDetails, "Pre-process finished");
                clDetails.StreamLog.Close();
                return true;
            }
            catch (Exception e)
            {
                // The method name is added to the message so the log shows where the exception was
                // caught.
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_NoCompile", e.Message);
                return false;
            }
        }
        /// <summary>
        /// This is the bounds-checked lookup used by every index accessor. An out-of-range number
        /// gives null instead of throwing, so a -1 from a failed name lookup gives null, and
        /// callers then return their own failure value.
        /// </summary>
        public static PPIndexDetails PP_GetIndexDetails(PPDetails ppDetails, int nIndex)
        {
            if (nIndex < 0 || nIndex >= ppDetails.IndexDetailsAll.Count)
            {
                return null;
            }
            return ppDetails.IndexDetailsAll[nIndex];
        }
        /// <summary>
        /// Setting a number also sets its text form. Clearing it removes both.
        /// </summary>
        public static int PP_SetValueLong(PPDetails ppDetails, int nIndex, bool HasValue, long Value)
        {
            /* Set value with numeric value - also sets other value */
            PPIndexDetails ppIndexDetails;
            // Returns -1 for an index that doesn't exist, and otherwise the same index number that
            // was passed in.
            if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
            {
                return -1;
            }
            ppIndexDetails.HasValue = HasValue;
            if (HasValue)
            {
                ppIndexDetails.Value = Value;
                // The text form is the plain decimal string, so 42 gives "42" and -7 gives "-7".
                // This is the text that [@name] prints and that the dump compares with the number.
                ppIndexDetails.StrText = Value.ToString();
                ppIndexDetails.HasText = true;
            }
            else
            {
                // Clearing leaves the index with neither value nor text. The dump shows this as
                // "is null", and a NULL test in SKIP sees it as having no value.
                ppIndexDetails.Value = 0;
                ppIndexDetails.HasText = false;
                ppIndexDetails.StrText = null;
            }
            return nIndex;
        }

        /// <summary>
        /// Returns -1 for an index that doesn't exist. An index with no value is reported as an
        /// error and gives 0.
        /// </summary>
        public static long PP_GetIndexValue(CLDetails clDetails, int nIndex)
        {
            PPIndexDetails ppIndexDetails;
            if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nIndex)) == null)
            {
                return -1;
            }
            // An index that holds only text, such as one set to 'abc', also lands here. Asking for
            // its number fails the run.
            if (!ppIndexDetails.HasValue)
            {
                PP_Error(clDetails, CLTexts.PPERR_Index_Unset, ppIndexDetails.StrName);
                return 0;
            }
            return ppIndexDetails.Value;
        }
        /// <summary>
        /// Gives the name for messages and dumps. An index number that doesn't exist gives an empty
        /// string rather than null.
        /// </summary>
        public static string PP_GetIndexName(PPDetails ppDetails, int nIndex)
        {
            if (PP_GetIndexDetails(ppDetails, nIndex) is PPIndexDetails ppIndexDetails)
            {
                return ppIndexDetails.StrName;
            }
            else
            {
                return "";
            }

        }
        /// <summary>
        /// Only reports whether a number is held. An index set from the text 'abc' gives false even
        /// though it has text.
        /// </summary>
        public static bool PP_HasValue(PPDetails ppDetails, int nIndex)
        {
            if (!(PP_GetIndexDetails(ppDetails, nIndex) is PPIndexDetails ppIndexDetails))
            {
                return false;
            }
            return ppIndexDetails.HasValue;
        }
        /// <summary>
        /// lItem is 1-based within the data set whose first item is at the position stored in
        /// nWhichDataSet. For example, a start of 10 and item 3 read entry 12.
        /// </summary>
        public static bool PP_GetItemFromDataset(CLDetails clDetails, int nWhichDataSet, long lItem, out string strItem)
        {
            // strItem stays empty when the item has no characters or the lookup fails, so callers
            // never get null.
            strItem = "";
            // The data set index holds the position of its first item in DataSetDetailsAll, not a
            // count. Its Columns field holds the count.
            long lDataSet = PP_GetIndexValue(clDetails, nWhichDataSet);
            try
            {
                // An item number past the end of the list makes the indexer throw, and the catch
                // reports that as a program failure. PP_SetReference checks the 1..Columns range
                // before calling here.
                PPScriptProgress ppData = clDetails.PPDetails.DataSetDetailsAll[(int)(lDataSet + lItem - 1)];
                // The end is inclusive, so Address 10 and AddressEnd 14 give 5 characters. An
                // empty item has AddressEnd = Address - 1, which gives length 0 and skips the
                // copy.
                int intLength = (int)((ppData.AddressEnd + 1) - ppData.Address);
                bool blnDoPPCode = ppData.DoPPCode;
                StringBuilder sbData = new StringBuilder();
                if (intLength > 0)
                {
                    long lAdd = ppData.Address;
                    // Items taken from command output or a subroutine body have a negative
                    // FileNumber and read from StrPPOutput. Items taken from the script or a CSV
                    // file point into that file's loaded text by FileNumber.
                    string strScript = ppData.FileNumber < 0 ? ppData.StrPPOutput : clDetails.PPDetails.ScriptDetailsAll[ppData.FileNumber].StrScriptSyntax;
                    for (int i = 0; i < intLength; i++)
                    {
                        // Item text is limited to 3000 characters. CR and NUL are dropped and each
                        // LF becomes a blank, so an item is always a single line.
                        if (sbData.Length >= 3000)
                        {
                            break;
                        }
                        if (strScript[(int)lAdd + i] == 0 || strScript[(int)lAdd + i] == '\r')
                        {
                            continue;
                        }
                        if (strScript[(int)lAdd + i] == '\n')
                        {
                            sbData.Append(" ");
                        }
                        else
                        {
                            sbData.Append(strScript[(int)lAdd + i]);
                        }
                    }
                }
                string strFound = sbData.ToString();

                StringBuilder sbText = new StringBuilder();
                if (sbData.Length > 0)
                {
                    /* If PP in successfully, use result as [..] if needed, and add on to other text found */
                    if (blnDoPPCode && strFound.IndexOf('[') != -1)
                    {
                        // The item text becomes a new in-memory reading level, so commands inside
                        // it run now, when the item is referenced, not when the data set was
                        // defined. PP_GetText then reads that level's output back and stops once
                        // the level is used up and the stack falls below its starting size.
                        if (PP_CommandOutputProcess(clDetails, sbData.ToString(), blnDoPPCode, true) != 0)
                        {
                            return false;
                        }
                        if (!PP_GetText(clDetails, out strItem, null))
                        {
                            return false;
                        }
                        sbText.Append(strItem);
                    }
                    else
                    {
                        // sbText now refers to the same builder as sbData, so the unprocessed text
                        // is returned as it is.
                        sbText = sbData;
                    }
                    strItem = sbText.ToString();
                }

                return true;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_GetItemFromDataset", e.Message);
            }
            return false;
        }
        /// <summary>
        /// Returns false after reporting the failure. PP_NoCompile doesn't test the result: the
        /// failure sets ClpProgress, so the next PP_GetChunk call reports that it is finished.
        /// </summary>
        private static bool PP_WriteOutput(CLDetails clDetails, string strOut)
        {
            try
            {
                clDetails.PPDetails.StreamPPOutput.Write(strOut);
                return true;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_File_Write + Environment.NewLine + clDetails.StrPPOutFullName, e.Message);
            }
            return false;
        }
        /// <summary>
        /// Empties and removes every list held by ppDetails. Setting the parameter to null only
        /// affects this method.
        /// </summary>
        private static void PP_FreeClasses(PPDetails ppDetails)
        {
            // A null PPDetails is accepted and nothing is done.
            if (ppDetails == null)
            {
                return;
            }
            // Each list is cleared before its reference is dropped, so any other holder of the
            // same list also sees it empty.
            ppDetails.DataSetDetailsAll.Clear();
            ppDetails.DataSetDetailsAll = null;
            ppDetails.LoopDetailsAll.Clear();
            ppDetails.LoopDetailsAll = null;
            ppDetails.InsertScriptDetails.Clear();
            ppDetails.InsertScriptDetails = null;
            ppDetails.PushPopStack.Clear();
            ppDetails.PushPopStack = null;
            ppDetails.IndexDetailsAll.Clear();
            ppDetails.IndexDetailsAll = null;
            ppDetails.ScriptDetailsAll.Clear();
            ppDetails.ScriptDetailsAll = null;

            ppDetails = null;
        }
        /// <summary>
        /// Reads header settings: OLDNAMES, INFO, NOPPINDB, NOPPINCSV and PPname=value. "&lt;&gt;"
        /// as the value prompts for it unless running silently.
        /// </summary>
        private static void PP_ScanRCPs(CLDetails clDetails, List<string> rcps)
        {
            // Each setting is compared against the keywords in upper case. The PP name and value
            // are cut from the original text, so "PPCount=5" creates the index "Count" with its
            // case kept.
            foreach (string strCommand in rcps)
            {
                string strCommandCaps = strCommand.ToUpper();
                if (strCommandCaps == "OLDNAMES")
                {
                    // OLDNAMES only sets a flag on clDetails. Nothing in this file reads it.
                    clDetails.OldNames = true;
                }
                /* Special RCPs to do with Companion PP */
                if(strCommandCaps == "INFO")
                {
                    clDetails.ShowDetails = true;
                    clDetails.PPDetails.PPInfo = true;
                    // INFO keeps the longer recent-character history and also turns on
                    // ShowDetails, so failure dumps show more of the text read before the problem.
                    clDetails.PPDetails.LastFewKeep = PPDetails.CLPPLASTFEWMAX;

                }
                /* Command [*NOPPINDB] */
                if (strCommandCaps == "NOPPINDB")
                {
                    clDetails.PPDetails.NoPPInDB = true;
                }
                else if (strCommandCaps == "NOPPINCSV")
                {
                    clDetails.PPDetails.NoPPInCSV = true;
                }
                else if (strCommandCaps.StartsWith("PP"))
                {
                    int intEqualAt = strCommandCaps.IndexOf('=');
                    // A PP setting with no '=' is ignored without any message.
                    if (intEqualAt >= 0)
                    {
                        // The name is the part between "PP" and '='.
                        string strName = strCommand.Substring(2, intEqualAt - 2);
                        int intIndex;
                        if ((intIndex = PPFindName(clDetails, strName, PPIndexType.Normal)) >= 0)
                        {
                            // Nothing is set when '=' is the last character, as in "PPCount=". The
                            // index has still been created by PPFindName, with no value.
                            if (intEqualAt < (strCommand.Length - 1))
                            {
                                string strSetting = strCommand.Substring(intEqualAt + 1, strCommand.Length - intEqualAt - 1);
                                if (strSetting == "<>")
                                {
                                    // Silent values of 0 and 1 still show the prompt. Higher
                                    // values skip it, so a new index stays without a value.
                                    if (clDetails.Silent <= 1)
                                    {
                                        clDetails.PPDetails.AskDetails.AskIndex = intIndex;
                                        clDetails.PPDetails.AskDetails.AskType = PPAskType.Value;
                                        PP_ShowAsk(clDetails);
                                    }
                                }
                                else if (long.TryParse(strSetting, out long lSetting))
                                {
                                    PP_SetValueLong(clDetails.PPDetails, intIndex, true, lSetting);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when nothing more should be read, because input is finished or processing
        /// has failed. It returns false when a chunk is ready and more may follow. Chunks split at
        /// line breaks or at about 3000 characters, and the caller writes each non-blank chunk as
        /// one output line.
        /// </summary>
        public static bool PP_GetChunk(CLDetails clDetails, out string strChunk)
        {
            strChunk = "";
            StringBuilder sbText = new StringBuilder();
            // Once a run has failed or finished, every further call returns true with an empty
            // chunk. This makes the caller's loop stop.
            if (clDetails.ClpProgress != CLProgress.Working || clDetails.PPDetails.AllDone)
            {
                strChunk = sbText.ToString();
                return true;
            }

            // Done means a command's output was held back from the previous chunk because the
            // chunk was full. That output now starts this chunk.
            if (clDetails.PPDetails.ExtraTextNeeded == PPToDo.Done)
            {
                clDetails.PPDetails.ExtraTextNeeded = PPToDo.No;
                sbText.Append(clDetails.PPDetails.StrKeepOutput);
            }
            while (true)
            {
                if (clDetails.PPDetails.ExtraTextNeeded != PPToDo.No)
                {
                    clDetails.PPDetails.ExtraTextNeeded = PPToDo.No;
                }
                else if (!PP_GetNextChar(clDetails))
                {
                    strChunk = sbText.ToString();
                    return true;
                }
                // LineToGo counts newlines read since the last check, minus any removed by HOLD. A
                // pending line break ends the chunk only when text has already been collected, so
                // a run of empty lines doesn't give empty chunks here.
                if (clDetails.PPDetails.LineToGo > 0)
                {
                    clDetails.PPDetails.LineToGo = 0;
                    if (sbText.Length != 0)
                    {
                        clDetails.PPDetails.ExtraTextNeeded = PPToDo.ToDo;
                        strChunk = sbText.ToString();
                        return false;
                    }
                }
                // The read just done may have used up the last level and set AllDone. The text
                // collected so far is still returned as the final chunk.
                if (clDetails.PPDetails.AllDone)
                {
                    strChunk = sbText.ToString();
                    return true;
                }
                // An unescaped '[' in text that allows PP code starts a command. Its output is put
                // in place of the command text.
                if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.DoPPCode && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
                {
                    // PP_DoCommand reads through to the command's closing ']', leaving NextChar on
                    // it, and returns the text the command produced. That text may be empty, for
                    // example for SET or loop commands.
                    PP_DoCommand(clDetails, out string strNewOut);
                    // A failure inside the command ends the chunk with the text collected before
                    // the command. True stops the caller's loop.
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        strChunk = sbText.ToString();
                        return true;
                    }
                    if (strNewOut.Length > 0)
                    {
                        // If the chunk is already near 3000 characters, the command's output is
                        // held in StrKeepOutput and sent at the start of the next chunk.
                        if (sbText.Length + strChunk.Length >= PPDetails.CLPPMAXCHUNK)
                        {
                            clDetails.PPDetails.LineToGo = 0;
                            clDetails.PPDetails.ExtraTextNeeded = PPToDo.Done;
                            clDetails.PPDetails.StrKeepOutput = strNewOut;
                            strChunk = sbText.ToString();
                            return false;
                        }
                        // The command output is added as it is. It is not scanned again here, so a
                        // '[' in it is not run a second time.
                        sbText.Append(strNewOut);
                    }
                }
                else
                {
                    // A ']' outside any command can only be a mistake in the script.
                    if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.DoPPCode && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == ']')
                    {
                        // PP_ShowCharError fails the run, so returning true here stops the
                        // caller's loop with the text collected so far.
                        PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                        strChunk = sbText.ToString();
                        return true;
                    }
                    if (clDetails.PPDetails.LineToGo > 0)
                    {
                        clDetails.PPDetails.LineToGo = 0;
                        if (sbText.Length != 0)
                        {
                            strChunk = sbText.ToString();
                            return false;
                        }
                    }
                    // The current character goes into the chunk as it is, including a '\n', or the
                    // blank that a '\r' was turned into.
                    sbText.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
                    // This forces a break in very long lines that have no newline.
                    if (sbText.Length >= PPDetails.CLPPMAXCHUNK)
                    {
                        break;
                    }
                }
            }
            // This is reached only through the length break, so false tells the caller that more
            // text follows.
            strChunk = sbText.ToString();
            return false;
        }
        /// <summary>
        /// Does one step of the same work as PP_GetChunk: one source character or one command's
        /// output per call. A true result means nothing more will follow.
        /// </summary>
        public static bool RT_GetNextChar(CLDetails clDetails, out string NextChar)
        {
            // The result is usually one character, but it can hold a whole command's output or
            // text held back from the previous call. An empty string with true means reading has
            // ended.
            NextChar = "";
            StringBuilder sbText = new StringBuilder();
            if (clDetails.ClpProgress != CLProgress.Working || clDetails.PPDetails.AllDone)
            {
                NextChar = sbText.ToString();
                return true;
            }
            // Output held back by the previous call because of the length limit starts this
            // result.
            if (clDetails.PPDetails.ExtraTextNeeded == PPToDo.Done)
            {
                clDetails.PPDetails.ExtraTextNeeded = PPToDo.No;
                sbText.Append(clDetails.PPDetails.StrKeepOutput);
            }
            if (clDetails.PPDetails.ExtraTextNeeded != PPToDo.No)
            {
                clDetails.PPDetails.ExtraTextNeeded = PPToDo.No;
            }
            else if (!PP_GetNextChar(clDetails))
            {
                NextChar = sbText.ToString();
                return true;
            }
            if (clDetails.PPDetails.LineToGo > 0)
            {
                clDetails.PPDetails.LineToGo = 0;
                if (sbText.Length != 0)
                {
                    clDetails.PPDetails.ExtraTextNeeded = PPToDo.ToDo;
                    NextChar = sbText.ToString();
                    return false;
                }
                // At a line break with nothing collected yet, the newline itself is returned, so
                // the caller keeps the line structure.
                sbText.Append(Environment.NewLine);
                // Execution carries on after this, so the result can be the newline followed by
                // the current character or by a command's output.
                NextChar = sbText.ToString();
            }
            if (clDetails.PPDetails.AllDone)
            {
                NextChar = sbText.ToString();
                return true;
            }
            // This is the same command test as in PP_GetChunk: an unescaped '[' in text that
            // allows PP code.
            if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.DoPPCode && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
            {
                PP_DoCommand(clDetails, out string strNewOut);
                if (clDetails.ClpProgress != CLProgress.Working)
                {
                    NextChar = sbText.ToString();
                    return true;
                }
                if (strNewOut.Length > 0)
                {
                    // Output that would push past the chunk limit is held in StrKeepOutput, and
                    // the next call gives it first.
                    if (sbText.Length + NextChar.Length >= PPDetails.CLPPMAXCHUNK)
                    {
                        clDetails.PPDetails.LineToGo = 0;
                        clDetails.PPDetails.ExtraTextNeeded = PPToDo.Done;
                        clDetails.PPDetails.StrKeepOutput = strNewOut;
                        NextChar = sbText.ToString();
                        return false;
                    }
                    sbText.Append(strNewOut);
                }
            }
            else if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.DoPPCode && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == ']')
            {
                PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                NextChar = sbText.ToString();
                return true;
            }
            if (clDetails.PPDetails.LineToGo > 0)
            {
                clDetails.PPDetails.LineToGo = 0;
                if (sbText.Length != 0)
                {
                    NextChar = sbText.ToString();
                    return false;
                }
            }
            sbText.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
            NextChar = sbText.ToString();
            return false;
        }
        /// <summary>
        /// Returns 0 when the file is set up to be read next or is empty. A negative value means an
        /// error from loading or from an insert loop. Inserting only changes the reading position,
        /// and the file's text is read through PP_GetNextChar.
        /// </summary>
        private static int PP_InsertFile(CLDetails clDetails, string strFile)
        {
            /* Avoid infinite loops */
            if (clDetails.PPDetails.LoopDetailsAll.Count == 100)
            {
                /* Infinite loop code - do not go deeper */
                PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Nested [*INSERT]");
            }
            // PP_AddFileName returns the existing entry for a name already loaded, so inserting
            // the same file in two places reuses the text loaded the first time.
            int nIndex;
            if ((nIndex = PP_AddFileName(clDetails, PPFileType.Script, strFile)) < 0)
            {
                return nIndex;
            }
            // The entry found or added holds the full text. Only reading positions point into it
            // from here on.
            PPScriptDetails ppScriptDetails = clDetails.PPDetails.ScriptDetailsAll[nIndex];
            /* Set new script point to add lines to - add new new details, unless script is empty */
            if (ppScriptDetails.StrScriptSyntax.Length > 0)
            {
                // The first file of a run has FileNumber -9, so nothing is pushed for it. When
                // that file ends, reading finishes.
                if (clDetails.PPDetails.ScriptDetailsCurrent.FileNumber >= 0)
                {
                    /* Does not clear the last few - occurred before this insert */
                    clDetails.PPDetails.InsertScriptDetails.Push(clDetails.PPDetails.ScriptDetailsCurrent.Clone());
                }
                PP_LastFewLevelChange(clDetails.PPDetails, true);
                // The new level starts at the file's first character, and AddressEnd is the last
                // index, so a file of 200 characters gives 199.
                clDetails.PPDetails.ScriptDetailsCurrent = new PPScriptProgress
                {
                    AddressEnd = ppScriptDetails.StrScriptSyntax.Length - 1,
                    FileNumber = nIndex,
                    DoPPCode = true
                };
                /* Preventing infinite loops for INSERT */
                foreach (PPScriptProgress ppDetails in clDetails.PPDetails.InsertScriptDetails)
                {
                    if (ppDetails.FileNumber == nIndex)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Loop_Infinite, strFile);
                        return -1;
                    }
                }
            }
            else
            {
                // Report for empty file
                PP_LastFewLevelChange(clDetails.PPDetails, true);
                PP_LastFewLevelChange(clDetails.PPDetails, false);
            }
            return 0;
        }
        /// <summary>
        /// Returns the position of the file in ScriptDetailsAll and loads each distinct name only
        /// once, matching names without regard to case. Returns -1 when the file can't be found and
        /// -2 when the loaded text is empty.
        /// </summary>
        private static int PP_AddFileName(CLDetails clDetails, PPFileType fileType, string strFile)
        {
            try
            {
                // Names are compared as given apart from case, so "a.stp" and "A.STP" share one
                // entry, while "a.stp" and ".\a.stp" are loaded twice.
                for (int i = 0; i < clDetails.PPDetails.ScriptDetailsAll.Count; i++)
                {
                    /* Return with current value if already found */
                    if (string.Compare(clDetails.PPDetails.ScriptDetailsAll[i].StrFullFileName, strFile, true) == 0)
                    {
                        return i;
                    }
                }
                /* Avoid infinite loops */
                if (clDetails.PPDetails.ScriptDetailsAll.Count == 1000)
                {
                    PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Setup files (scripts)");
                }
                /* If required, load in these scripts from file, preferably the path in the main script */
                PPScriptDetails ppScriptDetails = new PPScriptDetails
                {
                    StrFullFileName = strFile,
                };
                // Relative names are looked up first in the setup folder and then in the shared CL
                // folder under common application data. Path.Combine drops the setup folder when
                // the name is already rooted.
                string strScriptFullFile = Path.Combine(clDetails.StrSetupDir, strFile);
                if (!File.Exists(strScriptFullFile))
                {
                    /* For Insert, try in CL "programs" to store best copy */
                    string strCLProgram = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                    strCLProgram = Path.Combine(strCLProgram, "CL");
                    if (Directory.Exists(strCLProgram))
                    {
                        string strCLFile = Path.Combine(strCLProgram, strFile);
                        if (File.Exists(strCLFile))
                        {
                            strScriptFullFile = strCLFile;
                            CLGeneral.CLineToLog(clDetails, "Reading insert file from " + strScriptFullFile);
                        }
                        else
                        {
                            // The error names the path tried in the setup folder, not the one in
                            // the shared folder.
                            PP_Error(clDetails, CLTexts.PPERR_File_Open, strScriptFullFile);
                            return -1;
                        }
                    }
                    else
                    {
                        PP_Error(clDetails, CLTexts.PPERR_File_Open, strScriptFullFile);
                        return -1;
                    }
                }
                // Only scripts and CSV files are read as text. Spreadsheet entries keep just the
                // name, which is used as the handle the DB index refers to.
                if (fileType == PPFileType.Script || fileType == PPFileType.CSV)
                {
                    // ReadAllText detects the encoding from a byte order mark, and otherwise reads
                    // the file as UTF-8.
                    ppScriptDetails.StrScriptSyntax = File.ReadAllText(strScriptFullFile);
                    /* Add carriage return and new line for benefit of CSV file processing */
                    if (!ppScriptDetails.StrScriptSyntax.EndsWith(Environment.NewLine))
                    {
                        // For example "a,b" becomes "a,b" plus NewLine, so the last CSV row still
                        // ends with a line break that closes its last cell.
                        ppScriptDetails.StrScriptSyntax = ppScriptDetails.StrScriptSyntax + Environment.NewLine;
                    }
                    // The text always ends with a line end, so its length can no longer be 0 at
                    // this point.
                    if (ppScriptDetails.StrScriptSyntax.Length == 0)
                    {
                        CLGeneral.PPShowError(clDetails, CLTexts.PPERR_File_Empty, strScriptFullFile);
                        return -2;
                    }
                }
                // For spreadsheet entries StrScriptSyntax is not assigned here. Only the name is
                // used, as the handle that a DB index refers to.
                clDetails.PPDetails.ScriptDetailsAll.Add(ppScriptDetails);
                // The new entry's position is the count minus 1. Callers store it as a FileNumber
                // or as an index value.
                return clDetails.PPDetails.ScriptDetailsAll.Count - 1;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PPNAddFileName", e.Message);
            }
            return -1;
        }
        /// <summary>
        /// Reads a name, which is a letter followed by letters or digits, or else a number with no
        /// leading 0 when a data set is expected. Commands in the middle of the name are expanded
        /// first, so a name can be built from other values. Returns the index number, or -1 on
        /// error.
        /// </summary>
        private static int PP_GetNameFromScript(CLDetails clDetails, PPIndexType IndexType)
        {
            // Leading commands are expanded before the first character is checked. For example, a
            // name given entirely by [@part], where part holds "Total", is read as Total.
            while (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
            {
                if (PP_GetCommand(clDetails, false) != 0)
                {
                    return -1;
                }
            }
            /* Name or number (only allowed if IndexType is DataSet) to end with name or digit, no spaces, not blank */
            bool DefinitelyDigit = false;
            StringBuilder sbData = new StringBuilder();
            // Only letters start a name. Digits are allowed only where a data set is expected, so
            // "3" can name data set 3 while "03" is rejected.
            if (char.IsLetter(clDetails.PPDetails.ScriptDetailsCurrent.NextChar))
            {
                sbData.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
                if (!PP_GetNextChar(clDetails))
                {
                    return -1;
                }
            }
            else if (IndexType == PPIndexType.DataSet && char.IsDigit(clDetails.PPDetails.ScriptDetailsCurrent.NextChar) && clDetails.PPDetails.ScriptDetailsCurrent.NextChar != '0')
            {
                DefinitelyDigit = true;
                sbData.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
                if (!PP_GetNextChar(clDetails))
                {
                    return -1;
                }
            }
            else
            {
                PP_ShowCharError(clDetails, CLTexts.PPERR_Index_Faulty);
                return -1;
            }

            // Later characters can be letters or digits. A name that started with a digit takes
            // only digits, so "3a" reads as "3" and leaves 'a' as NextChar.
            while (true)
            {
                if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
                {
                    // A command in the middle of a name is expanded, and its output is read next
                    // as more name characters. For example "Col[@n]" with n holding 2 reads as
                    // "Col2".
                    if (PP_GetCommand(clDetails, false) != 0)
                    {
                        return -1;
                    }
                    // After the expansion the loop checks the new NextChar, which is the first
                    // character of the command's output.
                    continue;
                }
                if (Char.IsDigit(clDetails.PPDetails.ScriptDetailsCurrent.NextChar))
                {
                    sbData.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
                    if (!PP_GetNextChar(clDetails))
                    {
                        return -1;
                    }
                }
                else if (!DefinitelyDigit && Char.IsLetter(clDetails.PPDetails.ScriptDetailsCurrent.NextChar))
                {
                    sbData.Append(clDetails.PPDetails.ScriptDetailsCurrent.NextChar);
                    if (!PP_GetNextChar(clDetails))
                    {
                        return -1;
                    }
                }
                else
                {
                    // Any other character ends the name and is left as NextChar for the caller,
                    // for example the '=' in "X=1" or the '.' in "d.2".
                    break;
                }
                // The warning is given once, when the name reaches 50 characters, and reading goes
                // on after it.
                if (sbData.Length == 50)
                {
                    PP_Warning(clDetails, CLTexts.PPWAR_Index_LongName, sbData.ToString());
                }
            }
            // Numbered data sets are stored with their digits as the name, so "3" finds or creates
            // an index named "3".
            return PPFindName(clDetails, sbData.ToString(), IndexType);
        }
        /// <summary>
        /// Finds a name without regard to case, or adds it when a type is given. Unknown as the
        /// type means the name must already exist. Asking for any other type finds a parameter's
        /// linked argument in its place.
        /// </summary>
        private static int PPFindName(CLDetails clDetails, string StrName, PPIndexType IndexType)
        {
            // A name over 50 characters is still used in full. Only the warning is given.
            if (StrName.Length > 50)
            {
                PP_Warning(clDetails, CLTexts.PPWAR_Index_LongName, StrName);
            }

            /* If already defined, may be right to return the value again */
            List<PPIndexDetails> ppIndexDetails = new List<PPIndexDetails>();
            // The search is a linear pass over all indexes, made every time a name is read.
            for (int n = 0; n < clDetails.PPDetails.IndexDetailsAll.Count; n++)
            {
                ppIndexDetails.Add(clDetails.PPDetails.IndexDetailsAll[n]);
                if (string.Compare(StrName, ppIndexDetails[n].StrName, true) == 0)
                {
                    /* Allow for searching for a parameter, but finding the item it is being replaced with */
                    if (IndexType != PPIndexType.ParameterSB && (ppIndexDetails[n].IndexType == PPIndexType.ParameterSB))
                    {
                        // ReplaceSB holds the linked argument's index plus 1, so 0 means the
                        // parameter has not been linked by a call.
                        int intAlt = ppIndexDetails[n].ReplaceSB - 1;
                        if (intAlt < 0)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Index_Misused, StrName);
                            return -1;
                        }
                        ppIndexDetails[n] = clDetails.PPDetails.IndexDetailsAll[intAlt];
                        /* Check this index is of the right type - inefficient, but only happens once per subroutine call */
                        if (IndexType > PPIndexType.Unknown && ppIndexDetails[n].IndexType != IndexType)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Index_Misused, StrName);
                            return -1;
                        }
                        // The argument's index is returned, so reads and writes through the
                        // parameter act on the argument directly. For example, SET p=4 inside the
                        // body changes the argument given in the call.
                        return intAlt;
                    }
                    else if (IndexType != PPIndexType.Unknown && ppIndexDetails[n].IndexType != IndexType)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Index_Misused, StrName);
                        return -1;
                    }
                    return n;
                }
            }

            // Unknown means the caller needs an existing name, such as LAST, an ASK data set or a
            // call argument. A new name is an error there instead of a new entry.
            if (IndexType == PPIndexType.Unknown)
            {
                PP_Error(clDetails, CLTexts.PPERR_Index_Missing, StrName);
                return -1;
            }
            // A name used for the first time becomes a new entry with no value or text.
            return PP_AddIndex(clDetails, StrName, IndexType);
        }
        private static int PP_AddIndex(CLDetails clDetails, string StrName, PPIndexType IndexType)
        {
            /* Avoid infinite loops */
            if (clDetails.PPDetails.IndexDetailsAll.Count == 10000)
            {
                PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Indexes used");
            }
            // A new entry has no value and no text until a command sets it. The dump shows it as
            // "is null".
            PPIndexDetails ppIndexDetails = new PPIndexDetails
            {
                StrName = StrName,
                IndexType = IndexType
            };
            clDetails.PPDetails.IndexDetailsAll.Add(ppIndexDetails);
            // Entries are only appended here, so an index number, once given out, keeps naming the
            // same entry for the rest of the run.
            return clDetails.PPDetails.IndexDetailsAll.Count - 1;
        }
        /// <summary>
        /// Stores text and also sets a number when the text reads as a whole integer. For example,
        /// "12" and "12." give 12, while "1.5" keeps text only.
        /// </summary>
        private static int PP_SetValueText(PPDetails ppDetails, int nIndex, string StrText)
        {
            PPIndexDetails ppIndexDetails;
            if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
            {
                return -1;
            }
            // HasText is set even for empty text, so [@name] prints nothing for such an index
            // instead of printing stale text.
            ppIndexDetails.HasText = true;
            ppIndexDetails.StrText = StrText;
            // Blank text clears the number, so an index set to ' ' has no value for arithmetic or
            // NULL tests.
            if (string.IsNullOrWhiteSpace(StrText))
            {
                ppIndexDetails.HasValue = false;
                ppIndexDetails.Value = 0;
            }
            else
            {
                if (PP_GetIntegerFromString(StrText, out long lValue))
                {
                    ppIndexDetails.HasValue = true;
                    ppIndexDetails.Value = lValue;
                }
                else
                {
                    ppIndexDetails.HasValue = false;
                    ppIndexDetails.Value = 0;
                }
            }
            return nIndex;
        }
        /// <summary>
        /// Returns the length of the text, or -1 for an index that doesn't exist.
        /// </summary>
        private static int PP_GetIndexText(PPDetails ppDetails, int nIndex, out string strOutput)
        {
            strOutput = "";
            PPIndexDetails ppIndexDetails;
            if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
            {
                return -1;
            }
            // The returned length lets callers tell an existing index, which gives 0 or more, from
            // one that doesn't exist, which gives -1.
            strOutput = ppIndexDetails.StrText;
            return strOutput.Length;
        }
        /// <summary>
        /// Expands one nested command and then pushes its output so it is read next, before the
        /// text that follows. AcceptBlanks controls whether blanks in that output are skipped.
        /// </summary>
        private static int PP_GetCommand(CLDetails clDetails, bool AcceptBlanks)
        {
            // NextChar is on the '[' here. PP_DoCommand leaves it on the command's closing ']'.
            PP_DoCommand(clDetails, out string strOutput);
            if (clDetails.ClpProgress != CLProgress.Working)
            {
                return -1;
            }
            // A pending ExtraTextNeeded is cleared, so a later PP_GetChunk reads the next
            // character normally instead of reusing the current one.
            if (clDetails.PPDetails.ExtraTextNeeded != PPToDo.No)
            {
                clDetails.PPDetails.ExtraTextNeeded = PPToDo.No;
            }
            if (strOutput.Length > 0)
            {
                // Blanks at the end are dropped so that output used inside a command does not end
                // up as stray characters.
                strOutput = strOutput.TrimEnd();
                // DoPPCode is false, so PP_GetText and PP_GetChunk treat a '[' or ']' in this
                // output as an ordinary character. The output becomes the next characters read,
                // before the text that follows the command.
                if (PP_CommandOutputProcess(clDetails, strOutput, false, AcceptBlanks) != 0)
                {
                    return -1;
                }
            }
            return 0;
        }
        /// <summary>
        /// The output string becomes a new level of in-memory text. The first character is read at
        /// once, so NextChar already holds it when this returns.
        /// </summary>
        private static int PP_CommandOutputProcess(CLDetails clDetails, string strOutput, bool DoPPCode, bool AcceptBlanks)
        {
            /* Avoid infinite loops */
            if (clDetails.PPDetails.InsertScriptDetails.Count == 100)
            {
                // At 100 saved levels a warning is given, and the push still happens.
                PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "[*INSERT] levels");
            }
            // The saved copy is where reading resumes once the whole output has been read.
            clDetails.PPDetails.InsertScriptDetails.Push(clDetails.PPDetails.ScriptDetailsCurrent.Clone());
            PP_LastFewLevelChange(clDetails.PPDetails, true);
            // FileNumber -1 makes PP_GetNextChar read this level from StrPPOutput. AddressEnd is
            // the last index, so an output of 6 characters gives 5.
            clDetails.PPDetails.ScriptDetailsCurrent = new PPScriptProgress
            {
                StrPPOutput = strOutput,
                FileNumber = -1,
                DoPPCode = DoPPCode,
                AddressEnd = strOutput.Length - 1,
                AcceptBlanks = AcceptBlanks
            };
            // Empty output has AddressEnd -1, so this read goes straight back to the saved level.
            // NextChar then becomes the character after the command.
            if (!PP_GetNextChar(clDetails))
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Handles one bracketed command. On entry NextChar is '['. On a normal return NextChar is
        /// the closing ']' and the text it produces is in strOutput. If the result is LeavePP, the
        /// check for the closing ']' is skipped because the handler has already moved the reading
        /// position.
        /// </summary>
        private static void PP_DoCommand(CLDetails clDetails, out string strOutput)
        {
            strOutput = "";
            // Any path that doesn't set a result leaves LeavePP. After an error has been reported,
            // this skips the ']' check, so no second error is added.
            PPCommandResult intResult = PPCommandResult.LeavePP;
            try
            {
                // FileDetailsEntered records the outermost command being run. ThisTimeDetails
                // records the newest one. Both are used for the failure dump.
                if (clDetails.PPDetails.DepthInCode <= 0)
                {
                    clDetails.PPDetails.FileDetailsEntered = clDetails.PPDetails.ScriptDetailsCurrent.Clone();
                }
                clDetails.PPDetails.ThisTimeDetails = clDetails.PPDetails.ScriptDetailsCurrent.Clone();

                // The blank-handling setting of the surrounding text is saved here and restored
                // once the closing ']' has been checked.
                bool AcceptBlanksAtStart = clDetails.PPDetails.ScriptDetailsCurrent.AcceptBlanks;
                // While DepthInCode is above 0, PP_GetNextChar skips unescaped blanks and treats
                // running out of text as a missing ']'.
                clDetails.PPDetails.DepthInCode++;
                StringBuilder sbOutput = new StringBuilder();
                // This moves past the '[' itself.
                if (!PP_GetNextChar(clDetails))
                {
                    intResult = PPCommandResult.CheckAndLeave;
                }
                else
                {
                    // Commands right after '[' are expanded first, so the command text itself can
                    // come from a value. For example "[[@cmd]]" runs whatever cmd's text spells
                    // out.
                    while (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
                    {
                        if (PP_GetCommand(clDetails, false) != 0)
                        {
                            break;
                        }
                    }

                    // A command without '*' is a value reference whose text is copied to the
                    // output.
                    if (!PP_IsNext(clDetails, '*'))
                    {
                        intResult = PP_GetReference(clDetails, sbOutput);
                    }
                    else
                    {
                        // Command keywords and arguments are read with blanks skipped. The
                        // previous setting is put back after the ']' check.
                        clDetails.PPDetails.ScriptDetailsCurrent.AcceptBlanks = false;
                        int intIndex = -1;
                        bool blnHandled = false;
                        // Keywords are matched one character at a time with PP_IsNext, which moves
                        // on only when the character matches. Words with the same first letter,
                        // such as DATA, DO and the DB words, therefore branch on their second
                        // letter.
                        if (PP_IsNext(clDetails, 'A'))
                        {
                            if (PP_MustBeNext(clDetails, "SK"))
                            {
                                intResult = PP_AskCommand(clDetails);
                            }
                        }
                        else if (PP_IsNext(clDetails, 'D'))
                        {
                            if (PP_IsNext(clDetails, 'S'))
                            {
                                // DSEP= takes the next character as the data set separator for
                                // later DATA commands. For example [*DSEP=;] makes ';' separate
                                // items instead of the previous character.
                                if (PP_MustBeNext(clDetails, "EP") && PP_MustBeNext(clDetails, "="))
                                {
                                    clDetails.PPDetails.Terminator = clDetails.PPDetails.ScriptDetailsCurrent.NextChar;
                                    if (PP_GetNextChar(clDetails))
                                    {
                                        intResult = PPCommandResult.CheckAndLeave;
                                    }
                                }
                            }
                            else if (PP_IsNext(clDetails, 'A'))
                            {
                                if (PP_MustBeNext(clDetails, "TA"))
                                {
                                    if ((intIndex = PP_GetNameFromScript(clDetails, PPIndexType.DataSet)) >= 0 && PP_CheckOpenLoops(clDetails, intIndex, 0) >= 0)
                                    {
                                        intResult = PP_DataCommand(clDetails, intIndex);
                                    }
                                }
                            }
                            else if (PP_IsNext(clDetails, 'O'))
                            {
                                if ((intIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                                {
                                    intResult = PPCommandResult.LeavePP;
                                }
                                else if (PP_CheckOpenLoops(clDetails, intIndex, 0) < 0)
                                {
                                    intResult = PPCommandResult.LeavePP;
                                }
                                else
                                {
                                    // More than 20 open loops fails the run. PP_LoopCommand then
                                    // stops at its first read because ClpProgress is no longer
                                    // Working.
                                    if (clDetails.PPDetails.LoopDetailsAll.Count >= 20)
                                    {
                                        PP_Error(clDetails, CLTexts.PPWAR_Limit_Hit, "CLPPMAXLOOPLEVEL");
                                    }
                                    PPLoopDetails ppLoop = new PPLoopDetails
                                    {
                                        LoopIndex = intIndex,
                                        LoopType = PPLoopType.Do,
                                        LoopStackLevel = clDetails.PPDetails.StackLevel,
                                        TimesRound = 1
                                    };
                                    intResult = PP_LoopCommand(clDetails, ppLoop, intIndex);
                                }
                            }
                            else
                            {
                                // The DB words are DBOPEN, DBCLOSE, DBCOLUMN, DBFINDROW, DBLOOP,
                                // DBLINES and DBEND. blnHandled records that a later letter
                                // matched, so the branches after it don't try again on characters
                                // that have already been used.
                                if (PP_IsNext(clDetails, 'B'))
                                {
                                    if (PP_IsNext(clDetails, 'O'))
                                    {
                                        blnHandled = true;
                                        if (PP_MustBeNext(clDetails, "PEN"))
                                        {
                                            intResult = PP_DB_Open(clDetails);
                                        }
                                    }
                                    // 'C' leads to CLOSE or COLUMN, which are told apart by the
                                    // third letter.
                                    if (!blnHandled && PP_IsNext(clDetails, 'C'))
                                    {
                                        if (PP_IsNext(clDetails, 'L'))
                                        {
                                            blnHandled = true;
                                            if (PP_MustBeNext(clDetails, "OSE"))
                                            {
                                                intResult = PP_DB_Close(clDetails);
                                            }
                                        }
                                        else if (PP_IsNext(clDetails, 'O'))
                                        {
                                            blnHandled = true;
                                            if (PP_MustBeNext(clDetails, "LUMN"))
                                            {
                                                intResult = PP_DB_Column(clDetails);
                                            }
                                        }
                                    }
                                    if (!blnHandled && PP_IsNext(clDetails, 'F'))
                                    {
                                        blnHandled = true;
                                        if (PP_MustBeNext(clDetails, "INDROW"))
                                        {
                                            intResult = PP_DB_FindRow(clDetails);
                                        }
                                    }
                                    // 'L' leads to LOOP or LINES, which are told apart by their
                                    // second letter.
                                    if (!blnHandled && PP_IsNext(clDetails, 'L'))
                                    {
                                        if (PP_IsNext(clDetails, 'O'))
                                        {
                                            blnHandled = true;
                                            if (PP_MustBeNext(clDetails, "OP"))
                                            {
                                                intResult = PP_DB_Table(clDetails);
                                            }
                                        }
                                        else if (PP_IsNext(clDetails, 'I'))
                                        {
                                            blnHandled = true;
                                            if (PP_MustBeNext(clDetails, "NES"))
                                            {
                                                intResult = PP_DB_Lines(clDetails);
                                            }
                                        }
                                    }
                                    if (!blnHandled && PP_IsNext(clDetails, 'E'))
                                    {
                                        blnHandled = true;
                                        if (PP_MustBeNext(clDetails, "ND"))
                                        {
                                            intResult = PP_DB_End(clDetails);
                                        }
                                    }
                                }
                                // A 'B' that matched none of the DB words, or a 'D' followed by
                                // anything other than S, A, O or B, is reported at the current
                                // character.
                                if (!blnHandled)
                                {
                                    PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                                }
                            }
                        }
                        else if (PP_IsNext(clDetails, 'E'))
                        {
                            if (PP_MustBeNext(clDetails, "ND"))
                            {
                                // END with no open loop at all is an error.
                                if (clDetails.PPDetails.LoopDetailsAll.Count < 1)
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*END");
                                }
                                else
                                {
                                    PPLoopDetails ppPeek = clDetails.PPDetails.LoopDetailsAll.Peek();
                                    int intCurrentIndex = ppPeek.LoopIndex;
                                    // END must name the innermost open loop. For example, after
                                    // [*DO i=...] and then [*FOR k=...], the next END must be
                                    // [*END k].
                                    if ((intIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) >= 0)
                                    {
                                        if (intIndex != intCurrentIndex)
                                        {
                                            PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*END");
                                        }
                                        else if (ppPeek.LastTime != 0)
                                        {
                                            intResult = PP_Loop_End(clDetails, ppPeek, intCurrentIndex);
                                        }
                                        else
                                        {
                                            bool blnLoopEnded = false;
                                            if (ppPeek.LoopType == PPLoopType.Do)
                                            {
                                                long lIndex = PP_GetIndexValue(clDetails, intCurrentIndex);
                                                // A DO loop ends when the value steps past the end
                                                // value, so with 1:10:3 it runs for 1, 4, 7 and 10.
                                                lIndex += ppPeek.LoopIncrement;
                                                // The stepped value is stored before the end test.
                                                // When the loop ends, PP_Loop_End clears it anyway,
                                                // so the value past the end is never seen by later
                                                // text.
                                                PP_SetValueLong(clDetails.PPDetails, intCurrentIndex, true, lIndex);
                                                if (ppPeek.LoopIncrement > 0)
                                                {
                                                    blnLoopEnded = PP_GetIndexValue(clDetails, intCurrentIndex) > ppPeek.LoopEndValue;
                                                }
                                                else
                                                {
                                                    // With a negative step the test is reversed. For
                                                    // example, 5:1:-2 runs for 5, 3 and 1, and ends when
                                                    // the value reaches -1.
                                                    blnLoopEnded = PP_GetIndexValue(clDetails, intCurrentIndex) < ppPeek.LoopEndValue;
                                                }
                                            }
                                            if (!blnLoopEnded && ppPeek.LoopType == PPLoopType.For)
                                            {
                                                // For FOR loops LoopIncrement is the 0-based
                                                // position in ForList, and LoopEndValue holds the
                                                // number of entries.
                                                ppPeek.LoopIncrement++;
                                                // For example, with [*FOR k=2:9:4] ForList is 2, 9,
                                                // 4 and LoopEndValue is 3. The first END moves to
                                                // position 1 and sets k to 9, the second sets k to
                                                // 4, and the third ends the loop.
                                                long lIncrementRound = ppPeek.LoopIncrement;
                                                if (lIncrementRound >= ppPeek.LoopEndValue)
                                                {
                                                    blnLoopEnded = true;
                                                }
                                                else
                                                {
                                                    long lFor = ppPeek.ForList[(int)lIncrementRound];
                                                    PP_SetValueLong(clDetails.PPDetails, intCurrentIndex, true, lFor);
                                                }
                                            }
                                            if (blnLoopEnded)
                                            {
                                                intResult = PP_Loop_End(clDetails, ppPeek, intCurrentIndex);
                                            }
                                            else if (ppPeek.LoopType == PPLoopType.DB)
                                            {
                                                PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                                            }
                                            else
                                            {
                                                // To go round again the reading position is set back
                                                // to just after the opening loop command.
                                                clDetails.PPDetails.ScriptDetailsCurrent = ppPeek.FdLoopStart.Clone();
                                                // For DO and FOR loops TimesRound only appears in
                                                // dumps.
                                                ppPeek.TimesRound++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (PP_IsNext(clDetails, 'F'))
                        {
                            if (PP_MustBeNext(clDetails, "OR"))
                            {
                                if ((intIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) >= 0 && PP_CheckOpenLoops(clDetails, intIndex, 0) >= 0)
                                {
                                    if (clDetails.PPDetails.LoopDetailsAll.Count >= 20)
                                    {
                                        PP_Error(clDetails, CLTexts.PPWAR_Limit_Hit, "CLPPMAXLOOPLEVEL");
                                    }
                                    PPLoopDetails ppLoop = new PPLoopDetails
                                    {
                                        LoopType = PPLoopType.For,
                                        LoopIndex = intIndex,
                                        LoopStackLevel = clDetails.PPDetails.StackLevel,
                                        TimesRound = 1
                                    };
                                    intResult = PP_LoopCommand(clDetails, ppLoop, intIndex);
                                }
                            }
                        }
                        else if (PP_IsNext(clDetails, 'H'))
                        {
                            if (PP_MustBeNext(clDetails, "OLD"))
                            {
                                // HOLD removes one pending line break, so the next line joins the
                                // current output line.
                                clDetails.PPDetails.LineToGo--;
                                intResult = PPCommandResult.CheckAndLeave;
                            }
                        }
                        else if (PP_IsNext(clDetails, 'I'))
                        {
                            if (PP_MustBeNext(clDetails, "N"))
                            {
                                bool blnInsert;
                                // INSERT and INCLUDE are the same command. Any other letter after
                                // "IN" also goes to PP_InsertCommand.
                                if (PP_IsNext(clDetails, 'S'))
                                {
                                    blnInsert = PP_MustBeNext(clDetails, "ERT");
                                }
                                else if (PP_IsNext(clDetails, 'C'))
                                {
                                    blnInsert = PP_MustBeNext(clDetails, "LUDE");
                                }
                                else
                                {
                                    // "*IN" by itself is accepted as INSERT.
                                    blnInsert = true;
                                }
                                if (blnInsert)
                                {
                                    intResult = PP_InsertCommand(clDetails);
                                }
                            }
                        }
                        else
                        {
                            // 'L' leads to LINES or LAST.
                            if (PP_IsNext(clDetails, 'L'))
                            {
                                if (PP_IsNext(clDetails, 'I'))
                                {
                                    blnHandled = true;
                                    if (PP_MustBeNext(clDetails, "NES"))
                                    {
                                        intResult = PP_Lines(clDetails);
                                    }
                                }
                                else if (PP_IsNext(clDetails, 'A'))
                                {
                                    blnHandled = true;
                                    if (PP_MustBeNext(clDetails, "ST"))
                                    {
                                        // LAST names an existing loop. Unknown makes an unknown
                                        // name an error rather than a new entry.
                                        int nSBIndex = PP_GetNameFromScript(clDetails, PPIndexType.Unknown);
                                        if (nSBIndex >= 0)
                                        {
                                            PPIndexDetails ppNamed = PP_GetIndexDetails(clDetails.PPDetails, nSBIndex);
                                            if (ppNamed != null)
                                            {
                                                // Only DO/FOR variables, which have the type Normal,
                                                // and table loop variables, of type LoopDB, can be
                                                // marked.
                                                if (ppNamed.IndexType != PPIndexType.Normal && ppNamed.IndexType != PPIndexType.LoopDB)
                                                {
                                                    PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                                                }
                                                else if (PP_CheckOpenLoops(clDetails, nSBIndex, 1) >= 0)
                                                {
                                                    // ElementAt on a Stack counts from the top, so going
                                                    // down from Count-1 visits the oldest loop first.
                                                    // The first loop found with this variable is the one
                                                    // marked.
                                                    for (int i = clDetails.PPDetails.LoopDetailsAll.Count - 1; i >= 0; i--)
                                                    {
                                                        PPLoopDetails ppPeek = clDetails.PPDetails.LoopDetailsAll.ElementAt(i);
                                                        if (ppPeek.LoopIndex == nSBIndex)
                                                        {
                                                            // The mark takes effect at that loop's next END or
                                                            // DBEND, which then closes the loop instead of going
                                                            // round again.
                                                            ppPeek.LastTime = 1;
                                                            break;
                                                        }
                                                    }
                                                    intResult = PPCommandResult.CheckAndLeave;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // NOPPINDB, NOPPINCSV and NOPPINFO switch off expansion in table
                            // cells, expansion in CSV items, and the long INFO history.
                            if (!blnHandled && PP_IsNext(clDetails, 'N'))
                            {
                                // If 'N' is not followed by 'O', PP_MustBeNext has already failed
                                // the run. blnHandled then stops the checks below from reading
                                // further.
                                if (!PP_MustBeNext(clDetails, "O"))
                                {
                                    blnHandled = true;
                                }
                                else if (PP_IsNext(clDetails, 'P'))
                                {
                                    blnHandled = true;
                                    if (PP_MustBeNext(clDetails, "PIN"))
                                    {
                                        if (PP_IsNext(clDetails, 'D'))
                                        {
                                            if (PP_MustBeNext(clDetails, "B"))
                                            {
                                                clDetails.PPDetails.NoPPInDB = true;
                                                intResult = PPCommandResult.CheckAndLeave;
                                            }
                                        }
                                        else if (PP_IsNext(clDetails, 'C'))
                                        {
                                            if (PP_MustBeNext(clDetails, "SV"))
                                            {
                                                clDetails.PPDetails.NoPPInCSV = true;
                                                intResult = PPCommandResult.CheckAndLeave;
                                            }
                                        }
                                        else if (PP_MustBeNext(clDetails, "FO"))
                                        {
                                            // NOPPINFO goes back to the short recent-character
                                            // history and stops the per-line output flush in
                                            // PP_NoCompile.
                                            clDetails.PPDetails.PPInfo = false;
                                            clDetails.PPDetails.LastFewKeep = PPDetails.CLPPLASTFEWMIN;
                                            intResult = PPCommandResult.CheckAndLeave;
                                        }
                                    }
                                }
                            }
                            if (!blnHandled)
                            {
                                // 'S' leads to SET, SKIP, SBDEF, SBCALL, SBEND or SLE.
                                if (PP_IsNext(clDetails, 'S'))
                                {
                                    if (PP_IsNext(clDetails, 'E'))
                                    {
                                        intResult = PP_SetCommand(clDetails);
                                    }
                                    else if (PP_IsNext(clDetails, 'K'))
                                    {
                                        // The 'I' and 'P' are both optional, so SK, SKI and SKIP
                                        // all work.
                                        PP_IsNext(clDetails, 'I');
                                        PP_IsNext(clDetails, 'P');
                                        intResult = PP_SkipCommand(clDetails, false, false);
                                    }
                                    else if (PP_IsNext(clDetails, 'B'))
                                    {
                                        if (PP_IsNext(clDetails, 'D'))
                                        {
                                            if (PP_MustBeNext(clDetails, "EF"))
                                            {
                                                intResult = PP_SB_Def(clDetails);
                                            }
                                        }
                                        else if (PP_IsNext(clDetails, 'C'))
                                        {
                                            if (PP_MustBeNext(clDetails, "ALL"))
                                            {
                                                intResult = PP_SB_Call(clDetails);
                                            }
                                        }
                                        else if (PP_IsNext(clDetails, 'E'))
                                        {
                                            if (PP_MustBeNext(clDetails, "ND"))
                                            {
                                                intResult = PP_SB_End(clDetails);
                                            }
                                        }
                                        else
                                        {
                                            PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                                        }
                                    }
                                    else if (PP_MustBeNext(clDetails, "LE"))
                                    {
                                        if (clDetails.PPDetails.LoopDetailsAll.Count < 1)
                                        {
                                            PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*SLE");
                                        }
                                        else
                                        {
                                            PPLoopDetails ppPeek = clDetails.PPDetails.LoopDetailsAll.Peek();
                                            // SLE covers the text up to the loop's END, which is
                                            // skipped on the last pass. Skipping it also ends the
                                            // loop.
                                            clDetails.PPDetails.LoopLast = ppPeek.LoopIndex;
                                            if (ppPeek.LastTime != 0)
                                            {
                                                intResult = PP_SkipCommand(clDetails, false, true);
                                            }
                                            else if (ppPeek.LoopType == PPLoopType.Do && (ppPeek.LoopIncrement > 0 ? PP_GetIndexValue(clDetails, clDetails.PPDetails.LoopLast) + ppPeek.LoopIncrement > ppPeek.LoopEndValue : PP_GetIndexValue(clDetails, clDetails.PPDetails.LoopLast) + ppPeek.LoopIncrement < ppPeek.LoopEndValue))
                                            {
                                                intResult = PP_SkipCommand(clDetails, false, true);
                                            }
                                            else if (ppPeek.LoopType == PPLoopType.For && (ppPeek.LoopIncrement + 1) >= ppPeek.LoopEndValue)
                                            {
                                                intResult = PP_SkipCommand(clDetails, false, true);
                                            }
                                            else
                                            {
                                                // On any pass but the last, SLE does nothing and the
                                                // text after it is processed normally.
                                                intResult = PPCommandResult.CheckAndLeave;
                                            }
                                        }
                                    }
                                }
                                else if (PP_IsNext(clDetails, 'B'))
                                {
                                    if (PP_MustBeNext(clDetails, "LOCK"))
                                    {
                                        // [*BLOCK ...] takes the same test forms as SKIP. InBlock
                                        // reverses the test's result.
                                        intResult = PP_SkipCommand(clDetails, true, false);
                                    }
                                }
                                else if (PP_IsNext(clDetails, 'P'))
                                {
                                    // 'P' leads to PPINDB, PPINCSV, PPINFO, POP or PUSH. PUSH
                                    // needs no letter check here because PP_PushCommand reads
                                    // "USH".
                                    if (PP_IsNext(clDetails, 'P'))
                                    {
                                        if (PP_MustBeNext(clDetails, "IN"))
                                        {
                                            if (PP_IsNext(clDetails, 'D'))
                                            {
                                                if (PP_MustBeNext(clDetails, "B"))
                                                {
                                                    clDetails.PPDetails.NoPPInDB = false;
                                                    intResult = PPCommandResult.CheckAndLeave;
                                                }
                                            }
                                            else if (PP_IsNext(clDetails, 'C'))
                                            {
                                                if (PP_MustBeNext(clDetails, "SV"))
                                                {
                                                    clDetails.PPDetails.NoPPInCSV = false;
                                                    intResult = PPCommandResult.CheckAndLeave;
                                                }
                                            }
                                            else if (PP_MustBeNext(clDetails, "FO"))
                                            {
                                                // PPINFO turns on the long history, the same as the
                                                // INFO header setting, but unlike that setting it
                                                // doesn't set ShowDetails.
                                                clDetails.PPDetails.PPInfo = true;
                                                clDetails.PPDetails.LastFewKeep = PPDetails.CLPPLASTFEWMAX;
                                                intResult = PPCommandResult.CheckAndLeave;
                                            }
                                        }
                                    }
                                    else if (PP_IsNext(clDetails, 'O'))
                                    {
                                        intResult = PP_PopCommand(clDetails);
                                    }
                                    else
                                    {
                                        intResult = PP_PushCommand(clDetails);
                                    }
                                }
                                else if (char.IsDigit(clDetails.PPDetails.ScriptDetailsCurrent.NextChar) || clDetails.PPDetails.ScriptDetailsCurrent.NextChar == '[')
                                {
                                    // "[*n]" is a label that marks where a SKIP stops. On its own
                                    // it only needs to be readable. "[*nD]" also writes a dump of
                                    // the values.
                                    long lValue = PP_GetArith(clDetails, -1);
                                    if (clDetails.ClpProgress != CLProgress.Working)
                                    {
                                        intResult = PPCommandResult.LeavePP;
                                    }
                                    else
                                    {
                                        if (PP_IsNext(clDetails, 'D'))
                                        {
                                            // The dump goes to the log and doesn't stop the run.
                                            // The value shown is the label's number.
                                            PP_DumpValues(clDetails, true, lValue);
                                        }
                                        intResult = PPCommandResult.CheckAndLeave;
                                    }
                                }
                                else
                                {
                                    PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                                }
                            }
                        }
                    }
                }
                // Every command whose result is not LeavePP must end at an unescaped ']'. NextChar
                // is left on it, and the caller moves past it with its next read.
                if (intResult != PPCommandResult.LeavePP)
                {
                    if (clDetails.PPDetails.EscapeNeeded != PPToDo.No || clDetails.PPDetails.ScriptDetailsCurrent.NextChar != ']')
                    {
                        PP_NotExpectedCharError(clDetails, ']');
                        return;
                    }
                    clDetails.PPDetails.ScriptDetailsCurrent.AcceptBlanks = AcceptBlanksAtStart;
                }
                strOutput = sbOutput.ToString();
                // This returns to the caller's nesting depth. At 0, blanks in plain text are kept
                // again.
                clDetails.PPDetails.DepthInCode--;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DoCommand", e.Message);
            }
            return;
        }
        private static PPCommandResult PP_LoopCommand(CLDetails clDetails, PPLoopDetails loop, int LoopIndex)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                // CountBeforeLoop stores the depth of pushed positions when the loop starts.
                if (loop.CountBeforeLoop == 0)
                {
                    // This records the number of saved reading positions when the loop starts.
                    // PP_Loop_End sets it back to 0.
                    loop.CountBeforeLoop = ppDetails.InsertScriptDetails.Count();
                }
                if (loop.LoopType == PPLoopType.Do)
                {
                    /* Command [*DO {Name}={Value}:{Value}{:{Value}}] */
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // The start value is an expression, for example [*DO i=n+1:20].
                    long lValue = PP_GetArith(clDetails, -1);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // The variable holds its start value before the end expression is read, so the
                    // end expression can refer to it.
                    PP_SetValueLong(ppDetails, LoopIndex, true, lValue);
                    if (!PP_MustBeNext(clDetails, ":"))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    loop.LoopEndValue = PP_GetArith(clDetails, -1);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    /* Default increment is 1 */
                    loop.LoopIncrement = 1;
                    if (PP_IsNext(clDetails, ':'))
                    {
                        loop.LoopIncrement = PP_GetArith(clDetails, -1);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                    }
                    // A step of 0 would never end. A step that points away from the end value is
                    // rejected before the loop starts.
                    if (loop.LoopIncrement == 0)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DO");
                        return PPCommandResult.LeavePP;
                    }
                    if (loop.LoopIncrement > 0)
                    {
                        if (loop.LoopEndValue < lValue)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DO");
                            return PPCommandResult.LeavePP;
                        }
                    }
                    else if (loop.LoopEndValue > lValue)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DO");
                        return PPCommandResult.LeavePP;
                    }
                    // On each repeat, END restores this copy with NextChar on the DO's own ']', so
                    // reading resumes with the text right after the DO command.
                    ppDetails.LoopDetailsAll.Push(loop);
                    // The saved start position is taken after the whole command has been read.
                    loop.FdLoopStart = ppDetails.ScriptDetailsCurrent.Clone();
                }
                else if (loop.LoopType == PPLoopType.For)
                {
                    /* Command [*FOR {Name}={Value}{:{Value}}] */
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // FOR needs at least one value. Values are separated by ':', for example [*FOR
                    // k=3:1:7] runs for 3, then 1, then 7.
                    loop.ForList = new List<long>();
                    do
                    {
                        if (loop.ForList.Count == 10000)
                        {
                            PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Values in [*FOR]");
                        }
                        loop.ForList.Add(PP_GetArith(clDetails, -1));
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                    } while (PP_IsNext(clDetails, ':'));
                    // FOR runs once for each listed value, in order, and begins with the first
                    // one.
                    loop.LoopEndValue = loop.ForList.Count;
                    // The first listed value is set at once, so the loop body sees it on the first
                    // pass.
                    PP_SetValueLong(ppDetails, LoopIndex, true, loop.ForList[0]);
                    loop.LoopIncrement = 0;
                    loop.FdLoopStart = ppDetails.ScriptDetailsCurrent.Clone();
                    ppDetails.LoopDetailsAll.Push(loop);
                }
                // CheckAndLeave makes PP_DoCommand confirm the ']' that closes the DO or FOR
                // command.
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_LoopCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Returns LeavePP when the insert worked, because the position has already moved into the
        /// new file. Returns CheckAndLeave for an empty file so the normal ']' check still runs.
        /// </summary>
        private static PPCommandResult PP_InsertCommand(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                // The file name is read up to the ']' and can be built from commands, for example
                // [*INSERT part[@n]].
                if (PP_GetText(clDetails, out string StrNewScript, null))
                {
                    // A name with no extension is given ".stp".
                    if (string.IsNullOrWhiteSpace(Path.GetExtension(StrNewScript)))
                    {
                        // For example "header" becomes "header.stp", while "header.txt" is kept as
                        // it is.
                        StrNewScript = Path.ChangeExtension(StrNewScript, ".stp");
                    }
                    if (ppDetails.ScriptDetailsCurrent.NextChar != ']')
                    {
                        /* Non-terminated string without *INSERT - technically end of step but best to catch here */
                        PP_NotExpectedCharError(clDetails, ']');
                        return PPCommandResult.LeavePP;
                    }
                    // The ']' is used up here and the blank is what is left behind once the
                    // inserted file has been read.
                    ppDetails.ScriptDetailsCurrent.NextChar = ' ';
                    // After this call the current position is the start of the new file, and the
                    // position after the INSERT command is saved on the stack.
                    int nChanges = PP_InsertFile(clDetails, StrNewScript);
                    if (nChanges < 0)
                    {
                        // IF file is empty, no error
                        if (nChanges == -2)
                        {
                            return PPCommandResult.CheckAndLeave;
                        }
                        return PPCommandResult.LeavePP;
                    }
                }
                return PPCommandResult.LeavePP;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_InsertCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Defines or changes a data set: a list of items kept as locations in the script or in a
        /// CSV file, not as copies of the text. The index holds the position of its first item in
        /// DataSetDetailsAll, and Columns holds the number of items. Options: T= sets the item
        /// separator, B= gives the first item to replace (1-based), M=P runs PP code inside the
        /// items, L= gives the number of items and S skips text up to the next ',' or ')'.
        /// </summary>
        private static PPCommandResult PP_DataCommand(CLDetails clDetails, int nDSIndex)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                PPIndexDetails ppIndexDetails = new PPIndexDetails();
                // The separator starts as the one set by DSEP. T= changes it for this command
                // only.
                char cTerminator = ppDetails.Terminator;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nDSIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                int intColumnsInData = 0;
                bool blnMakeData = false;
                long lDSIndex = 0;
                // A data set index that already has a value exists already. Its first-item
                // position and item count are kept for replacing items with B= or L=.
                if (PP_HasValue(ppDetails, nDSIndex))
                {
                    intColumnsInData = ppIndexDetails.Columns;
                    lDSIndex = PP_GetIndexValue(clDetails, nDSIndex);
                }
                else
                {
                    // On first use, the items are appended to the end of DataSetDetailsAll below.
                    blnMakeData = true;
                }
                bool blnMustProcess = false;
                int intAtColumn = 0;
                int intColumnsKnown = 0;
                // Options sit in parentheses after the name and are separated by commas. For
                // example [*DATA d(T=;,L=3)=a;b;c] uses ';' as the separator and expects 3 items.
                if (PP_IsNext(clDetails, '('))
                {
                    do
                    {
                        if (PP_IsNext(clDetails, 'T'))
                        {
                            if (!PP_MustBeNext(clDetails, "="))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            cTerminator = ppDetails.ScriptDetailsCurrent.NextChar;
                            if (!PP_GetNextChar(clDetails))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            continue;
                        }
                        if (PP_IsNext(clDetails, 'B'))
                        {
                            if (!PP_MustBeNext(clDetails, "="))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            // B= counts from 1, so B=2 starts writing at the second item.
                            intAtColumn = (int)PP_GetArith(clDetails, -1);
                            if (clDetails.ClpProgress != CLProgress.Working)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (intAtColumn <= 0)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Dataset_FaultyValue, "(B=) parameter in data set");
                                return PPCommandResult.LeavePP;
                            }
                            continue;
                        }
                        if (PP_IsNext(clDetails, 'M'))
                        {
                            if (!PP_MustBeNext(clDetails, "="))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (PP_IsNext(clDetails, 'P'))
                            {
                                blnMustProcess = true;
                                continue;
                            }
                            PP_Error(clDetails, CLTexts.PPERR_Inv_Command, "(M=) parameter in data set");
                            return PPCommandResult.LeavePP;
                        }
                        if (PP_IsNext(clDetails, 'L'))
                        {
                            if (!PP_MustBeNext(clDetails, "="))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            intColumnsKnown = (int)PP_GetArith(clDetails, -1);
                            if (clDetails.ClpProgress != CLProgress.Working)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (intColumnsKnown <= 0)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Dataset_FaultyValue, "(L=) parameter in data set");
                            }
                            // An existing data set can only be rewritten with the same length. For
                            // example L=4 on a set of 3 items is an error.
                            if (!blnMakeData)
                            {
                                if (intColumnsKnown != intColumnsInData)
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Dataset_Length, "(L=) parameter in data set");
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            continue;
                        }
                        if (PP_IsNext(clDetails, 'S'))
                        {
                            // S skips the rest of its own option, so "S=anything" is accepted and
                            // ignored up to the next ',' or ')'.
                            while (ppDetails.ScriptDetailsCurrent.NextChar != ',' && ppDetails.ScriptDetailsCurrent.NextChar != ')')
                            {
                                if (!PP_GetNextChar(clDetails))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            continue;
                        }
                        // Any other single character in the option list is taken as the separator,
                        // and it ends the list.
                        if (ppDetails.ScriptDetailsCurrent.NextChar != ')')
                        {
                            cTerminator = ppDetails.ScriptDetailsCurrent.NextChar;
                            if (!PP_GetNextChar(clDetails))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            break;
                        }
                    } while (PP_IsNext(clDetails, ','));
                    if (!PP_MustBeNext(clDetails, ")"))
                    {
                        return PPCommandResult.LeavePP;
                    }
                }
                /* Make sure there is a data set - this happens 1st time, or if no *PP index for it expected */
                if (blnMakeData || (intAtColumn == 0 && intColumnsKnown == 0))
                {
                    // B= past the first item needs L= for a new set, because there are no earlier
                    // items to skip over.
                    if (intAtColumn > 1 && intColumnsKnown == 0)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Dataset_FaultyValue, "(B=) parameter without (L=) in data set");
                        return PPCommandResult.LeavePP;
                    }
                    /* Have a DS index, but no DS set yet - make one, and reserve enough space for it */
                    lDSIndex = ppDetails.DataSetDetailsAll.Count;
                    PP_SetValueLong(ppDetails, nDSIndex, true, lDSIndex);
                    blnMakeData = true;
                }

                PPScriptProgress ppSecondDetails = new PPScriptProgress();
                // With L= on a new set, that many empty items are made first and then filled by
                // position. Fewer values than L= leave the rest empty, and more values are an
                // error.
                if (blnMakeData && intColumnsKnown > 0)
                {
                    /* If user set up the number of columns, create blank entries for them */
                    for (int i = 0; i < intColumnsKnown; i++)
                    {
                        ppSecondDetails = ppDetails.ScriptDetailsCurrent.Clone();
                        ppSecondDetails.DoPPCode = blnMustProcess;
                        // AddressEnd one before Address gives length 0, which is the empty item.
                        ppSecondDetails.AddressEnd = ppSecondDetails.Address - 1;
                        ppDetails.DataSetDetailsAll.Add(ppSecondDetails.Clone());
                    }
                    ppIndexDetails = PP_GetIndexDetails(ppDetails, nDSIndex);
                    if (ppIndexDetails == null)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    ppIndexDetails.Columns = intColumnsKnown;
                    intColumnsInData = intColumnsKnown;
                    blnMakeData = false;
                }
                long lData = lDSIndex;
                int intCol = 0;
                if (intAtColumn > 0)
                {
                    // B= moves both the target item and the column count to that 1-based position.
                    lData = lData + intAtColumn - 1;
                    intCol = intAtColumn - 1;
                }
                /*  ((C="filename") || (C=$Index$)) can add to, or with (B=) or (L=) replace values in, data set */
                if (PP_IsNext(clDetails, 'C'))
                {
                    /* This is loading data from a csv file, instead of explicit text */
                    if (!PP_MustBeNext(clDetails, "SV="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    /* This is a text string as a file name. Expect .csv as an extension */
                    if (!PP_GetText(clDetails, out string DataFile, null))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // The CSV name is taken from the setup folder with ".csv" always added, so the
                    // name in the script has no extension.
                    string DataCSV = "";
                    // Path.Combine with an empty first part gives the setup folder plus the name,
                    // so "prices" becomes "prices.csv" in the setup folder.
                    DataCSV = Path.Combine(DataCSV, clDetails.StrSetupDir, DataFile);
                    DataCSV += ".csv";
                    int nIndexCSV = 0;
                    // The file is loaded once per run under its full name, so later DATA commands
                    // on the same file reuse the loaded text.
                    if ((nIndexCSV = PP_AddFileName(clDetails, PPFileType.CSV, DataCSV)) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    /* Work out whether to process the CSV */
                    blnMustProcess = true;
                    // CSV cells are processed as PP code unless NOPPINCSV is in effect.
                    if (ppDetails.NoPPInCSV)
                    {
                        blnMustProcess = false;
                    }
                    // The addresses below index into this text. Every item records FileNumber
                    // nIndexCSV, so PP_GetItemFromDataset reads the cell from it later.
                    string strFileData = ppDetails.ScriptDetailsAll[nIndexCSV].StrScriptSyntax;
                    long lLineNow = 1;
                    long lAddLineStart = 1;
                    long lAdd = 0;
                    long lStartAdd = 0;
                    long lEndAdd = 0;
                    while (true)
                    {
                        // lStartAdd marks where this cell begins. For a quoted cell it stays on
                        // the opening quote.
                        lStartAdd = lAdd;
                        bool blnInQuotes = false;
                        /* Expecting to find start of another cell here */
                        if (strFileData[(int)lAdd] == 0)
                        {
                            break;
                        }
                        // Blanks before a cell are passed over, and the cell start moves with
                        // them.
                        if (strFileData[(int)lAdd] == ' ')
                        {
                            lAdd++;
                            continue;
                        }
                        if (strFileData[(int)lAdd] == '"')
                        {
                            lAdd++;
                            blnInQuotes = true;
                        }
                        /* Stop processing if CSV has more data than reserved space */
                        if (blnMakeData)
                        {
                            if (ppDetails.DataSetDetailsAll.Count == 2000000)
                            {
                                PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Data set items");
                                return PPCommandResult.LeavePP;
                            }
                        }
                        else
                        {
                            // When replacing, more cells than the set holds is an error. For
                            // example, a row of 4 cells into a set of 3 fails at the fourth.
                            if (intCol >= intColumnsInData)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Dataset_Length, "Data set item replacement");
                                return PPCommandResult.LeavePP;
                            }
                        }

                        long lStringLength = 0;
                        bool blnSuccess = false;
                        // This scans the cell up to its end: the separator, a line break, the
                        // closing quote or NUL.
                        while (true)
                        {
                            if (strFileData[(int)lAdd] == 0)
                            {
                                break;
                            }
                            // A line break ends the cell as well as the row. Cells are added in
                            // one flat list, row by row.
                            if (strFileData[(int)lAdd] == '\r' || strFileData[(int)lAdd] == '\n')
                            {
                                lEndAdd = lAdd - 1;
                                lAddLineStart = lAdd++;
                                lLineNow++;
                                break;
                            }
                            if (blnInQuotes)
                            {
                                // For a quoted cell the item ends before the closing quote.
                                // Anything after the quote and before the separator is ignored.
                                if (strFileData[(int)lAdd] == '"')
                                {
                                    lEndAdd = lAdd - 1;
                                    lAdd++;
                                    while (strFileData[(int)lAdd] != cTerminator && strFileData[(int)lAdd] != '\r' && strFileData[(int)lAdd] != '\n')
                                    {
                                        lAdd++;
                                    }
                                    if (strFileData[(int)lAdd] != cTerminator)
                                    {
                                        break;
                                    }
                                    lAdd++;
                                    blnSuccess = true;
                                    break;
                                }
                                else
                                {
                                    ppSecondDetails.AddressEnd = lAdd;
                                }
                            }
                            else if (strFileData[(int)lAdd] == cTerminator)
                            {
                                lEndAdd = lAdd - 1;
                                lAdd++;
                                blnSuccess = true;
                                break;
                            }
                            lAdd++;
                            lStringLength++;
                        }
                        // This stops the scan once the position has run past the loaded text.
                        if (lAdd >= strFileData.Length)
                        {
                            break;
                        }
                        // The item points at the cell's text inside the loaded CSV. For a quoted
                        // cell, Address is the opening quote.
                        ppSecondDetails = new PPScriptProgress
                        {
                            LineNow = lLineNow,
                            AddLineStart = lAddLineStart,
                            Address = lStartAdd,
                            AddressEnd = lEndAdd,
                            FileNumber = nIndexCSV,
                            DoPPCode = blnMustProcess,
                            NextChar = strFileData[(int)lStartAdd]
                        };
                        // A new set appends the item. A replacement writes the item in place and
                        // moves lData on to the next entry.
                        if (blnMakeData)
                        {
                            ppDetails.DataSetDetailsAll.Add(ppSecondDetails.Clone());
                        }
                        else
                        {
                            ppDetails.DataSetDetailsAll[(int)lData++] = ppSecondDetails.Clone();
                        }
                        intCol++;
                        // After a line break, blanks and further line ends are passed over, so
                        // blank lines in the CSV add no items.
                        if (!blnSuccess)
                        {
                            if (strFileData[(int)lAdd] == 0)
                            {
                                break;
                            }
                            while (lAdd < strFileData.Length - 1 && (strFileData[(int)lAdd] == ' ' || strFileData[(int)lAdd] == '\r' || strFileData[(int)lAdd] == '\n'))
                            {
                                lAdd++;
                            }
                            if (strFileData[(int)lAdd] == 0)
                            {
                                break;
                            }
                        }
                    }
                    /* ==============================================================================================
                     * End of reading from CSV file
                     * ==============================================================================================*/
                }
                else
                {
                    // Inline items follow '=' and run to the command's ']'. For example, with ','
                    // as the separator, [*DATA d=red,green,blue] makes 3 items.
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    bool blnFinal = false;
                    while (true)
                    {
                        /* Ignore blanks at *DATA start now, to allow the 'risky' [..[] etc on next lines */
                        if (PP_IsNext(clDetails, ' ') || PP_IsNext(clDetails, '\t'))
                        {
                            continue;
                        }
                        if (blnMakeData)
                        {
                            if (ppDetails.DataSetDetailsAll.Count == 2000000)
                            {
                                PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Data set items");
                                return PPCommandResult.LeavePP;
                            }
                        }
                        else
                        {
                            if (intCol >= intColumnsInData)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Dataset_Length, "Data set item replacement");
                                return PPCommandResult.LeavePP;
                            }
                            ppSecondDetails = ppDetails.DataSetDetailsAll[(int)lData++];
                        }
                        bool AcceptBlanksAtStart = ppDetails.ScriptDetailsCurrent.AcceptBlanks;
                        // Inside an item blanks are part of the text, so they are kept.
                        ppDetails.ScriptDetailsCurrent.AcceptBlanks = true;
                        // The item is a copy of the reading position, so it records where its text
                        // lies in the script or output rather than the text itself.
                        ppSecondDetails = ppDetails.ScriptDetailsCurrent.Clone();
                        ppSecondDetails.DoPPCode = blnMustProcess;
                        // Address has already moved past NextChar, so the item starts one
                        // character back.
                        ppSecondDetails.Address--;
                        // The item starts empty and grows as characters are read.
                        ppSecondDetails.AddressEnd = ppSecondDetails.Address - 1;
                        int LoopCountAtStart = ppDetails.LoopDetailsAll.Count;
                        int depth = 0;
                        // Bracket depth is tracked so that separators or ']' inside nested
                        // commands don't end the item. The unescaped ']' at depth 0 ends the last
                        // item and the command.
                        while (true)
                        {
                            if (depth == 0 && ppDetails.EscapeNeeded == PPToDo.No)
                            {
                                // The separator ends the item and is passed over, so the next item
                                // starts after it.
                                if (ppDetails.ScriptDetailsCurrent.NextChar == cTerminator)
                                {
                                    if (!PP_GetNextChar(clDetails))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    break;
                                }
                                // The closing ']' at depth 0 ends both the item and the list. It
                                // is left in NextChar for the ']' check in PP_DoCommand.
                                if (ppDetails.ScriptDetailsCurrent.NextChar == ']')
                                {
                                    blnFinal = true;
                                    break;
                                }
                            }
                            // The end of the item only moves forward while no loop has been opened
                            // inside it, so the item stays within one reading position.
                            if (LoopCountAtStart == ppDetails.LoopDetailsAll.Count)
                            {
                                ppSecondDetails.AddressEnd = ppDetails.ScriptDetailsCurrent.Address - 1;
                            }
                            if (ppDetails.EscapeNeeded == PPToDo.No)
                            {
                                // A ']' inside the item closes a nested command and lowers the
                                // depth. These brackets are kept in the item text and run when the
                                // item is referenced, if M=P allows it.
                                if (ppDetails.ScriptDetailsCurrent.NextChar == ']')
                                {
                                    depth--;
                                    if (PP_GetNextChar(clDetails))
                                    {
                                        continue;
                                    }
                                    return PPCommandResult.LeavePP;
                                }
                                // The command inside the item is not run now. Only its depth is
                                // counted, so "[@x]" stays as text in the item.
                                if (ppDetails.ScriptDetailsCurrent.NextChar == '[')
                                {
                                    depth++;
                                    if (PP_GetNextChar(clDetails))
                                    {
                                        continue;
                                    }
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            if (!PP_GetNextChar(clDetails))
                            {
                                return PPCommandResult.LeavePP;
                            }
                        }
                        if (blnMakeData)
                        {
                            ppDetails.DataSetDetailsAll.Add(ppSecondDetails.Clone());
                        }
                        else
                        {
                            // lData was already moved on when the entry was fetched, so the item
                            // just read belongs one entry back.
                            ppDetails.DataSetDetailsAll[(int)lData - 1] = ppSecondDetails.Clone();
                        }
                        ppDetails.ScriptDetailsCurrent.AcceptBlanks = AcceptBlanksAtStart;
                        intCol++;
                        if (blnFinal)
                        {
                            break;
                        }
                    }
                }
                if (blnMakeData)
                {
                    ppIndexDetails = PP_GetIndexDetails(ppDetails, nDSIndex);
                    if (ppIndexDetails == null)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // Columns counts the items read. PP_SetReference uses it for the 1..Columns
                    // range check and for "#".
                    ppIndexDetails.Columns = intCol;
                }
                // Line breaks inside the data text are dropped from the output.
                ppDetails.LineToGo = 0;
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DataCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Fills AskDetails and shows the prompt unless running silently. (M) asks for several
        /// answers into a data set. "=set" takes a single choice from a data set. No '=' asks for a
        /// plain value.
        /// </summary>
        private static PPCommandResult PP_AskCommand(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*ASK=...] or [*ASK (M)=] */
                PPAskDetails ppAskDetails = ppDetails.AskDetails;
                ppAskDetails.AskType = PPAskType.Unknown;
                if (PP_IsNext(clDetails, '('))
                {
                    /* We are asking for a data set - only allow for multi */
                    if (!PP_MustBeNext(clDetails, "M)"))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if ((ppAskDetails.AskDataSetOut = PP_GetNameFromScript(clDetails, PPIndexType.DataSet)) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (PP_CheckOpenLoops(clDetails, ppAskDetails.AskDataSetOut, 0) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    ppAskDetails.AskType = PPAskType.Multi;
                }
                else
                {
                    /* We are asking for an index - value or multi */
                    if ((ppDetails.AskDetails.AskIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (PP_CheckOpenLoops(clDetails, ppAskDetails.AskIndex, 0) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    ppAskDetails.AskType = PPAskType.Unknown;
                }
                /* If not called [*ASK] or [*ASK (M)] then use qualifier to work out type requested */
                if (PP_IsNext(clDetails, '='))
                {
                    if (ppAskDetails.AskType == PPAskType.Unknown)
                    {
                        ppAskDetails.AskType = PPAskType.Single;
                    }
                    /* Allow for names or numbers - always have to find it as a number */
                    if (char.IsLetter(ppDetails.ScriptDetailsCurrent.NextChar))
                    {
                        if ((ppAskDetails.AskDataSet = PP_GetNameFromScript(clDetails, PPIndexType.Unknown)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                    }
                    else
                    {
                        long lDataSet = PP_GetArith(clDetails, -1);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // For example 3 becomes the name "3", which must already exist, as a data
                        // set.
                        string strDataSet = Convert.ToString(lDataSet);
                        ppAskDetails.AskDataSet = PPFindName(clDetails, strDataSet, PPIndexType.Unknown);
                        if (ppAskDetails.AskDataSet < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                    }
                    /* The index given is used as the limit in an ASK single, so it has to be the right type */
                    PPIndexDetails ppIndexDetails;
                    if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, ppAskDetails.AskDataSet)) == null)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // The index named after '=' must be a data set. A plain value index there is
                    // an error.
                    if (ppIndexDetails.IndexType != PPIndexType.DataSet)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Index_Misused, ppIndexDetails.StrName);
                        return PPCommandResult.LeavePP;
                    }
                }
                else if (ppAskDetails.AskType == PPAskType.Multi)
                {
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                }
                else
                {
                    // [*ASK name] with nothing after it asks for a plain value.
                    ppAskDetails.AskType = PPAskType.Value;
                }
                // With Silent above 1 no prompt is shown, and the answer index keeps what it held.
                if (clDetails.Silent <= 1)
                {
                    PP_ShowAsk(clDetails);
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DataCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Runs one or more assignments separated by commas. The value can be quoted text, a %query
        /// on the compiled questionnaire or start time, a data set item, a table cell, or an
        /// arithmetic expression.
        /// </summary>
        private static PPCommandResult PP_SetCommand(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*SET {Name}={Value} or '{Text}' or %{Query} {,{Name}=...}] */
                if (!PP_MustBeNext(clDetails, "T"))
                {
                    return PPCommandResult.LeavePP;
                }
                // Each pass handles one name=value, and a ',' after a value starts the next. For
                // example [*SET a=1,b='x'] sets both.
                while (true)
                {
                    int nIndex;
                    if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    int nCSMIndex = -1;
                    PPIndexDetails ppIndexDetails;
                    // Quoted text is stored as text, and also as a number when it reads as a whole
                    // integer, through PP_SetValueText.
                    if (ppDetails.ScriptDetailsCurrent.NextChar == '\'')
                    {
                        /* Is a string in single quotes, to be loaded into index as text */
                        if (!PP_GetText(clDetails, out string strText, ","))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        PP_SetValueText(ppDetails, nIndex, strText);
                        if (PP_IsNext(clDetails, ','))
                        {
                            continue;
                        }
                        break;
                    }
                    // %ITEMS($name), %ROWS(#table), %COLS(#table) and %START... read counts from
                    // the compiled data, or parts of the run's start time.
                    if (PP_IsNext(clDetails, '%'))
                    {
                        /* Is a query to be tried on Companion */
                        PPFunction ppCSMFunction = PPFunction.Unknown;
                        if (PP_IsNext(clDetails, 'I'))
                        {
                            /* Query for number of items in a question or variable's Response List */
                            if (!PP_MustBeNext(clDetails, "TEMS($"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            ppCSMFunction = PPFunction.Items;
                        }
                        else if (PP_IsNext(clDetails, 'R'))
                        {
                            /* Query for number of rows in a table */
                            if (!PP_MustBeNext(clDetails, "OWS(#"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            ppCSMFunction = PPFunction.Rows;
                        }
                        else if (PP_IsNext(clDetails, 'C'))
                        {
                            /* Query for number of columns in a table  */
                            if (!PP_MustBeNext(clDetails, "OLS(#"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            ppCSMFunction = PPFunction.Cols;
                        }
                        else if (PP_IsNext(clDetails, 'S'))
                        {
                            /* Query for start info details of date and time, year, month, day and second ... */
                            if (!PP_MustBeNext(clDetails, "TART"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            ppCSMFunction = PPFunction.StartInfo;
                        }
                        if (ppCSMFunction == PPFunction.Unknown)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                            return PPCommandResult.LeavePP;
                        }
                        if (ppCSMFunction != PPFunction.StartInfo)
                        {
                            // The name runs up to ')', which must then follow.
                            if (!PP_GetText(clDetails, out string strText, ")"))
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                                return PPCommandResult.LeavePP;
                            }
                            if (!PP_MustBeNext(clDetails, ")"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (ppCSMFunction == PPFunction.Items)
                            {
                                // Items gives the number of answers in a question or variable's
                                // response list. If nothing matching is found, it is an error.
                                bool blnFound = false;
                                if (clDetails.Pdp != null)
                                {
                                    if (clDetails.Pdp.Entries != null && clDetails.Pdp.Entries.Count > 0)
                                    {
                                        Entry Found = clDetails.Pdp.FindEntry(strText);
                                        if (Found != null && Found.IsQuestionOrVariable)
                                        {
                                            QueVarEntry FoundQVE = (QueVarEntry)Found;
                                            if (FoundQVE.HasResponseFromList)
                                            {
                                                blnFound = true;
                                                PP_SetValueLong(ppDetails, nIndex, true, FoundQVE.ResponseList.Count);
                                            }
                                        }
                                    }
                                }
                                if (!blnFound)
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Compiler_Item, strText);
                                }
                            }
                            else
                            {
                                // ROWS and COLS use the count of the response list on the table's
                                // row or column entry. A table that isn't found, or has no such
                                // list, is an error.
                                bool blnFound = false;
                                if (clDetails.Tdc != null)
                                {
                                    if (clDetails.Tdc.TcList != null && clDetails.Tdc.TcList.Count > 0)
                                    {
                                        TableClassic tFound = clDetails.Tdc.GetTable(strText);
                                        if (tFound != null)
                                        {
                                            if (ppCSMFunction == PPFunction.Rows)
                                            {
                                                if (tFound.EntryRow != null)
                                                {
                                                    QueVarEntry qveFound = (QueVarEntry)tFound.EntryRow;
                                                    if (qveFound.HasResponseFromList)
                                                    {
                                                        blnFound = true;
                                                        PP_SetValueLong(ppDetails, nIndex, true, qveFound.ResponseList.Count);
                                                    }
                                                }
                                            }
                                            else if (ppCSMFunction == PPFunction.Cols)
                                            {
                                                if (tFound.EntryCol != null)
                                                {
                                                    QueVarEntry qveFound = (QueVarEntry)tFound.EntryCol;
                                                    if (qveFound.HasResponseFromList)
                                                    {
                                                        blnFound = true;
                                                        PP_SetValueLong(ppDetails, nIndex, true, qveFound.ResponseList.Count);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (!blnFound)
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Compiler_Item, strText);
                                }
                            }
                        }
                        // START reads a part of the run's start time, for example %STARTMONTH
                        // gives 1 to 12. %STARTSETUPPATH and %STARTSETUPFILE give the setup folder
                        // and file as text.
                        if (ppCSMFunction == PPFunction.StartInfo)
                        {
                            if (PP_IsNext(clDetails, 'Y'))
                            {
                                if (!PP_MustBeNext(clDetails, "EAR"))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                                PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Year);
                            }
                            else if (PP_IsNext(clDetails, 'M'))
                            {
                                if (PP_IsNext(clDetails, 'O'))
                                {
                                    if (!PP_MustBeNext(clDetails, "NTH"))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Month);
                                }
                                else if (PP_IsNext(clDetails, 'I'))
                                {
                                    if (!PP_MustBeNext(clDetails, "NUTE"))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Minute);
                                }
                                else
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            else if (PP_IsNext(clDetails, 'D'))
                            {
                                if (!PP_MustBeNext(clDetails, "AY"))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                                PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Day);
                            }
                            else if (PP_IsNext(clDetails, 'H'))
                            {
                                if (!PP_MustBeNext(clDetails, "OUR"))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                                PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Hour);
                            }
                            else if (PP_IsNext(clDetails, 'S'))
                            {
                                if (!PP_MustBeNext(clDetails, "E"))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                                if (PP_IsNext(clDetails, 'C'))
                                {
                                    if (!PP_MustBeNext(clDetails, "OND"))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    PP_SetValueLong(ppDetails, nIndex, true, clDetails.StartDateTime.Second);
                                }
                                else if (PP_IsNext(clDetails, 'T'))
                                {
                                    if (!PP_MustBeNext(clDetails, "UP"))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    if (PP_IsNext(clDetails, 'P'))
                                    {
                                        if (!PP_MustBeNext(clDetails, "ATH"))
                                        {
                                            return PPCommandResult.LeavePP;
                                        }
                                        // These two store text, so the index has no number unless
                                        // the text reads as a whole integer.
                                        PP_SetValueText(ppDetails, nIndex, clDetails.StrSetupDir);
                                    }
                                    else if (PP_IsNext(clDetails, 'F'))
                                    {
                                        if (!PP_MustBeNext(clDetails, "ILE"))
                                        {
                                            return PPCommandResult.LeavePP;
                                        }
                                        PP_SetValueText(ppDetails, nIndex, clDetails.StrSetupFile);
                                    }
                                    else
                                    {
                                        PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                                        return PPCommandResult.LeavePP;
                                    }
                                }
                                else
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            else
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Call_Faulty, null);
                                return PPCommandResult.LeavePP;
                            }
                        }
                        if (PP_IsNext(clDetails, ','))
                        {
                            continue;
                        }
                        break;
                    }
                    nCSMIndex = -1;
                    // A name that starts with a letter might be a data set or table rather than a
                    // number, so its type is checked before it is treated as the start of an
                    // expression.
                    if (char.IsLetter(ppDetails.ScriptDetailsCurrent.NextChar))
                    {
                        if ((nCSMIndex = PP_GetNameFromScript(clDetails, PPIndexType.Unknown)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nCSMIndex)) == null)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (ppIndexDetails.IndexType == PPIndexType.DataSet || ppIndexDetails.IndexType == PPIndexType.LoopDB)
                        {
                            string strItem = "";
                            // A data set is read as name.item, for example Colours.2 for its
                            // second item.
                            if (ppIndexDetails.IndexType == PPIndexType.DataSet)
                            {
                                if (!PP_MustBeNext(clDetails, "."))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                                if (!PP_SetReference(clDetails, nCSMIndex, 0, out strItem))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            else if (ppIndexDetails.IndexType == PPIndexType.LoopDB)
                            {
                                // A table loop is read as loop.Column, which gives the named cell
                                // of the current row.
                                if (!PP_TableRef(clDetails, nCSMIndex, ",", out strItem))
                                {
                                    return PPCommandResult.LeavePP;
                                }
                            }
                            PP_SetValueText(ppDetails, nIndex, strItem);
                            if (PP_IsNext(clDetails, ','))
                            {
                                continue;
                            }
                            break;
                        }
                        // Any other named type, such as a subroutine or a file handle, can't be
                        // used as a value.
                        if (ppIndexDetails.IndexType != PPIndexType.Normal)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Index_Misused, ppIndexDetails.StrName);
                            return PPCommandResult.LeavePP;
                        }
                    }
                    // The index read above is passed as the first operand, so "X+1" works after
                    // the name X.
                    long lValue = PP_GetArith(clDetails, nCSMIndex);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // "n.i" uses the value n as the name of a data set, for example "3.2" is item
                    // 2 of data set 3.
                    if (PP_IsNext(clDetails, '.'))
                    {
                        /* Take item from specified dataset */
                        if (!PP_SetReference(clDetails, -1, lValue, out string strPPRef))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        PP_SetValueText(ppDetails, nIndex, strPPRef);
                        if (PP_IsNext(clDetails, ','))
                        {
                            continue;
                        }
                        break;
                    }
                    // A plain arithmetic result is stored as a number, along with its text form.
                    PP_SetValueLong(ppDetails, nIndex, true, lValue);
                    if (!PP_IsNext(clDetails, ','))
                    {
                        break;
                    }
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DataCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Clears the loop value. Then it checks that the PUSH level matches the level when the
        /// loop began, and closes the loop.
        /// </summary>
        private static PPCommandResult PP_Loop_End(CLDetails clDetails, PPLoopDetails loopDetails, int LoopIndex)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                // The loop variable has no value after the loop, so arithmetic on it after END
                // reports an unset index.
                PP_SetValueLong(ppDetails, LoopIndex, false, 0);
                if (ppDetails.StackLevel != loopDetails.LoopStackLevel)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Stack_Faulty, null);
                    return PPCommandResult.LeavePP;
                }
                loopDetails.CountBeforeLoop = 0;
                // The loop removed is the innermost one. Callers check that it is the loop being
                // closed.
                ppDetails.LoopDetailsAll.Pop();
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_Loop_End", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// SKIP n jumps forward to the label [*n] and does so unconditionally unless a test
        /// follows. ON a.op.b, NULL, NOTINTEGER, INTEGER, EMPTY and STRING tests decide whether the
        /// jump happens, and BLOCK reverses the result. With doingSLE it skips to the END of the
        /// current loop.
        /// </summary>
        private static PPCommandResult PP_SkipCommand(CLDetails clDetails, bool InBlock, bool doingSLE)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            bool SkipIt = true;
            int CSMQueryType = 0;
            int nDSIndex;
            long lLabel = -1;
            try
            {
                // SLE passes over everything up to the END of the innermost loop. Labels are not
                // looked for.
                if (doingSLE)
                {
                    ppDetails.DoingSLE = true;
                }
                else
                {
                    // A label number is required, for example [*SKIP 5] or [*SKIP 5 ON ...].
                    if (!char.IsDigit(ppDetails.ScriptDetailsCurrent.NextChar))
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Label_Faulty, null);
                        return PPCommandResult.LeavePP;
                    }
                    lLabel = PP_GetArith(clDetails, -1);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // ON a.op.b compares two numbers. For example [*SKIP 3 ON n.GT.10] skips to
                    // [*3] when n is more than 10.
                    if (PP_IsNext(clDetails, 'O'))
                    {
                        if (!PP_MustBeNext(clDetails, "N"))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        long lNumber1 = PP_GetArith(clDetails, -1);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_MustBeNext(clDetails, "."))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // The operator is always two characters, read one at a time and compared
                        // in upper case.
                        StringBuilder testQualifier = new StringBuilder();
                        testQualifier.Append(ppDetails.ScriptDetailsCurrent.NextChar);
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        testQualifier.Append(ppDetails.ScriptDetailsCurrent.NextChar);
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        string strTest = testQualifier.ToString().ToUpper();
                        if (string.Compare("LT", strTest) == 0)
                        {
                            CSMQueryType = 1;
                        }
                        if (string.Compare("GT", strTest) == 0)
                        {
                            CSMQueryType = 2;
                        }
                        if (string.Compare("EQ", strTest) == 0)
                        {
                            CSMQueryType = 3;
                        }
                        if (string.Compare("GE", strTest) == 0)
                        {
                            CSMQueryType = 4;
                        }
                        if (string.Compare("LE", strTest) == 0)
                        {
                            CSMQueryType = 5;
                        }
                        if (string.Compare("NE", strTest) == 0)
                        {
                            CSMQueryType = 6;
                        }
                        if (CSMQueryType == 0)
                        {
                            PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_MustBeNext(clDetails, "."))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        long lNumber2 = PP_GetArith(clDetails, -1);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (CSMQueryType == 1)
                        {
                            SkipIt = (lNumber1 < lNumber2);
                        }
                        else if (CSMQueryType == 2)
                        {
                            SkipIt = (lNumber1 > lNumber2);
                        }
                        else if (CSMQueryType == 3)
                        {
                            SkipIt = (lNumber1 == lNumber2);
                        }
                        else if (CSMQueryType == 4)
                        {
                            SkipIt = (lNumber1 >= lNumber2);
                        }
                        else if (CSMQueryType == 5)
                        {
                            SkipIt = (lNumber1 <= lNumber2);
                        }
                        else if (CSMQueryType == 6)
                        {
                            SkipIt = (lNumber1 != lNumber2);
                        }
                    }
                    else if (PP_IsNext(clDetails, 'N'))
                    {
                        if (PP_IsNext(clDetails, 'O'))
                        {
                            if (!PP_MustBeNext(clDetails, "TINTEGER"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            int nIndex;
                            if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (!PP_TableRef(clDetails, nIndex, null, out string strNumber))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            // NOTINTEGER skips when the cell is empty or not a whole number, for
                            // example "12.5" or "abc". "12.0" counts as a whole number.
                            if (strNumber.Length > 0 && PP_GetIntegerFromString(strNumber, out long Value))
                            {
                                SkipIt = false;
                            }
                            else
                            {
                                SkipIt = true;
                            }
                        }
                        else
                        {
                            if (!PP_MustBeNext(clDetails, "ULL"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if ((nDSIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            /* If not got a value, skip to the end of this index */
                            if (PP_HasValue(ppDetails, nDSIndex))
                            {
                                SkipIt = false;
                            }
                            else
                            {
                                SkipIt = true;
                            }
                        }
                    }
                    else if (PP_IsNext(clDetails, 'E'))
                    {
                        if (!PP_MustBeNext(clDetails, "MPTY"))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        int nDBIndex;
                        if ((nDBIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_TableRef(clDetails, nDBIndex, null, out string strGot))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (strGot.Length == 0)
                        {
                            SkipIt = true;
                        }
                        else
                        {
                            SkipIt = false;
                        }
                    }
                    else if (PP_IsNext(clDetails, 'S'))
                    {
                        if (!PP_MustBeNext(clDetails, "TRING"))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        string StrLeft;
                        if (ppDetails.ScriptDetailsCurrent.NextChar == '\'')
                        {
                            if (!PP_GetText(clDetails, out StrLeft, "."))
                            {
                                return PPCommandResult.LeavePP;
                            }
                        }
                        else
                        {
                            int indItem;
                            if ((indItem = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (!PP_TableRef(clDetails, indItem, ".", out StrLeft))
                            {
                                return PPCommandResult.LeavePP;
                            }
                        }
                        if (!PP_MustBeNext(clDetails, "."))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        StringBuilder testQualifier = new StringBuilder();
                        testQualifier.Append(ppDetails.ScriptDetailsCurrent.NextChar);
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        testQualifier.Append(ppDetails.ScriptDetailsCurrent.NextChar);
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        string strTest = testQualifier.ToString().ToUpper();
                        CSMQueryType = 0;
                        if (string.Compare("LT", strTest) == 0)
                        {
                            CSMQueryType = 1;
                        }
                        if (string.Compare("GT", strTest) == 0)
                        {
                            CSMQueryType = 2;
                        }
                        if (string.Compare("EQ", strTest) == 0)
                        {
                            CSMQueryType = 3;
                        }
                        if (string.Compare("GE", strTest) == 0)
                        {
                            CSMQueryType = 4;
                        }
                        if (string.Compare("LE", strTest) == 0)
                        {
                            CSMQueryType = 5;
                        }
                        if (string.Compare("NE", strTest) == 0)
                        {
                            CSMQueryType = 6;
                        }
                        if (CSMQueryType == 0)
                        {
                            PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_MustBeNext(clDetails, "."))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_GetText(clDetails, out string StrRight, null))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // For example, "apple" against "Banana" gives a negative result, so LT is
                        // true and the skip happens.
                        int nComp = string.Compare(StrLeft, StrRight, true);
                        if (CSMQueryType == 1)
                        {
                            SkipIt = (nComp < 0);
                        }
                        else if (CSMQueryType == 2)
                        {
                            SkipIt = (nComp > 0);
                        }
                        else if (CSMQueryType == 3)
                        {
                            SkipIt = (nComp == 0);
                        }
                        else if (CSMQueryType == 4)
                        {
                            SkipIt = (nComp >= 0);
                        }
                        else if (CSMQueryType == 5)
                        {
                            SkipIt = (nComp <= 0);
                        }
                        else if (CSMQueryType == 6)
                        {
                            SkipIt = (nComp != 0);
                        }
                    }
                    else if (PP_IsNext(clDetails, 'I'))
                    {
                        if (!PP_MustBeNext(clDetails, "NTEGER"))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        int nIndex;
                        if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (!PP_TableRef(clDetails, nIndex, null, out string strNumber))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // INTEGER is the reverse of NOTINTEGER, so a whole-number cell causes the
                        // skip.
                        if (strNumber.Length > 0 && PP_GetIntegerFromString(strNumber, out long Value))
                        {
                            SkipIt = true;
                        }
                        else
                        {
                            SkipIt = false;
                        }
                    }
                    else if (ppDetails.EscapeNeeded != PPToDo.No || ppDetails.ScriptDetailsCurrent.NextChar != ']')
                    {
                        PP_NotExpectedCharError(clDetails, ']');
                        return PPCommandResult.LeavePP;
                    }
                    if (InBlock)
                    {
                        SkipIt = !SkipIt;
                    }
                    // A false test leaves the text in place, and the command ends with its normal
                    // ']' check.
                    if (!SkipIt)
                    {
                        return PPCommandResult.CheckAndLeave;
                    }
                }
                // While skipping, only command starts are read. Loops opened inside the skipped
                // text are counted so that their END lines are matched.
                ppDetails.DoingSkip = true;
                // This moves past the SKIP's own ']' before scanning.
                if (!PP_GetNextChar(clDetails))
                {
                    return PPCommandResult.LeavePP;
                }
                Stack<PPLoopDetails> stkLoops = new Stack<PPLoopDetails>();
                while (true)
                {
                    // Characters that can't start a command are passed over, and nothing is
                    // written for them.
                    if (ppDetails.EscapeNeeded != PPToDo.No || !ppDetails.ScriptDetailsCurrent.DoPPCode || ppDetails.ScriptDetailsCurrent.NextChar != '[')
                    {
                        if (PP_GetNextChar(clDetails))
                        {
                            continue;
                        }
                        return PPCommandResult.LeavePP;
                    }
                    if (!PP_GetNextChar(clDetails))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    // Only starred commands matter while skipping. References such as [@x] are
                    // passed over without being run.
                    if (PP_IsNext(clDetails, '*'))
                    {
                        // In SLE mode labels are ignored, so only loop ends can stop the skip.
                        if (ppDetails.DoingSLE == false && char.IsDigit(ppDetails.ScriptDetailsCurrent.NextChar))
                        {
                            // A label number that doesn't match is passed over, and the scan goes
                            // on.
                            long lFound = PP_GetArith(clDetails, -1);
                            if (clDetails.ClpProgress != CLProgress.Working)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (lFound != lLabel)
                            {
                                continue;
                            }
                            // [*nD] at the target writes a dump, the same as when that label is
                            // reached normally.
                            if (PP_IsNext(clDetails, 'D'))
                            {
                                PP_DumpValues(clDetails, true, lFound);
                            }
                            break;
                        }
                        // HOLD still applies while skipping, so a line break it cancels stays
                        // cancelled.
                        if (PP_IsNext(clDetails, 'H'))
                        {
                            if (!PP_MustBeNext(clDetails, "OLD"))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            ppDetails.LineToGo--;
                        }
                        else if (PP_IsNext(clDetails, 'D'))
                        {
                            if (PP_IsNext(clDetails, 'O'))
                            {
                                PPLoopDetails loopDo = new PPLoopDetails
                                {
                                    LoopType = PPLoopType.Do
                                };
                                stkLoops.Push(loopDo);
                            }
                            else if (PP_IsNext(clDetails, 'B'))
                            {
                                if (PP_IsNext(clDetails, 'L'))
                                {
                                    if (PP_IsNext(clDetails, 'O'))
                                    {
                                        PPLoopDetails loopDBLoop = new PPLoopDetails
                                        {
                                            LoopType = PPLoopType.DB
                                        };
                                        stkLoops.Push(loopDBLoop);
                                    }
                                }
                                else if (PP_IsNext(clDetails, 'E'))
                                {
                                    if (!PP_MustBeNext(clDetails, "ND"))
                                    {
                                        break;
                                    }
                                    int nDBIndex;
                                    if ((nDBIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    // An END with no skipped loops still open belongs to the loop
                                    // that SLE is closing.
                                    if (ppDetails.DoingSLE && stkLoops.Count == 0)
                                    {
                                        ppDetails.DoingSLE = false;
                                        ppDetails.DoingSkip = false;
                                        PPLoopDetails loopEND = ppDetails.LoopDetailsAll.Peek();
                                        return PP_Loop_End(clDetails, loopEND, nDBIndex);
                                    }
                                    // Outside SLE, an END with no skipped loop open doesn't belong
                                    // to the skipped text, which is an error.
                                    if (stkLoops.Count == 0)
                                    {
                                        PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*END in skip");
                                        return PPCommandResult.LeavePP;
                                    }
                                    stkLoops.Pop();
                                }
                            }
                        }
                        else if (PP_IsNext(clDetails, 'F'))
                        {
                            // FOR and DO both pair with END in the count.
                            PPLoopDetails loopFor = new PPLoopDetails
                            {
                                LoopType = PPLoopType.For
                            };
                            stkLoops.Push(loopFor);
                        }
                        else if (PP_IsNext(clDetails, 'E'))
                        {
                            // END closes the most recent skipped loop.
                            if (!PP_MustBeNext(clDetails, "ND"))
                            {
                                break;
                            }
                            int nLoopIndex;
                            if ((nLoopIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                            {
                                break;
                            }
                            if (ppDetails.DoingSLE && stkLoops.Count == 0)
                            {
                                ppDetails.DoingSLE = false;
                                ppDetails.DoingSkip = false;
                                PPLoopDetails loopEND = ppDetails.LoopDetailsAll.Peek();
                                return PP_Loop_End(clDetails, loopEND, nLoopIndex);
                            }
                            if (stkLoops.Count == 0)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*END in skip");
                                return PPCommandResult.LeavePP;
                            }
                            stkLoops.Pop();
                        }
                    }
                }
                // A label found while skipped loops are still open would jump into a loop body,
                // which is an error.
                if (stkLoops.Count != 0)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Skip_Faulty, null);
                }
                // NextChar is on the label's ']', and CheckAndLeave makes PP_DoCommand check it.
                ppDetails.DoingSkip = false;
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DataCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        private static PPCommandResult PP_PushCommand(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                // PP_DoCommand has already read the 'P'. "USH" completes PUSH.
                if (!PP_MustBeNext(clDetails, "USH"))
                {
                    return PPCommandResult.LeavePP;
                }
                /* Test for no more than expected values pushed */
                if (ppDetails.PushPopStack.Count == 100)
                {
                    PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Nested [*PUSH]/{*POP]");
                    return PPCommandResult.LeavePP;
                }
                if (ppDetails.PushPopStack == null)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Allocate_Unable, "*PUSH");
                    ppDetails.StackLevel--;
                    return PPCommandResult.LeavePP;
                }
                // The values are only saved when PUSH is followed directly by ']'.
                if (clDetails.PPDetails.EscapeNeeded == PPToDo.No && clDetails.PPDetails.ScriptDetailsCurrent.NextChar == ']')
                {
                    /* Keep a copy of all index values, ready for [*POP] */
                    List<PPIndexDetails> listPushed = new List<PPIndexDetails>();
                    foreach (PPIndexDetails ppDetailsKept in ppDetails.IndexDetailsAll)
                    {
                        listPushed.Add(ppDetailsKept.Clone());
                    }
                    ppDetails.PushPopStack.Push(listPushed);
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_PushCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        private static PPCommandResult PP_PopCommand(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                // PP_DoCommand has already read "PO". The "P" completes POP.
                if (!PP_MustBeNext(clDetails, "P"))
                {
                    return PPCommandResult.LeavePP;
                }
                /* Test for remaining to pop */
                if (ppDetails.StackLevel < 0)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Stack_Faulty, "*POP");
                    return PPCommandResult.LeavePP;
                }
                /* Copy values back again */
                List<PPIndexDetails> listPopped = ppDetails.PushPopStack.Pop();
                // Values are given back by position. Indexes added after the PUSH keep their
                // current values.
                for (int nTo = 0; nTo < listPopped.Count; nTo++)
                {
                    // A saved number is restored along with its text form. Saved text restores
                    // only the text. An entry that had neither becomes empty again.
                    if (listPopped[nTo].HasValue)
                    {
                        long lRetrieved = listPopped[nTo].Value;
                        PP_SetValueLong(ppDetails, nTo, true, lRetrieved);
                    }
                    else if (!listPopped[nTo].HasValue && listPopped[nTo].HasText)
                    {
                        PP_SetValueText(ppDetails, nTo, listPopped[nTo].StrText);
                    }
                    else
                    {
                        PP_SetValueLong(ppDetails, nTo, false, 0);
                    }
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_PopCommand", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Loads a spreadsheet or CSV into a DataSet and links it to the index. The index value is
        /// the position of the file name in ScriptDetailsAll, which the dump uses to show which
        /// file is open.
        /// </summary>
        private static PPCommandResult PP_DB_Open(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*DBOPEN {Name DB}="..."] */
                int nIndexKeep;
                // For example, [*DBOPEN f='data.xlsx'] ties the file handle f to that file.
                if ((nIndexKeep = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                // Opening a handle that already has a value is reported as an error.
                if (PP_HasValue(ppDetails, nIndexKeep))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Reuse, PP_GetIndexName(ppDetails, nIndexKeep));
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string DataFile, null))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!Path.HasExtension(DataFile))
                {
                    // A name with no extension is given ".xlsx".
                    DataFile = Path.ChangeExtension(DataFile, ".xlsx");
                }
                int nIndex;
                // The file is registered in ScriptDetailsAll like a script, but as type DB its
                // text isn't read. It must exist in the setup folder or the shared CL folder.
                if ((nIndex = PP_AddFileName(clDetails, PPFileType.DB, DataFile)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                PP_SetValueLong(ppDetails, nIndexKeep, true, nIndex);
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndexKeep)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                ppIndexDetails.Columns = 1;
                // HeaderLine 1 and type Unknown are given to the loader. The type is then worked
                // out from the file.
                SpreadFileDetails sfd = new SpreadFileDetails(false)
                {
                    StrFullFileName = DataFile,
                    CftSpread = CSVFileType.Unknown,
                    HeaderLine = 1
                };

                /* Sort a full file name */
                string FullName;
                if (!sfd.StrFullFileName.Contains("/") || !sfd.StrFullFileName.Contains("\\"))
                {
                    string FilePath = clDetails.StrSetupDir;
                    sfd.StrFullFileName = Path.Combine(FilePath, DataFile);
                }
                FullName = sfd.StrFullFileName;

                /* Load in .Fod, .Fop or .Fos file if needed */
                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, FullName);
                if (sfd.CftSpread == CSVFileType.Unknown)
                {
                    sfd.CftSpread = HandleSpread.GetSpreadFileType(FullName);
                }

                /* If Useful file type - FOD/FOP/FODX/FOPX and CSV only */
                if (sfd.CftSpread == CSVFileType.FOP || sfd.CftSpread == CSVFileType.FOD || sfd.CftSpread == CSVFileType.CSV
                || sfd.CftSpread == CSVFileType.FODX || sfd.CftSpread == CSVFileType.FOPX)
                {
                    // For these types the file stream is opened first, and a file of 3 bytes or
                    // fewer is reported as empty.
                    if (!PP_OpenSpreadData(clDetails, sfd))
                    {
                        return PPCommandResult.LeavePP;
                    }
                }
                VeldaTro.Britenix.Program.SpreadDataTools.LoadSpreadFileToDataSet(sfd);
                // A file that gives no tables is an error, because every DB command looks up a
                // table by name.
                if (sfd.DsSpread.Tables.Count == 0)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Table_None, sfd.StrFullFileName);
                    return PPCommandResult.LeavePP;
                }

                /* Access File used for table or rows */
                ppIndexDetails.TableDetailsAll = new PPTableDetails(sfd);
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_Open", e.Message);
            }
            return PPCommandResult.CheckAndLeave;
        }
        private static PPCommandResult PP_DB_Column(CLDetails clDetails)
        {
            try
            {
                /* Command [*DBCOLUMN {Name}={Name DB};{"Table"};{Name Column}] */
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                int nDBIndex;
                if ((nDBIndex = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_HasValue(clDetails.PPDetails, nDBIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(clDetails.PPDetails, nDBIndex));
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                // The table name is read up to ';' and matched without regard to case.
                if (!PP_GetText(clDetails, out string strWhatTable, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nDBIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Look for a table with this name */
                bool blnFoundTable = false;
                DataTable dtFound = null;
                if (ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count > 0 && ppIndexDetails.TableDetailsAll.Sfd != null)
                {
                    for (int i = 0; i < ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count; i++)
                    {
                        DataTable dtSearch = ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables[i];
                        if (string.Compare(strWhatTable, dtSearch.TableName, true) == 0)
                        {
                            blnFoundTable = true;
                            dtFound = dtSearch;
                            break;
                        }
                    }
                }
                if (!blnFoundTable)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Table_Open, strWhatTable);
                    return PPCommandResult.LeavePP;
                }
                // The table found is kept on the file handle.
                ppIndexDetails.TableDetailsAll.DtFound = dtFound;
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string strWhatColumn, null))
                {
                    return PPCommandResult.LeavePP;
                }
                // The index becomes 1 when the table has a column of that name, matched without
                // regard to case, and 0 when it doesn't.
                int intCol = 0;
                for (int i = 0; i < dtFound.Columns.Count; i++)
                {
                    if (string.Compare(dtFound.Columns[i].ColumnName, strWhatColumn, true) == 0)
                    {
                        intCol = 1;
                        break;
                    }
                }
                PP_SetValueLong(clDetails.PPDetails, nIndex, true, intCol);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_Column", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        private static PPCommandResult PP_DB_FindRow(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*DBFINDROW {Name}={Name DB};{"Table"};{Name Column}={Value}] */
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                int nDBIndex;
                if ((nDBIndex = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_HasValue(ppDetails, nDBIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nDBIndex));
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string strWhatTable, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nDBIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                bool blnFoundTable = false;
                DataTable dtFound = null;
                if (ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count > 0 && ppIndexDetails.TableDetailsAll.Sfd != null)
                {
                    for (int i = 0; i < ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count; i++)
                    {
                        DataTable dtSearch = ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables[i];
                        if (string.Compare(strWhatTable, dtSearch.TableName, true) == 0)
                        {
                            blnFoundTable = true;
                            dtFound = dtSearch;
                            break;
                        }
                    }
                }
                if (!blnFoundTable)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Table_Open, strWhatTable);
                    return PPCommandResult.LeavePP;
                }
                ppIndexDetails.TableDetailsAll.DtFound = dtFound;
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                // The column name runs up to '='.
                if (!PP_GetText(clDetails, out string strCol, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                bool isNumber = false;
                long lValue = 0;
                string strValue = "";
                // The value to find is quoted text, a number or expression, or a Normal index
                // whose text is used.
                if (ppDetails.ScriptDetailsCurrent.NextChar == '\'')
                {
                    if (!PP_GetText(clDetails, out strValue, null))
                    {
                        return PPCommandResult.LeavePP;
                    }
                }
                else if (char.IsDigit(ppDetails.ScriptDetailsCurrent.NextChar) || ppDetails.ScriptDetailsCurrent.NextChar == '[')
                {
                    lValue = PP_GetArith(clDetails, -1);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    isNumber = true;
                }
                else
                {
                    int nTemp;
                    if ((nTemp = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (PP_GetIndexText(ppDetails, nTemp, out strValue) < 0)
                    {
                        return PPCommandResult.LeavePP;
                    }
                }
                // Rows are searched from the top and the first match wins. The result is 1-based,
                // so the third row gives 3.
                blnFoundTable = false;
                long intRow = 0;
                for (int intCol = 0; intCol < ppIndexDetails.TableDetailsAll.DtFound.Columns.Count; intCol++)
                {
                    if (string.Compare(ppIndexDetails.TableDetailsAll.DtFound.Columns[intCol].ColumnName, strCol, true) == 0)
                    {
                        for (int rn = 0; rn < ppIndexDetails.TableDetailsAll.DtFound.Rows.Count; rn++)
                        {
                            string strKnown = ppIndexDetails.TableDetailsAll.DtFound.Rows[rn].Field<string>(intCol);
                            // Numbers are compared by value after the cell is read as a whole
                            // integer, so a cell "5.0" matches 5. Text is compared without regard
                            // to case.
                            if (isNumber || string.Compare(strValue, strKnown, true) == 0)
                            {
                                if (isNumber)
                                {
                                    if (PP_GetIntegerFromString(strKnown, out long lFound) && lValue == lFound)
                                    {
                                        intRow = (rn + 1);
                                        blnFoundTable = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    intRow = (rn + 1);
                                    blnFoundTable = true;
                                    break;
                                }
                            }
                        }
                        if (blnFoundTable)
                        {
                            break;
                        }
                    }
                }
                /* Set table array index value here, even if failed */
                PP_SetValueLong(ppDetails, nIndex, true, intRow);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_FindRow", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Sets the index to the number of rows in the table. A missing table leaves the index with
        /// no value, and EMPTY or NULL tests can check for that.
        /// </summary>
        private static PPCommandResult PP_DB_Lines(CLDetails clDetails)
        {
            try
            {
                /* Command [*DBLINES {Name}={Name DB};{"Table"}] */
                int nIndexKeep;
                if ((nIndexKeep = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                // The file handle must be open.
                if (!PP_HasValue(clDetails.PPDetails, nIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(clDetails.PPDetails, nIndex));
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string strWhatTable, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Get the file name or such string for the table required */
                if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Look for a table with this name */
                bool blnFoundTable = false;
                DataTable dtFound = null;
                if (ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count > 0 && ppIndexDetails.TableDetailsAll.Sfd != null)
                {
                    for (int i = 0; i < ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count; i++)
                    {
                        DataTable dtSearch = ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables[i];
                        if (string.Compare(strWhatTable, dtSearch.TableName, true) == 0)
                        {
                            blnFoundTable = true;
                            dtFound = dtSearch;
                            break;
                        }
                    }
                }
                // The target index is left without a value, so a later NULL test can pick this up.
                if (!blnFoundTable)
                {
                    /* If table not found, do not cause an error, as that is what a DBEMPTY is for */
                    PP_SetValueLong(clDetails.PPDetails, nIndexKeep, false, 0);
                    return PPCommandResult.CheckAndLeave;
                }
                long intCol = dtFound.Rows.Count;
                // The table is remembered on the file handle for later commands.
                ppIndexDetails.TableDetailsAll.DtFound = dtFound;
                PP_SetValueLong(clDetails.PPDetails, nIndexKeep, true, intCol);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_Lines", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Starts a loop over the rows of a table, beginning at row lStartRow (1-based). The loop
        /// index's table details hold the current row, which TableRef reads.
        /// </summary>
        private static PPCommandResult PP_DB_Table(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*DBLOOP {Name}=({from row}){Name DB};"{Table}"]  {Name} can be a number or text */
                int nIndex;
                // The loop variable has type LoopDB, and it holds the file handle's index while
                // the loop runs.
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                long lStartRow = 1;
                // An optional start row in parentheses comes first, for example [*DBLOOP
                // r=(3)f;'Sheet1'] begins at row 3. PP_GetArith reads the parentheses as grouping.
                if (ppDetails.ScriptDetailsCurrent.NextChar == '(')
                {
                    lStartRow = PP_GetArith(clDetails, -1);
                    if (clDetails.ClpProgress != CLProgress.Working)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    if (lStartRow <= 0)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "DBLOOP start row");
                        return PPCommandResult.LeavePP;
                    }
                }
                int nDBIndex;
                if ((nDBIndex = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_HasValue(ppDetails, nDBIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nDBIndex));
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string strWhatTable, ";"))
                {
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nDBIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }

                /* Get the file name or such string for the table required */
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nDBIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Look for a table with this name */
                bool blnFoundTable = false;
                DataTable dtFound = null;
                if (ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count > 0 && ppIndexDetails.TableDetailsAll.Sfd != null)
                {
                    for (int i = 0; i < ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables.Count; i++)
                    {
                        DataTable dtSearch = ppIndexDetails.TableDetailsAll.Sfd.DsSpread.Tables[i];
                        if (string.Compare(strWhatTable, dtSearch.TableName, true) == 0)
                        {
                            blnFoundTable = true;
                            dtFound = dtSearch;
                            break;
                        }
                    }
                }
                if (!blnFoundTable)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Table_Open, strWhatTable);
                    return PPCommandResult.LeavePP;
                }
                // The loop variable's value is the file handle's index. DBCLOSE checks for this
                // before closing the file.
                PP_SetValueLong(ppDetails, nIndex, true, nDBIndex);
                ppIndexDetails.Columns = dtFound.Columns.Count;
                if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (clDetails.ClpProgress != CLProgress.Working)
                {
                    return PPCommandResult.LeavePP;
                }
                if (ppDetails.LoopDetailsAll.Count == 100)
                {
                    PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Nested loops");
                }
                PPLoopDetails loopDB = new PPLoopDetails
                {
                    LoopIndex = nIndex,
                    LoopType = PPLoopType.DB,
                    LoopStackLevel = ppDetails.StackLevel,
                    TimesRound = (int)lStartRow,
                    /* FdLoopStart is where we start again from each time round */
                    FdLoopStart = ppDetails.ScriptDetailsCurrent.Clone(),
                    CountBeforeLoop = ppDetails.InsertScriptDetails.Count()
                };
                ppDetails.LoopDetailsAll.Push(loopDB);
                /* Set up table Details and checking structure */
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                // Each table loop gets its own details object on the loop variable, separate from
                // the file handle's.
                ppIndexDetails.TableDetailsAll = new PPTableDetails
                {
                    DtFound = dtFound,
                    CurrentRow = dtFound.Rows[(int)lStartRow - 1]
                };
                // With a single row, or a start row on the last row, the loop runs only once.
                if (loopDB.TimesRound >= ppIndexDetails.TableDetailsAll.DtFound.Rows.Count)
                {
                    loopDB.LastTime = 1;
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_Table", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Moves on to the next row and goes back to the loop start, or ends the loop when the last
        /// row has been done. TimesRound is the 1-based row just finished, which is also the
        /// 0-based position of the next row.
        /// </summary>
        private static PPCommandResult PP_DB_End(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*DBEND {Name}] */
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.LoopDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                // DBEND for a loop variable that isn't running is an error.
                if (!PP_HasValue(ppDetails, nIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DBEND");
                    return PPCommandResult.LeavePP;
                }
                PPLoopDetails loopData = ppDetails.LoopDetailsAll.Peek();
                // DBEND must close the innermost loop.
                if (nIndex != loopData.LoopIndex)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "[*DBEND " + PP_GetIndexName(ppDetails, nIndex) + "]");
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Set next text or loop or not at end */
                if (loopData.LastTime == 0 && loopData.TimesRound < ppIndexDetails.TableDetailsAll.DtFound.Rows.Count)
                {
                    // With TimesRound 2, Rows[2] is the third row.
                    ppIndexDetails.TableDetailsAll.CurrentRow = ppIndexDetails.TableDetailsAll.DtFound.Rows[loopData.TimesRound];
                    if (ppIndexDetails.TableDetailsAll.CurrentRow == null)
                    {
                        return PPCommandResult.LeavePP;
                    }
                    ppDetails.ScriptDetailsCurrent = loopData.FdLoopStart.Clone();
                    /* Increment the loop round for itself, plus test for last time round */
                    loopData.TimesRound++;
                    if (loopData.TimesRound >= ppIndexDetails.TableDetailsAll.DtFound.Rows.Count)
                    {
                        loopData.LastTime = 1;
                    }
                    // LeavePP is used because the position has jumped back and there is no ']' at
                    // that point.
                    return PPCommandResult.LeavePP;
                }
                if (ppIndexDetails.Columns > 0)
                {
                    ppIndexDetails.Columns = 0;
                }
                // After the last row the loop closes, and its variable loses its value.
                return PP_Loop_End(clDetails, loopData, nIndex);
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_End", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// A file can't be closed while any table loop is still reading from it.
        /// </summary>
        private static PPCommandResult PP_DB_Close(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*DBCLOSE {Name DB}] */
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.FileDB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_HasValue(ppDetails, nIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DBCLOSE");
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                // A file still used by a running table loop can't be closed. Running loops are
                // found as LoopDB indexes whose value is this handle's index.
                for (int i = 0; i < ppDetails.IndexDetailsAll.Count; i++)
                {
                    ppIndexDetails = ppDetails.IndexDetailsAll[i];
                    if (ppIndexDetails != null && ppIndexDetails.IndexType == PPIndexType.LoopDB && PP_HasValue(ppDetails, i) && PP_GetIndexValue(clDetails, i) == nIndex)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, "*DBCLOSE");
                        return PPCommandResult.LeavePP;
                    }
                }
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* Close the Fod/Fop file (or whatever) */
                for (int i = 0; i < ppDetails.IndexDetailsAll.Count; i++)
                {
                    if (ppDetails.IndexDetailsAll[i] == ppIndexDetails)
                    {
                        // Free releases the loaded data.
                        ppDetails.IndexDetailsAll[i].TableDetailsAll.Free();
                        ppDetails.IndexDetailsAll[i].TableDetailsAll = null;
                    }
                }
                // The handle loses its value, so DBOPEN can use it again.
                PP_SetValueLong(ppDetails, nIndex, false, 0);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_DB_Close", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Counts lines as the number of parts split at '\n'. The loaded text always ends with a
        /// line end, so this count is one more than the number of line ends, for example 3 lines
        /// give 4.
        /// </summary>
        private static PPCommandResult PP_Lines(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*LINES {Name}={"DataFile"}]  */
                int nIndex;
                if ((nIndex = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (PP_CheckOpenLoops(clDetails, nIndex, 0) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_MustBeNext(clDetails, "="))
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_GetText(clDetails, out string strFile, null))
                {
                    return PPCommandResult.LeavePP;
                }
                // The name is taken relative to the setup folder. A rooted name is used as it is.
                string FullFileName = Path.Combine(clDetails.StrSetupDir, strFile);
                if (!File.Exists(FullFileName))
                {
                    // A missing file gives no value rather than an error, so a NULL test can check
                    // for it.
                    PP_SetValueLong(ppDetails, nIndex, false, 0);
                    return PPCommandResult.CheckAndLeave;
                }
                int nScript;
                // The file is loaded as a script entry and stays loaded for the rest of the run.
                if ((nScript = PP_AddFileName(clDetails, PPFileType.Script, FullFileName)) < 0)
                {
                    PP_SetValueLong(ppDetails, nIndex, false, 0);
                    return PPCommandResult.CheckAndLeave;
                }
                long NoOfLines = 0;
                PPScriptDetails ppScriptDetails = ppDetails.ScriptDetailsAll[nScript];
                if (ppScriptDetails.StrScriptSyntax.Length > 0)
                {
                    NoOfLines = ppScriptDetails.StrScriptSyntax.Split('\n').Length;
                }
                PP_SetValueLong(ppDetails, nIndex, true, NoOfLines);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_Lines", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Stores the subroutine's text up to [*SBEND name] without running it. The stored text
        /// begins with the parameter list "=p1,p2]", which SBCALL reads to link the arguments. Each
        /// parameter's value is the index of its subroutine, and Columns is the number of
        /// parameters.
        /// </summary>
        private static PPCommandResult PP_SB_Def(CLDetails clDetails)
        {
            /* Set up definition of subroutines
               [*SBDEF SBname=p1,p2,...] ... [*SBEND SBname]
               The text up to [*SBEND] is kept, with the parameter names, to be used by [*SBCALL] */
            PPDetails ppDetails = clDetails.PPDetails;
            // These depths are compared while the body is collected, to check that it stays in the
            // same file level, loop and PUSH level.
            int nInsertDetails = ppDetails.InsertScriptDetails.Count;
            int nLoopDetailsAll = ppDetails.LoopDetailsAll.Count;
            int nStackLevel = ppDetails.StackLevel;
            int nSBOut = 0;
            try
            {
                int nOut;
                if ((nOut = PP_GetNameFromScript(clDetails, PPIndexType.NameSB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                PPIndexDetails ppIndexDetails;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nOut)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                /* We need to keep this definition */
                ppIndexDetails.SubroutineDetails = new PPScriptProgress
                {
                    StrPPOutput = "",
                    FileNumber = -1,
                    DoPPCode = true,
                    AcceptBlanks = true
                };
                // With no '=' the subroutine takes no parameters, and its header is just "]".
                if (ppDetails.EscapeNeeded != PPToDo.No || (ppDetails.ScriptDetailsCurrent.NextChar != ']'))
                {
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    ppIndexDetails.SubroutineDetails.StrPPOutput += "=";
                    ppIndexDetails.SubroutineDetails.AddressEnd++;
                    while (true)
                    {
                        int nSet;
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        if ((nSet = PP_GetNameFromScript(clDetails, PPIndexType.ParameterSB)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        /* Limit to the number of parameters */
                        if (nSBOut == 100)
                        {
                            PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Parameters to a subroutine definition");
                            return PPCommandResult.LeavePP;
                        }
                        nSBOut++;
                        // A parameter name belongs to one subroutine. Its value is that
                        // subroutine's index, and using it for another subroutine is an error.
                        if (PP_HasValue(ppDetails, nSet))
                        {
                            if (PP_GetIndexValue(clDetails, nSet) != nOut)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                                return PPCommandResult.LeavePP;
                            }
                        }
                        else
                        {
                            PP_SetValueLong(ppDetails, nSet, true, nOut);
                        }
                        // The header stores the names as read back from the index, for example
                        // "=a,b]".
                        string strNew = PP_GetIndexName(ppDetails, nSet);
                        ppIndexDetails.SubroutineDetails.StrPPOutput += strNew;
                        ppIndexDetails.SubroutineDetails.AddressEnd += strNew.Length;
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        if (!PP_MustBeNext(clDetails, ","))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        ppIndexDetails.SubroutineDetails.StrPPOutput += ",";
                        ppIndexDetails.SubroutineDetails.AddressEnd++;
                    }
                }
                ppIndexDetails.SubroutineDetails.StrPPOutput += "]";
                ppIndexDetails.SubroutineDetails.AddressEnd++;
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nOut)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                ppIndexDetails.Columns = nSBOut;
                bool SubAcceptBlanks = ppDetails.ScriptDetailsCurrent.AcceptBlanks;
                // Blanks are kept while the body is read, so the stored text matches the script.
                ppDetails.ScriptDetailsCurrent.AcceptBlanks = true;
                long lOldEnd = -1;
                /* Loop to keep going with collecting script until reaches end of subroutine */
                while (true)
                {
                    // If reading leaves the current file or loop while the body is being
                    // collected, the SBEND was not found in the same place.
                    if (ppDetails.InsertScriptDetails.Count != nInsertDetails || ppDetails.LoopDetailsAll.Count != nLoopDetailsAll || ppDetails.StackLevel != nStackLevel)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_SBEND_NotFound, null);
                        return PPCommandResult.LeavePP;
                    }
                    // Ordinary characters are copied into the body, and commands are not run.
                    if (ppDetails.EscapeNeeded != PPToDo.No || ppDetails.ScriptDetailsCurrent.NextChar != '[')
                    {
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (ppDetails.LineToGo > 0)
                        {
                            ppDetails.LineToGo = 0;
                            ppIndexDetails.SubroutineDetails.StrPPOutput += "\r\n";
                            ppIndexDetails.SubroutineDetails.AddressEnd += 2;
                        }
                        ppIndexDetails.SubroutineDetails.StrPPOutput += ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                        ppIndexDetails.SubroutineDetails.AddressEnd++;
                    }
                    else
                    {
                        // lOldEnd marks the end of the kept text before the '['. If this '['
                        // starts "[*SBE", the text is cut back to that point.
                        lOldEnd = ppIndexDetails.SubroutineDetails.AddressEnd - 1;
                        if (!PP_GetNextChar(clDetails))
                        {
                            return PPCommandResult.LeavePP;
                        }
                        ppIndexDetails.SubroutineDetails.StrPPOutput += ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                        ppIndexDetails.SubroutineDetails.AddressEnd++;
                        // Only "[*SBE" ends the collection. Any other command text is copied as it
                        // is.
                        if (PP_IsNext(clDetails, '*'))
                        {
                            ppIndexDetails.SubroutineDetails.StrPPOutput += ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                            ppIndexDetails.SubroutineDetails.AddressEnd++;
                            if (PP_IsNext(clDetails, 'S'))
                            {
                                ppIndexDetails.SubroutineDetails.StrPPOutput += ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                                ppIndexDetails.SubroutineDetails.AddressEnd++;
                                if (PP_IsNext(clDetails, 'B'))
                                {
                                    ppIndexDetails.SubroutineDetails.StrPPOutput += ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                                    ppIndexDetails.SubroutineDetails.AddressEnd++;
                                    if (PP_IsNext(clDetails, 'E'))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                /* Check end of subroutine is for this definition */
                if (!PP_MustBeNext(clDetails, "ND"))
                {
                    return PPCommandResult.LeavePP;
                }
                ppDetails.ScriptDetailsCurrent.AcceptBlanks = SubAcceptBlanks;
                PP_IsNext(clDetails, ' ');
                // Giving the name a value marks the subroutine as defined, which SBCALL requires.
                PP_SetValueLong(ppDetails, nOut, true, 1);
                int nEnd;
                if ((nEnd = PP_GetNameFromScript(clDetails, PPIndexType.NameSB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (nEnd != nOut)
                {
                    PP_Error(clDetails, CLTexts.PPERR_SBEND_NotFound, null);
                    return PPCommandResult.LeavePP;
                }
                /* Remove the '[*SBEND N]' text from the end of the kept text */
                if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nOut)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                ppIndexDetails.SubroutineDetails.AddressEnd = lOldEnd;
                // The stored text is cut back so it ends before "[*SBEND".
                ppIndexDetails.SubroutineDetails.StrPPOutput = ppIndexDetails.SubroutineDetails.StrPPOutput.Substring(0, (int)lOldEnd + 1);
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_SB_Def", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Runs a defined subroutine. The call's arguments are read, the subroutine's stored text
        /// is entered, and its "=p1,p2]" header is read to link each parameter to the argument at
        /// the same position through ReplaceSB.
        /// </summary>
        private static PPCommandResult PP_SB_Call(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                /* Command [*SBCALL SBname=a1,a2,...] - each parameter of the definition is linked to the index given in the call */
                int nSBIndex;
                if ((nSBIndex = PP_GetNameFromScript(clDetails, PPIndexType.NameSB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                // A subroutine must be defined before it is called.
                if (!PP_HasValue(ppDetails, nSBIndex))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nSBIndex));
                    return PPCommandResult.LeavePP;
                }
                List<int> ppIndexDetails = new List<int>();
                if (ppDetails.EscapeNeeded != PPToDo.No || ppDetails.ScriptDetailsCurrent.NextChar != ']')
                {
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    while (true)
                    {
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        /* Limit to the number of parameters */
                        if (ppIndexDetails.Count == 100)
                        {
                            PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Parameters to a subroutine call");
                        }
                        int nTest;
                        // Arguments can be any existing names of any type, because the link is
                        // made by index number.
                        if ((nTest = PP_GetNameFromScript(clDetails, PPIndexType.Unknown)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        ppIndexDetails.Add(nTest);
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        if (!PP_MustBeNext(clDetails, ","))
                        {
                            return PPCommandResult.LeavePP;
                        }
                    }
                }
                PPIndexDetails ppIndexDetailsCard;
                if ((ppIndexDetailsCard = PP_GetIndexDetails(ppDetails, nSBIndex)) == null)
                {
                    return PPCommandResult.LeavePP;
                }
                // The argument count must match the number of parameters in the definition.
                if (ppIndexDetails.Count != ppIndexDetailsCard.Columns)
                {
                    PP_Error(clDetails, CLTexts.PPERR_SBCALL_Mismatch, "parameters in call");
                    return PPCommandResult.LeavePP;
                }
                // The call's ']' is passed over here. PP_DoCommand's ']' check is then met by the
                // ']' at the end of the header.
                if (!PP_MustBeNext(clDetails, "]"))
                {
                    return PPCommandResult.LeavePP;
                }
                // The character after the call's ']' is added to the end of the copied body, so it
                // is read again once the body is finished.
                char cChar = ppDetails.ScriptDetailsCurrent.NextChar;
                /* Push position onto the stack and go where the variables are defined */
                ppDetails.InsertScriptDetails.Push(ppDetails.ScriptDetailsCurrent);
                PP_LastFewLevelChange(ppDetails, true);
                ppDetails.ScriptDetailsCurrent = ppIndexDetailsCard.SubroutineDetails.Clone();
                /* Keep the character following the call, to be used after the subroutine text */
                ppDetails.ScriptDetailsCurrent.StrPPOutput += cChar.ToString();
                ppDetails.ScriptDetailsCurrent.AddressEnd++;
                // The first header character is set directly, and Address 1 is the next to read.
                // This is the same state that PP_GetNextChar would leave.
                clDetails.PPDetails.ScriptDetailsCurrent.NextChar = clDetails.PPDetails.ScriptDetailsCurrent.StrPPOutput[0];
                clDetails.PPDetails.ScriptDetailsCurrent.Address = 1;
                int intLoop = 0;
                if (ppIndexDetails.Count > 0)
                {
                    if (!PP_MustBeNext(clDetails, "="))
                    {
                        return PPCommandResult.LeavePP;
                    }
                    /* Loop round processing replacements */
                    while (true)
                    {
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        int nName;
                        if ((nName = PP_GetNameFromScript(clDetails, PPIndexType.ParameterSB)) < 0)
                        {
                            return PPCommandResult.LeavePP;
                        }

                        /* Can only continue if this index has a value and is parameter of subroutine */
                        if (PP_HasValue(ppDetails, nName))
                        {
                            // Each header name must be a parameter of this subroutine.
                            if (PP_GetIndexValue(clDetails, nName) != nSBIndex)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                                return PPCommandResult.LeavePP;
                            }
                        }
                        else
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                        }

                        /* Set up linking to parameter */
                        PPIndexDetails ppIndexPair;
                        if ((ppIndexPair = PP_GetIndexDetails(ppDetails, nName)) == null)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        if (intLoop == 100)
                        {
                            PP_Warning(clDetails, CLTexts.PPWAR_Limit_Hit, "Parameters to a subroutine call");
                            return PPCommandResult.LeavePP;
                        }
                        // A value of 0 in ReplaceSB means the parameter is not linked, so the
                        // argument's index is stored plus 1.
                        ppIndexPair.ReplaceSB = ppIndexDetails[intLoop++] + 1;
                        if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                        {
                            break;
                        }
                        if (!PP_MustBeNext(clDetails, ","))
                        {
                            return PPCommandResult.LeavePP;
                        }
                    }
                }
                if (intLoop != ppIndexDetails.Count)
                {
                    PP_Error(clDetails, CLTexts.PPERR_SBCALL_Mismatch, "parameters set");
                    return PPCommandResult.LeavePP;
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_SB_Call", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        private static PPCommandResult PP_SB_End(CLDetails clDetails)
        {
            try
            {
                /* Code:
                 *       [*SBEND  NameSB]
                 * Process:
                 *       Querying the end of a subroutine
                 * Notes:
                 *       The code has to be such that it is skipped unless invoked as a call */
                int nNameSB;
                // This checks that the name is a defined subroutine. It produces no output.
                if ((nNameSB = PP_GetNameFromScript(clDetails, PPIndexType.NameSB)) < 0)
                {
                    return PPCommandResult.LeavePP;
                }
                if (!PP_HasValue(clDetails.PPDetails, nNameSB))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(clDetails.PPDetails, nNameSB));
                    return PPCommandResult.LeavePP;
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_SB_End", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        private static PPCommandResult PP_GetReference(CLDetails clDetails, StringBuilder sbOutput)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            try
            {
                string sbTemp = "";
                while (true)
                {
                    // An empty reference "[]" gives no output.
                    if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                    {
                        return PPCommandResult.CheckAndLeave;
                    }
                    PPCaseSetting ppCase = PPCaseSetting.Unchanged;
                    // '~' gives lower-case letters and '&' upper-case letters from a number, so
                    // [~3] gives "c" and [&28] gives "AB".
                    if (PP_IsNext(clDetails, '~'))
                    {
                        ppCase = PPCaseSetting.ToLower;
                    }
                    else if (PP_IsNext(clDetails, '&'))
                    {
                        ppCase = PPCaseSetting.ToUpper;
                    }
                    if (ppCase != PPCaseSetting.Unchanged)
                    {
                        long lValue = PP_GetArith(clDetails, -1);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // The letter conversion has no symbol for 0 or for negatives, so values
                        // below 1 are rejected before any letters are produced.
                        if (lValue < 1)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Arith_Faulty, null);
                            return PPCommandResult.CheckAndLeave;
                        }
                        sbOutput.Append(sbTemp);
                        do
                        {
                            long lNew = lValue;
                            long lMultiply = 1;
                            while (true)
                            {
                                // Turns a 1-based number into letters in spreadsheet-column style.
                                // This step finds the leading letter by dividing by 26 until the
                                // quotient would be 0, and lMultiply records the place value of
                                // that letter. For example, 28 gives lMove 1, so the leading
                                // letter is 'A' with place value 26. The remainder 28 - 26 = 2
                                // then gives 'B', so the output is "AB".
                                long lMove = (lValue - 1) / 26;
                                if (lMove <= 0)
                                {
                                    break;
                                }
                                lValue = lMove;
                                lMultiply *= 26;
                            }
                            if (ppCase == PPCaseSetting.ToLower)
                            {
                                // For example, 52 gives "AZ" and 702 gives "ZZ", because the
                                // leading letter's share of 26 is taken off before the rest.
                                sbOutput.Append((char)('a' + lValue - 1));
                            }
                            else
                            {
                                sbOutput.Append((char)('A' + lValue - 1));
                            }
                            // Removes the leading letter's share from the original number, so the
                            // next pass of the do loop emits the following letter. The loop stops
                            // once nothing is left.
                            lValue = lNew - (lValue * lMultiply);
                        } while (lValue > 0);
                        sbTemp = "";
                    }
                    else
                    {
                        int nIndexAsNumber;
                        if (PP_IsNext(clDetails, '+'))
                        {
                            // [+name] adds 1 to a Normal index and prints the new value, so 4
                            // becomes 5 and "5" is output. It ends the reference, so no ',' list
                            // follows it.
                            if ((nIndexAsNumber = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (PP_CheckOpenLoops(clDetails, nIndexAsNumber, 0) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (!PP_HasValue(ppDetails, nIndexAsNumber))
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nIndexAsNumber));
                                return PPCommandResult.LeavePP;
                            }
                            // The value is stored after adding 1, so each "[+N]" gives the next
                            // number.
                            long lIncrement = PP_GetIndexValue(clDetails, nIndexAsNumber) + 1;
                            string strIncrement = Convert.ToString(lIncrement);
                            sbOutput.Append(strIncrement);
                            PP_SetValueLong(ppDetails, nIndexAsNumber, true, lIncrement);
                            return PPCommandResult.CheckAndLeave;
                        }
                        int nSingleValue;
                        // [@name] prints the index's text as stored. [@~name] and [@&name] change
                        // its case.
                        if (PP_IsNext(clDetails, '@'))
                        {
                            ppCase = PPCaseSetting.Unchanged;
                            if (PP_IsNext(clDetails, '~'))
                            {
                                ppCase = PPCaseSetting.ToLower;
                            }
                            else if (PP_IsNext(clDetails, '&'))
                            {
                                ppCase = PPCaseSetting.ToUpper;
                            }
                            if ((nSingleValue = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (PP_GetIndexText(ppDetails, nSingleValue, out string strSingle) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (strSingle.Length > 0)
                            {
                                if (ppCase == PPCaseSetting.ToLower)
                                {
                                    strSingle = strSingle.ToLower();
                                }
                                else if (ppCase == PPCaseSetting.ToUpper)
                                {
                                    strSingle = strSingle.ToUpper();
                                }
                                sbOutput.Append(strSingle);
                            }
                            // A ',' lets several references share one bracket, as in [@a,@b].
                            // Their outputs are joined with nothing between them.
                            if (PP_IsNext(clDetails, ','))
                            {
                                continue;
                            }
                            return PPCommandResult.CheckAndLeave;
                        }
                        // Starts at 1 so that each leading '0' widens the zero-padded output by
                        // one. With no zeros the width is 1 and nothing is padded. "[0..." pads to
                        // 2 digits and "[00..." pads to 3 digits.
                        int nIntBlanks = 1;
                        /* 0 is interpreted as 00, not 000, other values all longer by 1 character than desired number */
                        while (PP_IsNext(clDetails, '0'))
                        {
                            nIntBlanks++;
                        }
                        // This caps the requested zero padding at 15 digits wide.
                        if (nIntBlanks > 15)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Arith_Faulty, null);
                            return PPCommandResult.LeavePP;
                        }
                        int nIndexAsText = -1;
                        // A letter starts a name that might be a data set, a table loop, or a
                        // Normal index holding text rather than a number.
                        if (char.IsLetter(ppDetails.ScriptDetailsCurrent.NextChar))
                        {
                            /* Looks like number to output, but might be name of single array */
                            if ((nIndexAsText = PP_GetNameFromScript(clDetails, PPIndexType.Unknown)) < 0)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            PPIndexDetails ppIndexAsText;
                            if ((ppIndexAsText = PP_GetIndexDetails(ppDetails, nIndexAsText)) == null)
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (ppIndexAsText.IndexType == PPIndexType.DataSet || ppIndexAsText.IndexType == PPIndexType.LoopDB)
                            {
                                /* If the value is an array or table index, output the item of the array required */
                                string strOutput1 = "";
                                if (ppIndexAsText.IndexType == PPIndexType.DataSet)
                                {
                                    if (!PP_MustBeNext(clDetails, "."))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                    if (!PP_SetReference(clDetails, nIndexAsText, 0, out strOutput1))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                }
                                else if (ppIndexAsText.IndexType == PPIndexType.LoopDB)
                                {
                                    if (!PP_TableRef(clDetails, nIndexAsText, ",", out strOutput1))
                                    {
                                        return PPCommandResult.LeavePP;
                                    }
                                }
                                if (strOutput1.Length > 0)
                                {
                                    sbOutput.Append(strOutput1);
                                }
                                if (PP_IsNext(clDetails, ','))
                                {
                                    continue;
                                }
                                return PPCommandResult.CheckAndLeave;
                            }
                            else if (ppIndexAsText.IndexType != PPIndexType.Normal)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Index_Misused, ppIndexAsText.StrName);
                                return PPCommandResult.LeavePP;
                            }
                            // A Normal index with no number prints its text, or nothing.
                            if (!ppIndexAsText.HasValue)
                            {
                                /* Try text of index, if no digits have been found */
                                if (ppIndexAsText.HasText)
                                {
                                    sbOutput.Append(ppIndexAsText.StrText);
                                }
                                if (PP_IsNext(clDetails, ','))
                                {
                                    continue;
                                }
                                return PPCommandResult.CheckAndLeave;
                            }
                        }
                        /* Arithmetic done by command, so we can work out numbers or text converted to numbers */
                        long lArithChar = PP_GetArith(clDetails, nIndexAsText);
                        if (clDetails.ClpProgress != CLProgress.Working)
                        {
                            return PPCommandResult.LeavePP;
                        }
                        // A negative result can't be written with the padding scheme below, so it
                        // is reported as an arithmetic fault.
                        if (lArithChar < 0)
                        {
                            PP_Error(clDetails, CLTexts.PPERR_Arith_Faulty, null);
                            return PPCommandResult.LeavePP;
                        }
                        string strOutput;
                        // n.i picks item i of the data set numbered n, so [3.2] prints item 2 of
                        // data set 3.
                        if (PP_IsNext(clDetails, '.'))
                        {
                            /* Output value of array element */
                            if (!PP_SetReference(clDetails, -1, lArithChar, out strOutput))
                            {
                                return PPCommandResult.LeavePP;
                            }
                            if (strOutput.Length > 0)
                            {
                                sbOutput.Append(strOutput);
                            }
                            return PPCommandResult.CheckAndLeave;
                        }
                        string strTemp = Convert.ToString(lArithChar);
                        /* Pad out with leading zeros */
                        while (strTemp.Length < nIntBlanks--)
                        {
                            sbOutput.Append('0');
                        }
                        sbOutput.Append(strTemp);
                    }
                    if (!PP_IsNext(clDetails, ','))
                    {
                        break;
                    }
                }
                return PPCommandResult.CheckAndLeave;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_GetReference", e.Message);
            }
            return PPCommandResult.LeavePP;
        }
        /// <summary>
        /// Compares without regard to case and moves past each matching character. strNext must be
        /// in upper case because only the script side is changed to upper case.
        /// </summary>
        private static bool PP_MustBeNext(CLDetails clDetails, string strNext)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            for (int i = 0; i < strNext.Length; i++)
            {
                // A mismatch fails the run through PP_NotExpectedCharError, which names the
                // character wanted.
                if (char.ToUpper(ppDetails.ScriptDetailsCurrent.NextChar) != strNext[i])
                {
                    PP_NotExpectedCharError(clDetails, strNext[i]);
                    return false;
                }
                // After the last match, NextChar is the character following the word.
                if (!PP_GetNextChar(clDetails))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Only moves forward when the character matches, so callers can try one option after
        /// another.
        /// </summary>
        private static bool PP_IsNext(CLDetails clDetails, char cNext)
        {
            // Both sides are upper-cased, so "[*set" matches the same as "[*SET".
            if (char.ToUpper(clDetails.PPDetails.ScriptDetailsCurrent.NextChar) != char.ToUpper(cNext))
            {
                return false;
            }
            // A match followed by a failed read returns false, the same as no match. Callers then
            // find that ClpProgress is no longer Working.
            if (!PP_GetNextChar(clDetails))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads text up to an unescaped ']' (which is left unread) or up to strClose when not in
        /// quotes. Single quotes keep blanks and separators and are not included in the text.
        /// Nested commands are expanded and their output is read into the text.
        /// </summary>
        private static bool PP_GetText(CLDetails clDetails, out string StrText, string strClose)
        {
            StrText = "";
            PPDetails ppDetails = clDetails.PPDetails;
            StringBuilder sbText = new StringBuilder();
            int intStartCall = ppDetails.InsertScriptDetails.Count;
            bool doRigid = false;
            bool blnAccept = false;
            while (true)
            {
                // Going back to a shorter stack means the output this read was inside has ended.
                if (ppDetails.InsertScriptDetails.Count < intStartCall)
                {
                    break;
                }
                // A command inside the text is run, and its output is pushed as the next
                // characters. For example 'file[@n].csv' is read with n's value in place.
                if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.DoPPCode && ppDetails.ScriptDetailsCurrent.NextChar == '[')
                {
                    if (PP_GetCommand(clDetails, true) != 0)
                    {
                        return false;
                    }
                    continue;
                }
                // A ']' ends the text only in text where PP code is allowed. In command output it
                // is an ordinary character.
                if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.DoPPCode && ppDetails.ScriptDetailsCurrent.NextChar == ']')
                {
                    break;
                }
                // When blanks are already kept, a quote is an ordinary character and stays in the
                // text.
                if (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == '\'')
                {
                    // An opening quote is passed over, and blanks are kept until the closing one.
                    if (!doRigid && !ppDetails.ScriptDetailsCurrent.AcceptBlanks)
                    {
                        blnAccept = ppDetails.ScriptDetailsCurrent.AcceptBlanks;
                        ppDetails.ScriptDetailsCurrent.AcceptBlanks = true;
                        doRigid = true;
                        if (!PP_GetNextChar(clDetails))
                        {
                            return false;
                        }
                        continue;
                    }
                    // The closing quote is passed over, and the earlier setting is restored.
                    if (doRigid)
                    {
                        doRigid = false;
                        ppDetails.ScriptDetailsCurrent.AcceptBlanks = blnAccept;
                        if (!PP_GetNextChar(clDetails))
                        {
                            return false;
                        }
                        continue;
                    }
                }
                else if (ppDetails.EscapeNeeded == PPToDo.No && strClose != null && !doRigid)
                {
                    // Only the first character of strClose is tested.
                    if (ppDetails.ScriptDetailsCurrent.NextChar == strClose[0])
                    {
                        break;
                    }
                }
                // NUL characters are dropped from the text.
                if (ppDetails.ScriptDetailsCurrent.NextChar != 0)
                {
                    sbText.Append(ppDetails.ScriptDetailsCurrent.NextChar);
                }
                if (!PP_GetNextChar(clDetails))
                {
                    return false;
                }
            }
            // Text that ends while a quote is still open is an error, but the text read so far is
            // returned.
            if (doRigid)
            {
                PP_Error(clDetails, CLTexts.PPERR_String_Faulty, null);
            }
            StrText = sbText.ToString();
            return true;
        }
        /// <summary>
        /// Reads ".Column" and gives that cell of the loop's current row with blanks at the end
        /// removed. A null cell gives "". A cell that contains '[' is processed as PP code unless
        /// NOPPINDB is in effect.
        /// </summary>
        private static bool PP_TableRef(CLDetails clDetails, int nIndex, string strClose, out string strItem)
        {
            strItem = "";
            PPDetails ppDetails = clDetails.PPDetails;
            bool intSolution = true;
            if (ppDetails.NoPPInDB)
            {
                intSolution = false;
            }
            // The loop must be running, which gives its variable a value.
            if (!PP_HasValue(ppDetails, nIndex))
            {
                PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nIndex));
                return false;
            }
            PPIndexDetails ppIndexDetails;
            if ((ppIndexDetails = PP_GetIndexDetails(ppDetails, nIndex)) == null)
            {
                return false;
            }
            if (!PP_MustBeNext(clDetails, "."))
            {
                return false;
            }
            // The column name runs up to strClose or ']'.
            if (!PP_GetText(clDetails, out string strColumn, strClose))
            {
                return false;
            }
            // A column name that isn't in the table makes the DataRow indexer throw. The callers'
            // catch blocks report it.
            object dataCell = ppIndexDetails.TableDetailsAll.CurrentRow[strColumn];
            string strCell;
            if (dataCell == DBNull.Value)
            {
                strCell = "";
            }
            else
            {
                strCell = (string)dataCell;
            }
            strCell = strCell.TrimEnd();
            if (strCell.Length > 0)
            {
                if (intSolution && strCell.Contains("["))
                {
                    // The character after the reference is saved before the cell becomes a reading
                    // level.
                    char cNext = ppDetails.ScriptDetailsCurrent.NextChar;
                    if (PP_CommandOutputProcess(clDetails, strCell, intSolution, true) != 0)
                    {
                        return false;
                    }
                    // The character after the reference is added after the cell text, so reading
                    // carries on correctly once the cell's output has been used.
                    ppDetails.ScriptDetailsCurrent.StrPPOutput += cNext.ToString();
                    ppDetails.ScriptDetailsCurrent.AddressEnd++;
                    // PP_GetText reads the cell's output back, stopping at strClose or when the
                    // level has been used up.
                    if (!PP_GetText(clDetails, out strItem, strClose))
                    {
                        return false;
                    }
                    strItem = strItem.TrimEnd();
                }
                else
                {
                    strItem = strCell;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads "#" for the number of items, or an expression for a 1-based item number. nIndex
        /// below 0 means the data set is found by the number in Value.
        /// </summary>
        private static bool PP_SetReference(CLDetails clDetails, int nIndex, long Value, out string strItem)
        {
            strItem = "";
            int nSpecified;
            PPIndexDetails ppIndexDetails;
            /* Use the index given, or find the data set named by the number */
            if (nIndex >= 0)
            {
                nSpecified = nIndex;
            }
            else
            {
                // For example, Value 3 looks up the index named "3", which must already exist.
                string strCSMount = Convert.ToString(Value);
                if ((nSpecified = PPFindName(clDetails, strCSMount, PPIndexType.Unknown)) < 0)
                {
                    return false;
                }
            }

            if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nSpecified)) == null)
            {
                return false;
            }
            // [Colours.#] gives the number of items.
            if (PP_IsNext(clDetails, '#'))
            {
                /* Return number of items in data */
                strItem = Convert.ToString(ppIndexDetails.Columns);
                return true;

            }

            // The item number is an expression, so [d.[@k]] or [d.i+1] work.
            long lIndexItem = PP_GetArith(clDetails, -1);
            if (clDetails.ClpProgress != CLProgress.Working)
            {
                return false;
            }
            /* Get index spec again in case index table has been reallocated by arithmetic reference */
            if ((ppIndexDetails = PP_GetIndexDetails(clDetails.PPDetails, nSpecified)) == null)
            {
                return false;
            }
            // Items are numbered from 1 to Columns.
            if (lIndexItem <= 0 || lIndexItem > ppIndexDetails.Columns)
            {
                PP_Error(clDetails, CLTexts.PPERR_Ref_Faulty, null);
                return false;
            }
            if (!PP_GetItemFromDataset(clDetails, nSpecified, lIndexItem, out strItem))
            {
                return false;
            }
            return true;
        }
        private static bool PP_OpenSpreadData(CLDetails clDetails, SpreadFileDetails sfd)
        {
            try
            {
                // FileShare.ReadWrite lets the file be read while another program has it open.
                sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                if (sfd.FsSpread != null)
                {
                    sfd.WhenLastChanged = File.GetLastWriteTimeUtc(sfd.StrFullFileName);
                    sfd.FileSize = sfd.FsSpread.Length;
                    if (sfd.FileSize <= 3)
                    {
                        PP_Error(clDetails, CLTexts.PPERR_File_Empty, sfd.StrFullFileName);
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_OpenSpreadData", e.Message);
            }
            return false;
        }
        private static long PP_GetArith(CLDetails clDetails, int nIndexAtStart)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            // Evaluates strictly left to right with no operator precedence, so "2+3*4" gives 20.
            // Only parentheses change the order. The stack starts with a value so that the first
            // operator always has a left operand.
            Stack<long> stkValues = new Stack<long>();
            // When the caller has already read an index name, its value becomes the first operand
            // and the first pass skips reading a new one.
            if (nIndexAtStart >= 0)
            {
                if (!PP_HasValue(ppDetails, nIndexAtStart))
                {
                    PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nIndexAtStart));
                    return 0;
                }
                stkValues.Push(PP_GetIndexValue(clDetails, nIndexAtStart));
            }
            else
            {
                stkValues.Push(0);
            }
            Stack<PPArithOp> stkOps = new Stack<PPArithOp>();
            // None marks the bottom of the operator stack, and each '(' pushes another None. When
            // the reduce loop pops a None it leaves the value stack alone, which closes that
            // level.
            stkOps.Push(PPArithOp.None);
            try
            {
                // depth counts open parentheses. It must be 0 again when the expression ends.
                int depth = 0;
                while (true)
                {
                    bool blnValueFromIndex = false;
                    if (nIndexAtStart < 0)
                    {
                        // Nested commands inside an expression are expanded first, so their output
                        // becomes part of the expression.
                        while (ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == '[')
                        {
                            if (PP_GetCommand(clDetails, false) != 0)
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        /* First value already taken from the index */
                        nIndexAtStart = -1;
                        blnValueFromIndex = true;
                    }
                    if (!blnValueFromIndex)
                    {
                        if (char.IsLetter(ppDetails.ScriptDetailsCurrent.NextChar))
                        {
                            int nSingle;
                            if ((nSingle = PP_GetNameFromScript(clDetails, PPIndexType.Normal)) < 0)
                            {
                                return 0;
                            }
                            if (!PP_HasValue(ppDetails, nSingle))
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Index_Unset, PP_GetIndexName(ppDetails, nSingle));
                                return 0;
                            }
                            // Names in an expression must hold numbers. Indexes that only hold
                            // text fail.
                            stkValues.Push(PP_GetIndexValue(clDetails, nSingle));
                        }
                        else if (char.IsDigit(ppDetails.ScriptDetailsCurrent.NextChar))
                        {
                            // Digits are built into the number one at a time. For example, "123"
                            // goes 1, then 12, then 123. A leading '-' is handled as a unary
                            // operator, never as part of the number.
                            long lNumber = ppDetails.ScriptDetailsCurrent.NextChar - '0';
                            if (!PP_GetNextChar(clDetails))
                            {
                                return 0;
                            }
                            while (char.IsDigit(ppDetails.ScriptDetailsCurrent.NextChar))
                            {
                                lNumber = ((lNumber * 10) + (ppDetails.ScriptDetailsCurrent.NextChar - '0'));
                                if (!PP_GetNextChar(clDetails))
                                {
                                    return 0;
                                }
                            }
                            stkValues.Push(lNumber);
                        }
                        else
                        {
                            if (PP_IsNext(clDetails, '-'))
                            {
                                // A unary minus is pushed as an operator and applied once the next
                                // operand is on the stack. This is why "--5" gives 5.
                                stkOps.Push(PPArithOp.IsMinus);
                                continue;
                            }
                            if (PP_IsNext(clDetails, '('))
                            {
                                // The limit is reported when an opening parenthesis would go past
                                // 11 levels deep.
                                if (depth == 11)
                                {
                                    PP_Error(clDetails, CLTexts.PPWAR_Limit_Hit, "Parentheses depth in arithmetic");
                                }
                                depth++;
                                stkOps.Push(PPArithOp.None);
                                continue;
                            }
                            PP_ShowCharError(clDetails, CLTexts.PPERR_Char_Unexpected);
                            return 0;
                        }
                    }
                    while (true)
                    {
                        // Applies every pending operator at the current level. It then also closes
                        // any ')' found at this point and repeats the reduction for the enclosing
                        // level.
                        PPArithOp opThis = stkOps.Pop();
                        if (opThis != PPArithOp.None)
                        {
                            long lNext = stkValues.Pop();
                            if (opThis == PPArithOp.IsMinus)
                            {
                                // Negation only uses one operand, so it continues reducing without
                                // popping a left value.
                                stkValues.Push(-lNext);
                                continue;
                            }
                            long lValue = stkValues.Pop();
                            if (opThis == PPArithOp.Add)
                            {
                                lValue += lNext;
                            }
                            else if (opThis == PPArithOp.Subtract)
                            {
                                lValue -= lNext;
                            }
                            else if (opThis == PPArithOp.Multiply)
                            {
                                lValue *= lNext;
                            }
                            else if (opThis == PPArithOp.Divide)
                            {
                                // 0/0 is taken as 0. Any other division by 0 stops with an error
                                // and returns -1. Integer division truncates toward zero, for
                                // example 7/2 gives 3 and -7/2 gives -3.
                                if (lNext == 0 && lValue == 0)
                                {
                                    lValue = 0;
                                }
                                else if (lNext == 0 && lValue != 0)
                                {
                                    PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                                    return -1;
                                }
                                else
                                {
                                    lValue /= lNext;
                                }
                            }
                            else
                            {
                                // With no pending operator the new value simply replaces the
                                // placeholder. This is how the initial 0 is dropped.
                                lValue = lNext;
                            }
                            stkValues.Push(lValue);
                        }
                        // A ')' is only consumed while a parenthesis is open. Otherwise it is left
                        // in place for the caller, for example as the closing bracket of a data
                        // option list.
                        if (depth <= 0 || !PP_IsNext(clDetails, ')'))
                        {
                            break;
                        }
                        depth--;
                    }
                    PPArithOp opNext = PPArithOp.None;
                    if (PP_IsNext(clDetails, '+'))
                    {
                        opNext = PPArithOp.Add;
                    }
                    else if (PP_IsNext(clDetails, '-'))
                    {
                        opNext = PPArithOp.Subtract;
                    }
                    else if (PP_IsNext(clDetails, '*'))
                    {
                        opNext = PPArithOp.Multiply;
                    }
                    else if (PP_IsNext(clDetails, '/'))
                    {
                        opNext = PPArithOp.Divide;
                    }
                    if (opNext == PPArithOp.None)
                    {
                        break;
                    }
                    // The values go 2, then 5 when 3 arrives, then 20 when 4 arrives. Each
                    // operator is applied as soon as its right operand is read.
                    stkOps.Push(opNext);
                }
                // Any parenthesis still open when the operators run out is reported here.
                if (depth != 0 || stkValues.Count <= 0)
                {
                    PP_Error(clDetails, CLTexts.PPERR_Parenth_Faulty, null);
                    return 0;
                }
                return stkValues.Pop();
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_GetArith", e.Message);
            }
            return 0;
        }
        /// <summary>
        /// Accepts whole integers and also allows a trailing "." or ".0", which can appear in
        /// spreadsheet cells. For example, "5.0" gives 5.
        /// </summary>
        private static bool PP_GetIntegerFromString(string strValue, out long Value)
        {
            /* Basic allowance of .0 and . at end of Excel entries */
            if (long.TryParse(strValue, out Value))
            {
                return true;
            }
            // Only one trailing "." or ".0" is allowed, so "5.00" and "5.5" give false.
            if (strValue.EndsWith("."))
            {
                if (long.TryParse(strValue.Substring(0, strValue.Length - 1), out Value))
                {
                    return true;
                }
            }
            else if (strValue.EndsWith(".0"))
            {
                if (long.TryParse(strValue.Substring(0, strValue.Length - 2), out Value))
                {
                    return true;
                }
            }
            // Value is 0 whenever false is returned.
            Value = 0;
            return false;
        }
        /// <summary>
        /// Returns 0 when the index can be used and -1 after reporting an error. nMustBeOpen 0
        /// means the index must not be the variable of a loop that is still open.
        /// </summary>
        private static int PP_CheckOpenLoops(CLDetails clDetails, long nIndex, int nMustBeOpen)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            int StackFound = -2;
            // -2 means that no open loop uses this index.
            foreach (PPLoopDetails loop in ppDetails.LoopDetailsAll)
            {
                if (loop.LoopIndex == nIndex)
                {
                    StackFound = loop.LoopStackLevel;
                }
            }
            if (StackFound == -2 && nMustBeOpen == 0)
            {
                return 0;
            }
            int stillOpen = 0;
            while ((++StackFound) <= ppDetails.PushPopStack.Count)
            {
                if (ppDetails.PushPopStack.Peek()[(int)nIndex].LoopOpen != 0)
                {
                    if (nMustBeOpen == 0)
                    {
                        return 0;
                    }
                    stillOpen = 1;
                }
            }
            if (nMustBeOpen == 0)
            {
                PP_Error(clDetails, CLTexts.PPERR_Index_Misused, null);
                return -1;
            }
            if (stillOpen != 0)
            {
                PP_Error(clDetails, CLTexts.PPERR_Index_NotInUse, null);
                return -1;
            }
            return 0;
        }
        private static bool PP_GetNextChar(CLDetails clDetails)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            // Once the run has stopped, every read fails, and this unwinds all the callers.
            if (clDetails.ClpProgress != CLProgress.Working)
            {
                return false;
            }
            try
            {
                while (true)
                {
                    // Address moves forward through the current text up to AddressEnd inclusive.
                    // When it passes AddressEnd, the level that was pushed before this one takes
                    // over again.
                    if (ppDetails.ScriptDetailsCurrent.Address <= ppDetails.ScriptDetailsCurrent.AddressEnd)
                    {
                        // A negative FileNumber means the text is held in memory in StrPPOutput,
                        // such as a command's output, a data item or a subroutine body. A value of
                        // zero or more selects a loaded script.
                        if (ppDetails.ScriptDetailsCurrent.FileNumber < 0)
                        {
                            PP_LastFewNextChar(ppDetails, ppDetails.ScriptDetailsCurrent.StrPPOutput[(int)ppDetails.ScriptDetailsCurrent.Address++]);
                        }
                        else
                        {
                            PP_LastFewNextChar(ppDetails,
                                ppDetails.ScriptDetailsAll[ppDetails.ScriptDetailsCurrent.FileNumber].StrScriptSyntax[(int)ppDetails.ScriptDetailsCurrent.Address++]);
                        }
                        /* Script disallows \r, so convert to simple blank */
                        if (ppDetails.ScriptDetailsCurrent.NextChar == '\r')
                        {
                            // A '\r' is read as a blank, so a CRLF line ending leaves a blank and
                            // a newline behind.
                            ppDetails.ScriptDetailsCurrent.NextChar = ' ';
                        }
                        else if (ppDetails.ScriptDetailsCurrent.NextChar == '\n')
                        {
                            /* Move line start position counter */
                            ppDetails.ScriptDetailsCurrent.LineNow++;
                            // AddLineStart lets later position reports show the column as Address
                            // minus AddLineStart.
                            ppDetails.ScriptDetailsCurrent.AddLineStart = ppDetails.ScriptDetailsCurrent.Address + 1;
                            /* Line to go for '*HOLD' */
                            ppDetails.LineToGo++;
                            /* Put in formspec.stp - only once, after the place found for it in the first script */
                            bool blnChanged = false;
                            // PlaceForFormspec is set from the first script's header. After the
                            // first newline that falls past that position, the local formspec.stp
                            // and then the shared one are each inserted once. Resetting the place
                            // to 0 stops any repeat.
                            if (ppDetails.PlaceForFormspec > 0)
                            {
                                if (ppDetails.ScriptDetailsCurrent.Address > ppDetails.PlaceForFormspec)
                                {
                                    string FormspecName = Path.Combine(clDetails.StrSetupDir, "formspec.stp");
                                    if (File.Exists(FormspecName))
                                    {
                                        blnChanged = true;
                                        // Inserting here makes the formspec text the next thing
                                        // read, before the rest of the first script.
                                        PP_InsertFile(clDetails, FormspecName);
                                    }
                                    string strCLProgram = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                                    strCLProgram = Path.Combine(strCLProgram, "CL");
                                    if (Directory.Exists(strCLProgram))
                                    {
                                        string strCLFile = Path.Combine(strCLProgram, "formspec.stp");
                                        if (File.Exists(strCLFile))
                                        {
                                            CLGeneral.CLineToLog(clDetails, "Including global formspec.stp from " + strCLFile);
                                            // When both files exist, the shared one is pushed
                                            // last, so it is read first and the local one after
                                            // it.
                                            PP_InsertFile(clDetails, strCLFile);
                                        }
                                    }
                                    if (blnChanged)
                                    {
                                        CLGeneral.CLineToLog(clDetails, "Including local formspec.stp");
                                    }
                                    ppDetails.PlaceForFormspec = 0;
                                }
                            }
                        }
                        else
                        {
                            if (ppDetails.EscapeNeeded == PPToDo.Done)
                            {
                                ppDetails.EscapeNeeded = PPToDo.No;
                            }
                            if (ppDetails.EscapeNeeded == PPToDo.No)
                            {
                                if (ppDetails.ScriptDetailsCurrent.NextChar == '`')
                                {
                                    ppDetails.EscapeNeeded = PPToDo.ToDo;
                                }
                            }
                            else if (ppDetails.EscapeNeeded == PPToDo.ToDo)
                            {
                                ppDetails.EscapeNeeded = PPToDo.Done;
                            }
                            /* Accept blanks, or move quickly over blanks to move to text */
                            if (!ppDetails.ScriptDetailsCurrent.AcceptBlanks)
                            {
                                // Inside a command, unescaped blanks are skipped unless
                                // AcceptBlanks is set, so "[* SET X = 1]" reads the same as "[*SET
                                // X=1]".
                                if (ppDetails.DepthInCode > 0 && ppDetails.EscapeNeeded == PPToDo.No && ppDetails.ScriptDetailsCurrent.NextChar == ' ')
                                {
                                    // continue reads the next character, so blanks never reach the
                                    // command parser.
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                    else
                    {
                        /* Finish off current level */
                        if (ppDetails.InsertScriptDetails.Count > 0)
                        {
                            // The level saved before this text was entered becomes current again,
                            // and the loop goes on to read its next character.
                            ppDetails.ScriptDetailsCurrent = ppDetails.InsertScriptDetails.Pop();
                            PP_LastFewLevelChange(ppDetails, false);
                        }
                        else
                        {
                            // Running out of text while still inside a command means a ']' was
                            // never reached.
                            if (ppDetails.DepthInCode > 0)
                            {
                                PP_NotExpectedCharError(clDetails, ']');
                                return false;
                            }
                            /* Truly finished */
                            ppDetails.AllDone = true;
                            if (ppDetails.DoingSkip)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Skip_Faulty, null);
                                return false;
                            }
                            // Every loop, skip and push must be closed by the end of the whole
                            // input.
                            if (ppDetails.LoopDetailsAll.Count != 0)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Loop_Faulty, null);
                                return false;
                            }
                            if (ppDetails.StackLevel != 0)
                            {
                                PP_Error(clDetails, CLTexts.PPERR_Stack_Faulty, null);
                                return false;
                            }
                            // True is also returned at the true end. Callers check AllDone to tell
                            // the two cases apart.
                            return true;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_GetNextChar", e.Message);
                return false;
            }
        }
        private static void PP_LastFewLevelChange(PPDetails ppDetails, bool MovingUp)
        {
            // The marker characters go through the history path that overwrites NextChar, so the
            // real current character is saved first and restored afterwards.
            char cTemp = ppDetails.ScriptDetailsCurrent.NextChar;
            if (MovingUp)
            {
                // "-->" in the history marks entering a new level of text, and "<--" marks
                // returning from one.
                PP_LastFewNextChar(ppDetails, '-');
                PP_LastFewNextChar(ppDetails, '-');
                PP_LastFewNextChar(ppDetails, '>');
            }
            else
            {
                PP_LastFewNextChar(ppDetails, '<');
                PP_LastFewNextChar(ppDetails, '-');
                PP_LastFewNextChar(ppDetails, '-');
            }
            ppDetails.ScriptDetailsCurrent.NextChar = cTemp;
        }
        private static void PP_LastFewNextChar(PPDetails ppDetails, char cNext)
        {
            // NextChar is always updated, even for characters that are not kept. Callers read the
            // current character from here.
            ppDetails.ScriptDetailsCurrent.NextChar = cNext;
            /* Do not keep returns or nulls */
            if (cNext == '\r' || cNext == '\n' || cNext == 0)
            {
                return;
            }
            /* Keep last characters */
            if (ppDetails.QueueLastFew.Count >= ppDetails.LastFewKeep)
            {
                ppDetails.QueueLastFew.Dequeue();
            }
            ppDetails.QueueLastFew.Enqueue(cNext);
        }

        /// <summary>
        /// Shows the ask window for the question set in AskDetails. Kept apart so that the methods
        /// calling it also run where WPF cannot be loaded.
        /// </summary>
        private static void PP_ShowAsk(CLDetails clDetails)
        {
            // ShowDialog blocks until the window closes.
            AskPopup aspPopup = new AskPopup(clDetails);
            aspPopup.ShowDialog();
        }
        /// <summary>
        /// When the current character is an escape, the character it escapes is shown in its place.
        /// </summary>
        private static void PP_NotExpectedCharError(CLDetails clDetails, char expected)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            string strNew = ppDetails.ScriptDetailsCurrent.NextChar.ToString();
            if (ppDetails.EscapeNeeded == PPToDo.ToDo)
            {
                if (PP_GetNextChar(clDetails))
                {
                    strNew = ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                }
            }
            // The message reads like "x (expected ])".
            strNew = strNew + " (expected " + expected.ToString() + ")";
            PP_Error(clDetails, CLTexts.PPERR_Char_NotExpected, strNew);
        }
        private static void PP_ShowCharError(CLDetails clDetails, string StrErr)
        {
            PPDetails ppDetails = clDetails.PPDetails;
            string strNew = ppDetails.ScriptDetailsCurrent.NextChar.ToString();
            if (ppDetails.EscapeNeeded == PPToDo.ToDo)
            {
                if (PP_GetNextChar(clDetails))
                {
                    strNew = ppDetails.ScriptDetailsCurrent.NextChar.ToString();
                }
            }
            PP_Error(clDetails, StrErr, strNew);
        }
        /// <summary>
        /// Warnings are only given while processing is still working, and each one adds a dump to
        /// the log.
        /// </summary>
        private static void PP_Warning(CLDetails clDetails, string iterr, string StrText)
        {
            if (clDetails.ClpProgress != CLProgress.Working)
            {
                return;
            }
            CLGeneral.PPShowWarning(clDetails, iterr, StrText);
            PP_DumpValues(clDetails, false, 0);
        }
        /// <summary>
        /// Every error stops processing by setting ClpProgress to Failed. The state dump is written
        /// before that.
        /// </summary>
        private static void PP_Error(CLDetails clDetails, string clText, string StrText)
        {
            CLGeneral.PPShowError(clDetails, clText, StrText);
            PP_DumpValues(clDetails, false, 0);
            clDetails.ClpProgress = CLProgress.Failed;
            clDetails.RunStopped = 2;
            return;
        }
        /// <summary>
        /// The recent-character history is cleared as it is written, so a later dump only shows
        /// characters read after this one.
        /// </summary>
        private static void PP_DumpValues(CLDetails clDetails, bool WasRequested, long Value)
        {
            PPDetails ppDetails = clDetails.PPDetails;

            CLGeneral.CLineToLog(clDetails, "---------------------------------------------------------------------------------");
            try
            {
                if (WasRequested)
                {
                    CLGeneral.CLineToLog(clDetails, "PP requested dump " + Value.ToString());
                }
                else
                {
                    CLGeneral.CLineToLog(clDetails, "PP failed ");
                }
                CLGeneral.CLineToLog(clDetails, "");
                CLGeneral.CLineToLog(clDetails, "Last few characters parsed were:");

                StringBuilder sbTemp = new StringBuilder();
                while (ppDetails.QueueLastFew.Count > 0)
                {
                    sbTemp.Append(ppDetails.QueueLastFew.Dequeue());
                }
                CLGeneral.CLineToLog(clDetails, sbTemp.ToString());
                if (ppDetails.DoingSkip)
                {
                    CLGeneral.CLineToLog(clDetails, "");
                    if (ppDetails.DoingSLE)
                    {
                        CLGeneral.CLineToLog(clDetails, "SLE in progress");
                    }
                    else
                    {
                        CLGeneral.CLineToLog(clDetails, "Skip in progress");
                    }
                }
                CLGeneral.CLineToLog(clDetails, "");
                PPScriptProgress ppDetailsLoop = ppDetails.ScriptDetailsCurrent;
                string strAt = "";
                string strLocation = "";
                // A loaded file is reported by line and position. In-memory text is reported by
                // its offset, with up to 20 characters before it.
                if (ppDetailsLoop.FileNumber >= 0)
                {
                    strAt = "Occurred at line";
                    PPScriptDetails ppDetailsKept = ppDetails.ScriptDetailsAll[ppDetailsLoop.FileNumber];
                    strLocation = strLocation + strAt + " " +
                        ppDetailsLoop.LineNow.ToString() + ", position " +
                        (ppDetailsLoop.Address - ppDetailsLoop.AddLineStart).ToString() +
                        " in " + ppDetailsKept.StrFullFileName;
                }
                else
                {
                    strAt = "Occurred in substituted text at position";
                    strLocation = strLocation + strAt + " " + ppDetailsLoop.Address.ToString();
                    string strKept = ppDetailsLoop.StrPPOutput;
                    // The text shown ends at the reading offset, and only its last 20 characters
                    // are kept.
                    if (strKept.Length > 0 && ppDetailsLoop.Address > 0 && ppDetailsLoop.Address < strKept.Length)
                    {
                        strKept = strKept.Substring(0, (int)ppDetailsLoop.Address);
                    }
                    if (strKept.Length > 20)
                    {
                        strKept = strKept.Substring(strKept.Length - 20, 20);
                    }
                    if (strKept.Length > 0)
                    {
                        strLocation = strLocation + " (" + strKept + ")";
                    }
                }
                CLGeneral.CLineToLog(clDetails, strLocation);
                if (ppDetails.InsertScriptDetails.Count > 0)
                {
                    CLGeneral.CLineToLog(clDetails, "Other files being used now:");
                    // ElementAt goes from the top of the stack, so the most recent caller is
                    // listed first.
                    for (int i = 0; i < ppDetails.InsertScriptDetails.Count; i++)
                    {
                        ppDetailsLoop = ppDetails.InsertScriptDetails.ElementAt(i);
                        strAt = "";
                        strLocation = "";
                        if (ppDetailsLoop.FileNumber >= 0)
                        {
                            strAt = "      Called from line";
                            PPScriptDetails ppDetailsKept = ppDetails.ScriptDetailsAll[ppDetailsLoop.FileNumber];
                            strLocation = strLocation + strAt + " " +
                                ppDetailsLoop.LineNow.ToString() + ", position " +
                                (ppDetailsLoop.Address - ppDetailsLoop.AddLineStart).ToString() +
                                " in " + ppDetailsKept.StrFullFileName;
                        }
                        else
                        {
                            strAt = "      Called from substituted text at position";
                            strLocation = strLocation + strAt + " " + ppDetailsLoop.Address.ToString();
                            string strKept = ppDetailsLoop.StrPPOutput;
                            if (strKept.Length > 0 && ppDetailsLoop.Address > 0 && ppDetailsLoop.Address < strKept.Length)
                            {
                                strKept = strKept.Substring(0, (int)ppDetailsLoop.Address);
                            }
                            if (strKept.Length > 20)
                            {
                                strKept = strKept.Substring(strKept.Length - 20, 20);
                            }
                            if (strKept.Length > 0)
                            {
                                strLocation = strLocation + " (" + strKept + ")";
                            }
                        }
                        CLGeneral.CLineToLog(clDetails, strLocation);
                    }
                }
                else
                {
                    CLGeneral.CLineToLog(clDetails, "No other files being used now");
                }
                if (ppDetails.FileDetailsEntered != null)
                {
                    PPScriptProgress ppDetailsEntry = ppDetails.FileDetailsEntered;
                    // FileNumber 0, the main script, is not reported in these lines.
                    if (ppDetailsEntry.FileNumber > 0)
                    {
                        CLGeneral.CLineToLog(clDetails, "");
                        PPScriptDetails ppDetailsKept = ppDetails.ScriptDetailsAll[ppDetailsEntry.FileNumber];
                        CLGeneral.CLineToLog(clDetails, "Originally entered PP code at line " + ppDetailsEntry.LineNow.ToString() + ", position " + (ppDetailsEntry.Address - ppDetailsEntry.AddLineStart).ToString()
                            + " in " + ppDetailsKept.StrFullFileName);
                    }
                    if (!(ppDetails.FileDetailsEntered.Equals(ppDetails.ThisTimeDetails)))
                    {
                        ppDetailsEntry = ppDetails.ThisTimeDetails;
                        if (ppDetailsEntry.FileNumber > 0)
                        {
                            CLGeneral.CLineToLog(clDetails, "");
                            PPScriptDetails ppDetailsKept = ppDetails.ScriptDetailsAll[ppDetailsEntry.FileNumber];
                            CLGeneral.CLineToLog(clDetails, "Last entered PP code at line " + ppDetailsEntry.LineNow.ToString() + ", position " + (ppDetailsEntry.Address - ppDetailsEntry.AddLineStart).ToString()
                                + " in " + ppDetailsKept.StrFullFileName);
                        }
                    }
                }
                CLGeneral.CLineToLog(clDetails, "");
                if (ppDetails.LoopDetailsAll.Count > 0)
                {
                    CLGeneral.CLineToLog(clDetails, "Loops in now:");
                    // Loops are listed innermost first.
                    foreach (PPLoopDetails loopThis in ppDetails.LoopDetailsAll)
                    {
                        string strThis = "";
                        if (loopThis.LoopType == PPLoopType.DB)
                        {
                            strThis = " *DBLOOP ";
                        }
                        else if (loopThis.LoopType == PPLoopType.For)
                        {
                            strThis = " *FOR ";
                        }
                        else
                        {
                            strThis = " *DO ";
                        }
                        strThis = strThis + PP_GetIndexName(ppDetails, loopThis.LoopIndex) + ", current time round is ";
                        strThis = strThis + loopThis.TimesRound.ToString();
                        PPScriptProgress ppDetailsLoop1 = loopThis.FdLoopStart.Clone();
                        if (ppDetailsLoop1.FileNumber > 0)
                        {
                            PPScriptDetails ppDetailsKept = ppDetails.ScriptDetailsAll[ppDetailsLoop1.FileNumber];
                            CLGeneral.CLineToLog(clDetails, strThis + ", entered PP code at line " +
                                ppDetailsLoop1.LineNow.ToString() + ", position " +
                                (ppDetailsLoop1.Address - ppDetailsLoop1.AddLineStart).ToString() +
                                " in " + ppDetailsKept.StrFullFileName);
                        }
                        else
                        {
                            CLGeneral.CLineToLog(clDetails, strThis + ", started in substituted text at position " + ppDetailsLoop1.Address.ToString());
                        }
                    }
                }
                else
                {
                    CLGeneral.CLineToLog(clDetails, "Not currently in a loop");
                }
                CLGeneral.CLineToLog(clDetails, "");
                CLGeneral.CLineToLog(clDetails, "PP values are as follows:");
                StringBuilder ppDump = new StringBuilder();
                // Indexes are numbered from 1 in the dump, one more than their position in
                // IndexDetailsAll.
                for (int nIndex = 0; nIndex < ppDetails.IndexDetailsAll.Count; nIndex++)
                {
                    if (PP_GetIndexDetails(ppDetails, nIndex) is PPIndexDetails ppIndexDetails)
                    {
                        ppDump = new StringBuilder();
                        ppDump.Append((nIndex + 1).ToString());
                        ppDump.Append(") ");
                        ppDump.Append(ppIndexDetails.StrName);
                        string strAnswer = ppDump.ToString();
                        if (ppIndexDetails.IndexType == PPIndexType.FileDB)
                        {
                            if (ppIndexDetails.HasValue)
                            {
                                strAnswer = strAnswer + " is an open DB: ";
                                // A file handle's value is the position of its file name in
                                // ScriptDetailsAll.
                                int nPointer = (int)ppIndexDetails.Value;
                                strAnswer = strAnswer + ppDetails.ScriptDetailsAll[nPointer].StrFullFileName;
                            }
                            else
                            {
                                strAnswer = strAnswer + " is a closed file handle";
                            }
                        }
                        else if (ppIndexDetails.IndexType == PPIndexType.LoopDB)
                        {
                            if (ppIndexDetails.HasValue)
                            {
                                strAnswer = strAnswer + " is a table loop";
                            }
                            else
                            {
                                strAnswer = strAnswer + " is a table loop not in use";
                            }
                        }
                        else if (ppIndexDetails.IndexType == PPIndexType.NameSB)
                        {
                            strAnswer = strAnswer + " is a subroutine name with ";
                            string strColumns = Convert.ToString(ppIndexDetails.Columns);
                            strAnswer = strAnswer + strColumns + " parameters";
                        }
                        else if (ppIndexDetails.IndexType == PPIndexType.ParameterSB)
                        {
                            strAnswer = strAnswer + " is a subroutine parameter";
                            if (ppIndexDetails.HasValue)
                            {
                                // A parameter's value is the index of its subroutine.
                                PPIndexDetails ppPointer = ppDetails.IndexDetailsAll[(int)ppIndexDetails.Value];
                                strAnswer = strAnswer + " for " + ppPointer.StrName;
                            }
                            if (ppIndexDetails.LoopOpen > 0)
                            {
                                PPIndexDetails ppPointer = ppDetails.IndexDetailsAll[(int)ppIndexDetails.LoopOpen];
                                strAnswer = strAnswer + " currently set to " + ppPointer.StrName;
                            }
                        }
                        else if (ppIndexDetails.HasValue)
                        {
                            if (ppIndexDetails.IndexType == PPIndexType.DataSet)
                            {
                                strAnswer = strAnswer + " is a data set with ";
                                strAnswer = strAnswer + ppIndexDetails.Columns.ToString() + " items";
                            }
                            else
                            {
                                strAnswer = strAnswer + " = ";
                                string strValue = Convert.ToString(ppIndexDetails.Value);
                                strAnswer = strAnswer + strValue;
                                // Text is shown too when it differs from the number's own form.
                                // For example "07" stored as text gives 7, with the text "07"
                                // shown as well.
                                if (!string.IsNullOrWhiteSpace(ppIndexDetails.StrText) && string.Compare(ppIndexDetails.StrText, strValue, true) != 0)
                                {
                                     strAnswer = strAnswer + ", as text = \"" + ppIndexDetails.StrText  + "\"";
                                }
                            }
                        }
                        else if (ppIndexDetails.HasText)
                        {
                            strAnswer = strAnswer + " = \"" + ppIndexDetails.StrText + "\"";
                        }
                        else
                        {
                            strAnswer = strAnswer + " is null";
                        }
                        CLGeneral.CLineToLog(clDetails, strAnswer);
                    }
                }
            }

            catch (Exception e)
            {
                PP_Error(clDetails, CLTexts.PPERR_Program_Failed + Environment.NewLine + "PP_Dump", e.Message);
            }
            CLGeneral.CLineToLog(clDetails, "---------------------------------------------------------------------------------");
        }


    }

}
