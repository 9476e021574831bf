/*
 * Builds export files from a project: a tabulation script of C, L, TTL and N lines, and a
 * statistics syntax file with DATA LIST or GET DATA, FORMATS, labels, recodes and MRSETS. It also
 * builds the reshaped project and data table those exports read. SuitableForExport and
 * SuitableForExportQuestion test response codes and locations. ReformProject adjusts a clone of
 * the project and sets unknown widths and repeat counts to -1. SetDataMaxSizes then replaces those
 * -1 values with sizes measured from the records, and ReformProjectMultis splits multis into
 * single columns plus a name-carrying multi, with a rebuilt DataTable. Each Save method walks
 * Pdp.Entries once per script block, and one pass fills a name map that later passes read, so the
 * order of the passes matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
//
using VeldaTro.Britenix.Portable.Library;
//
namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Holds only static members. The two Save methods and the reform methods are the entry points;
    /// everything else is a helper that writes one block's lines for one entry, or formats text and
    /// names for those lines.
    /// </summary>
    public class HandleExports
    {
        //--------------------------------------------------------------------------------------------
        // from my Quantum program
        //
        // don't include forward slashes as can be used for row/col/page
        //
        // apostrophe is included as specified that it should work with QL etc but is read the same,
        // not any more, as RUN/Companion now just uses it for locations and names
        //
        const string Quan_EscapeTitle = "'<\\^*!;[]`";
        /// <summary>
        /// Characters QuanTextOut prefixes with a backquote in row and column text. Compared with
        /// the title set above, this set leaves out the backslash and the caret, so row and column
        /// text keeps those characters unescaped.
        /// </summary>
        const string Quan_EscapeSide = "'<*!;[]`";
        /// <summary>
        /// Builder length past which QuanBreakLineShort writes the line out and starts a '+'
        /// continuation line. QuanTextOut also uses it to decide whether an embedded newline is
        /// worth a real break, and ScoresToSPSS uses it to wrap long RECODE lines.
        /// </summary>
        const int QuanLineShort = 100;
        /// <summary>
        /// Hard ceiling for one script line in QuanTextOut. Once the builder grows past it, the
        /// text is split at the last '*' break or space beyond position 10, or else at exactly this
        /// length.
        /// </summary>
        const int QuanMaxTextLine = 250;
        //
        // max length should be 255 insted of text truncated, but can't even get this to work!
        // spss say you can't use NOT or IF as identifier so removed them
        // not sure about the quoted text referred to by NUMERIC etc
        //
        // use a sensible length of --- so don't leave things so long you never know when to break!
        // to know if it's on screen increased from 60 to 100 as screen 120 wide and lose 5 from the left - 115
        // breaks can be set above 100?
        //
        // if the script is too high tabs can't be seen and the program bombs (such fun)  
        //
        const int SPSSMaxText = 255;
        //
        // CheckDataForExport -   see if there are issues for exporting this project...
        // hopefully get SerialLocation values and will test for contingency questions
        //
        public static bool SuitableForExport(EntryLog elLog, ProjectDetailsPortable Pdp,
            ExportToType ett)
        {
            // Starts true and can only become false, so one unsuitable question marks the whole
            // project unsuitable while the loop goes on to log every later unsuitable entry as
            // well.
            bool retv = true;
            //
            foreach (Entry entry in Pdp.Entries)
            {
                // An exception from any entry is logged against that entry and ends the whole
                // check at once with false. An unsuitable entry, by contrast, is only logged and
                // the loop carries on.
                try
                {
                    bool bgood = true;
                    // Only question entries are tested here; variables, filters and any other
                    // entry kinds keep bgood true and pass without checks.
                    if (entry.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qe = (QuestionEntry)entry;
                        bgood = SuitableForExportQuestion(Pdp, qe, ett);
                    }
                    // Each unsuitable question adds its own fault, logged with number 0 and a null
                    // third argument, so the log names every entry that needs attention rather
                    // than just the first.
                    if (!bgood)
                    {
                        retv = false;
                        elLog.AddFault(0, entry.Name, null, AllTexts.ERR_Entry_Unusable);
                    }
                }
                catch (Exception ee)
                {
                    elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ee);
                    // Returning here skips the remaining entries, so any fault they would have
                    // raised is not logged on this run.
                    return false;
                }
            }
            // True only if no question failed and no exception was raised.
            return retv;
        }
        public static bool SuitableForExportQuestion(ProjectDetailsPortable Pdp, 
            QuestionEntry qe, ExportToType ett)
        {
            // Defaults to true, so answer types other than Single and Multi always pass, as do
            // Singles and Multis without individual locations or without responses.
            bool retv = true;
            //
            switch (qe.AnswerType)
            {
                // A Single with individual locations passes only if every located response shares
                // one column, has a code inside Pdp.DataCodeOrder counted from 1, and shows a user
                // code from 1 to 9. For example, codes '1' to '3' all in column 20 pass; a
                // response placed in column 21, or one coded '0', fails.
                case AnswerType.Single:
                    if (qe.IndividualLocations && qe.HasOnePlusResponses)
                    {
                        // -1 means no located response has been seen yet. The first response that
                        // needs a location sets the column that every later response must match.
                        int liLocation = -1;
                        foreach (QuestionResponse qrThis in qe.ResponseList)
                        {
                            if (qrThis.NeedsDataLocation)
                            {
                                if (liLocation < 0)
                                {
                                    // DataLocationGet is given the question's own location and
                                    // returns this response's column, which allows for any
                                    // per-response offset.
                                    liLocation = qrThis.DataLocationGet(qe.DataLocation);
                                }
                                else
                                {
                                    // is it the same as all the others?
                                    if (qrThis.DataLocationGet(qe.DataLocation) != liLocation)
                                    {
                                        retv = false;
                                        // The break leaves only the foreach; the case's own break
                                        // below then ends the switch, and the method returns
                                        // false.
                                        break;
                                    }
                                }
                                //
                                if (qrThis.DataCodeAsIntBase1(Pdp.DataCodeOrder) < 1 ||
                                    qrThis.DataCodeAsIntBase1(Pdp.DataCodeOrder) >
                                        Pdp.DataCodeOrder.Length)
                                {
                                    retv = false;
                                    break;
                                }
                                //
                                if ("123456789".IndexOf(qrThis.DataCodeAsCharUser) < 0)
                                {
                                    retv = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                //
                case AnswerType.Multi:
                    // For ExportToType.SPSS, located responses must sit in consecutive columns in
                    // list order. The first sets the column, and each later one must be exactly
                    // one further: 30, 31, 32 passes, but 30, 31, 33 fails on the third. Other
                    // export types skip this column test. Every located response must also have
                    // the user code '1', meaning one column per response.
                    if (qe.IndividualLocations && qe.HasOnePlusResponses)
                    {
                        // As in the Single case, -1 marks that no located response has been seen
                        // yet.
                        int liLocation = -1;
                        foreach (QuestionResponse qrThis in qe.ResponseList)
                        {
                            if (qrThis.NeedsDataLocation)
                            {
                                //
                                if (ett == ExportToType.SPSS)
                                {
                                    if (liLocation < 0)
                                    {
                                        liLocation = qrThis.DataLocationGet(qe.DataLocation);
                                    }
                                    else
                                    {
                                        // is it the same as all the others?
                                        if (qrThis.DataLocationGet(qe.DataLocation) != ++liLocation)
                                        {
                                            retv = false;
                                            break;
                                        }
                                    }
                                }
                                //
                                if (qrThis.DataCodeAsIntBase1(Pdp.DataCodeOrder) < 1 ||
                                    qrThis.DataCodeAsIntBase1(Pdp.DataCodeOrder) >
                                        Pdp.DataCodeOrder.Length)
                                {
                                    // Same code-range rule as for Singles: the 1-based code
                                    // position must fall inside DataCodeOrder.
                                    retv = false;
                                    break;
                                }
                                //
                                if (qrThis.DataCodeAsCharUser != '1')
                                {
                                    retv = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
            // 
            return retv;
        }
        //
        // ReformProject - for export - returns null if fails
        public static ProjectDetailsPortable ReformProject(EntryLog elLog, string strFullPath,
            ProjectDetailsPortable Pdp, bool UsingVerbatim, ExportToType ett)
        {
            // All later changes are made to the object CloneForData returns, and that object is
            // what the method returns; the caller's Pdp is not assigned to.
            ProjectDetailsPortable pdpDefault = Pdp.CloneForData(true);
            //
            // set projects data format as it will only be tabbed data
            //
            if (pdpDefault.BinaryDataFormat)
            {
                // don't care what we have now
                pdpDefault.BinaryDataFormat = false;
                // When binary format is switched off, the data path is cleared as well, so the
                // binary file location does not carry over. A project that is already non-binary
                // keeps its path.
                pdpDefault.DataFullPath = "";
            }
            // Card format off and standard location treatment give the plain tabbed layout that
            // the exports expect, whatever the source project used.
            pdpDefault.CardDataFormat = false;
            pdpDefault.DataLocationTreatment = DataLocationTreatments.Standard;
            // force a reorder?
            pdpDefault.DataCodeOrder = EntryConstants.StrDataCodeOrderDefault;
            //
            // get new list and check all entries for export problems
            //
            pdpDefault.MakeEntryGroupList();
            //
            // to check
            //
            foreach (Entry entry in pdpDefault.Entries)
            {
                // Each entry is examined inside its own try, so the fault log can name the entry
                // that failed.
                try
                {
                    //
                    // question entry?
                    //
                    if (entry.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qe = (QuestionEntry)entry;
                        // The check runs against pdpDefault, whose DataCodeOrder has just been
                        // reset to EntryConstants.StrDataCodeOrderDefault, so codes are judged
                        // against that default order rather than the project's own order.
                        if (!SuitableForExportQuestion(pdpDefault, qe, ett))
                        {
                            if (qe.AnswerType == AnswerType.Single)
                            {
                                // A failing Single drops individual locations and becomes one code
                                // column, its width taken from General.DigitsNeeded of the
                                // response count.
                                qe.IndividualLocations = false;
                                qe.DataWidth = General.DigitsNeeded(qe.ResponseList.Count);
                            }
                            else if (qe.AnswerType == AnswerType.Multi)
                            {
                                qe.IndividualLocations = false;
                                qe.DataWidth = General.DigitsNeeded(qe.ResponseList.Count);
                                // -1 repeats stands for "not known yet"; SetDataMaxSizes looks for
                                // exactly this on Multis without individual locations and replaces
                                // it with the most answers found in any record.
                                qe.DataRepeats = -1;
                            }
                        }
                        //
                        if (qe.AnswerType == AnswerType.Multi)
                        {
                            // This second check also reaches Multis that passed the suitability
                            // test but already had no individual locations, so their repeat count
                            // is reset to -1 and re-measured from the data as well.
                            if (!qe.IndividualLocations)
                            {
                                qe.DataRepeats = -1;
                            }
                        }
                        else if (qe.AnswerType == AnswerType.Integer ||
                                    qe.AnswerType == AnswerType.Real ||
                                    qe.AnswerType == AnswerType.Text)
                        {
                            // A width of -1 on Integer, Real and Text questions makes
                            // SetDataMaxSizes measure the widest value in the records instead of
                            // keeping the script's width.
                            qe.DataWidth = -1;
                        }
                        else if (UsingVerbatim && qe.AnswerType == AnswerType.Verbatim)
                        {
                            // Verbatim answers become Text only when UsingVerbatim is set;
                            // otherwise Verbatim questions keep their type and width untouched.
                            qe.AnswerType = AnswerType.Text;
                            qe.DataWidth = -1;
                        }
                    }
                    //
                    // variable or filter entry?
                    //
                    else
                    {
                        // Entries that are not questions are tried first as a VariableEntry and
                        // then as a FilterEntry; an entry that is neither is left as it is.
                        VariableEntry ve = entry as VariableEntry;
                        if (ve != null)
                        {
                            // Only variables not already stored are changed; a variable already
                            // stored in the data keeps its width, repeats and location settings.
                            if (!ve.StoreInData)
                            {
                                // After this every variable is stored, so each one gets a column
                                // in the exported data and a declaration in the scripts.
                                ve.StoreInData = true;
                                //
                                if (ve.AnswerType == AnswerType.Integer ||
                                    ve.AnswerType == AnswerType.Real)
                                {
                                    // Numeric variables get the -1 width that SetDataMaxSizes
                                    // later measures from the records.
                                    ve.DataWidth = -1;
                                }
                                //
                                // none set up so just show 1
                                //
                                else if (ve.AnswerType == AnswerType.Single)
                                {
                                    // A Single variable becomes one code column wide enough for
                                    // its response count, because it had no column layout of its
                                    // own before.
                                    ve.IndividualLocations = false;
                                    ve.DataWidth = General.DigitsNeeded(ve.ResponseList.Count);
                                }
                                else if (ve.AnswerType == AnswerType.Multi)
                                {
                                    ve.IndividualLocations = false;
                                    ve.DataWidth = General.DigitsNeeded(ve.ResponseList.Count);
                                    // As with questions, -1 repeats leaves the slot count for
                                    // SetDataMaxSizes to measure.
                                    ve.DataRepeats = -1;
                                }
                            }
                        }
                        else
                        {
                            FilterEntry fe = entry as FilterEntry;
                            if (fe != null)
                            {
                                // Filters are stored unconditionally, so each one gets a column.
                                fe.StoreInData = true;
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    // seems impossible to get an exact error location?
                    elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ee);
                    // A failure in any entry abandons the reform and returns null rather than a
                    // partly changed project, so callers must test the result for null.
                    return null;
                }
            }
            // Reached only if every entry was handled without an exception.
            return pdpDefault;
        }
        //
        // ReformDataMultis - make sure WidthNeeded & DataLocationEnd are calculated before using!
        //
        public static void ReformProjectMultis(EntryLog elLog, string strNewQDF,
            ProjectDetailsPortable pdp, WhyOpeningDataFile Wodf, DataRecordBlock drb,
            ref ProjectDetailsPortable pdpOut, ref DataRecordBlock drbOut) 
        {
            // drbOut stays null until the new data block is built at the end, so after an
            // exception in the entry loop a null drbOut tells the caller the rebuild did not
            // finish.
            drbOut = null;
            // pdpOut takes its project settings from CloneForExport, but its entry list is
            // replaced a few lines below, so only the entries this method adds appear in it.
            pdpOut = pdp.CloneForExport(true);
            // Marks the output project as holding CSV data, matching the row table built at the
            // end of this method.
            pdpOut.HasCSVData = true;
            //
            // force a locations setting
            //
            pdpOut.DataLocationTreatment = DataLocationTreatments.Standard;
            //
            // Needs to write zero response fields (to set length) for SPSS not QL
            //
            pdpOut.ZeroFillResponses = true;
            // Entries are added in pdp.Entries order, and each Multi expands into several entries
            // in place. The row loop below relies on this order to advance jOut over the same
            // output columns.
            pdpOut.Entries = new EntryCollection();
            //
            // do individual entries...
            //
            for (int jj = 0; jj < pdp.Entries.Count; jj++)
            {
                // Index jj is shared with drb.ColumnsInData and drb.dracArray, so those arrays
                // must line up with pdp.Entries position for position.
                Entry entry = pdp.Entries[jj];
                //
                QuestionEntry qeExp = entry as QuestionEntry;
                if (qeExp != null)
                {
                    // Cleared on the source question in pdp before the try, so it happens even for
                    // entries that are skipped below.
                    qeExp.strCodeToEntryName = null;
                }
                try
                {
                    // ColumnsInData holds each entry's column index in drb.DataTable. Zero or less
                    // means the entry has no data column and produces no output entry; the row
                    // loop applies the same test, so the two stay in step.
                    if (drb.ColumnsInData[jj] <= 0)
                    {
                        continue;
                    }
                    //
                    DataRecordAnswerCount drac = null;
                    // drac holds the per-entry answer counts. It stays null only when the block
                    // has no count array.
                    if (drb.dracArray != null)
                    {
                        drac = drb.dracArray[jj];
                    }
                    bool SkipEmpty = pdp.NoExportEmpty;
                    //
                    // try to avoid an empty column unless filters need it - possible!!!!
                    //
                    if (SkipEmpty && drac.AnyValidValue == 0)
                    {
                        bool bFilterRequires = false;
                        // Every entry, including this one, is checked with DoesEntryReferToName;
                        // the first match keeps the column.
                        for (int kk = 0; kk < pdp.Entries.Count; kk++)
                        {
                            if (pdp.Entries.DoesEntryReferToName(entry.Name, 
                                pdp.Entries[kk]))
                            {
                                bFilterRequires = true;
                                break;
                            }
                        }
                        // NotNeeded is written only on this path, so for entries that have values
                        // it keeps whatever value drac already had.
                        drac.NotNeeded = !bFilterRequires;
                        if (drac.NotNeeded)
                        {
                            continue;
                        }
                    }
                    ////
                    Entry entryOut = entry.Clone();
                    //
                    // not multi so can be added straight away
                    //
                    if (entry.AnswerType != AnswerType.Multi)
                    {
                        pdpOut.Entries.Add(entryOut);
                        continue;
                    }
                    //
                    QueVarEntry qve = entryOut as QueVarEntry;
                    // A Multi that is not a QueVarEntry, or that has no responses, gets no output
                    // entry. The row loop writes nothing for such an entry and leaves jOut
                    // unchanged, so the column layout still matches.
                    if (qve != null)
                    {
                        // QuantumMulti and Excel spread a multi into one yes/no Single per
                        // response. For example, Q5 with responses 1 to 3 becomes Q5_1, Q5_2 and
                        // Q5_3, each a Single holding 0 or 1, followed by a multi named Q5 that
                        // refers to them.
                        if (qve.HasOnePlusResponses)
                        {
                            // e.g. Quantum multi with no max repeats etc
                            //
                              if (Wodf == WhyOpeningDataFile.QuantumMulti ||
                                  Wodf == WhyOpeningDataFile.Excel)
                            {
                                //
                                // make a spss single for each
                                //
                                foreach (Response res in qve.ResponseList)
                                {
                                    // Responses without text are left out when NoExportUnallocated
                                    // is set; the referencing multi and the row loop apply the
                                    // same test, so all three agree on which responses exist.
                                    if (pdp.NoExportUnallocated && res.Text == null)
                                    {
                                        continue;
                                    }
                                    //
                                    if (pdp.NoExportEmpty && drac.ResponseValues[res.ResponseNumber - 1] <= 0)
                                    {
                                        continue;
                                    }
                                    //
                                    QueVarEntry qenew = (QueVarEntry)qve.Clone();
                                    //
                                    // since making a variable entry INTO a QuestionEntry
                                    //
                                    VariableEntry venew = qenew as VariableEntry;
                                    // A cloned variable is marked as stored so the new single gets
                                    // its own data column.
                                    if (venew != null)
                                    {
                                        venew.StoreInData = true;
                                    }
                                    // The name takes the response number, not the list position,
                                    // so Q5 with response 7 gives Q5_7.
                                    qenew.Name = qve.Name + "_" +
                                            res.ResponseNumber.ToString();
                                    // Each spread entry becomes a Single whose text joins the
                                    // multi's text and the response text with " - ".
                                    qenew.AnswerType = AnswerType.Single;
                                    qenew.Text = entry.Text + " - " + res.Text;
                                    //
                                    // do we have to get expressions from all here when we will save with smaller ones?
                                    //
                                    if (qenew.FiltersApplied != null)
                                    {
                                        // Response-level filters are left out of the copy; only
                                        // the other filters carry over to each spread single.
                                        qenew.FiltersApplied = qve.FiltersApplied.
                                            CloneExcludeResponseFilters();
                                    }
                                    //
                                    qenew.DataWidth = 1;
                                    qenew.DataRepeats = 0;
                                    qenew.IndividualLocations = false;
                                    //
                                    qenew.FromMultiSingle = res.ResponseNumber;
                                    // The new entry keeps a list holding only a clone of this
                                    // response.
                                    qenew.ResponseList = new ResponseCollection()
                                    {
                                        res.Clone()
                                    };
                                    // Renumbered to 1 so the single response matches the value 1
                                    // written for a chosen answer.
                                    qenew.ResponseList[0].ResponseNumber = 1;
                                    qenew.ResponseList[0].RemoveIdentifierFromText();
                                    // Spread singles go in before the referencing multi, which the
                                    // row loop's column arithmetic assumes.
                                    pdpOut.Entries.Add(qenew);
                                }
                                //
                                // make a non stored spss multi with the same name for everything else to reference
                                //
                                QueVarEntry qveNew = new VariableEntry()
                                {
                                    Name = entry.Name,
                                    Text = entry.Text,
                                    //
                                    AnswerType = AnswerType.Multi
                                };
                                // The referencing multi gets the same filters as the source, again
                                // without response-level ones.
                                if (qve.FiltersApplied != null)
                                {
                                    qveNew.FiltersApplied = qve.FiltersApplied.
                                        CloneExcludeResponseFilters();
                                }
                                // Called before any response is added to qveNew.ResponseList
                                // below.
                                qveNew.ResponseListMake();
                                //
                                foreach (Response res in qve.ResponseList)
                                {
                                    // One response per source response, including those left out
                                    // of export, so response positions match the original multi.
                                    VariableResponse resNew = new VariableResponse();
                                    //
                                    // do proper tests
                                    //
                                    string strExpr = "f";
                                    // A response left out of export keeps the default expression
                                    // "f" and a null text. A kept response refers to its spread
                                    // single: response 2 of Q5 gives "Q5_2/1".
                                    bool bOk = true;
                                    if (pdp.NoExportUnallocated && res.Text == null)
                                    {
                                        bOk = false;
                                    }
                                    if (pdp.NoExportEmpty && drac.ResponseValues[res.ResponseNumber - 1] <= 0)
                                    {
                                        bOk = false;
                                    }
                                    if (bOk)
                                    {
                                        resNew.Text = res.Text;
                                        strExpr = qve.Name + "_" +
                                            res.ResponseNumber.ToString() + "/1";
                                    }
                                    else
                                    {
                                        resNew.Text = null;
                                    }
                                    // The expression is checked against pdpOut, which at this
                                    // point already holds the spread singles that strExpr names.
                                    DefTestCollection dtc = new DefTestCollection(strExpr);
                                    CheckFilterClass.CheckBuildFilter(elLog, pdpOut, dtc);
                                    resNew.dtc = dtc;
                                    //
                                    //
                                    qveNew.ResponseList.Add(resNew);
                                }
                                // This multi carries the original name, so other entries that
                                // refer to the multi by name still find it; no StoreInData is set
                                // on it here.
                                pdpOut.Entries.Add(qveNew);
                            }
                            else if (Wodf == WhyOpeningDataFile.QuantumMultReasonably)
                            {
                                //
                                // add as an open question + var with required repeats etc
                                // write as much as possible?
                                //
                                if (drac.MaxValuesInMulti == 0)
                                {
                                    // A multi with no answers in any record is still given one
                                    // slot. The row loop reads the same drac, so both passes agree
                                    // on the slot count.
                                    drac.MaxValuesInMulti = 1;
                                }
                                // One Single per answer slot, up to the most answers any record
                                // gave. With MaxValuesInMulti 3, Q5 gives Q5_1, Q5_2 and Q5_3, and
                                // each slot holds one chosen response number in data order.
                                for (int ii = 1; ii <= drac.MaxValuesInMulti; ii++)
                                {
                                    // get a copy without options etc
                                    QueVarEntry qenew = (QueVarEntry)qve.Clone(); 
                                    // A variable source is converted to a question with
                                    // ConvertToQuestion, replacing the clone; a question source
                                    // keeps the clone.
                                    VariableEntry veIn = qve as VariableEntry;
                                    if (veIn != null)
                                    {
                                        qenew = veIn.ConvertToQuestion();
                                    }
                                    //
                                    qenew.Name = qve.Name + "_" +
                                            ii.ToString();
                                    qenew.AnswerType = AnswerType.Single;
                                    qenew.Text = entry.Text + " - " + ii.ToString();
                                    // repeats & width
                                    qenew.DataRepeats = 0;
                                    // Each slot is wide enough to hold any response number in the
                                    // list, sized by DigitsNeeded of the response count.
                                    qenew.DataWidth = General.DigitsNeeded(qenew.ResponseList.Count);
                                    qenew.IndividualLocations = false;
                                    //
                                    qenew.FromMultiSpread = true;
                                    // Identifiers are removed from the text of every response in
                                    // the slot's list.
                                    foreach (Response res in qenew.ResponseList)
                                    {
                                        res.RemoveIdentifierFromText();
                                    }
                                    // Slot entries are added before the referencing multi, as in
                                    // the yes/no branch.
                                    pdpOut.Entries.Add(qenew);
                                }
                                //
                                // make a stored spss multi with the same name for everything else to reference
                                //
                                QueVarEntry qveNew = new VariableEntry()
                                {
                                    Name = entry.Name,
                                    Text = entry.Text,
                                    //
                                    AnswerType = AnswerType.Multi
                                };
                                //
                                qveNew.DataRepeats = drac.MaxValuesInMulti;
                                // The filter handling matches the yes/no branch: response-level
                                // filters are not copied.
                                if (qve.FiltersApplied != null)
                                {
                                    qveNew.FiltersApplied = qve.FiltersApplied.
                                        CloneExcludeResponseFilters();
                                }
                                // Called before any response is added to qveNew.ResponseList
                                // below.
                                qveNew.ResponseListMake();
                                //
                                foreach (Response res in qve.ResponseList)
                                {
                                    VariableResponse resNew = new VariableResponse();
                                    //
                                    // do proper tests
                                    //
                                    string strExpr = "f";
                                    // Same keep rules as the slot data itself, so a response that
                                    // was dropped tests as "f".
                                    bool bOk = true;
                                    if (pdp.NoExportUnallocated && res.Text == null)
                                    {
                                        bOk = false;
                                    }
                                    if (pdp.NoExportEmpty && drac.ResponseValues[res.ResponseNumber - 1] <= 0)
                                    {
                                        bOk = false;
                                    }
                                    // A kept response tests every slot, joined with '+'. For
                                    // example, response 4 with three slots gives
                                    // "Q5_1/4+Q5_2/4+Q5_3/4".
                                    if (bOk)
                                    {
                                        resNew.Text = res.Text;
                                        //
                                        StringBuilder sb = new StringBuilder();
                                        // This ii belongs to the per-response loop and is separate
                                        // from the earlier slot loop, which has already finished.
                                        for (int ii = 1; ii <= drac.MaxValuesInMulti; ii++)
                                        {
                                            if (ii > 1)
                                            {
                                                sb.Append('+');
                                            }
                                            sb.Append(qve.Name + "_" +
                                                ii.ToString() + "/" +
                                                res.ResponseNumber.ToString());
                                        }
                                        strExpr = sb.ToString();
                                    }
                                    else
                                    {
                                        resNew.Text = null;
                                    }
                                    // As in the yes/no branch, the expression is checked against
                                    // pdpOut after the slot singles were added.
                                    DefTestCollection dtc = new DefTestCollection(strExpr);
                                    CheckFilterClass.CheckBuildFilter(elLog, pdpOut, dtc);
                                    resNew.dtc = dtc;
                                    //
                                    //
                                    qveNew.ResponseList.Add(resNew);
                                }
                                // The referencing multi follows its slots, so the row loop's extra
                                // column step lands on it.
                                pdpOut.Entries.Add(qveNew);
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    // seems impossible to get an exact error location?
                    elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ee);
                    // An exception logs the entry and returns with drbOut still null and pdpOut
                    // holding only the entries added so far.
                    return;
                }
            }
            //
            pdpOut.DataLocationsGlobalAllocate();
            // The 0 argument is passed straight to DataLocationsAllocate, after global allocation.
            pdpOut.DataLocationsAllocate(0);
            // The new block and its DataSet come from pdpOut, so its columns follow the entries
            // added above.
            drbOut = new DataRecordBlock(pdpOut);
            // MakeDataSet runs before any row is created with NewRow below.
            drbOut.MakeDataSet();
            //
            drbOut.dlLog = new DataLog(AllTexts.INF_Log_Load, strNewQDF,
                1000);
            //
            // now make the data...
            //

            foreach (DataRow drRec in drb.DataTable.Rows)
            {
                // Each source record gives exactly one output row.
                DataRow drOut = drbOut.DataTable.NewRow();
                //
                // 5 standard ones then this array...
                //
                for (int ii = 0; ii < 5; ii++)
                { 
                    // The first five columns are copied unchanged. Columns 1 and 2 are read below
                    // as the serial detail, so they must be among them.
                    drOut[ii] = drRec[ii];
                }
                // jOut is the next output column. It must advance exactly as far as the entries
                // added in the first pass, or later values land in the wrong columns.
                int jOut = 5;
                // 
                for (int jj = 0; jj < pdp.Entries.Count; jj++)
                {
                    // Same index jj as the first pass, so ColumnsInData and dracArray line up with
                    // this entry.
                    Entry entry = pdp.Entries[jj];
                    //
                    try
                    {
                        // As in the entry-building loop, an entry with no column in the data
                        // was never added, so it takes no output column here either.
                        if (drb.ColumnsInData[jj] <= 0)
                        {
                            // No source column means no output entry was made, so jOut does not
                            // move.
                            continue;
                        }
                        // Set when this record is filtered out for the entry; its output cells are
                        // then skipped but still counted.
                        bool bFilterCopy = false;
                        //
                        // see if question's filtered ... need to copy null to clear out the column to hide it...
                        //
                        if (entry.IsQuestionOrVariable)
                        {
                            // The casts require column 1 to hold a boxed long and column 2 a boxed
                            // int; any other type throws InvalidCastException, which the catch
                            // below logs.
                            RawSerialDetail rsd = new RawSerialDetail((long)drRec[1], (int)drRec[2]);
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(drbOut.DataEditChecks,
                                entry, rsd, drRec, drbOut.dlLog);
                            //
                            // filtered?
                            //
                            DataLogItemTypes dlitIgnoreItem = DataLogItemTypes.None;
                            // A record filtered out for this entry leaves its output cells unset,
                            // so the value does not appear for that record.
                            if (drb.IsFiltered(drqc, ref dlitIgnoreItem))
                            {
                                bFilterCopy = true;
                            }
                        }
                        //
                        DataRecordAnswerCount drac = null;
                        // Same drac the first pass used, including the MaxValuesInMulti it may
                        // have raised to 1.
                        if (drb.dracArray != null)
                        {
                            drac = drb.dracArray[jj];
                        }
                        // 
                         if (pdp.NoExportEmpty)
                        {
                            // Entries marked NotNeeded in the first pass are skipped without
                            // moving jOut, because no output column was made for them.
                            if (drac.NotNeeded)
                            {
                                continue;
                            }
                        }
                        //
                        // not multi?
                        //
                        if (entry.AnswerType != AnswerType.Multi)
                        {
                            if (bFilterCopy)
                            {
                                // A filtered value still uses up one output column, so later
                                // entries stay in their own columns.
                                jOut++;  // skip
                            }
                            else
                            {
                                // Copies the cell from the entry's source column into the next
                                // output column.
                                drOut[jOut++] = drRec[drb.ColumnsInData[jj]];
                            }
                            continue;
                        }
                        //
                        QueVarEntry qve = entry as QueVarEntry;
                        if (qve != null)
                        {
                            // Multis without responses were not added in the first pass, so
                            // nothing is written and jOut stays put.
                            if (qve.HasOnePlusResponses)
                            {
                                // Counts the kept responses, which equals the number of spread
                                // singles created for this multi.
                                int iAsked = 0;     // how many multi rorums were asked
                                //
                                // turn the multi into an array of ints as DataMultis
                                //
                                int[] iaMulti = DataConvert.GetMultiIntFromDataQuick(GetCell.
                                    GetStringFromDR(drRec[drb.ColumnsInData[jj]]));
                                //
                                if (Wodf == WhyOpeningDataFile.QuantumMulti ||
                                  Wodf == WhyOpeningDataFile.Excel)
                                {
                                    //
                                    // add seriate itemns
                                    //
                                    List<int> liValues = null;
                                    // An empty answer leaves liValues null, so every kept response
                                    // gets 0 for this record.
                                    if (iaMulti.Length > 0)
                                    {
                                        liValues = new List<int>(iaMulti);
                                    }
                                    //
                                    // only write things that will get written to the DataSet
                                    //
                                    for (int rr = 0; rr < qve.ResponseList.Count; rr++)
                                    {
                                        Response res = qve.ResponseList[rr];
                                        //
                                        bool bOk = true;
                                        if (pdp.NoExportUnallocated && res.Text == null)
                                        {
                                            bOk = false;
                                        }
                                        if (pdp.NoExportEmpty && drac.ResponseValues[res.ResponseNumber - 1] <= 0)
                                        {
                                            bOk = false;
                                        }
                                        if (bOk)
                                        {
                                            // iAsked is counted for filtered records too, so jOut
                                            // advances by the same amount either way.
                                            iAsked++;
                                            //
                                            if (!bFilterCopy)
                                            {
                                                // The iAsked-th kept single lands at jOut + iAsked -
                                                // 1. With jOut 12 and responses 1 to 3 all kept,
                                                // they go to columns 12, 13 and 14.
                                                int ColDataMultiStart = jOut + iAsked - 1;
                                                //
                                                //  record in new block
                                                if (liValues != null && liValues.Contains(rr + 1))
                                                {
                                                    drOut[ColDataMultiStart] = 1;
                                                }
                                                else
                                                {
                                                    drOut[ColDataMultiStart] = 0;
                                                }
                                            }
                                        }
                                    }
                                    // The extra 1 steps over one more column, for the
                                    // name-carrying multi that follows the singles in pdpOut,
                                    // which stays unset here. With three singles from column 12,
                                    // the next entry starts at 16.
                                    jOut += iAsked + 1;
                                }
                                else if (Wodf == WhyOpeningDataFile.QuantumMultReasonably)
                                {
                                    if (!bFilterCopy)
                                    {
                                        // Each answer goes into its own slot in data order. Data
                                        // "3,7" with three slots gives 3, 7 and an unset third
                                        // slot.
                                        for (int ii = 0; ii < iaMulti.Length; ii++)
                                        {
                                            int gg = iaMulti[ii];
                                            int ColDataMultiStart = jOut + ii;
                                            drOut[ColDataMultiStart] = gg;
                                        }
                                    }
                                    // Advances over every slot plus the referencing multi's
                                    // column, whether or not the record was filtered.
                                    jOut += drac.MaxValuesInMulti + 1;
                                }
                            }
                        }
                    }
                    catch (Exception ee)
                    {
                        // seems impossible to get an exact error location?
                        elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ee);
                        // Any exception logs the entry and ends the whole rebuild; this record's
                        // row is not added.
                        return;
                    }
                }
                // Rows are added one by one, so a failure partway through leaves the earlier rows
                // in the table.
                drbOut.DataTable.Rows.Add(drOut);
            }
        }
        //
        // GetDataMaxSizes - get values from script entries
        //
        public static bool SetDataMaxSizes(EntryLog elLog,
            ProjectDetailsPortable PdpToChange, int[] ColumnsInData, DataRecordBlock Drb)
        {
            // Names of entries whose width or repeat count is unknown, grouped by how each is
            // measured. The row pass matches entries back to these lists by name.
            List<string> ColsMultiWidth = new List<string>();
            List<string> ColsIntWidth = new List<string>();
            List<string> ColsRealWidth = new List<string>();
            List<string> ColsTextLength = new List<string>();
            //
            // check everything...
            //
            for (int jj = 0; jj < PdpToChange.Entries.Count; jj++)
            {
                // Only Question and Variable entries are examined; filters and others keep their
                // sizes.
                Entry entry = PdpToChange.Entries[jj];
                //
                try
                {
                    //
                    // question or variable...
                    //
                    if (entry.EntryType == EntryTypes.Question ||
                        entry.EntryType == EntryTypes.Variable)
                    {
                        // The cast assumes every Question and Variable is a QueVarEntry; otherwise
                        // the exception is logged and the loop carries on with the next entry.
                        QueVarEntry qe = (QueVarEntry)entry;
                        //
                        // multi?
                        //
                        if (qe.AnswerType == AnswerType.Multi)
                        {
                            //
                            // NEEDS change to use graphs not values! - e.g. like single
                            //
                            if (!qe.IndividualLocations && qe.DataRepeats < 0)
                            {
                                // Only Multis without individual locations and with the -1 repeats
                                // set in ReformProject are measured.
                                ColsMultiWidth.Add(qe.Name);
                                // Reset to 1 before measuring, so a multi empty in every record
                                // ends with one repeat.
                                qe.DataRepeats = 1;
                            }
                        }
                        //
                        // single values...
                        //
                        else if (qe.AnswerType == AnswerType.Integer)
                        {
                            if (qe.DataWidth < 0)
                            {
                                // The width starts at 1, the floor when every value is zero or
                                // missing.
                                ColsIntWidth.Add(qe.Name);
                                // From here the width can only grow in the row pass.
                                qe.DataWidth = 1;
                            }
                        }
                        //
                        else if (qe.AnswerType == AnswerType.Real)
                        {
                            if (qe.DataWidth < 0)
                            {
                                // Reals follow the integer rule: -1 means measure, starting from
                                // width 1.
                                ColsRealWidth.Add(qe.Name);
                                qe.DataWidth = 1;
                            }
                        }
                        else if (qe.AnswerType == AnswerType.Text)
                        {
                            if (qe.DataWidth < 0)
                            {
                                // Text starts at 1, so an entry empty in every record is still one
                                // character wide.
                                ColsTextLength.Add(qe.Name);
                                qe.DataWidth = 1;
                            }
                        } 
                    }
                    //
                }
                catch (Exception ee)
                {
                    // seems impossible to get an exact error location?
                    elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ee);
                }
            }
            // The second pass looks at every record and entry and raises widths and repeat counts
            // to the largest seen; sizes only grow.
            foreach (DataRow dr in Drb.DataTable.Rows)
            {
                for (int jj = 0; jj < PdpToChange.Entries.Count; jj++)
                {
                    // A negative index means the entry has no column of its own; such a variable
                    // is measured from its value on the record instead.
                    int iIndex = ColumnsInData[jj];
                    Entry entry = PdpToChange.Entries[jj];
                    // A variable with no column (as the exports store every one) is measured by its value on the record.
                    object cell = iIndex >= 0 ? dr[iIndex] : entry is VariableEntry ve ? OutputRaw.VariableValueInRow(PdpToChange, ve, ColumnsInData, dr) : DBNull.Value;
                    //
                    if (ColsMultiWidth.Contains(entry.Name))
                    {
                        // The repeat count becomes the most answers any record gives: records
                        // "1,4" and "2,5,6" give 3.
                        int[] ia = DataConvert.GetMultiIntFromDataQuick(
                            GetCell.GetStringFromDR(cell));
                        if (ia != null)
                        {
                            QueVarEntry qveChange = (QueVarEntry)entry;
                            if (ia.Length > qveChange.DataRepeats)
                            {
                                qveChange.DataRepeats = ia.Length;
                            }
                        }
                    }
                    else if (ColsIntWidth.Contains(entry.Name))
                    {
                        // Integer width is the invariant-culture digit count, minus sign included,
                        // so -120 gives 4. Zero is skipped and leaves the floor of 1.
                        long liThis =  GetCell.GetLongFromDR(cell);
                        if (liThis != 0)
                        {
                            int liLength = liThis.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
                            QueVarEntry qveChange = (QueVarEntry)entry;
                            if (liLength > qveChange.DataWidth)
                            {
                                qveChange.DataWidth = liLength;
                            }
                        }
                    }
                    else if (ColsRealWidth.Contains(entry.Name))
                    {
                        // Zero is skipped as for integers, so a column of zeros stays one wide.
                        Double lrThis = GetCell.GetDoubleFromDR(cell);
                        if (lrThis != 0)
                        {
                            // the spacing may well be as in script due to the way we are reading the
                            // real from double so we need to remake the string ourselves
                            string lstring = ((QueVarEntry)entry).DecimalPlaces > 0 ? lrThis.ToString("F" + ((QueVarEntry)entry).DecimalPlaces, System.Globalization.CultureInfo.InvariantCulture) : lrThis.ToString(EntryConstants.StrDoubleFormat);
                            // With DecimalPlaces 2, 3.5 is written "3.50" and needs width 4.
                            // Without decimal places, the project's StrDoubleFormat sets the text
                            // and so the width.
                            int liLength = lstring.Length;
                            //
                            QueVarEntry qveChange = (QueVarEntry)entry;
                            if (liLength > qveChange.DataWidth)
                            {
                                qveChange.DataWidth = liLength;
                            }
                        }
                    }
                    else if (ColsTextLength.Contains(entry.Name))
                    {
                        {
                            // Length counts characters of the cell's string; empty and null cells
                            // leave the width alone.
                            string lstring = GetCell.GetStringFromDR(cell);
                            if (!string.IsNullOrEmpty(lstring))
                            {
                                int liLength = lstring.Length;
                                QueVarEntry qveChange = (QueVarEntry)entry;
                                if (liLength > qveChange.DataWidth)
                                {
                                    qveChange.DataWidth = liLength;
                                }
                            }
                        }
                    }
                }
            }
            // Always true; per-entry faults are only logged.
            return true;
        }
        //
        // main export to Quantum/RUN ...
        //
        public static void SaveToQuantumFile(EntryLog elLog, string strFullPath,
            ProjectDetailsPortable Pdp)
        {
            //
            // map filter names to locations for filtered questions
            //
            Dictionary<string, int> dicFilterLocations = new Dictionary<string, int>();
            //
            StreamWriter sw = null;
            // Builder for the header lines; each per-entry writer below makes its own, and
            // QuanLineOut empties it after each line.
            StringBuilder sb = new StringBuilder();
            //
            try
            {
                // The script is written in Encoding.Default, whose meaning depends on the runtime
                // and the machine; false overwrites any existing file.
                sw = new StreamWriter(strFullPath, false, Encoding.Default); 
                //
                // File Header Info/About script
                sw.WriteLine("C GALMEZO Companion export");
                // Date and time stamps use the current culture's short formats.
                sw.WriteLine("C DATE EXPORTED " + DateTime.Now.ToShortDateString());
                sw.WriteLine("C TIME EXPORTED " + DateTime.Now.ToShortTimeString());
                if (!string.IsNullOrWhiteSpace(Pdp.ProjectTitle))
                {
                    // The title passes through RemoveSpecialCharsRUN, so everything other than
                    // letters and digits becomes a space within the comment line.
                    sw.WriteLine("C TITLE " + RemoveSpecialCharsRUN(Pdp.ProjectTitle));
                }
                //
                string strRelData = GeneralProject.GetDataRelativePath(Pdp);
                if (!string.IsNullOrWhiteSpace(strRelData))
                {
                    // The data path is written only when GetDataRelativePath gives a non-blank
                    // result.
                    sw.WriteLine("C DATA " + strRelData);
                }
                sw.WriteLine();
                //
                if (Pdp.RecordLength > 0)
                {
                    // The struct line appears only for a positive record length; the data line is
                    // written either way, for example "data c 80s" for length 80.
                    sw.WriteLine("struct;read=0;reclen=" + Pdp.RecordLength);
                }
                // With a record length of 0 this still writes "data c 0s".
                sw.WriteLine("data c " + Pdp.RecordLength + "s");
                //
                // DEFINITION BLOCK
                //
                sw.WriteLine();
                //
                if (Pdp.WidthSerial > 0)
                {
                    // The serial is declared as an int, in the same "int name 1" shape as numeric
                    // questions.
                    sb.Length = 0;
                    sb.Append("int ");
                    sb.Append(EntryConstants.SerialName);
                    sb.Append(" 1");
                    // QuanLineOut writes the line and clears sb for the next use.
                    QuanLineOut(sb, sw);
                }
                //
                // default to show names when we can't put names in QL 'Text' so change AnswerType
                //
                foreach (Entry entry in Pdp.Entries)   
                {
                    // Hidden entries are skipped in every block, so they appear nowhere in the
                    // script.
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    if (entry.EntryType == EntryTypes.Question || entry is VariableEntry ve && ve.StoreInData)
                    {
                        // Questions of every type and stored variables go to QuestionNameToRUN,
                        // which writes only for Integer, Date, Time and Real.
                        QuestionNameToRUN(elLog, Pdp, (QueVarEntry)entry, sw);
                    }
                }
				//
                // LOCATION BLOCK
                //          
                sw.WriteLine();
                // In the location block each declared numeric name is tied to its column range.
                sw.WriteLine("ED");
                //
                if (Pdp.WidthSerial > 0)
                {
                    sb.Length = 0;
                    sb.Append(EntryConstants.SerialName);
                    sb.Append("=c(");
                    sb.Append(Pdp.LocationSerial);
                    sb.Append(',');
                    sb.Append(Pdp.LocationSerialEnd);
                    sb.Append(')');
                    // Serial in columns 1 to 5 gives the line "name=c(1,5)", where name is
                    // EntryConstants.SerialName.
                    QuanLineOut(sb, sw);
                }
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            // Question location lines come only from QuestionLocsToRUN, which
                            // skips non-numeric types.
                            QuestionLocsToRUN(elLog, Pdp, (QuestionEntry)entry, sw);
                            break;
                            //
                        case EntryTypes.Variable:
                            // Unstored variables have no column, so they get no location.
                            if (((VariableEntry)entry).StoreInData)
                            {
                                VariableLocsToRUN(elLog, Pdp, (VariableEntry)entry, sw);
                            }
                            break;
                    }
                }
                // Closes the block opened by "ED".
                sw.WriteLine("END");
                //
                // OPTIONS BLOCK
                //
                sw.WriteLine();
                //
                // changed base to 12 so it fill a fix either side of print better
                // nopage stops it printing over tables but make script.html nothing...
                sw.WriteLine("A;decp=0;flush;op=12;nopc;spechar=-*;side=29;pagwid=80;");
                // Continues the options line above with '+'.
                sw.WriteLine("+nopage;topc;nsw;clevel=95");
                sw.WriteLine();
                //
                foreach (Entry entry in Pdp.Entries)  
                {
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            // One TAB line per Single or Multi, each tabulated against the
                            // dummybreak axis defined below.
                            EntryTabsToRUN(elLog, Pdp, (QueVarEntry)entry, sw);
                            break;
                        //
                        case EntryTypes.Variable:
                            if (((VariableEntry)entry).StoreInData)
                            {
                                // Stored variables are tabulated the same way as questions.
                                EntryTabsToRUN(elLog, Pdp, (QueVarEntry)entry, sw);
                            }
                            break;
                    }
                }
                //
                // pages of details...
                //
                sw.WriteLine();
                // The dummybreak axis has one N01 row, so each TAB gets a single total column.
                sw.WriteLine("L dummybreak");
                sw.WriteLine("N01");
                sw.WriteLine();
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            // Questions, variables and filters are written in project order. A
                            // filter's column is recorded in dicFilterLocations only when
                            // FilterToRUN reaches it, so only entries after a stored filter can
                            // test that column.
                            QuestionToRUN(elLog, Pdp, dicFilterLocations,
                                (QuestionEntry)entry, sw);
                            break;
                        //
                        case EntryTypes.Variable:
                            if (((VariableEntry)entry).StoreInData)
                            {
                                // Only stored variables get an axis.
                                VariableToRUN(elLog, Pdp, dicFilterLocations,
                                    (VariableEntry)entry, sw);
                            }
                            break;
                        //
                        case EntryTypes.Filter:
                            // FilterToRUN is the only writer that adds to dicFilterLocations.
                            FilterToRUN(elLog, Pdp, dicFilterLocations,
                                (FilterEntry)entry, sw);
                            break;
                    }
                }
                sw.WriteLine();
                //
            }
            catch (Exception ee)
            {
                // A failure logs the file path and stops writing; the partly written file is still
                // closed below.
                elLog.AddFault(strFullPath, AllTexts.ERR_Save_Fail, ee);
            }
            // 
            if (sw != null)
            {
                // Closing flushes whatever has been written so far.
                sw.Close();
            }
        }
        //
        static void QuestionNameToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            QueVarEntry qe, StreamWriter sw)
        {
            // Errors are logged against this entry's name and do not stop the export of later
            // entries.
            try
            {
                StringBuilder sb = new StringBuilder();
                //
                // are all real and integer columns in the data?
                //
                switch (qe.AnswerType)
                {
                    // Integer, Date and Time are all declared as int, and Real as real; other
                    // answer types declare nothing here and are written as axes later.
                    case AnswerType.Integer:
                    case AnswerType.Date:
                    case AnswerType.Time:
                        sb.Append("int ");
                        sb.Append(QuanNameOut(qe.Name));
                        sb.Append(" 1");
                        // Names pass through QuanNameOut, so hyphens become underscores here and
                        // everywhere else the script uses the name.
                        QuanLineOut(sb, sw);
                        break;
                    
                    case AnswerType.Real:
                        sb.Append("real ");
                        sb.Append(QuanNameOut(qe.Name));
                        sb.Append(" 1");
                        QuanLineOut(sb, sw);
                        break;
                }
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        /// <summary>
        /// Writes "name=c(start,end)" for Integer, Real, Date and Time questions, so the names
        /// declared earlier read from their columns. Other types are located through the conditions
        /// in their axis lines.
        /// </summary>
        static void QuestionLocsToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            QuestionEntry qe, StreamWriter sw)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                AnswerType qlit = qe.AnswerType;
                if (qlit == AnswerType.Integer || qlit == AnswerType.Real ||
                    qlit == AnswerType.Date || qlit == AnswerType.Time)
                {
                    sb.Append(QuanNameOut(qe.Name));
                    sb.Append("=c(");
                    sb.Append(qe.DataLocation);
                    sb.Append(',');
                    sb.Append(qe.DataLocationEnd);
                    sb.Append(')');
                    // Location 12 to 14 gives "Q1=c(12,14)".
                    QuanLineOut(sb, sw);
                }
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
    
        /// <summary>
        /// Same as QuestionLocsToRUN, but only for Integer and Real variables, matching the
        /// variable types QuestionNameToRUN declares.
        /// </summary>
        static void VariableLocsToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            VariableEntry ve, StreamWriter sw)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                AnswerType qlit = ve.AnswerType;
                if (qlit == AnswerType.Integer || qlit == AnswerType.Real)
                {
                    sb.Append(QuanNameOut(ve.Name));
                    sb.Append("=c(");
                    sb.Append(ve.DataLocation);
                    sb.Append(',');
                    sb.Append(ve.DataLocationEnd);
                    sb.Append(')');
                    // Written only for the two numeric types; other variables write nothing here.
                    QuanLineOut(sb, sw);
                }
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
            
                
        /// <summary>
        /// Writes "TAB name dummybreak" for Single and Multi entries only, so numeric entries get
        /// no table.
        /// </summary>
        static void EntryTabsToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            QueVarEntry qve, StreamWriter sw)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                AnswerType qlit = qve.AnswerType;
                if (qlit == AnswerType.Single || qlit == AnswerType.Multi)
                {
                    sb.Append("TAB ");
                    sb.Append(QuanNameOut(qve.Name));
                    sb.Append(" dummybreak");
                    // The name is converted the same way as in the L line, so the TAB refers to
                    // that axis.
                    QuanLineOut(sb, sw);
                }
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(qve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        //
        // actually make the display lines
        //
        static void QuestionToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            Dictionary<string, int> dicFilterLocations,
            QuestionEntry qe, StreamWriter sw)
        {
            // Any exception is logged against the question; later entries are still written.
            try
            {
                // Verbatim and LongText questions get a comment line only, with no axis and no
                // filter lines.
                if (qe.AnswerType == AnswerType.Verbatim ||
                        qe.AnswerType == AnswerType.LongText)
                {
                    // The text is written without escaping or line splitting.
                    sw.WriteLine("C TEXT " + qe.Text);
                    sw.WriteLine();
                    return;
                }

                StringBuilder sb = new StringBuilder();
                //
                // filters what need writing first?
                //
                if (qe.HasFiltersApplied)
                {
                    // The first pass lists base filters that have no recorded column as a FILTERED
                    // comment, since their values cannot be tested: "C FILTERED A AND NOT B".
                    bool bOneDone = false;
                    foreach (BaseFilter blThis in qe.FiltersApplied.BaseList)
                    {
                        if (blThis.FilterType == FilterTypes.BaseSelected || 
                            blThis.FilterType == FilterTypes.BaseIgnored)
                        {
                            // A name missing from dicFilterLocations is a filter not written
                            // before this entry, or one not stored.
                            if (!dicFilterLocations.ContainsKey(blThis.BaseName))
                            {
                                //
                                // has to be asked before so not written yet
                                //
                                if (!bOneDone)
                                {
                                    sb.Append("C FILTERED ");
                                    bOneDone = true;
                                }
                                else
                                {
                                    sb.Append(" AND ");
                                    // The line may break only after the AND, so a long list
                                    // continues on a '+' line.
                                    QuanBreakLineShort(sb, sw);
                                }
                                if (blThis.FilterType == FilterTypes.BaseIgnored)
                                {
                                    sb.Append("NOT ");
                                }
                                sb.Append(QuanNameOut(blThis.BaseName));
                            }
                        }
                    }
                    if (bOneDone)
                    {
                        // Written only if at least one unlocated filter was listed.
                        QuanLineOut(sb, sw);
                    }
                }
                //
                // L name;c=1 TTL Question Name
                //
                string strFilterBaseText = null;
                // The second pass appends tests on the recorded filter columns to the L line. One
                // filter at column 40 gives "L Q1;c=c(40,40).eq.1"; a second, ignored filter at 41
                // adds ".and.c(41,41).eq.0".
                sb.Length = 0;
                sb.Append("L ");
                sb.Append(QuanNameOut(qe.Name));
                if (qe.HasFiltersApplied)
                {
                    bool bOneDone = false;
                    foreach (BaseFilter blThis in qe.FiltersApplied.BaseList)
                    {
                        if (blThis.FilterType == FilterTypes.BaseSelected || 
                            blThis.FilterType == FilterTypes.BaseIgnored)
                        {
                            if (dicFilterLocations.ContainsKey(blThis.BaseName))
                            {
                                // may change things in spss depending on order these are added in!!!
                                int liEntry = Pdp.Entries.EntryFindEntryBase1(blThis.BaseName);
                                // EntryFindEntryBase1 returns a 1-based index, 0 or less when
                                // absent. The last found filter's text becomes the fallback base
                                // text.
                                if (liEntry > 0)
                                {
                                    strFilterBaseText = Pdp.Entries[liEntry - 1].Text;
                                }
                                int ii;
                                if (dicFilterLocations.TryGetValue(blThis.BaseName, out ii))
                                {
                                    if (!bOneDone)
                                    {
                                        sb.Append(";c=");
                                        bOneDone = true;
                                    }
                                    else
                                    {
                                        sb.Append(".and.");
                                    }
                                    sb.Append("c(");
                                    sb.Append(ii.ToString());
                                    sb.Append(",");
                                    sb.Append(ii.ToString());
                                    if (blThis.FilterType == FilterTypes.BaseSelected)
                                    {
                                        sb.Append(").eq.1");
                                    }
                                    if (blThis.FilterType == FilterTypes.BaseIgnored)
                                    {
                                        sb.Append(").eq.0");
                                    }
                                }
                            }
                        }
                    }
                }
                // The L line is written whether or not any filter condition was added.
                QuanLineOut(sb, sw);
                //
                sb.Length = 0;
                sb.Append("TTL");
                // With QuestionNames set, the title shows the name and text together; otherwise
                // the text only.
                if (Pdp.QuestionNames)
                {
                    QuanTextOut(sb, sw, TextTypesOut.Title, qe.NameAndText);
                }
                else
                {
                    QuanTextOut(sb, sw, TextTypesOut.Title, qe.Text);
                }
                // QuanTextOut may already have written earlier parts of a long title; this writes
                // the rest.
                QuanLineOut(sb, sw);
                //
                sb.Length = 0;
                // The base row text is the escaped BaseTextUse result if any, else the last
                // located filter's raw text, else "Base".
                sb.Append("N10");
                if (qe.FiltersApplied != null)
                {
                    string strBase = Pdp.Entries.BaseTextUse(qe.FiltersApplied);
                    if (!string.IsNullOrEmpty(strBase))
                    {
                        QuanTextOut(sb, sw, TextTypesOut.Title, strBase);
                    }
                    else if (!string.IsNullOrWhiteSpace(strFilterBaseText))
                    {
                        // This fallback text is appended without QuanTextOut's escaping or line
                        // splitting.
                        sb.Append(strFilterBaseText);
                    }
                    else
                    {
                        sb.Append("Base");
                    }
                }
                else
                {
                    sb.Append("Base");
                }
                QuanLineOut(sb, sw);
                //
                // write out what we don't need to reference to other fields?
                // as in the response list?
                //
                if (qe.HasResponseFromList &&
                    ((QueVarEntry)qe).ResponseList.Count > 0)
                {
                    // Marks that the shared fld line for repeated code slots has not been written
                    // yet.
                    bool bFirstLine = true;
                    for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                    {
                        // The cast requires each response of a question to be a QuestionResponse.
                        QuestionResponse qrThis = (QuestionResponse)qe.ResponseList[ii];
                        //
                        // fix any rejections as unasked...
                        //
                        if (qrThis.RejectSupplemental)
                        {
                            // A RejectSupplemental response gets a row whose condition is written
                            // as "c=-".
                            sb.Length = 0;
                            sb.Append("N01");
                            QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("c=-");
                        }
                        else if (qe.DataWidth > 0)
                        {
                            //
                            // combine if multi...
                            //
                            if (qe.DataRepeats > 1)
                            {
                                // Repeated code slots share one fld line covering every slot. With
                                // location 30, width 2 and 3 repeats it writes "fld c30,c34:2",
                                // and each response then adds "+text=number".
                                if (bFirstLine)
                                {
                                    bFirstLine = false;
                                    sb.Length = 0;
                                    sb.Append("fld c");
                                    sb.Append(qe.DataLocation.ToString());
                                    sb.Append(",c");
                                    sb.Append((qe.DataLocation + 
                                        (qe.DataRepeats - 1) * qe.DataWidth).ToString());
                                    sb.Append(":");
                                    sb.Append(qe.DataWidth.ToString());
                                    QuanLineOut(sb, sw);
                                }
                                sb.Length = 0;
                                sb.Append("+");
                                QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                                sb.Append("=");
                                sb.Append(qrThis.ResponseNumber.ToString());
                            }
                            else
                            {
                                // A single code field gives each response an N01 row testing the
                                // whole field: "c=c(12,13).eq.3" for response 3.
                                sb.Length = 0;
                                sb.Append("N01");
                                QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                                sb.Append(";");
                                QuanBreakLineShort(sb, sw);
                                sb.Append("c=c(");
                                sb.Append(qe.DataLocation.ToString());
                                sb.Append(',');
                                sb.Append(qe.DataLocationEnd.ToString());
                                sb.Append(").eq.");
                                sb.Append(qrThis.ResponseNumber.ToString());
                            }
                        }
                        else
                        {
                            // A width of 0 or less means one column per response: the row tests
                            // that column for the response's user code in quotes, for example
                            // "c=c22'3'".
                            sb.Length = 0;
                            sb.Append("N01");
                            QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("c=c");
                            sb.Append(qrThis.DataLocationGet(qe.DataLocation).ToString());
                            sb.Append("'");
                            sb.Append(qrThis.DataCodeAsCharUser);
                            sb.Append("'");
                        }
                        //
                        if (qrThis.ZeroSuppress || string.IsNullOrEmpty(qrThis.Text))
                        {
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("nz");
                        }
                        //
                        if (qrThis.ScoreAsText != null)
                        {
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("fac=");
                            sb.Append(qrThis.ScoreAsText);
                        }
                        // Each response row ends here; QuanLineOut writes it and clears sb.
                        QuanLineOut(sb, sw);
                    }
                }
                // A blank line separates one axis from the next.
                sw.WriteLine();
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        
        //
        // actually make the display lines
        //
        static void VariableToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            Dictionary<string, int> dicFilterLocations,
            VariableEntry ve, StreamWriter sw)
        {
            // Any exception is logged against the variable.
            try
            {
                StringBuilder sb = new StringBuilder();
                //
                // filters what need writing first?
                //
                if (ve.HasFiltersApplied)
                {
                    // Unlocated base filters are listed in a comment, in the same way as in
                    // QuestionToRUN.
                    bool bOneDone = false;
                    foreach (BaseFilter blThis in ve.FiltersApplied.BaseList)
                    {
                        if (blThis.FilterType == FilterTypes.BaseSelected || 
                            blThis.FilterType == FilterTypes.BaseIgnored)
                        {
                            if (!dicFilterLocations.ContainsKey(blThis.BaseName))
                            {
                                //
                                // has to be asked before so not written yet
                                //
                                if (!bOneDone)
                                { 
                                    sb.Append("C FILTERED ");
                                    bOneDone = true;
                                }
                                else
                                {
                                    sb.Append(" AND ");
                                    QuanBreakLineShort(sb, sw);
                                }
                                if (blThis.FilterType == FilterTypes.BaseIgnored)
                                {
                                    sb.Append("NOT ");
                                }
                                sb.Append(QuanNameOut(blThis.BaseName));
                            }
                        }
                    }
                    if (bOneDone)
                    {
                        QuanLineOut(sb, sw);
                    }
                }
                //
                // L name;c=1 TTL Question Name
                //
                string strFilterBaseText = null;
                // The L line takes tests on located filter columns, built the same way as for
                // questions.
                sb.Length = 0;
                sb.Append("L ");
                sb.Append(QuanNameOut(ve.Name));
                if (ve.HasFiltersApplied)
                {
                    bool bOneDone = false;
                    foreach (BaseFilter blThis in ve.FiltersApplied.BaseList)
                    {
                        if (blThis.FilterType == FilterTypes.BaseSelected ||
                            blThis.FilterType == FilterTypes.BaseIgnored)
                        {
                            if (dicFilterLocations.ContainsKey(blThis.BaseName))
                            {
                                // The 1-based index from EntryFindEntryBase1 gives the fallback
                                // base text.
                                int liEntry = Pdp.Entries.EntryFindEntryBase1(blThis.BaseName);
                                if (liEntry > 0)
                                {
                                    strFilterBaseText = Pdp.Entries[liEntry-1].Text;
                                }
                                //
                                int ii;
                                if (dicFilterLocations.TryGetValue(blThis.BaseName, out ii))
                                {
                                    if (!bOneDone)
                                    {
                                        sb.Append(";c=");
                                        bOneDone = true;
                                    }
                                    else
                                    {
                                        sb.Append(".and.");
                                    }
                                    sb.Append("c(");
                                    sb.Append(ii.ToString());
                                    sb.Append(",");
                                    sb.Append(ii.ToString());
                                    if (blThis.FilterType == FilterTypes.BaseSelected)
                                    {
                                        sb.Append(").eq.1");
                                    }
                                    if (blThis.FilterType == FilterTypes.BaseIgnored)
                                    {
                                        sb.Append(").eq.0");
                                    }
                                }
                            }
                        }
                    }
                }
                // Written whether or not conditions were added.
                QuanLineOut(sb, sw);
                //
                sb.Length = 0;
                // required always - name too long...
                sb.Append("TTL");
                // The title is always the variable text only; QuestionNames is not consulted here.
                QuanTextOut(sb, sw, TextTypesOut.Title, ve.Text);
                QuanLineOut(sb, sw);
                //
                sb.Length = 0;
                // Base row rules match QuestionToRUN.
                sb.Append("N10");
                if (ve.FiltersApplied != null)
                {
                    string strBase = Pdp.Entries.BaseTextUse(ve.FiltersApplied);
                    if (!string.IsNullOrEmpty(strBase))
                    {
                        QuanTextOut(sb, sw, TextTypesOut.Title, strBase);
                    }
                    else if (!string.IsNullOrWhiteSpace(strFilterBaseText))
                    {
                        sb.Append(strFilterBaseText);
                    }
                    else
                    {
                        sb.Append("Base");
                    }
                }
                else
                {
                    sb.Append("Base");
                }
                QuanLineOut(sb, sw);
                //
                // write out what we don't need to reference to other fields?
                // as in the response list?
                //
                if (ve.HasOnePlusResponses)
                {
                    // Rows are built only when DataWidth is positive; there is no per-column code
                    // case for variables.
                    bool bFirstLine = true;
                    for (int ii = 0; ii < ve.ResponseList.Count; ii++)
                    {
                        // The cast requires each response of a variable to be a VariableResponse.
                        VariableResponse qrThis = (VariableResponse)ve.ResponseList[ii];
                        //
                        if (ve.DataWidth > 0)
                        {
                            if (ve.DataRepeats > 1)
                            {
                                // One fld line covers all repeat slots, laid out as in
                                // QuestionToRUN.
                                if (bFirstLine)
                                {
                                    bFirstLine = false;
                                    sb.Length = 0;
                                    sb.Append("fld c");
                                    sb.Append(ve.DataLocation.ToString());
                                    sb.Append(",c");
                                    sb.Append((ve.DataLocation +
                                        (ve.DataRepeats - 1) * ve.DataWidth).ToString());
                                    sb.Append(":");
                                    sb.Append(ve.DataWidth.ToString());
                                    QuanLineOut(sb, sw);
                                }
                                sb.Length = 0;
                                sb.Append("+");
                                QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                                sb.Append("=");
                                sb.Append(qrThis.ResponseNumber.ToString());
                            }
                            else
                            {
                                // A single code field gets one N01 row per response, testing the
                                // field for the response number.
                                sb.Length = 0;
                                sb.Append("N01");
                                QuanTextOut(sb, sw, TextTypesOut.Row, qrThis.Text);
                                sb.Append(";");
                                QuanBreakLineShort(sb, sw);
                                sb.Append("c=c(");
                                sb.Append(ve.DataLocation.ToString());
                                sb.Append(',');
                                sb.Append(ve.DataLocationEnd.ToString());
                                sb.Append(").eq.");
                                sb.Append(qrThis.ResponseNumber.ToString());
                            }
                        }
                        // "nz" is added for ZeroSuppress responses and responses without text.
                        if (qrThis.ZeroSuppress || string.IsNullOrEmpty(qrThis.Text))
                        {
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("nz");
                        }
                        //
                        if (qrThis.ScoreAsText != null)
                        {
                            sb.Append(";");
                            QuanBreakLineShort(sb, sw);
                            sb.Append("fac=");
                            sb.Append(qrThis.ScoreAsText);
                        }
                        // QuanLineOut writes nothing if sb is empty.
                        QuanLineOut(sb, sw);
                    }
                }
                // A blank line separates axes.
                sw.WriteLine();
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        //
        // need to keep track of the filter locations here
        //
        static void FilterToRUN(EntryLog elLog, ProjectDetailsPortable Pdp,
            Dictionary<string, int> dicFilterLocations,
            FilterEntry fe, StreamWriter sw)
        {
            // Any exception, including a repeated filter name reaching the dictionary, is logged
            // against the filter.
            try
            {
                // Basic filters write nothing and get no recorded column, so entries filtered by
                // them see them as unlocated.
                if (fe.FilterEntryType == FilterEntryTypes.Basic)
                {
                    return;
                }
                //
                StringBuilder sb = new StringBuilder();
                //
     			// r4mv39 C FILTER r4mv39 Respondents who were in the Roi Sample on REGION
                //
                sb.Append("C FILTER ");
                // The comment line starts "C FILTER name".
                sb.Append(QuanNameOut(fe.Name));
                //
                if (fe.StoreInData)
                {
                    // A stored filter adds a one-column test at its location, for example "
                    // c(40,40).eq.1". Its column is recorded under its name; Dictionary.Add throws
                    // if the same name was recorded earlier.
                    sb.Append(" c(");
                    sb.Append(fe.DataLocation.ToString());
                    sb.Append(",");
                    sb.Append(fe.DataLocation.ToString());
                    sb.Append(").eq.1");
                    // remeber so can reference in question lines
                    dicFilterLocations.Add(fe.Name, fe.DataLocation);
                }
                // The filter line is written even when the filter is not stored.
                QuanLineOut(sb, sw);
                //
                // C SYNTAX GENDER.eq.male .*. REGION.eq."South Wales" .*. OTHING.eq.9
                //  1 ((Gender = Male) AND (region = South Wales)) OR  Nothing = 9 
                //
                sb.Length = 0;
                // The filter's tests are written as a SYNTAX comment line.
                sb.Append("C SYNTAX ");
                // Long conditions may wrap with '+' lines inside QuanDefOut.
                QuanDefOut(sb, sw, fe.dtc);
                QuanLineOut(sb, sw);
                //
                // c r4mv39 C Respondents who were in the Roi Sample
                sb.Length = 0;
                // The filter text is written as a title-escaped comment line.
                sb.Append("C ");
                string strText = "";
                strText += fe.Text;
                // Empty text becomes a single space after "C ".
                QuanTextOut(sb, sw, TextTypesOut.Title, strText);
                //
                QuanLineOut(sb, sw);
                // A blank line separates filters.
                sw.WriteLine();
                //
            }
            catch (Exception ee)
            {
                // seems impossible to get an exact error location?
                elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        //
        // dolls out the var and quest names - they can't be subQuest/Var
        //
        static void QuanDefOut(StringBuilder sb, StreamWriter sw, DefTestCollection dtc)
        {
            //
            // is an inner test or a DoubleCompares - just need to switch these all round!
            //
            foreach (DefTest dt in dtc)
            {
                // Tests on a single entry use the entry test's own ToStringThisName with the
                // converted name.
                if (dt.TestRefersToEntry)
                {
                    DefTestEntry dte = (DefTestEntry)dt;
                    sb.Append(dte.ToStringThisName(QuanNameOut(dte.EntryName), null));
                }
                else if (dt.TestRefersToEntryCompare)
                {
                    // Comparisons between two entries write "name op name". A negated test takes
                    // the opposite operator, so NOT greater becomes .le.; types not listed give
                    // ".??.".
                    DefTestValueCompare dtvc = (DefTestValueCompare)dt;
                    sb.Append(QuanNameOut(dtvc.EntryName));
                    if (dtvc.NegativeTest)
                    {
                        switch (dtvc.TestType)
                        {
                            case DefTestTypes.Identical:
                                sb.Append(".ne.");
                                break;
                            case DefTestTypes.Greater:
                                sb.Append(".le.");
                                break;
                            case DefTestTypes.Less:
                                sb.Append(".ge.");
                                break;
                            default:
                                sb.Append(".??.");
                                break;
                        }
                    }
                    else
                    {
                        switch (dtvc.TestType)
                        {
                            case DefTestTypes.Identical:
                                sb.Append(".eq.");
                                break;
                            case DefTestTypes.Greater:
                                sb.Append(".gt.");
                                break;
                            case DefTestTypes.Less:
                                sb.Append(".lt.");
                                break;
                            default:
                                sb.Append(".??.");
                                break;
                        }
                    }
                    sb.Append(QuanNameOut(dtvc.CompareEntryName));
                }
                else
                {
                    // Any other test is written with its ToStringQDF form.
                    sb.Append(dt.ToStringQDF());
                }
                // After each test the line may break once it passes 100 characters.
                QuanBreakLineShort(sb, sw);
            }
        }
        //
        // turns a string into breakable lines
        // 
        //
        static void QuanTextOut(StringBuilder sb, StreamWriter sw, TextTypesOut cltt, string strText)
        {
            //
            // does a break if needed and resets everything
            QuanBreakLineShort(sb, sw);
            //
            if (string.IsNullOrEmpty(strText))
            {
                // Empty text becomes one space, so the prefix already in sb is never left bare.
                sb.Append(" ");
                return;
            }
            if (cltt == TextTypesOut.Title || cltt == TextTypesOut.Row || cltt == TextTypesOut.Column)
            {
                // Title, row and column text lose trailing whitespace; Comment and Unknown text
                // keep it.
                strText = strText.TrimEnd();
            }
            //
            // trap all special characters - but need to do multifield opens and costs
            //
            // enough space >10 on the last line?
            int iLastSpace = -1;
            // Positions in sb of the last '*' break and last space; -1 means none since the last
            // split.
            int iLastBreak = -1;
            // How many characters of a multi-character newline remain to skip.
            int iSkipChars = 0;
            //
            for (int ii = 0; ii < strText.Length; ii++)
            {
                // Skips the rest of a newline pair, so CRLF gives one '*'.
                if (iSkipChars > 0)
                {
                    iSkipChars--;
                    continue;
                }
                //
                bool bDone = false;
                char cThis = strText[ii];
                //
                if (cltt == TextTypesOut.Title)
                {
                    // Title text escapes the wider set, which includes backslash and caret.
                    if (Quan_EscapeTitle.IndexOf(cThis) >= 0)
                    {
                        bDone = true;
                    }
                }
                else if (cltt == TextTypesOut.Row || cltt == TextTypesOut.Column)
                {
                    if (Quan_EscapeSide.IndexOf(cThis) >= 0)
                    {
                        bDone = true;
                    }
                }
                if (bDone)
                {
                    // An escaped character is preceded by a backquote: "a;b" becomes "a`;b".
                    sb.Append('`');
                    sb.Append(cThis);
                }
                else if (cThis == Environment.NewLine[0])
                {
                    // A newline becomes '*'. If more than 100 characters of text remain, the line
                    // may also end here.
                    iSkipChars = Environment.NewLine.Length - 1;
                    sb.Append('*');
                    //
                    iLastBreak = sb.Length;
                    //
                    // if there are lots of characters break here and reset
                    //
                    if (strText.Length - ii > QuanLineShort)
                    {
                        // The break positions are reset only if a line was actually written.
                        if (QuanBreakLineShort(sb, sw))
                        {
                            // reset everything as new string
                            iLastSpace = -1;
                            iLastBreak = -1;
                        }
                    }
                }
                else if (cThis == ' ')
                {
                    // A space's position is recorded before appending it, so a split there starts
                    // the next line with the space.
                    iLastSpace = sb.Length;
                    sb.Append(cThis);
                }
                else
                {
                    sb.Append(cThis);
                }
                //
                // if too long see if there is space to split...
                //
                if (sb.Length > QuanMaxTextLine && strText.Length - ii > 2)
                {
                    // The split point is the last '*' past position 10, else the last space past
                    // 10, else 250. For a 251-character builder with its last space at 200, the
                    // first 200 characters plus '*' are written and the other 51 are kept.
                    int iFit = QuanMaxTextLine;
                    //
                    if (iLastBreak > 10)
                    {
                        iFit = iLastBreak;
                    }
                    else if (iLastSpace > 10)
                    {
                        iFit = iLastSpace;
                    }
                    //
                    if (iFit >= sb.Length)
                    {
                        // Nothing lies past the split point, so the whole line is written as it
                        // is.
                        QuanLineOut(sb, sw);
                    }
                    else
                    {
                        // Whatever lies past the break point is kept in a second builder and put
                        // back into the caller's builder once the part before it is written. The
                        // part written out ends with '*' so the line continues on the next line.
                        StringBuilder sb2 = new StringBuilder(sb.ToString());
                        sb2.Remove(0, iFit); 
                        sb.Length = iFit;
                        sb.Append('*');
                        QuanLineOut(sb, sw);
                        sb.Append(sb2);
                    }
                    // Break positions referred to the old builder contents, so they are cleared.
                    iLastSpace = -1;
                    iLastBreak = -1;
                }
            }
            // if we've finished with a backslash etc add a space or it'll try to do command...
            if (cltt == TextTypesOut.Row || cltt == TextTypesOut.Column)
            {
                // A trailing '/' or '^' on row or column text gets a space after it.
                if (sb[sb.Length - 1] == '/' ||
                    sb[sb.Length - 1] == '^')
                {
                    sb.Append(" ");
                }
            }
        }
        //
        static bool QuanBreakLineShort(StringBuilder sb, StreamWriter sw)
        {
            //
            // add a line ending only if there's enough in line...
            // ad reset it if needed as there won't be room in normal lines...
            //
            if (sb.Length > QuanLineShort)
            {
                // Past 100 characters, the line is written and the next one starts with '+'.
                // Returning true tells callers the positions they recorded no longer apply.
                WriteAndClear(sb, sw);
                sb.Append('+');
                return true;
            }
            // Short lines stay in the builder and keep growing.
            return false;
        }
        //
        // add a line stop only if there IS something in the line...
        //
        static void QuanLineOut(StringBuilder sb, StreamWriter sw)
        {
            // An empty builder writes nothing, so callers that appended nothing add no blank line.
            if (sb.Length > 0)
            {
                WriteAndClear(sb, sw);
            }
        }
        //
        static string RemoveSpecialCharsRUN(string strText)
        {
            // Null or whitespace-only input gives an empty string.
            if (string.IsNullOrWhiteSpace(strText))
            {
                return "";
            }
            //
            StringBuilder sb = new StringBuilder();
            //
            string strBase = strText;
            for (int ii = 0; ii < strBase.Length; ii++)
            {
                char cThis = strBase[ii];
                // Char.IsLetterOrDigit accepts letters and digits of any script; anything else
                // becomes a space, so the length is unchanged.
                if (Char.IsLetterOrDigit(cThis))
                {
                    sb.Append(cThis);
                }
                else
                {
                    sb.Append(' ');
                }
            }
            return sb.ToString();
        }
        //
        // actually make valid names in QDF format
        // 
        // make all names ok and 
        static string QuanNameOut(string strName)
        {
            // Only hyphens change, to underscores; a null name throws NullReferenceException,
            // which the callers' catch logs.
            return strName.Replace('-', '_');
        }
        //
        // SPSS doesn't handle quotes without escaping with "", 0xa is always a new line and 0xd often/only is
        // Journal files, cpy files and syntax export go fine with anything except (not sure about cpy = output)
        //
        public static void SaveToSPSSFile(EntryLog elLog,
            string strFullPath, string strData, ProjectDetailsPortable Pdp,
            WhyOpeningDataFile Wodf, Encoding encoded, bool isCSV)
        {
            // Maps each source name, written with "^^n" for multi slots, to its unique written
            // name. SPSS_NameCheck fills it in the first pass and SPSS_NameOut reads it in every
            // later pass, so an entry not registered there gets no name later.
            Dictionary<string, string> listNamesUsed = 
                new Dictionary<string, string>();
            // Closed after the try, even after a logged failure.
            StreamWriter sw = null;
            StringBuilder sb = new StringBuilder();
            //
            try
            {
	            // The encoding label in the syntax is UTF16 for Encoding.Unicode, LOCALE for
	            // Encoding.ASCII, and UTF8 otherwise. == on Encoding compares references, so only
	            // those exact static instances match.
	            string strCode  = "UTF8";
                if(encoded == Encoding.Unicode)
                {
                    strCode = "UTF16";
                }
                else if (encoded == Encoding.ASCII)
                {
                    strCode = "LOCALE";
                }
                //
                string strFileType = Path.GetExtension(strData);
                // The handle name comes from the data file's extension, so "x.dat" gives
                // "datadat". A name with no extension makes Substring throw, which is logged as a
                // save failure.
                string strHandle = "data" + strFileType.Substring(1);
                // Used only in the fixed-format LRECL line.
                int liReclen = Pdp.RecordLength;
                //
                // as there may be a combination of default (autiomatch) and explicit names added in to the
                // data reader need to remake the project always to do this...
                sw = new StreamWriter(strFullPath, false, new UTF8Encoding(true, false));
                // The syntax file itself is UTF-8 with a byte order mark, whatever encoding the
                // data uses.
                sw.WriteLine("* The name in the next line must include the full path to the data file, please amend as necessary.");
                if (isCSV)
                {
                    sw.WriteLine("GET DATA /TYPE=TXT /FILE=\"" + strData + "\"");
                    sw.WriteLine("/ENCODING=\"" + strCode + "\"");
                    sw.WriteLine("/ARRANGEMENT=DELIMITED /FIRSTCASE=2 /IMPORTCASE=ALL");
                    sw.WriteLine("/DELCASE=LINE /DELIMITERS=\",\" /QUALIFIER='\"'");
                    sw.WriteLine("/VARIABLES=");
                }
                else
                {
                    // Fixed data gets a file handle with the record length, then DATA LIST with
                    // column ranges.
                    sw.WriteLine("FILE HANDLE " + strHandle + " /NAME=\"" + strData + "\"");
                    //
                    // will crash with - windows errr=183? - needs the recfrom but not CSV
                    //
                    sw.WriteLine("/ENCODING=\"" + strCode +
                        "\" /RECFORM=FIXED /LRECL=" + liReclen.ToString() + ".");
                    sw.WriteLine("DATA LIST FILE=" + strHandle + " FIXED /"); 
                }
                //
                // serial...
                //
                if (Pdp.WidthSerial > 0)
                {
                    // The serial is registered first under its own name, so an entry whose
                    // converted name matches it gets 'x' appended by SPSS_NameCheck.
                    listNamesUsed.Add(EntryConstants.SerialName, EntryConstants.SerialName);
                    sb.Append(EntryConstants.SerialName);
                    // SYNTAX only for CSV
                    if (isCSV)
                    {
                        // CSV declares a format width, for example "F6".
                        sb.Append(" F" + Pdp.WidthSerial);
                    }
                    else
                    {
                    sb.Append(" ");
                    // Fixed format gives the column range, for example "1-6 (F)", or a single
                    // column when the width is 1.
                    sb.Append(Pdp.LocationSerial);
                    if (Pdp.WidthSerial > 1)
                    {
                        sb.Append("-");
                        sb.Append(Pdp.LocationSerialEnd);
                    }
                    sb.Append(" (F)");
                    }
                    // SPSS_LineOut writes and clears sb, leaving it ready for the title below.
                    SPSS_LineOut(sb, sw);
                }
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    // With CSVNoSingleMultipleSuffixes, entries failing ValidEntryToSPSS are not
                    // declared, and their errors are logged. Otherwise every entry type with a
                    // declaration writer is declared here, while later blocks still skip invalid
                    // entries.
                    if (Wodf == WhyOpeningDataFile.CSVNoSingleMultipleSuffixes)
                    {
                        if (!ValidEntryToSPSS(elLog, Pdp, entry, true))
                        {
                            continue;
                        }
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        // Hidden entries are neither declared nor registered, so later passes find
                        // no name for them.
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            // Registers and declares the question's variables.
                            QuestionNameToSPSS(elLog, Pdp,
                                (QuestionEntry)entry, sw, listNamesUsed, isCSV);
                            break;

                        //
                        // a filter has a column only when stored, as a variable...
                        //
                        case EntryTypes.Filter:
                            // Only stored filters are declared.
                            if (((FilterEntry)entry).StoreInData)
                                FilterNameToSPSS(elLog, Pdp,
                                    (FilterEntry)entry, sw, listNamesUsed, isCSV);
                            break;

                        //
                        // variable...
                        //
                        case EntryTypes.Variable:
                            VariableEntry ve = entry as VariableEntry;
                            if (ve != null)
                            {
                                if (ve.StoreInData)
                                {
                                    // Only stored variables are declared.
                                    VariableNameToSPSS(elLog, Pdp,
                                        (VariableEntry)entry, sw, listNamesUsed, isCSV);
                                }
                            }
                            break;
                    }
                }
                // The "." ends the variable list.
                sw.WriteLine(".");
                if (isCSV)
                {
                    // CSV also caches the data and names the dataset after the handle.
                    sw.WriteLine("CACHE.");
                    sw.WriteLine("DATASET NAME " + strHandle + " WINDOW=FRONT.");
                }
                sw.WriteLine("EXECUTE.");
                sw.WriteLine();
                //
                // title...
                //
                if (!String.IsNullOrWhiteSpace(Pdp.ProjectTitle))
                {
                    // sb is empty here because the last SPSS_LineOut cleared it.
                    sb.Append("TITLE ");
                    SPSS_TextOut(sb, TextTypesOut.Title, Pdp.ProjectTitle);
                    sb.Append(".");
                    SPSS_LineOut(sb, sw);
                }
                sw.WriteLine();
                //
                // write if any filters
                //
                sw.WriteLine("FORMATS");
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    // ShowError is true, so old-style Singles are reported in this pass.
                    if (!ValidEntryToSPSS(elLog, Pdp, entry, true))
                    {
                        continue;
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            QuestionFormatToSPSS(elLog, Pdp,
                                (QuestionEntry)entry, sw, listNamesUsed);
                            break;

                        //
                        // filters are stored - not just stored...
                        //
                        case EntryTypes.Filter:
                            // This case has no StoreInData check; ValidEntryToSPSS has already let
                            // through only stored filters.
                            FilterFormatToSPSS(elLog, Pdp,
                                (FilterEntry)entry, sw, listNamesUsed);
                            break;

                        //
                        // variable...
                        //
                        case EntryTypes.Variable:
                            VariableEntry ve = entry as VariableEntry;
                            if (ve != null)
                            {
                                if (ve.StoreInData)
                                {
                                    VariableFormatToSPSS(elLog, Pdp,
                                        (VariableEntry)entry, sw, listNamesUsed);
                                }
                            }
                            break;
                    }
                }
                // The "." ends FORMATS.
                sw.WriteLine(".");
                sw.WriteLine("EXECUTE.");
                sw.WriteLine();
                //
                sw.WriteLine("VARIABLE LABELS");
                if (Pdp.WidthSerial > 0)
                {
                    // The serial's label is the INF_Serial_Number text.
                    sb.Append(SPSS_NameOut(EntryConstants.SerialName, listNamesUsed));
                    sb.Append(" ");
                    SPSS_TextOut(sb, TextTypesOut.Title, AllTexts.INF_Serial_Number);
                    SPSS_LineOut(sb, sw);
                }
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    // ShowError is false from here on, so each problem is logged only once.
                    if (!ValidEntryToSPSS(elLog, Pdp, entry, false))
                    {
                        continue;
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            QuestionLabelToSPSS(elLog, Pdp,
                                (QuestionEntry)entry, sw, listNamesUsed);
                            break;

                        //
                        // filters are stored - not just stored...
                        //
                        case EntryTypes.Filter:
                            FilterLabelToSPSS(elLog, Pdp,
                                (FilterEntry)entry, sw, listNamesUsed);
                            break;

                        //
                        // variable...
                        //
                        case EntryTypes.Variable:
                            VariableEntry ve = entry as VariableEntry;
                            if (ve != null)
                            {
                                if (ve.StoreInData)
                                {
                                    VariableLabelToSPSS(elLog, Pdp,
                                        (VariableEntry)entry, sw, listNamesUsed);
                                }
                            }
                            break;
                    }
                }
                sw.WriteLine(".");
                sw.WriteLine("EXECUTE.");
                //
                // write if any filters
                //
                sw.WriteLine();
                // The VALUE LABELS block ends with "." after every entry has written its part.
                sw.WriteLine("VALUE LABELS");
                //
                foreach (Entry entry in Pdp.Entries)
                {
                    if (!ValidEntryToSPSS(elLog, Pdp, entry, false))
                    {
                        continue;
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Question:
                            // make (RE)CODE...
                            QuestionResponsesToSPSS(elLog, Pdp,
                                (QuestionEntry)entry, sw, listNamesUsed);
                            // Writes value labels for Single and Multi questions; other types add
                            // nothing.
                            break;

                        //
                        // filters are stored - not just stored...
                        //
                        case EntryTypes.Filter:
                            // make (RE)CODE...
                            FilterResponsesToSPSS(elLog, Pdp,
                                (FilterEntry)entry, sw, listNamesUsed);
                            // Filters always get 0 and 1 labels.
                            break;

                        //
                        // variable...
                        //
                        case EntryTypes.Variable:
                            VariableEntry ve = entry as VariableEntry;
                            if (ve != null)
                            {
                                if (ve.StoreInData)
                                {
                                    // make (RE)CODE...
                                    VariableResponsesToSPSS(elLog, Pdp,
                                        (VariableEntry)entry, sw, listNamesUsed);
                                }
                            }
                            break;
                    }
                }
                sw.WriteLine(".");
                sw.WriteLine("EXECUTE.");
                //
                // THEN - scores?
                //
                sw.WriteLine();
                foreach (Entry entry in Pdp.Entries)
                {
                    if (!ValidEntryToSPSS(elLog, Pdp, entry, false))
                    {
                        continue;
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    if (entry.EntryType == EntryTypes.Question ||
                        entry.EntryType == EntryTypes.Variable)
                    {
                        // Questions and variables are passed to ScoresToSPSS, which writes only
                        // for Singles and Multis with scores.
                        ScoresToSPSS(elLog, Pdp,
                            (QueVarEntry)entry, sw, listNamesUsed);
                    }
                }
                // EXECUTE follows the score lines even when none were written.
                sw.WriteLine("EXECUTE.");
                //
                // multi sets
                //
                sw.WriteLine();
                // Records whether MRSETS has been opened; MultiToSPSS writes that header only
                // while this is false.
                bool HadMultiSets = false;
                foreach (Entry entry in Pdp.Entries)
                {
                    // As in the declaration pass, the validity check applies only for
                    // CSVNoSingleMultipleSuffixes.
                    if (Wodf == WhyOpeningDataFile.CSVNoSingleMultipleSuffixes)
                    {
                        if (!ValidEntryToSPSS(elLog, Pdp, entry, false))
                        {
                            continue;
                        }
                    }
                    //
                    if (Pdp.IsEntryHidden(entry))
                    {
                        continue;
                    }
                    //
                    if (entry.EntryType == EntryTypes.Question ||
                        entry.EntryType == EntryTypes.Variable)
                    {
                        QueVarEntry qve = (QueVarEntry)entry;
                        //
                        // multi?
                        //
                        if (qve.AnswerType == AnswerType.Multi)
                        {
                            // A true result means a group was written and MRSETS is now open.
                            if (MultiToSPSS(elLog, Pdp, HadMultiSets,
                                qve, sw, listNamesUsed))
                            {
                                HadMultiSets = true;
                            }
                        }
                    }
                }
                //
                // close mult sets ?
                //
                if (HadMultiSets)
                {
                    // The closing subcommand is written only when at least one group was written.
                    sw.WriteLine("/DISPLAY NAME=ALL.");
                    sw.WriteLine();
                }
            }
 
            catch (Exception ee)
            {
                // A failure logs the file path; the writer is still closed below.
                elLog.AddFault(strFullPath, AllTexts.ERR_Save_Fail, ee);
            }
            //
            if (sw != null)
            {
                // Closing flushes the partly or fully written syntax.
                sw.Close();
            }
        }
        //
        // must not include filters but now includes variables if stored in data
        //
        static bool ValidEntryToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            Entry entry, bool ShowError)
        {
            // Starts false, so Verbatim, LongText and any other unlisted types are excluded.
            bool retv = false;
            //
            // belt and braces - should have already checked
            //
            switch (entry.EntryType)
            {
                case EntryTypes.Question:
                    QuestionEntry qe = (QuestionEntry)entry;
                    switch (qe.AnswerType)
                    {
                        // in new SPSS only issue is with Q-text which may be needed for title
                        case AnswerType.Text:
                            retv = true;
                            break;

                        case AnswerType.Single:
                            // A Single with individual locations is valid only if each located
                            // response's code position equals its response number and it has no
                            // column offset. For example, response 3 must be coded third in
                            // DataCodeOrder and sit at the question's own column.
                            if (qe.IndividualLocations)
                            {
                                retv = true;
                                for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                                {
                                    QuestionResponse qrThis =
                                        (QuestionResponse)qe.ResponseList[ii];
                                    //
                                    if (qrThis.NeedsDataLocation)
                                    {
                                        if (qrThis.DataCodeAsIntBase1(Pdp.DataCodeOrder) !=
                                            qrThis.ResponseNumber ||
                                                qrThis.DataLocationPlusValue != 0)
                                        {
                                            retv = false;
                                            if (ShowError)
                                            {
                                                int liEntry = Pdp.EntryFindEntryBase1(qe);
                                                // The fault is logged with the entry's 1-based
                                                // number and name, and only when ShowError is set.
                                                elLog.AddFault(liEntry, qe.Name, " ", AllTexts.ERR_Old_Style);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A Single without individual locations is one code column and
                                // always valid.
                                retv = true;
                            }
                            break;

                        case AnswerType.Integer:
                        case AnswerType.Real:
                        case AnswerType.Multi:
                        case AnswerType.Date:
                        case AnswerType.Time:
                            retv = true;
                            break;
                    }
                    break;
                //
                case EntryTypes.Filter:
                    // A filter is valid only when stored.
                    if (((FilterEntry)entry).StoreInData)
                    {
                        retv = true;
                    }
                    break;

                case EntryTypes.Variable:
                    // A variable is valid only when stored.
                    if (((VariableEntry)entry).StoreInData)
                    {
                        retv = true;
                    }
                    break;
            }
            return retv;
        }
        //
        // have to do the question text AND any text for the first column/row
        // have to be careful about name shortage!!!  (64 char?)
        // don't have row or col codes and only the first col/row...
        // output the label as the codes only as we add the variable name as well?
        //
        // if name is the same with differnces in case - will crash? need to check loaded value used here
        //
        static void QuestionNameToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            QuestionEntry qe, StreamWriter sw, Dictionary<string, string> listNamesUsed, bool isCSV)
        {
            //
            try
            {
                // Any exception, including a repeated name reaching SPSS_NameCheck, is logged
                // against the question.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                switch (qe.AnswerType)
                {
                    case AnswerType.Single:
                        // Registers the name; CSV gives a width such as "Q1 F2", fixed gives "Q1
                        // 12-13 (F)", or a single column when the width is 1.
                        sb.Append(SPSS_NameCheck(qe.Name, listNamesUsed));
                        // CSV - need to know the decimals?
                        if (isCSV)
                        {
                            // CSV int
                            sb.Append(" F" + qe.DataWidth);
                        }
                        else
                        {
                            // DATALIST 
                            sb.Append(" ");
                            sb.Append(qe.DataLocation);
                            if (qe.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(qe.DataLocationEnd);
                            }
                            sb.Append(" (F)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    case AnswerType.Multi:
                        // Registers the multi's own name without writing it, so MRSETS can look it
                        // up later.
                        SPSS_NameCheck(qe.Name, listNamesUsed);
                        // With individual locations, each wanted located response gets a
                        // one-column variable at the question's column plus the response offset.
                        if (qe.IndividualLocations)
                        {
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    // The slot suffix is the list position plus 1, not the
                                    // response number; "^^" becomes "_" in the written name.
                                    sb.Append(SPSS_NameCheck(qe.Name + "^^" +
                                        (ii + 1).ToString(), listNamesUsed));
                                    if (isCSV)
                                    {
                                        // CSV int
                                        sb.Append(" F1");
                                    }
                                    else
                                    {
                                        sb.Append(" ");
                                        sb.Append(qe.DataLocation + qrThis.DataLocationPlusValue);
                                        sb.Append(" (F)");
                                    }
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        else
                        {
                            // Code slots give one variable per repeat, each DataWidth wide and
                            // shifted by jj * width. Location 30 with width 2 gives 30-31, 32-33
                            // and 34-35.
                            for (int jj = 0; jj < qe.DataRepeats; jj++)
                            {
                                sb.Append(SPSS_NameCheck(qe.Name + "^^" +
                                    (jj + 1).ToString(), listNamesUsed));
                                if (isCSV)
                                {
                                    // CSV int
                                    sb.Append(" F" + qe.DataWidth);
                                }
                                else
                                {
                                    sb.Append(" ");
                                    int iAlter = jj * qe.DataWidth;
                                    //
                                    sb.Append(qe.DataLocation + iAlter);
                                    if (qe.DataWidth > 1)
                                    {
                                        sb.Append("-");
                                        // The end column moves by the same offset as the start.
                                        sb.Append(qe.DataLocationEnd + iAlter);
                                    }
                                    sb.Append(" (F)");
                                }
                                SPSS_LineOut(sb, sw);
                            }
                        }
                        break;

                    case AnswerType.Integer:
                    case AnswerType.Time:
                    case AnswerType.Real:
                    case AnswerType.Date:
                        // Integer, Time, Real and Date share the numeric declaration.
                        sb.Append(SPSS_NameCheck(qe.Name, listNamesUsed));
                        if (isCSV)
                        {
                            // CSV int
                            sb.Append(" F" + qe.DataWidth);
                        }
                        else
                        {
                            sb.Append(" ");
                            sb.Append(qe.DataLocation);
                            if (qe.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(qe.DataLocationEnd);
                            }
                            sb.Append(" (F)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    case AnswerType.Text:
                        // Text is declared with the A format, width DataWidth.
                        sb.Append(SPSS_NameCheck(qe.Name, listNamesUsed));
                        if (isCSV)
                        {
                            // CSV text
                            sb.Append(" A" + qe.DataWidth);
                        }
                        else
                        {
                            sb.Append(" ");
                            sb.Append(qe.DataLocation);
                            if (qe.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(qe.DataLocationEnd);
                            }
                            sb.Append(" (A)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        //
        // same as question pretty much
        //
        static void VariableNameToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            VariableEntry ve, StreamWriter sw, Dictionary<string, string> listNamesUsed, bool isCSV)
        {
            //
            try
            {
                // Any exception is logged against the variable.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                AnswerType atThis = ve.AnswerType;
                switch (atThis)
                {
                    // A Single variable is declared like a Single question.
                    case AnswerType.Single:
                        //
                        sb.Append(SPSS_NameCheck(ve.Name, listNamesUsed));
                        if (isCSV)
                        {
                            // CSV int
                            sb.Append(" F" + ve.DataWidth);
                        }
                        else
                        {
                            sb.Append(" ");
                            sb.Append(ve.DataLocation);
                            if (ve.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(ve.DataLocationEnd);
                            }
                            sb.Append(" (F)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    case AnswerType.Multi:
                        // Registers the multi name without writing it. Variables use only the
                        // repeat layout; there is no individual-location case.
                        SPSS_NameCheck(ve.Name, listNamesUsed);
                        // One variable per repeat, shifted by jj * DataWidth.
                        for (int jj = 0; jj < ve.DataRepeats; jj++)
                        {
                            sb.Append(SPSS_NameCheck(ve.Name + "^^" +
                                (jj + 1).ToString(), listNamesUsed));
                            if (isCSV)
                            {
                                // CSV int
                                sb.Append(" F" + ve.DataWidth);
                            }
                            else
                            {
                                sb.Append(" ");
                                int iAlter = jj * ve.DataWidth;
                                //
                                sb.Append(ve.DataLocation + iAlter);
                                if (ve.DataWidth > 1)
                                {
                                    sb.Append("-");
                                    sb.Append(ve.DataLocationEnd + iAlter);
                                }
                                sb.Append(" (F)");
                            }
                            SPSS_LineOut(sb, sw);
                        }
                        break;

                    // Integer and Real variables are declared like the matching question types.
                    case AnswerType.Integer:
                        //
                        sb.Append(SPSS_NameCheck(ve.Name, listNamesUsed));
                        if (isCSV)
                        {
                            // CSV int
                            sb.Append(" F" + ve.DataWidth);
                        }
                        else
                        {
                            sb.Append(" ");
                            sb.Append(ve.DataLocation);
                            if (ve.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(ve.DataLocationEnd);
                            }
                            sb.Append(" (F)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    case AnswerType.Real:
                        sb.Append(SPSS_NameCheck(ve.Name, listNamesUsed));
                        if (isCSV)
                        {
                            // CSV int
                            sb.Append(" F" + ve.DataWidth);
                        }
                        else
                        {
                            sb.Append(" ");
                            sb.Append(ve.DataLocation);
                            if (ve.DataWidth > 1)
                            {
                                sb.Append("-");
                                sb.Append(ve.DataLocationEnd);
                            }
                            sb.Append(" (F)");
                        }
                        SPSS_LineOut(sb, sw);
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // filters are length one with value zero or one (always integers)
        //
        static void FilterNameToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            FilterEntry fe, StreamWriter sw, Dictionary<string, string> listNamesUsed, bool isCSV)
        {
            // Any exception, such as a repeated name, is logged against the filter.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(SPSS_NameCheck(fe.Name, listNamesUsed));
                if (isCSV)
                {
                    // A filter takes one column, width 1.
                    sb.Append(" F1");
                }
                else
                {
                    sb.Append(" ");
                    sb.Append(fe.DataLocation);
                    sb.Append(" (F)");
                }
                SPSS_LineOut(sb, sw);
            }
            catch (Exception ee)
            {
                elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // write the ALL conditions to the dataset
        //
        static void QuestionFormatToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            QuestionEntry qe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Format widths follow the column layout the declaration pass used.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                switch (qe.AnswerType)
                {
                    // The width comes from DataWidth, else from the digits of the response count;
                    // with neither, "(F)" has no width.
                    case AnswerType.Single:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (qe.DataWidth > 0)
                        {
                            sb.Append(qe.DataWidth.ToString());
                        }
                        else if (qe.HasOnePlusResponses)
                        {
                            sb.Append(General.DigitsNeeded(qe.ResponseList.Count).ToString());
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;

                    // A width of 0 or less gives "(F)".
                    case AnswerType.Integer:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (qe.DataWidth > 0)
                        {
                            sb.Append(qe.DataWidth.ToString());
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;

                    //
                    // should add "^^ TO" stuff
                    //
                    case AnswerType.Multi:
                        // Individual-location multis take digits of the response count, not
                        // DataWidth, over the same wanted responses as the declaration pass.
                        if (qe.IndividualLocations)
                        {
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    sb.Append(SPSS_NameOut(qe.Name + "^^" +
                                        (ii + 1).ToString(), listNamesUsed));
                                    sb.Append(" (F");
                                    sb.Append(General.DigitsNeeded(
                                        qe.ResponseList.Count).ToString());
                                    sb.Append(")");
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        else
                        {
                            // Code slots take one format per repeat.
                            for (int jj = 0; jj < qe.DataRepeats; jj++)
                            {
                                sb.Append(SPSS_NameOut(qe.Name + "^^" +
                                    (jj + 1).ToString(), listNamesUsed));
                                sb.Append(" (F");
                                if (qe.DataWidth > 0)
                                {
                                    sb.Append(qe.DataWidth.ToString());
                                }
                                sb.Append(")");
                                SPSS_LineOut(sb, sw);
                            }
                        }
                        break;

                    // Date and Time use a plain F format with DataWidth.
                    case AnswerType.Date:
                    case AnswerType.Time:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (qe.DataWidth > 0)
                        {
                            sb.Append(qe.DataWidth.ToString());
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;

                    // Decimals are added only with a positive width: width 6 with 2 places gives
                    // "(F6.2)".
                    case AnswerType.Real:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (qe.DataWidth > 0)
                        {
                            sb.Append(qe.DataWidth.ToString());
                            if (qe.DecimalPlaces > 0)
                            {
                                sb.Append(".");
                                sb.Append(qe.DecimalPlaces.ToString());
                            }
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;

                    // Text uses the A format.
                    case AnswerType.Text:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" (A");
                        if (qe.DataWidth > 0)
                        {
                            sb.Append(qe.DataWidth.ToString());
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // write the ALL conditions to the dataset
        //
        static void FilterFormatToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            FilterEntry fe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            // Filters are always "(F1)".
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(SPSS_NameOut(fe.Name, listNamesUsed));
                // The name is read back from the map filled in the declaration pass.
                sb.Append(" (F1)");
                SPSS_LineOut(sb, sw);
            }
            catch (Exception ee)
            {
                elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }


        //
        // write the ALL conditions to the dataset
        //
        static void VariableFormatToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            VariableEntry ve, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Matches VariableNameToSPSS's layout.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                AnswerType atThis = ve.AnswerType;
                switch (atThis)
                {
                    // Single and Integer variables share the plain F format.
                    case AnswerType.Single:
                    case AnswerType.Integer:
                        sb.Append(SPSS_NameOut(ve.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (ve.DataWidth > 0)
                        {
                            sb.Append(ve.DataWidth.ToString());
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;

                    // One format per repeat slot.
                    case AnswerType.Multi:
                        for (int jj = 0; jj < ve.DataRepeats; jj++)
                        {
                            sb.Append(SPSS_NameOut(ve.Name + "^^" +
                                (jj + 1).ToString(), listNamesUsed));
                            sb.Append(" (F");
                            if (ve.DataWidth > 0)
                            {
                                sb.Append(ve.DataWidth.ToString());
                            }
                            sb.Append(")");
                            SPSS_LineOut(sb, sw);
                        }
                        break;

                    // Real adds decimals as for questions.
                    case AnswerType.Real:
                        sb.Append(SPSS_NameOut(ve.Name, listNamesUsed));
                        sb.Append(" (F");
                        if (ve.DataWidth > 0)
                        {
                            sb.Append(ve.DataWidth.ToString());
                            if (ve.DecimalPlaces > 0)
                            {
                                sb.Append(".");
                                sb.Append(ve.DecimalPlaces.ToString());
                            }
                        }
                        sb.Append(")");
                        SPSS_LineOut(sb, sw);
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // c r4mv39 C Respondents who were in the Roi Sample
        //
        static void QuestionLabelToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            QuestionEntry qe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Labels are quoted text from SPSS_TextOut.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                switch (qe.AnswerType)
                {
                    // A true result from SPSS_TextOut means the label was cut at 255 characters,
                    // and it becomes a warning.
                    case AnswerType.Single:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" ");
                        // returns true if it's too long - just record it's happened, only once...
                        if (SPSS_TextOut(sb, TextTypesOut.Title, qe.Text))
                        {
                            elLog.AddWarning(qe.Name, AllTexts.WAR_Text_TitleTooLong);
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    // All these types take the question text as their label.
                    case AnswerType.Integer:
                    case AnswerType.Text:
                    case AnswerType.Time:
                    case AnswerType.Real:
                    case AnswerType.Date:
                        sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                        sb.Append(" ");
                        // returns true if it's too long - just record it's happened, only once...
                        if (SPSS_TextOut(sb, TextTypesOut.Title, qe.Text))
                        {
                            elLog.AddWarning(qe.Name, AllTexts.WAR_Text_TitleTooLong);
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    //
                    // should add "^^ TO" stuff
                    //
                    case AnswerType.Multi:
                        // Each wanted located response gets the question text joined to its own
                        // text by INF_Separator_Text.
                        if (qe.IndividualLocations)
                        {
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    // Same slot suffix as the declaration pass, the list position
                                    // plus 1.
                                    sb.Append(SPSS_NameOut(qe.Name + "^^" +
                                        (ii + 1).ToString(), listNamesUsed));
                                    sb.Append(" ");
                                    // combine response with question as some wont have any to use
                                    string strText = qe.Text + AllTexts.INF_Separator_Text +
                                        qrThis.Text;
                                    // returns true if it's too long - just record it's happened, only once...
                                    if (SPSS_TextOut(sb, TextTypesOut.Title, strText))
                                    {
                                        // A warning is logged only when the first response's label
                                        // is cut.
                                        if (ii == 0)
                                        {
                                            elLog.AddWarning(0, 
                                                "/" + (ii + 1).ToString(),
                                                    qe.Name, 
                                                        AllTexts.WAR_Text_ResponseLong);
                                        }
                                    }
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        else
                        {
                            // Every repeat slot takes the same question text.
                            for (int jj = 0; jj < qe.DataRepeats; jj++)
                            {
                                sb.Append(SPSS_NameOut(qe.Name + "^^" +
                                    (jj + 1).ToString(), listNamesUsed));
                                //
                                sb.Append(" ");
                                // returns true if it's too long - just record it's happened, only once...
                                if (SPSS_TextOut(sb, TextTypesOut.Title, qe.Text))
                                {
                                    // At most one warning per multi.
                                    if (jj == 0)
                                    {
                                        elLog.AddWarning(qe.Name, AllTexts.WAR_Text_TitleTooLong);
                                    }
                                }
                                SPSS_LineOut(sb, sw);
                            }
                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // c r4mv39 C Respondents who were in the Roi Sample
        //
        static void VariableLabelToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            VariableEntry ve, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Labels follow the types VariableNameToSPSS declares, plus Text.
                StringBuilder sb = new StringBuilder();
                //
                // SPSS - var name - first...
                //
                AnswerType atThis = ve.AnswerType;
                switch (atThis) 
                {
                    // A Single variable is labelled with its text.
                    case AnswerType.Single:
                        sb.Append(SPSS_NameOut(ve.Name, listNamesUsed));
                        sb.Append(" ");
                        // returns true if it's too long - just record it's happened, only once...
                        if (SPSS_TextOut(sb, TextTypesOut.Title, ve.Text))
                        {
                            elLog.AddWarning(ve.Name, AllTexts.WAR_Text_TitleTooLong);
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    // Integer, Real and Text variables share this branch.
                    case AnswerType.Integer:
                    case AnswerType.Real:
                    case AnswerType.Text:
                        sb.Append(SPSS_NameOut(ve.Name, listNamesUsed));
                        sb.Append(" ");
                        // returns true if it's too long - just record it's happened, only once...
                        if (SPSS_TextOut(sb, TextTypesOut.Title, ve.Text))
                        {
                            elLog.AddWarning(ve.Name, AllTexts.WAR_Text_TitleTooLong);
                        }
                        SPSS_LineOut(sb, sw);
                        break;

                    //
                    // should add "^^ TO" stuff
                    //
                    case AnswerType.Multi:
                        // Every repeat slot takes the variable text, with at most one warning.
                        for (int jj = 0; jj < ve.DataRepeats; jj++)
                        {
                            sb.Append(SPSS_NameOut(ve.Name + "^^" +
                                (jj + 1).ToString(), listNamesUsed));
                            sb.Append(" ");
                            // returns true if it's too long - just record it's happened, only once...
                            if (SPSS_TextOut(sb, TextTypesOut.Title, ve.Text))
                            {
                                if (jj == 0)
                                {
                                    elLog.AddWarning(ve.Name, AllTexts.WAR_Text_TitleTooLong);
                                }
                            }
                            SPSS_LineOut(sb, sw);
                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }



        //
        // c r4mv39 C Respondents who were in the Roi Sample
        //
        static void FilterLabelToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            FilterEntry fe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            try
            {
                // The filter's label is its text.
                StringBuilder sb = new StringBuilder();
                sb.Append(SPSS_NameOut(fe.Name, listNamesUsed));
                sb.Append(" ");
                // returns true if it's too long - just record it's happened, only once...
                if (SPSS_TextOut(sb, TextTypesOut.Title, fe.Text))
                {
                    elLog.AddWarning(fe.Name, AllTexts.WAR_Text_TitleTooLong);
                }
                // A warning for a cut label is logged before the line is written.
                SPSS_LineOut(sb, sw);
            }
            catch (Exception ee)
            {
                elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // 1 r4mv39 C Respondents who were in the Roi Sample on REGION
        //
        static void QuestionResponsesToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            QuestionEntry qe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Writes a "/name" line, then one "code \"text\"" line per wanted response.
                StringBuilder sb = new StringBuilder();
                //
                // just output responses for these - and we should have added left most variable
                // to every column if we have more than one?
                switch (qe.AnswerType)
                {
                    case AnswerType.Single:
                        // Singles need at least one response from the list.
                        if (qe.HasResponseFromList && ((QueVarEntry)qe).ResponseList.Count > 0)
                        {
                            sb.Append("/");
                            sb.Append(SPSS_NameOut(qe.Name, listNamesUsed));
                            SPSS_LineOut(sb, sw);
                            //
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    // Spread singles from multis label 0 as "NOT text" and 1 as
                                    // the text, matching the 0/1 data written for them.
                                    if (qe.FromMultiSingle > 0)
                                    {
                                        if (!string.IsNullOrWhiteSpace(qrThis.Text))
                                        {
                                            sb.Append("0 ");
                                            if (SPSS_TextOut(sb, TextTypesOut.Row,
                                                "NOT " + qrThis.Text))
                                            {
                                                elLog.AddWarning(0,
                                                 "/" + (ii + 1).ToString(),
                                                     qe.Name,
                                                         AllTexts.WAR_Text_ResponseLong);
                                            }
                                            SPSS_LineOut(sb, sw);
                                            sb.Append("1 ");
                                            if (SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text))
                                            {
                                                elLog.AddWarning(0,
                                                 "/" + (ii + 1).ToString(),
                                                     qe.Name,
                                                         AllTexts.WAR_Text_ResponseLong);
                                            }
                                            SPSS_LineOut(sb, sw);
                                        }
                                        else
                                        {
                                            // With no text, the labels use INF_Response_Response
                                            // and the original response number held in
                                            // FromMultiSingle.
                                            sb.Append("0 ");
                                            string strPotential = "NOT " + AllTexts.INF_Response_Response +
                                                " " + qe.FromMultiSingle.ToString();
                                            SPSS_TextOut(sb, TextTypesOut.Row, strPotential);
                                            SPSS_LineOut(sb, sw);
                                            //
                                            sb.Append("1 ");
                                            strPotential = AllTexts.INF_Response_Response +
                                                " " + qe.FromMultiSingle.ToString();
                                            SPSS_TextOut(sb, TextTypesOut.Row, strPotential);
                                            SPSS_LineOut(sb, sw);
                                        }
                                    }
                                    else
                                    {
                                        // returns true if it's too long - just record it's happened, only once...
                                        sb.Append(qrThis.ResponseNumber);
                                        // Ordinary Singles are labelled by response number; a
                                        // response with no text falls back on
                                        // INF_Response_Response and its number.
                                        sb.Append(" ");
                                        if (!string.IsNullOrWhiteSpace(qrThis.Text))
                                        {
                                            if (SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text))
                                            {
                                                elLog.AddWarning(0,
                                                 "/" + (ii + 1).ToString(),
                                                     qe.Name,
                                                         AllTexts.WAR_Text_ResponseLong);
                                            }
                                        }
                                        else
                                        {
                                            string strPotential = AllTexts.INF_Response_Response +
                                                " " + qrThis.ResponseNumber.ToString();
                                            SPSS_TextOut(sb, TextTypesOut.Row, strPotential);
                                        }
                                        SPSS_LineOut(sb, sw);
                                    }
                                }
                            }
                        }
                        break;

                    //
                    // returns true if it's too long - just record it's happened, only once...
                    //
                    case AnswerType.Multi:
                        // With individual locations, each response's own variable gets value 1
                        // labelled with its text.
                        if (qe.IndividualLocations)
                        {
                            // returns true if it's too long - just record it's happened, only once...
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    sb.Append("/");
                                    sb.Append(SPSS_NameOut(qe.Name + "^^" +
                                        (ii + 1).ToString(), listNamesUsed));
                                    SPSS_LineOut(sb, sw);
                                    sb.Append("1 ");
                                    // returns true if it's too long - just record it's happened, only once...
                                    if (!string.IsNullOrWhiteSpace(qrThis.Text))
                                    {
                                        if (SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text))
                                        {
                                            elLog.AddWarning(0,
                                                "/" + (ii + 1).ToString(),
                                                    qe.Name,
                                                        AllTexts.WAR_Text_ResponseLong);
                                        }
                                    }
                                    else
                                    {
                                        string strPotential = AllTexts.INF_Response_Response +
                                            " " + qrThis.ResponseNumber.ToString();
                                        SPSS_TextOut(sb, TextTypesOut.Row, strPotential);
                                    }
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        else
                        {
                            // this is just 1 on 1 coding so no error message required
                            //
                            string strPrev = SPSS_NameOut(qe.Name + "^^" +
                                     1.ToString(), listNamesUsed);
                            // Repeat slots share one set of labels: "/Q5_1 TO Q5_3", then
                            // "position \"text\"" lines.
                            string strNext = null;
                            if (qe.DataRepeats > 1)
                            {
                                strNext = SPSS_NameOut(qe.Name + "^^" +
                                    qe.DataRepeats.ToString(), listNamesUsed);
                            }
                            sb.Append("/");
                            sb.Append(strPrev);
                            if (strNext != null)
                            {
                                sb.Append(" TO ");
                                sb.Append(strNext);
                            }
                            SPSS_LineOut(sb, sw);
                            for (int ii = 0; ii < qe.ResponseList.Count; ii++)
                            {
                                QuestionResponse qrThis =
                                    (QuestionResponse)qe.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    // instead of name have number
                                    sb.Append((ii + 1).ToString());
                                    // The value is the list position plus 1, which assumes the
                                    // slot data uses list positions.
                                    sb.Append(" ");
                                    // no point giving us error as there will be some anyway from multiple ROI questions with the same responses
                                    SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text);
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // 1 r4mv39 C Respondents who were in the Roi Sample on REGION
        //
        static void VariableResponsesToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            VariableEntry ve, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Follows the question version without the individual-location case.
                StringBuilder sb = new StringBuilder();
                //
                // just output responses for these - and we should have added left most variable
                // to every column if we have more than one?
                AnswerType atThis = ve.AnswerType;
                switch (atThis)
                {
                    case AnswerType.Single:
                        // A Single variable labels each wanted response by its number.
                        if (ve.HasOnePlusResponses)
                        {
                            sb.Append("/");
                            sb.Append(SPSS_NameOut(ve.Name, listNamesUsed));
                            SPSS_LineOut(sb, sw);
                            //
                            for (int ii = 0; ii < ve.ResponseList.Count; ii++)
                            {
                                VariableResponse qrThis =
                                    (VariableResponse)ve.ResponseList[ii];
                                if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                                {
                                    // returns true if it's too long - just record it's happened, only once...
                                    sb.Append(qrThis.ResponseNumber);
                                    sb.Append(" ");
                                    if (!string.IsNullOrWhiteSpace(qrThis.Text))
                                    {
                                        if (SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text))
                                        {
                                            elLog.AddWarning(0,
                                             "/" + (ii + 1).ToString(),
                                                 ve.Name,
                                                     AllTexts.WAR_Text_ResponseLong);
                                        }
                                    }
                                    else
                                    {
                                        string strPotential = AllTexts.INF_Response_Response +
                                            " " + qrThis.ResponseNumber.ToString();
                                        SPSS_TextOut(sb, TextTypesOut.Row, strPotential);
                                    }
                                    SPSS_LineOut(sb, sw);
                                }
                            }
                        }
                        break;

                    //
                    // returns true if it's too long - just record it's happened, only once...
                    //
                    case AnswerType.Multi:
                        // this is just 1 on 1 coding
                        //
                        string strPrev = SPSS_NameOut(ve.Name + "^^" +
                                 1.ToString(), listNamesUsed);
                        // With one repeat, only the first slot is named.
                        string strNext = null;
                        if (ve.DataRepeats > 1)
                        {
                            strNext = SPSS_NameOut(ve.Name + "^^" +
                                ve.DataRepeats.ToString(), listNamesUsed);
                        }
                        sb.Append("/");
                        sb.Append(strPrev);
                        if (strNext != null)
                        {
                            sb.Append(" TO ");
                            sb.Append(strNext);
                        }
                        SPSS_LineOut(sb, sw);
                        // The values are list positions plus 1.
                        for (int ii = 0; ii < ve.ResponseList.Count; ii++)
                        {
                            VariableResponse qrThis =
                                (VariableResponse)ve.ResponseList[ii];
                            if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                            {
                                // instead of name have number
                                sb.Append((ii + 1).ToString());
                                sb.Append(" ");
                                // returns true if it's too long - just record it's happened, only once...
                                if (SPSS_TextOut(sb, TextTypesOut.Row, qrThis.Text))
                                {
                                    elLog.AddWarning(0,
                                         "/" + (ii + 1).ToString(),
                                             ve.Name,
                                                 AllTexts.WAR_Text_ResponseLong);
                                }
                                SPSS_LineOut(sb, sw);
                            }
                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // 1 r4mv39 C Respondents who were in the Roi Sample on REGION
        //
        static void FilterResponsesToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            FilterEntry fe, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                StringBuilder sb = new StringBuilder();
                // Writes "/name 0 \"...\" 1 \"...\"" with the INF_Filter_False and INF_Filter_True
                // texts, inserted without escaping.
                sb.Append("/");
                sb.Append(SPSS_NameOut(fe.Name, listNamesUsed));
                sb.Append(" 0 \"");
                sb.Append(AllTexts.INF_Filter_False);
                sb.Append("\" 1 \"");
                sb.Append(AllTexts.INF_Filter_True);
                sb.Append("\"");
                SPSS_LineOut(sb, sw);
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }

        //
        // 1 r4mv39 C Respondents who were in the Roi Sample on REGION
        //
        static void ScoresToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            QueVarEntry qve, StreamWriter sw, Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Writes score lines for scored Singles and Multis; other types write nothing.
                StringBuilder sb = new StringBuilder();
                //
                // just output responses for these - and we should have added left most variable
                // to every column if we have more than one?
                AnswerType atThis = qve.AnswerType;
                switch (atThis)
                {
                    // Singles are skipped when the project already has an entry named name plus
                    // CON_Entry_SCORE, or when they have no score values.
                    case AnswerType.Single:
                        //
                        // keep previous score entry - else remove?
                        //
                        if (Pdp.EntryFindEntryBase1(qve.Name + AllTexts.CON_Entry_SCORE) <= 0 
                            && qve.HasScoreValues)
                        {
                            if (qve.FromMultiSingle > 0 || qve.FromMultiSpread)
                            {
                                // Spread singles lose trailing digits and then underscores, giving
                                // the base multi name: "Q5_12" gives "Q5". IF lines then set that
                                // base followed by "SCORE".
                                string strDelimit = qve.Name.TrimEnd(
                                    new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
                                strDelimit = strDelimit.TrimEnd(
                                    new char[] { '_' });
                                //
                                foreach (Response qrThis in qve.ResponseList)
                                {
                                    if (!string.IsNullOrWhiteSpace(qrThis.ScoreAsText))
                                    {
                                        sb.Append("IF (");
                                        sb.Append(SPSS_NameOut(qve.Name, listNamesUsed));
                                        sb.Append(" = ");
                                        sb.Append(qrThis.ResponseNumber.ToString());
                                        sb.Append(") ");
                                        sb.Append(strDelimit);
                                        sb.Append("SCORE =");
                                        //
                                        sb.Append(qrThis.ScoreAsText);
                                        sb.Append(" .");
                                        SPSS_LineOut(sb, sw);
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise one RECODE into a new score variable, for example
                                // "RECODE Q1 (1=10) (2=20)(ELSE=SYSMIS) INTO " followed by the new
                                // name.
                                sb.Append("RECODE ");
                                sb.Append(SPSS_NameOut(qve.Name, listNamesUsed));
                                foreach (Response qrThis in qve.ResponseList)
                                {
                                    if (!string.IsNullOrWhiteSpace(qrThis.ScoreAsText))
                                    {
                                        // A RECODE longer than 100 characters is continued on a
                                        // new line.
                                        if (sb.Length > QuanLineShort)
                                        {
                                            SPSS_LineOut(sb, sw);
                                        }
                                        sb.Append(" (");
                                        sb.Append(qrThis.ResponseNumber.ToString());
                                        sb.Append("=");
                                        sb.Append(qrThis.ScoreAsText);
                                        sb.Append(")");
                                    }
                                }
                                sb.Append("(ELSE=SYSMIS) INTO ");
                                // The new score name is registered here, so a later lookup finds
                                // it.
                                sb.Append(SPSS_NameCheck(qve.Name + AllTexts.CON_Entry_SCORE, listNamesUsed));
                                sb.Append(".");
                                SPSS_LineOut(sb, sw);
                            }
                        }
                        break;

                    //
                    // returns true if it's too long - just record it's happened, only once...
                    //
                    case AnswerType.Multi:
                        // changed to be more like unheld exclusive
                        //
                        if (qve.HasScoreValues)
                        {
                            // Questions always, variables only when stored.
                            VariableEntry ve = qve as VariableEntry;
                            if (ve == null || ve.StoreInData == true)
                            {
                                // Uses name_ii directly rather than the registered names, giving
                                // "IF (Q5_1 = 4) Q5SCORE =" plus the score for each slot and
                                // scored response.
                                for (int ii = 1; ii <= qve.DataRepeats; ii++)
                                {
                                    string strDelimit = qve.Name + "_" +
                                        ii.ToString();
                                    foreach (Response qrThis in qve.ResponseList)
                                    {
                                        if (!string.IsNullOrWhiteSpace(qrThis.ScoreAsText))
                                        {
                                            sb.Append("IF (");
                                            sb.Append(strDelimit);
                                            sb.Append(" = ");
                                            sb.Append(qrThis.ResponseNumber.ToString());
                                            sb.Append(") ");
                                            sb.Append(qve.Name);
                                            sb.Append("SCORE =");
                                            //
                                            sb.Append(qrThis.ScoreAsText);
                                            sb.Append(" .");
                                            SPSS_LineOut(sb, sw);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Logged failures do not stop later entries.
                elLog.AddFault(qve.Name, AllTexts.ERR_Save_Fail, ee);
            }
        }
        //
        // now multiple - which may have special handling formatting...
        // all stuff labelled...
        //
        // return true if done and needs closing
        //
        static bool MultiToSPSS(EntryLog elLog, ProjectDetailsPortable Pdp,
            bool HasMultiSets, QueVarEntry qve, StreamWriter sw,
            Dictionary<string, string> listNamesUsed)
        {
            //
            try
            {
                // Returns false when no group is written, so the caller does not mark MRSETS as
                // open.
                StringBuilder sb = new StringBuilder();
                string strStart = null;
                string strEnd = null;
                //
                // NESTED ARRAY continues from grid row
                //
                if (qve.IndividualLocations)
                {
                    // no point for one
                    if (qve.ResponseList.Count <= 1)
                    {
                        // One response or none makes no set.
                        return false;
                    }
                    //
                    // list of texts for doupletrapping as text MUST be unique
                    //
                    HashSet<string> hs = new HashSet<string>();
                    // The texts of wanted located responses must be unique; a repeat, including
                    // two null texts, means no group is written.
                    for (int ii = 0; ii < qve.ResponseList.Count; ii++)
                    {
                        QuestionResponse qrThis =
                            (QuestionResponse)qve.ResponseList[ii];
                        //
                        if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                        {
                            if (hs.Contains(qrThis.Text))
                            {
                                return false;
                            }
                            //
                            hs.Add(qrThis.Text);
                        }
                    }
                    //
                    // output final shorter version now as lines may get split
                    //
                    for (int ii = 0; ii < qve.ResponseList.Count; ii++)
                    {
                        QuestionResponse qrThis =
                            (QuestionResponse)qve.ResponseList[ii];
                        //
                        if (qrThis.NeedsDataLocation && WantThisResponse(Pdp, qrThis))
                        {
                            // The first wanted response gives the start name and the last gives
                            // the end name.
                            if (strStart == null)
                            {
                                strStart = SPSS_NameOut(qve.Name + "^^" +
                                    (ii + 1).ToString(), listNamesUsed);
                            }
                            else
                            {
                                strEnd = SPSS_NameOut(qve.Name + "^^" +
                                        (ii + 1).ToString(), listNamesUsed);
                            }
                        }
                    }
                    // At least two wanted responses are needed.
                    if (strStart == null || strEnd == null)
                    {
                        return false;
                    }
                    //
                    // open? if none written yet
                    //
                    if (!HasMultiSets)
                    {
                        // MRSETS is written only before the first group.
                        sw.WriteLine("MRSETS");
                    }
                    // A dichotomy group counting value 1: "/MDGROUP NAME=$Q5", LABEL,
                    // "VARIABLES=Q5_1 TO Q5_4", then counted-value category labels.
                    sb.Append("/MDGROUP NAME=$");
                    sb.Append(SPSS_NameOut(qve.Name, listNamesUsed));
                    SPSS_LineOut(sb, sw);
                    sb.Append("LABEL=");
                    SPSS_TextOut(sb, TextTypesOut.Title, qve.Text);
                    SPSS_LineOut(sb, sw);
                    sb.Append("VARIABLES=");
                    sb.Append(strStart);
                    if (strEnd != null)
                    {
                        sb.Append(" TO ");
                        sb.Append(strEnd);
                    }
                    SPSS_LineOut(sb, sw);
                    sb.Append("CATEGORYLABELS=COUNTEDVALUES");
                    SPSS_LineOut(sb, sw);
                    sb.Append("VALUE=1");
                    SPSS_LineOut(sb, sw);
                }
                //
                // MULITPLE REPEATS
                //
                else
                {
                    // no point for one
                    if (qve.DataRepeats <= 1)
                    {
                        // One repeat makes no set.
                        return false;
                    }
                    // destination is JUST one variable entry not response...
                    //
                    // open? if none written yet
                    //
                    if (!HasMultiSets)
                    {
                        sw.WriteLine("MRSETS");
                    }
                    //
                    // findout whats startv and end values
                    //
                    // The repeats of a multi are registered as "^^" keys; the spread export's
                    // columns are entries of their own, registered as "_" names.
                    strStart = SPSS_NameOut(qve.Name + "^^1", listNamesUsed) ?? SPSS_NameOut(qve.Name + "_1", listNamesUsed);
                    //
                    if (qve.DataRepeats > 1)
                    {
                        // The end name is looked up the same way, "^^" key first, then "_".
                        strEnd = SPSS_NameOut(qve.Name + "^^" + qve.DataRepeats.ToString(), listNamesUsed) ??
                            SPSS_NameOut(qve.Name + "_" + qve.DataRepeats.ToString(), listNamesUsed);
                    }
                    //
                    sb.Append("/MCGROUP NAME=$MULTI_");
                    // The raw qve.Name is used here, not the registered name.
                    sb.Append(qve.Name);
                    SPSS_LineOut(sb, sw);
                    sb.Append("LABEL=");
                    SPSS_TextOut(sb, TextTypesOut.Title, qve.Text);
                    SPSS_LineOut(sb, sw);
                    sb.Append("VARIABLES=");
                    sb.Append(strStart);
                    if (strEnd != null)
                    {
                        sb.Append(" TO ");
                        sb.Append(strEnd);
                    }
                    SPSS_LineOut(sb, sw);
                }
            }
            catch (Exception ee)
            {
                // The exception is logged against the multi.
                elLog.AddFault(qve.Name, AllTexts.ERR_Save_Fail, ee);
            }
            return true;
        } 
        // 
        // sligtly different rules as we are sending it to Statistics
        // if too long return true as truncating now done in calling function...
        // records detect errors...
        //
        // Linux won't work with 'EN DASH' etc...
        //

        static bool SPSS_TextOut(StringBuilder sb, TextTypesOut cltt, string strText)
        {
            // Set when the text had to be cut at SPSSMaxText.
            bool retv = false;
            //
            if (string.IsNullOrEmpty(strText))
            {
                // Empty text becomes a quoted single space and never counts as too long.
                sb.Append("\" \"");
                return false;
            }
            //
            // just trim the end now as internal ones protected...
            //
            strText = strText.TrimEnd();
            // Trailing whitespace is removed before quoting; leading and inner spaces stay.
            sb.Append("\"");
            //
            for (int ii = 0; ii < strText.Length; ii++)
            {
                // The limit is checked against the whole builder, including the name and code
                // already in it, so long names leave less room for text.
                if (sb.Length >= SPSSMaxText)
                {
                    retv = true;    // too long but don't know how to rubberify it all...
                    break;
                }
                char cThis = strText[ii];
                //
                if (cThis == '"')
                { 
                    // A doubled quote needs two more characters.
                    if (sb.Length >= SPSSMaxText - 1)
                    {
                        retv = true;    // too long but don't know how to rubberify it all...
                        break;
                    }
                    // double up double quotes to keep them as quotes
                    sb.Append("\"\"");
                }
                else if (cThis == Environment.NewLine[0])
                {
                    // A newline becomes one space: "\r" in a Windows "\r\n" pair, or "\n" where
                    // that is the whole newline.
                    if (sb.Length >= SPSSMaxText - 2)
                    {
                        retv = true;    // too long but don't know how to rubberify it all...
                        break;
                    }
                    // only do the first one of a pair
                    sb.Append(" ");
                }
                else if (cThis != Environment.NewLine[Environment.NewLine.Length - 1])
                {
                    // The final newline character is dropped; every other character is copied as
                    // it is.
                    sb.Append(cThis);
                }
            }
            // The closing quote is added even after a cut, so the result can reach 256 characters.
            sb.Append("\"");
            //
            return retv;
        }
        //
        static void SPSS_LineOut(StringBuilder sb, StreamWriter sw)
        {
            // An empty builder writes nothing.
            if (sb.Length > 0)
            {
                // SPSS can't handle 0xd
                WriteAndClear(sb, sw);
            }
        }
        //
        // make a unique SPSS name and remember it
        //
        static string SPSS_NameCheck(string strName, Dictionary<string, string> listNamesUsed)
        {
            // "Q-5^^2" becomes "Q_5_2"; a name already taken gets 'x' appended until it is free,
            // for example "Q_5_2x".
            string strNew = strName.Replace('-', '_');
            //
            strNew = strNew.Replace("^^", "_");
            // ContainsValue scans every stored name on each check.
            while (listNamesUsed.ContainsValue(strNew))
            {
                strNew = strNew + "x";
            }
            // Keyed by the source name; a repeated source name throws ArgumentException, which the
            // caller's catch logs.
            listNamesUsed.Add(strName, strNew);
            //
            return strNew;
        }
        ////
        static string SPSS_NameOut(string strName, Dictionary<string, string> listNamesUsed)
        {
            string strNew;
            // A missing name gives null, which StringBuilder.Append adds as nothing, and which
            // lets the ?? fallbacks in MultiToSPSS try the "_" name.
            listNamesUsed.TryGetValue(strName, out strNew);
            return strNew;
        }
        //
        // decide if we want to write this response or not
        //
        internal static bool WantThisResponse(ProjectDetailsPortable Pdp, Response qrThis)
        {
            //
            // no point in including rejections
            //
            if (qrThis.RefuseInput)
            {
                // Responses marked RefuseInput are never written.
                return false;
            }
            //
            // not if user told us not if no text
            //
            if (Pdp.NoExportUnallocated && string.IsNullOrEmpty(qrThis.Text))
            {
                // With NoExportUnallocated set, responses without text are left out.
                return false;
            }
            //
            // shome other tests in calling fuctions as well...
            //
            return true;
        }

        /// <summary>
        /// Writes the line with the writer's newline, then empties the builder so the caller's next
        /// line starts fresh.
        /// </summary>
        static void WriteAndClear(StringBuilder Sb, StreamWriter Sw)
        {
            Sw.WriteLine(Sb.ToString());
            Sb.Clear();
        }

        /// <summary>
        /// Text kinds that control escaping and trimming. Comment and Unknown get no escaping or
        /// trimming in QuanTextOut.
        /// </summary>
        enum TextTypesOut
        {
            Unknown = 0,
            Title = 1,
            Row = 2,
            Column = 3,
            Comment = 4,
        }
    }
}
