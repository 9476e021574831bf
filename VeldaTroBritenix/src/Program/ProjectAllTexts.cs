/*
 * Moves entry texts out to DataSet tables for editing and reads edited tables back into the
 * project. OutputAllResponseTexts groups list-response entries whose response lists match. It
 * writes one row per non-blank response, and UpdateResponseTexts reads such rows back into each
 * named entry's response list. OutputAllTexts lists question, instruction, base and response texts
 * with a NewText column pre-filled with the current text. UpdateAllTexts turns each edited
 * Text/NewText pair into a replacement and applies it across every entry. Both update methods save
 * undo state and clone response lists before editing. They log each change or fault to the
 * EntryLog and notify CompanionTools once per changed entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
namespace VeldaTro.Britenix.Program
{

    /// <summary>
    /// Holds only static methods and keeps no state between calls; every method works on the
    /// DataSet and project passed in.
    /// </summary>
    public class ProjectAllTexts
    {
        #region Output
        /// <summary>
        /// Output is one table with one Entry_n column per member of the largest group, then a
        /// Value column and a Text column. ds is left null, after an error message box, when no
        /// entry has a response list.
        /// </summary>
        public static void OutputAllResponseTexts(ProjectDetailsPortable Pdp, ref DataSet ds)
        {
            // Cleared first so that the caller sees null on the early return below rather than an
            // old DataSet.
            ds = null;
            // Each group keeps the entry names that share one response list, plus the first
            // member's texts: end-trimmed, or null where the text is blank.
            List<SameResponseTexts> LstRT = new List<SameResponseTexts>();
            foreach (Entry en in Pdp.Entries)
            {
                QueVarEntry qve = en as QueVarEntry;
                // Only questions or variables with list responses are grouped; every other entry
                // is passed over without a message.
                if((qve != null) && qve.HasResponseFromList)
                {
                    bool NotFound = true;
                    foreach(SameResponseTexts RT in LstRT)
                    {
                        // Lists of different lengths never share a group, so entries with three
                        // and four responses always end up in separate groups.
                        if (RT.ResponseTexts.Count == qve.ResponseList.Count)
                        {
                            bool RTMatch = true;
                            // The group stores no response numbers, so its first member is fetched
                            // again by name. EntryFindEntryBase1 gives a one-based position, hence
                            // the minus one.
                            QueVarEntry qveFirst = (QueVarEntry)Pdp.Entries[Pdp.EntryFindEntryBase1(RT.EntryNames[0]) - 1];
                            for (int jj = 0; jj < qve.ResponseList.Count; jj++)
                            {
                                // A group stores null for blank text, so ListBlank is true exactly
                                // where the first member's text was null or whitespace.
                                bool ListBlank = string.IsNullOrWhiteSpace(RT.ResponseTexts[jj]);
                                bool ResponseBlank = string.IsNullOrWhiteSpace(qve.ResponseList[jj].Text);
                                // Answers at the same position must also carry the same number.
                                if (qveFirst.ResponseList[jj].ResponseNumber != qve.ResponseList[jj].ResponseNumber)
                                {
                                    RTMatch = false;
                                    break;
                                }
                                // Both blank counts as a match at this position; exactly one blank
                                // is a mismatch and ends the comparison.
                                if (!(ListBlank && ResponseBlank))
                                {
                                    if(ListBlank | ResponseBlank)
                                    {
                                        RTMatch = false;
                                        break;
                                    }

                                    string strList = RT.ResponseTexts[jj];
                                    // Only trailing spaces are dropped, the same way the group
                                    // texts were stored, so "Yes " matches "Yes" but " Yes" does
                                    // not. string.Compare is case-sensitive here.
                                    string strResponse = qve.ResponseList[jj].Text.TrimEnd();
                                    if (string.Compare(strList, strResponse) != 0)
                                    {
                                        RTMatch = false;
                                        break;
                                    }
                                }
                            }
                            // The first matching group takes the entry and the search stops, so
                            // each entry is placed in exactly one group.
                            if (RTMatch)
                            {
                                RT.EntryNames.Add(en.Name);
                                NotFound = false;
                                break;
                            }
                        }
                    }
                    if(NotFound)
                    {
                        // No group matched, so this entry starts a new group and its texts become
                        // the reference for later entries.
                        SameResponseTexts RT = new SameResponseTexts();
                        RT.EntryNames.Add(en.Name);
                        for (int jj = 0; jj < qve.ResponseList.Count; jj++)
                        {
                            if (string.IsNullOrWhiteSpace(qve.ResponseList[jj].Text))
                            {
                                RT.ResponseTexts.Add(null);
                            }
                            else
                            {
                                RT.ResponseTexts.Add(qve.ResponseList[jj].Text.TrimEnd());
                            }
                        }
                        LstRT.Add(RT);
                    }
                }
            }
            // max becomes the number of Entry columns. Every group holds at least one name, so max
            // is zero only when no group was made.
            int max = 0;
            foreach (SameResponseTexts RT in LstRT)
            {
                if (RT.EntryNames.Count > max)
                {
                    max = RT.EntryNames.Count;
                }
            }
            if (max == 0)
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // With groups of sizes 3 and 1, max is 3: columns Entry_1 to Entry_3 sit at indexes 0
            // to 2, Value at index 3 and Text at index 4.
            ds = new DataSet();

            DataTable dt = new DataTable(AllTexts.CON_Text_File);
            ds.Tables.Add(dt);
            for (int ii = 0; ii < max; ii++)
            {
                // Names are the entry header plus "_" and a one-based number; the update method
                // matches them by prefix, so any suffix is accepted.
                dt.Columns.Add(AllTexts.HDR_Text_Entry + "_" + (ii + 1).ToString(), typeof(string));
            }
            dt.Columns.Add(AllTexts.HDR_Text_Value, typeof(int));
            dt.Columns.Add(AllTexts.HDR_Text_Text, typeof(string));

            foreach (SameResponseTexts RT in LstRT)
            {
                // Response numbers are read from the group's first member; the matching rule above
                // guarantees the other members carry the same numbers.
                QueVarEntry qveFirst = (QueVarEntry)Pdp.Entries[Pdp.EntryFindEntryBase1(RT.EntryNames[0]) - 1];
                for (int jj = 0; jj < RT.ResponseTexts.Count; jj++)
                {
                    // Blank responses were stored as null, so they produce no row; IsNullOrEmpty
                    // is enough because no whitespace-only strings were stored.
                    if (!string.IsNullOrEmpty(RT.ResponseTexts[jj]))
                    {
                        DataRow dr = dt.NewRow();

                        // Groups smaller than max leave their remaining Entry cells empty; a
                        // one-entry group in a max-3 table fills only Entry_1.
                        for (int ii = 0; ii < RT.EntryNames.Count; ii++)
                        {
                            dr[ii] = RT.EntryNames[ii];
                        }
                        // The value written is the response's own number, shared by every entry
                        // in the group. The update method looks it up again through
                        // GetResponseNumber.
                        dr[max] = qveFirst.ResponseList[jj].ResponseNumber;
                        dr[max + 1] = RT.ResponseTexts[jj];                  
                        dt.Rows.Add(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Reads each table independently and rewrites response texts of the entries its rows name.
        /// Column headers match by case-insensitive prefix after leading spaces are ignored. For
        /// each entry a first pass only detects differences; a second pass, run only when one was
        /// found, saves undo state and applies them.
        /// </summary>
        public static void UpdateResponseTexts(Form formOwner, ProjectDistinct pdMain, EntryLog elLog, DataSet ds)
        {
#pragma warning disable IDE0080 // Remove unnecessary suppression
            // Because matching uses StartsWith, the entry prefix covers every Entry_1, Entry_2 and
            // so on column written by OutputAllResponseTexts.
            string EntryCol = AllTexts.HDR_Text_Entry;
#pragma warning restore IDE0080 // Remove unnecessary suppression
            string ValueCol = AllTexts.HDR_Text_Value;
            string TextCol = AllTexts.HDR_Text_Text;

            foreach (DataTable dt in ds.Tables)
            {
                DataColumn dcValue = null;
                DataColumn dcText = null;
                foreach (DataColumn dc in dt.Columns)
                {
                    // If more than one column matches a prefix, the last one in column order is
                    // used.
                    if (dc.ColumnName.TrimStart().ToUpper().StartsWith(ValueCol.ToUpper()))
                    {
                        dcValue = dc;
                    }
                    if (dc.ColumnName.TrimStart().ToUpper().StartsWith(TextCol.ToUpper()))
                    {
                        dcText = dc;
                    }
                }
                // A table without both Value and Text columns is logged and skipped; the other
                // tables are still processed.
                if (dcValue == null)
                {
                    elLog.AddFault(0, dt.TableName, ValueCol, AllTexts.ERR_Heading_Missing);
                    continue;
                }
                if (dcText == null)
                {
                    elLog.AddFault(0, dt.TableName, TextCol, AllTexts.ERR_Heading_Missing);
                    continue;
                }
                ListStringCountCollection lstEntries = new ListStringCountCollection();

                try
                {
#pragma warning disable IDE0044 // Add readonly modifier
                    bool EntryColPresent = false;
#pragma warning restore IDE0044 // Add readonly modifier
                    // Entry columns are optional; without them the table's own name is taken as
                    // the one entry it describes.
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (dc.ColumnName.TrimStart().ToUpper().StartsWith(EntryCol.ToUpper()))
                        {
                            EntryColPresent = true;
                        }
                    }                    

                    // Distinct entry names are gathered from every Entry cell of every row,
                    // trimmed, with blank cells ignored.
                    HashtableStringCount hsEntries = new HashtableStringCount();
                    if (EntryColPresent)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            foreach (DataColumn dc in dt.Columns)
                            {
                                if (dc.ColumnName.TrimStart().ToUpper().StartsWith(EntryCol.ToUpper()))
                                {
                                    string Entry = GetCell.GetStringFromDR(dr[dc]);
                                    if ((Entry != null) && (Entry.Trim().Length > 0))
                                    {
                                        Entry = Entry.Trim();
                                        ListStringCount lsc = new ListStringCount(Entry, 1);
                                        hsEntries.IncludeOrAdd(lsc);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no Entry columns every row of the table applies to the entry named
                        // like the table.
                        ListStringCount lsc = new ListStringCount(dt.TableName, 1);
                        hsEntries.IncludeOrAdd(lsc);
                    }
                    
                    lstEntries = new ListStringCountCollection(hsEntries, false);

                    // Count is reused here to hold the entry's one-based position, overwriting the
                    // tally from the collection; zero or less means the name was not found.
                    foreach (ListStringCount lsc in lstEntries)
                    {
                        int NfEntry = pdMain.Pdp.EntryFindEntryBase1(lsc.Identifier);
                        lsc.Count = NfEntry;
                    }

                    foreach (ListStringCount lsc in lstEntries)
                    {
                        if (lsc.Count <= 0)
                        {
                            elLog.AddFault(0, dt.TableName, lsc.Identifier, AllTexts.ERR_Entry_Missing);
                            continue;
                        }
                        Entry enP = pdMain.Pdp.Entries[(int)lsc.Count - 1];
                        // Only questions or variables with a response list can take response
                        // texts; others are logged as the wrong response type and skipped.
                        if (!enP.IsQuestionOrVariable || !enP.HasResponseFromList)
                        {
                            elLog.AddFault(0, dt.TableName, lsc.Identifier, AllTexts.ERR_Entry_ResponseType);
                            continue;
                        }

                        QueVarEntry qveP = (QueVarEntry)enP;
                        bool DoneChange = false;
                        // First pass: nothing is modified, DoneChange only records whether any row
                        // for this entry differs from the stored texts.
                        foreach (DataRow dr in dt.Rows)
                        {
#pragma warning disable IDE0044 // Add readonly modifier
                            bool CheckRow = false;
#pragma warning restore IDE0044 // Add readonly modifier
                            // A row belongs to this entry when any of its Entry cells equals the
                            // name, ignoring case, so one row can serve every entry of a group.
                            if (EntryColPresent)
                            {
                                foreach (DataColumn dc in dt.Columns)
                                {
                                    if (dc.ColumnName.TrimStart().ToUpper().StartsWith(EntryCol.ToUpper()))
                                    {
                                        string Entry = GetCell.GetStringFromDR(dr[dc]);
                                        if ((Entry != null) && (Entry.Trim().Length > 0))
                                        {
                                            Entry = Entry.Trim();
                                            if (string.Compare(Entry, lsc.Identifier, true) == 0)
                                            {
                                                CheckRow = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                CheckRow = true;
                            }
                            if (CheckRow)
                            {
                                string strTextXML = null;
                                int Value = 0;
                                {
                                    if (CheckRow)
                                    {
                                        strTextXML = GetCell.GetStringFromDR(dr[dcText]);
                                        if (strTextXML != null)
                                        {
                                            strTextXML = strTextXML.TrimEnd();
                                        }

                                        Value = GetCell.GetIntFromDR(dr[dcValue]);
                                        // Without Entry columns a row with value 0 and empty text
                                        // is dropped without a fault, such as a blank trailing
                                        // row. With Entry columns such a row reaches the check
                                        // below and is logged as faulty.
                                        if (!EntryColPresent && (Value == 0))
                                        {
                                            if ((strTextXML == null) || (strTextXML.Length == 0))
                                            {
                                                CheckRow = false;
                                            }
                                        }
                                    }
                                }
                                if (CheckRow)
                                {
                                    // Response numbers must be positive and must exist in this
                                    // entry's list; either failure is logged and only that row is
                                    // skipped.
                                    if (Value <= 0)
                                    {
                                        elLog.AddFault(Value, enP.Name, "", AllTexts.ERR_Response_Faulty);
                                        continue;
                                    }
                                    Response rNumb = qveP.ResponseList.GetResponseNumber(Value);
                                    if (rNumb == null)
                                    {
                                        elLog.AddFault(Value, enP.Name + "/" + Value.ToString(), "", AllTexts.ERR_Response_Faulty);
                                        continue;
                                    }

                                    // A change is found when a stored empty text meets a non-null
                                    // cell, when a stored text meets a null cell, or when both
                                    // texts differ.
                                    if ((rNumb.Text == null) || (rNumb.Text.Length == 0))
                                    {
                                        if (strTextXML != null)
                                        {
                                            DoneChange = true;
                                        }
                                        continue;
                                    }

                                    if (strTextXML == null)
                                    {
                                        DoneChange = true;
                                        continue;
                                    }
                                    if (string.Compare(strTextXML, rNumb.Text) != 0)
                                    {
                                        DoneChange = true;
                                        continue;
                                    }
                                }
                            }
                        }

                        // Undo state is saved before anything is touched; the edits below then go
                        // to the clone assigned back to the entry.
                        if (DoneChange)
                        {
                            enP.KeepForUndo(EntryParts.ResponseTexts);
                            qveP.ResponseList = qveP.ResponseList.Clone();

                            // Second pass repeats the row selection from the first pass; rows
                            // already logged as faulty there are silently skipped here.
                            foreach (DataRow dr in dt.Rows)
                            {
                                bool CheckRow = false;
                                if (EntryColPresent)
                                {
                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        if (dc.ColumnName.TrimStart().ToUpper().StartsWith(EntryCol.ToUpper()))
                                        {
                                            string Entry = GetCell.GetStringFromDR(dr[dc]);
                                            if ((Entry != null) && (Entry.Trim().Length > 0))
                                            {
                                                Entry = Entry.Trim();
                                                if (string.Compare(Entry, lsc.Identifier, true) == 0)
                                                {
                                                    CheckRow = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CheckRow = true;
                                }                                

                                if (CheckRow)
                                {
                                    int Value = GetCell.GetIntFromDR(dr[dcValue]);
                                    if (Value > 0)
                                    {
                                        Response rNumb = qveP.ResponseList.GetResponseNumber(Value);
                                        if (rNumb != null)
                                        {
                                            string TextUI = GetCell.GetStringFromDR(dr[dcText], true);
                                            if (TextUI != null)
                                            {
                                                TextUI = TextUI.TrimEnd();
                                            }
                                            // Log key is the entry name and response number, for
                                            // example "Q5/3".
                                            string New = enP.Name + "/" + rNumb.ResponseNumber.ToString();

                                            // A stored empty text is filled only when the cell has
                                            // text, and RefuseInput is cleared at the same time;
                                            // an empty cell leaves it unchanged.
                                            if ((rNumb.Text == null) || (rNumb.Text.Length == 0))
                                            {
                                                if ((TextUI != null) && (TextUI.Length != 0))
                                                {
                                                    elLog.AddInformation(Value, New, TextUI, "");
                                                    rNumb.Text = TextUI;
                                                    rNumb.RefuseInput = false;
                                                    continue;
                                                }

                                                continue;
                                            }

                                            // An empty cell against a stored text removes the text
                                            // by setting it to null, and the old text is logged.
                                            if ((TextUI == null) || (TextUI.Length == 0))
                                            {
                                                elLog.AddInformation(Value, New, AllTexts.INF_Text_None, AllTexts.INF_Text_Was + rNumb.Text);
                                                rNumb.Text = null;
                                                continue;
                                            }

                                            // Equal texts are skipped without a log line;
                                            // otherwise the new text replaces the old one and both
                                            // are logged.
                                            if (TextUI == rNumb.Text)
                                            {
                                                continue;
                                            }
                                            elLog.AddInformation(Value, New, TextUI, AllTexts.INF_Text_Was + rNumb.Text);
                                            rNumb.Text = TextUI;
                                        }
                                    }
                                }
                            }
                            // The entry is reported as changed once, after all its rows are
                            // applied; continue skips the no-change log line below.
                            CompanionTools.EntryHasBeenChanged(pdMain, formOwner, enP);
                            continue;
                        }
                        // Reached only when the first pass found no difference for this entry.
                        elLog.AddInformation(0, enP.Name, "", AllTexts.INF_Changes_None);
                    }
                }
                catch (Exception ex)
                {
                    // A failure anywhere in one table is logged as a read fault and the next table
                    // is tried; changes already made to earlier entries remain.
                    elLog.AddFault(0, dt.TableName, "", AllTexts.ERR_File_Read, ex);
                    continue;
                }
            }
        }

        /// <summary>
        /// Builds one table with Count, Type, Text and NewText columns. NewText starts equal to
        /// Text, so an editor changes only that column. All set to false narrows which entries
        /// contribute. Errors are shown in a message box and ds keeps whatever was built before the
        /// failure.
        /// </summary>
        public static void OutputAllTexts(Form formOwner, ProjectDetailsPortable Pdp, EntryLog elLog, ref DataSet ds, bool All)
        {
            ds = new DataSet(AllTexts.CON_Author_XML);
            DataTable dt = new DataTable(AllTexts.CON_Text_File);
            ds.Tables.Add(dt);

            try
            {
                // One counting collection per text kind; the Count column of each row is taken
                // from these collections.
                HashtableStringCount htQuestion = new HashtableStringCount();
                HashtableStringCount htInstruct = new HashtableStringCount();
                HashtableStringCount htBase = new HashtableStringCount();
                HashtableStringCount htResponse = new HashtableStringCount();

                for (int ii = 0; ii < Pdp.Entries.Count; ii++)
                {
                    Entry en = Pdp.Entries[ii];
                    bool Filtered = false;

                    // When All is false, questions marked IsZZZ or SuspendInput are skipped and
                    // filters are kept only if they are notifications. Variables are kept only
                    // when they have a response list and are referenced by a later question.
                    if (!All)
                    {
                        if (en.EntryType == EntryTypes.Question)
                        {
                            if (en.IsZZZ)
                            {
                                continue;
                            }

                            if (((QuestionEntry)en).SuspendInput)
                            {
                                continue;
                            }
                        }
                        else if (en.EntryType == EntryTypes.Filter)
                        {
                            if (((FilterEntry)en).FilterEntryType != FilterEntryTypes.Notification)
                            {
                                continue;
                            }
                        }
                        else if (en.EntryType == EntryTypes.Variable)
                        {
                            if(((QueVarEntry)en).HasResponseFromList)
                            {
                                // The reference test is a case-insensitive substring search for
                                // "[" plus the name, so "[AGE" also matches text containing
                                // "[AGEGROUP".
                                string Name = "[" + en.Name;
                                Name = Name.ToUpper();
                                // Only entries after this variable are searched, and the search
                                // stops at the first question that refers to it.
                                for (int ii2 = ii + 1; ii2 < Pdp.Entries.Count; ii2++)
                                {
                                    Entry en2 = Pdp.Entries[ii2];
                                    if (en2.EntryType == EntryTypes.Question)
                                    {
                                        QuestionEntry qnP2 = (QuestionEntry)en2;                                                                               
                                        if (qnP2.Text.ToUpper().Contains(Name))
                                        {
                                            Filtered = true;
                                        }
                                        else if (qnP2.HasOnePlusResponses)
                                        {
                                            foreach (Response response in qnP2.ResponseList)
                                            {
                                                if (response.Text != null)
                                                {
                                                    if (response.Text.ToUpper().Contains(Name))
                                                    {
                                                        Filtered = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if(Filtered)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Unreferenced variables are dropped. Referenced ones are marked
                            // Filtered, which skips their own text below but still collects their
                            // response texts.
                            if (!Filtered)
                            {
                                continue;
                            }
                        }
                    }

                    if (!Filtered)
                    {
                        if (en.Text != null)
                        {
                            ListStringCount lscQuestion = new ListStringCount(en.Text, 1);
                            htQuestion.IncludeOrAdd(lscQuestion);
                        }
                        // Instruction text is collected only for questions that have an
                        // instruction with non-null text.
                        if (en.EntryType == EntryTypes.Question && ((QuestionEntry)en).Instruct != null && ((QuestionEntry)en).Instruct.Text != null)
                        {
                            ListStringCount lscInstruct = new ListStringCount(((QuestionEntry)en).Instruct.Text, 1);
                            htInstruct.IncludeOrAdd(lscInstruct);
                        }
                    }

                    if (en.IsQuestionOrVariable)
                    {
                        QueVarEntry qve = (QueVarEntry)en;
                        // Base texts are exported only when All is true.
                        if (All && (qve.FiltersApplied != null) && (qve.FiltersApplied.BaseText != null))
                        {
                            ListStringCount lscBase = new ListStringCount(qve.FiltersApplied.BaseText, 1);
                            htBase.IncludeOrAdd(lscBase);
                        }
                        if (qve.HasOnePlusResponses)
                        {
                            foreach (Response res in qve.ResponseList)
                            {
                                // Responses marked RefuseInput or RejectSupplemental are left out
                                // of the exported list.
                                if ((res.Text != null) && (!res.RefuseInput) && (!res.RejectSupplemental))
                                {
                                    ListStringCount lscResponse = new ListStringCount(res.Text, 1);
                                    htResponse.IncludeOrAdd(lscResponse);
                                }
                            }
                        }
                    }
                }
                // The order of rows within each type comes from ListStringCountCollection; rows
                // are then written question, instruction, base, response.
                ListStringCountCollection lstQuestion = new ListStringCountCollection(htQuestion, false);
                ListStringCountCollection lstInstruct = new ListStringCountCollection(htInstruct, false);
                ListStringCountCollection lstBase = new ListStringCountCollection(htBase, false);
                ListStringCountCollection lstResponse = new ListStringCountCollection(htResponse, false);

                dt.Columns.Add(AllTexts.HDR_Text_Count, typeof(int));
                dt.Columns.Add(AllTexts.HDR_Text_Type, typeof(string));
                dt.Columns.Add(AllTexts.HDR_Text_Text, typeof(string));
                dt.Columns.Add(AllTexts.HDR_Text_NewText, typeof(string));
                
                string type0 = AllTexts.CON_Text_Question;
                string type1 = AllTexts.CON_Text_Instruction;
                string type2 = AllTexts.CON_Text_Base;
                string type3 = AllTexts.CON_Text_Response;

                // One array is reused for every row; DataRowCollection.Add copies its values into
                // a new row, so overwriting it next time is harmless.
                object[] drLine = new object[4];

                foreach (ListStringCount lsc in lstQuestion)
                {
                    drLine[0] = lsc.Count;
                    drLine[1] = type0;
                    drLine[2] = lsc.Identifier;
                    drLine[3] = lsc.Identifier;
                    dt.Rows.Add(drLine);
                }
                foreach (ListStringCount lsc in lstInstruct)
                {
                    drLine[0] = lsc.Count;
                    drLine[1] = type1;
                    drLine[2] = lsc.Identifier;
                    drLine[3] = lsc.Identifier;
                    dt.Rows.Add(drLine);
                }
                foreach (ListStringCount lsc in lstBase)
                {
                    drLine[0] = lsc.Count;
                    drLine[1] = type2;
                    drLine[2] = lsc.Identifier;
                    drLine[3] = lsc.Identifier;
                    dt.Rows.Add(drLine);
                }
                foreach (ListStringCount lsc in lstResponse)
                {
                    drLine[0] = lsc.Count;
                    drLine[1] = type3;
                    drLine[2] = lsc.Identifier;
                    drLine[3] = lsc.Identifier;
                    dt.Rows.Add(drLine);
                }

                // Marks all rows as unchanged, so later edits can be told apart from the exported
                // state.
                ds.AcceptChanges();
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Works in two phases: every table is first read into four replacement maps, old text to
        /// new text, one per text kind. Every entry is then walked once and any text found in the
        /// matching map is replaced. Types come from a Type column per row, or from the table name
        /// when there is no Type column.
        /// </summary>
        public static void UpdateAllTexts(Form formOwner, ProjectDistinct pdMain, EntryLog elLog, DataSet ds)
        {
            string TypeCol = AllTexts.HDR_Text_Type;
            string TextCol = AllTexts.HDR_Text_Text;
            string NewTextCol = AllTexts.HDR_Text_NewText;

            KeyedListStringString klsstrQuestion = new KeyedListStringString();
            KeyedListStringString klsstrInstruct = new KeyedListStringString();
            KeyedListStringString klsstrBase = new KeyedListStringString();
            KeyedListStringString klsstrResponse = new KeyedListStringString();

            foreach (DataTable dt in ds.Tables)
            {
                DataColumn dcText = null;
                DataColumn dcNewText = null;

                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName.TrimStart().ToUpper().StartsWith(TextCol.ToUpper()))
                    {
                        dcText = dc;
                    }
                    if (dc.ColumnName.TrimStart().ToUpper().StartsWith(NewTextCol.ToUpper()))
                    {
                        dcNewText = dc;
                    }
                }
                // A table lacking the Text or NewText column is logged and skipped.
                if (dcText == null)
                {
                    elLog.AddFault(0, dt.TableName, TextCol, AllTexts.ERR_Heading_Missing);
                    continue;
                }
                if (dcNewText == null)
                {
                    elLog.AddFault(0, dt.TableName, NewTextCol, AllTexts.ERR_Heading_Missing);
                    continue;
                }
                DataColumn dcType = null;
                KeyedListStringString klsstr = null;
                try
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (dc.ColumnName.TrimStart().ToUpper().StartsWith(TypeCol.ToUpper()))
                        {
                            dcType = dc;
                            break;
                        }
                    }

                    // Without a Type column the table name must start with one of the four type
                    // names. That choice then applies to every row, and a table matching none is
                    // logged and skipped.
                    if (dcType == null)
                    {
                        if (dt.TableName.TrimStart().ToUpper().StartsWith(AllTexts.CON_Text_Question.ToUpper()))
                        {
                            klsstr = klsstrQuestion;
                        }
                        else if (dt.TableName.TrimStart().ToUpper().StartsWith(AllTexts.CON_Text_Instruction.ToUpper()))
                        {
                            klsstr = klsstrInstruct;
                        }
                        else if (dt.TableName.TrimStart().ToUpper().StartsWith(AllTexts.CON_Text_Base.ToUpper()))
                        {
                            klsstr = klsstrBase;
                        }
                        else if (dt.TableName.TrimStart().ToUpper().StartsWith(AllTexts.CON_Text_Response.ToUpper()))
                        {
                            klsstr = klsstrResponse;
                        }
                        else
                        {
                            elLog.AddFault(0, dt.TableName, TypeCol, AllTexts.ERR_Heading_Missing);
                            continue;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    elLog.AddFault(0, dt.TableName, "", AllTexts.ERR_File_Read, ex2);
                    continue;
                }
                try
                {
                    foreach (DataRow dr in dt.Rows)
                    {
#pragma warning disable IDE0044 // Add readonly modifier
                        bool CheckRow = false;
#pragma warning restore IDE0044 // Add readonly modifier
                        // With a Type column each row picks its own map; a row whose type is empty
                        // or unknown is ignored.
                        if (dcType != null)
                        {
                            string strRowType = GetCell.GetStringFromDR(dr[dcType]);
                            if (strRowType != null)
                            {
                                strRowType = strRowType.TrimStart().ToUpper();
                                if (strRowType.StartsWith(AllTexts.CON_Text_Question.ToUpper()))
                                {
                                    klsstr = klsstrQuestion;
                                    CheckRow = true;
                                }
                                else if (strRowType.StartsWith(AllTexts.CON_Text_Instruction.ToUpper()))
                                {
                                    klsstr = klsstrInstruct;
                                    CheckRow = true;
                                }
                                else if (strRowType.StartsWith(AllTexts.CON_Text_Base.ToUpper()))
                                {
                                    klsstr = klsstrBase;
                                    CheckRow = true;
                                }
                                else if (strRowType.StartsWith(AllTexts.CON_Text_Response.ToUpper()))
                                {
                                    klsstr = klsstrResponse;
                                    CheckRow = true;
                                }
                                else
                                {
                                    CheckRow = false;
                                }
                            }
                        }
                        else
                        {
                            CheckRow = true;
                        }
                        string ActualText = null;
                        string NewText = null;
                        if (CheckRow)
                        {
                            ActualText = GetCell.GetStringFromDR(dr[dcText], true);
                            if (ActualText != null)
                            {
                                ActualText = ActualText.TrimEnd();
                            }
                            NewText = GetCell.GetStringFromDR(dr[dcNewText], true);
                            if (NewText != null)
                            {
                                NewText = NewText.TrimEnd();
                            }
                        }
                        // Both texts must be non-empty after trimming trailing spaces and must
                        // differ. A blank NewText is ignored, so a text cannot be cleared this
                        // way.
                        if ((ActualText == null) || (ActualText.Length == 0))
                        {
                            CheckRow = false;
                        }
                        if ((NewText == null) || (NewText.Length == 0))
                        {
                            CheckRow = false;
                        }

                        if(CheckRow)
                        {
                            if(ActualText == NewText)
                            {
                                CheckRow = false;
                            }
                        }
                        if(CheckRow)
                        {
                            ListStringString lssReplace = new ListStringString(ActualText, NewText);
                            // When ReplaceOrAdd reports false, the pair is logged as a duplicate
                            // and that row is skipped.
                            if (!klsstr.ReplaceOrAdd(lssReplace))
                            {
                                elLog.AddFault(0, ActualText, NewText, AllTexts.ERR_Text_Duplicate);
                                continue;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while reading rows is logged; pairs already added from earlier
                    // rows stay in the maps and are still applied below.
                    elLog.AddFault(0, dt.TableName, "", AllTexts.ERR_File_Read, ex);                  
                }
            }

            try
            {
                // Second phase: the log uses ii + 1 as the one-based entry position. Each part
                // saves its own undo state just before it is changed.
                for (int ii = 0; ii < pdMain.Pdp.Entries.Count; ii++)
                {
                    Entry en = pdMain.Pdp.Entries[ii];
                    bool EntryChanged = false;

                    if ((en.Text != null) && klsstrQuestion.Contains(en.Text))
                    {
                        string NewText = klsstrQuestion.GetAttached(en.Text);
                        elLog.AddInformation(ii + 1, en.Name, NewText, AllTexts.INF_Text_Was + en.Text);
                        en.KeepForUndo(EntryParts.Texts);
                        en.Text = NewText;
                        EntryChanged = true;
                    }
                    // Instruction replacements apply only to question entries whose instruction
                    // has text.
                    if ((en.EntryType == EntryTypes.Question) && (((QuestionEntry)en).Instruct != null) && (((QuestionEntry)en).Instruct.Text != null) && klsstrInstruct.Contains(((QuestionEntry)en).Instruct.Text))
                    {
                        string NewText = klsstrInstruct.GetAttached(((QuestionEntry)en).Instruct.Text);
                        elLog.AddInformation(ii + 1, en.Name, NewText, AllTexts.INF_Text_Was + ((QuestionEntry)en).Instruct.Text);
                        en.KeepForUndo(EntryParts.Instruction);
                        ((QuestionEntry)en).Instruct.Text = NewText;
                        EntryChanged = true;
                    }

                    bool ResponsesChanged = false;
                    if (en.IsQuestionOrVariable)
                    {
                        QueVarEntry qveP = (QueVarEntry)en;
                        // Base texts are replaced wherever they occur, whether or not the export
                        // included them.
                        if ((qveP.FiltersApplied != null) && (qveP.FiltersApplied.BaseText != null) && klsstrBase.Contains(qveP.FiltersApplied.BaseText))
                        {
                            string NewText = klsstrBase.GetAttached(qveP.FiltersApplied.BaseText);
                            elLog.AddInformation(ii + 1, qveP.Name, NewText, AllTexts.INF_Text_Was + qveP.FiltersApplied.BaseText);
                            qveP.KeepForUndo(EntryParts.Filters);
                            qveP.FiltersApplied.BaseText = NewText;
                            EntryChanged = true;
                        }
                        if (qveP.HasOnePlusResponses)
                        {
                            // A first scan only checks for a match, so undo state and a cloned
                            // list are made only when at least one response text will change.
                            foreach (Response response in qveP.ResponseList)
                            {
                                if ((response.Text != null) && klsstrResponse.Contains(response.Text))
                                {
                                    ResponsesChanged = true;
                                    break;
                                }
                            }
                            if (ResponsesChanged)
                            {
                                EntryChanged = true;
                                en.KeepForUndo(EntryParts.ResponseTexts);
                                // Replacements are made on the cloned list that is now attached to
                                // the entry.
                                qveP.ResponseList = qveP.ResponseList.Clone();
                                foreach (Response response in qveP.ResponseList)
                                {
                                    if ((response.Text != null) && klsstrResponse.Contains(response.Text))
                                    {
                                        string New = en.Name + "/" + response.ResponseNumber.ToString();
                                        string NewText = klsstrResponse.GetAttached(response.Text);
                                        elLog.AddInformation(ii + 1, New, NewText, AllTexts.INF_Text_Was + response.Text);
                                        response.Text = NewText;
                                    }
                                }
                            }
                        }
                    }
                    // The entry is reported once even when several of its parts changed.
                    if (EntryChanged)
                    {
                        CompanionTools.EntryHasBeenChanged(pdMain, formOwner, en);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the remaining entries; changes already made to earlier entries
                // stay in place.
                elLog.AddFault(0, ds.DataSetName, "", AllTexts.ERR_File_Read, ex);
            }
        }
        #endregion
    }
}
