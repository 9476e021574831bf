/*
 * Validates the entries of a project definition and records each problem as a fault, warning or
 * duplicate in an EntryLog. CheckBuildAll walks the entries in order and passes each to
 * CheckBuildEntry. That method branches on entry type and calls the private name, base, preselect,
 * carry-forward, code-to and routing helpers, plus CheckFilterClass and CheckArithmeticClass for
 * definitions; CheckBuildAll then runs the data-location pass over pdpCheck.DataLocs. Positions
 * are one-based: bases, preselects and carry-forwards must point to earlier entries, and routing
 * must point to later ones. The class keeps no state of its own; results go into the log, into the
 * entries themselves (response numbers, base names and positions, widths, definition status) and
 * into project properties such as the Has flags and EntryListInfoFlagged. Further public methods
 * enforce the classic format limits, spread renames and removals into every reference, and
 * validate a data-code order string.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

using VeldaTro.Britenix.Portable.Library;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// All members are static and take the log and project as arguments, so calls can be made in
    /// any order as long as each method's own preconditions hold. CheckDataLocationsForEntry is the
    /// exception: it only reports flags that an earlier CheckDataLocations call has set.
    /// </summary>
    public class CheckEntryClass
    {       

        #region Check All Entries

        /// <summary>
        /// Runs every per-entry check and then the data-location check. Location checking is
        /// skipped for clipboard input and when DataLocationTreatment is None. The three Has flags
        /// are cleared first and then set from the log counts, so they also count anything the log
        /// held before this call. Always returns true; faults go to the log.
        /// </summary>
        public static bool CheckBuildAll(bool fromClip, EntryLog elLog, ProjectDetailsPortable pdpCheck, ProjectDetailsPortable pdpMain)
        {
            // There are two levels of try. The inner one per entry means an exception in one entry
            // is logged against that entry's position and the loop carries on. The outer one only
            // catches what escapes the loop or the location block.
            try
            {
                pdpCheck.HasDuplicates = false;
                pdpCheck.HasErrors = false;
                pdpCheck.HasWarnings = false;

                // Entries are numbered from 1. This index is what the log and the before/after
                // reference checks compare against.
                for (int iE = 1; iE <= pdpCheck.Entries.Count; iE++)
                {
                    Entry entryToCheck = pdpCheck.Entries[iE - 1];

                    // A full build always passes CheckFromSyntax, so every filter and arithmetic
                    // definition is reparsed whatever status it already has. pdpMain is passed
                    // through so that reference and random-source lookups can fall back to the
                    // main project when a separate one is being checked.
                    try
                    { CheckBuildEntry(fromClip, elLog, pdpCheck, CheckDefDoWhat.CheckFromSyntax, iE, entryToCheck, pdpMain); }
                    catch (Exception ex)  /* some unexpected syntax error?? */
                    { string strWhatToCheck = entryToCheck.Name; elLog.AddFault(iE, strWhatToCheck, null, AllTexts.ERR_Entry_Syntax, ex); }
                }

                // The nested ifs require both conditions. The location pass runs once for the
                // whole project, after every entry has been checked. It is given logErrors true,
                // so faulty and duplicate locations are written to the log and counted in the
                // flags below.
                if (!fromClip)
                    if (pdpCheck.DataLocationTreatment != DataLocationTreatments.None)
                    {
                        try
                        { CheckDataLocations(elLog, pdpCheck, true); }
                        catch (Exception ex)  /* some unexpected syntax error?? */
                        { elLog.AddFault(null, AllTexts.ERR_Location_Check, ex); }
                    }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(null, AllTexts.ERR_Location_Check, ex); }

            // These counts are read after both passes. Faults from CheckBuildEntry and from
            // CheckDataLocations, and duplicates added by AddDuplicate in the location pass, all
            // feed the three flags.
            pdpCheck.HasWarnings = (elLog.WarningsCount > 0);
            pdpCheck.HasErrors = (elLog.ErrorsCount > 0);
            pdpCheck.HasDuplicates = (elLog.DuplicatesCount > 0);

            return true;
        }

        /// <summary>
        /// Checks a project against itself: pdpCheck is also the main project.
        /// </summary>
        public static bool CheckBuildAll(bool fromClip, EntryLog elLog, ProjectDetailsPortable pdpCheck)
        {
            // Passing the same object as both pdpCheck and pdpMain makes pdpMain non-null. The
            // card-width branch therefore reads this project's own layout through pdpMain, and
            // random-source lookups that fall back to pdpMain search the same entries a second
            // time.
            return CheckBuildAll(fromClip, elLog, pdpCheck, pdpCheck);
        }

        #endregion Check All Entries

        #region Enums

        /// <summary>
        /// Controls only whether CheckBuildEntry reparses a definition. CheckFromSyntax always
        /// reparses. Every other value, including Unknown, reparses only when DefinitionStatus is
        /// below CheckedSyntax; references and order are checked in every case.
        /// </summary>
        public enum CheckDefDoWhat : short
        {
            Unknown = 0,
            CheckFromSyntax = 1,
            /// <summary>
            /// Behaves like CheckAndPut and Swat: a definition that has already reached
            /// CheckedSyntax keeps its parsed form, and only its references are rechecked.
            /// </summary>
            CheckRefsOnly = 2,
            /// <summary>After an edit: reparses only a definition not yet CheckedSyntax, like CheckRefsOnly.</summary>
            CheckAndPut = 3,
            /// <summary>After a paste: reparses only a definition not yet CheckedSyntax, like CheckRefsOnly.</summary>
            Swat = 4
        }

        #endregion Enums
        #region Check One Entry

        /// <summary>
        /// Checks one entry by type and logs faults. With fromClip set, checks that need the rest
        /// of the project (carry-forward, bases, routing, order, widths of responses) are skipped.
        /// With CheckRefsOnly, the syntax is reparsed only if the definition has not yet reached
        /// CheckedSyntax. Always marks the entry usable and returns true.
        /// </summary>
        public static bool CheckBuildEntry(bool fromClip, EntryLog elLog, ProjectDetailsPortable pdpCheck, CheckDefDoWhat cddw, int indexEntryBase1, Entry entryToCheck, ProjectDetailsPortable pdpMain)
        {
            // This is the label every log line carries. It starts as the entry name and, while
            // responses are being checked, changes to "Name/n" for the n-th response.
            string strWhatToCheck;

            // Each case casts through object to the concrete class that matches EntryType. Only
            // the Program case does its cast inside its try, so a failed cast there is logged as
            // ERR_Check_Fail.
            switch (entryToCheck.EntryType)
            {
                #region Filter Entry

                // Filter entries: name, carry-forward references in the text, empty text, filter
                // type, then syntax, references, order and tidy of the filter definition held in
                // dtc.
                case EntryTypes.Filter:
                    FilterEntry filEntryToCheck = (FilterEntry)(object)entryToCheck;
                    strWhatToCheck = filEntryToCheck.Name;

                    try
                    {
                        /* CheckBuildName has to be first */
                        CheckBuildName(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, filEntryToCheck);
                        // Carry-forward lookups compare positions against other entries of
                        // pdpCheck, so they are skipped for clipboard input.
                        if (!fromClip)
                        { CheckCarryForward(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, filEntryToCheck.Text); }
                        if (!pdpCheck.AllowEmptyTexts)
                            if (string.IsNullOrWhiteSpace(filEntryToCheck.Text))
                            { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Missing_Text); }

                        // An invalid filter type is logged, but the definition checks below still
                        // run.
                        if (!filEntryToCheck.HasValidFilterType)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_FilterType); }

                        /* Different for Filters & Blocks */
                        if (cddw == CheckDefDoWhat.CheckFromSyntax || filEntryToCheck.dtc.DefinitionStatus < DefStatus.CheckedSyntax)
                        { CheckFilterClass.CheckBuildFilterSyntax(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, filEntryToCheck.dtc); }
                        // References are rechecked on every call, whether or not the syntax was
                        // reparsed just above. They may resolve against pdpMain.
                        CheckFilterClass.CheckBuildFilterRefs(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, filEntryToCheck.dtc, pdpMain);

                        if (!fromClip)
                        {
                            // The allow-forward argument is fixed at false for filter entries.
                            // Variable response definitions pass the variable's AllowForward
                            // instead.
                            CheckFilterClass.CheckBuildFilterOrder(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, false, filEntryToCheck.dtc);
                            // Tidy runs last, after syntax, references and order have been settled
                            // for this definition.
                            CheckFilterClass.CheckBuildFilterTidy(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, filEntryToCheck.dtc);
                        }
                    }
                    catch (Exception ex)  /* some unexpected syntax error?? */
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex); filEntryToCheck.dtc.DefinitionStatus = DefStatus.Faulty; }
                    break;

                #endregion Filter Entry
                #region Question Entry

                // Question entries get the widest set of checks: name and text, project-wide
                // references, response type, stored width and location, repeats, picture file,
                // value ranges, randomization, and then every listed response.
                case EntryTypes.Question:
                    QuestionEntry queEntryToCheck = (QuestionEntry)(object)entryToCheck;
                    strWhatToCheck = queEntryToCheck.Name;

                    try
                    {
                        /* CheckBuildName has to be first */
                        CheckBuildName(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck);
                        // The warning fires only when empty texts are not allowed and the text is
                        // null, empty or whitespace.
                        if (!pdpCheck.AllowEmptyTexts)
                            if (string.IsNullOrWhiteSpace(queEntryToCheck.Text))
                            {
                                // A numeric-picture question with a picture path does not need
                                // text.
                                if (queEntryToCheck.AnswerType != AnswerType.NumericPicture || string.IsNullOrWhiteSpace(queEntryToCheck.strPictureFullPath))
                                { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Missing_Text); }
                            }

                        // Preselect, bases, carry-forward, code-to and routing all compare entry
                        // positions inside pdpCheck, so none of them runs for clipboard input.
                        if (!fromClip)
                        {
                            CheckPreSelect(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck);
                            CheckBaseList(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck);
                            CheckCarryForward(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck.Text);
                            // The instruction text is scanned for carry-forward references in the
                            // same way as the main text.
                            if (queEntryToCheck.Instruct != null)
                            { CheckCarryForward(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck.Instruct.Text); }
                            // Only a non-null name gets here, and CheckCodeToEntry itself skips an
                            // empty one.
                            if (queEntryToCheck.strCodeToEntryName != null)
                            { CheckCodeToEntry(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck.strCodeToEntryName); }
                            // Only Entry-type routing names a target entry. Any other routing type
                            // is not checked here.
                            if (queEntryToCheck.RoutingAfter != null)
                                if (queEntryToCheck.RoutingAfter.RoutingType == RoutingTypes.Entry)
                                { CheckRoutingToEntry(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, queEntryToCheck.RoutingAfter.RoutingText); }
                        }

                        // The fault is logged, and the remaining checks still run for this
                        // question.
                        if (!queEntryToCheck.HasValidResponseType)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_ResponseType); }

                        // Width and location apply only to answers held in one field.
                        // Individual-location list answers are left out here.
                        if (queEntryToCheck.AnswerType == AnswerType.DataMoney ||
                                queEntryToCheck.HasResponseAsValue ||
                                (queEntryToCheck.HasResponseFromList && !queEntryToCheck.IndividualLocations))
                        {
                            // With no location treatment, a location of 0 or below is accepted.
                            // Otherwise every single-field answer must have a positive location.
                            if (pdpCheck.DataLocationTreatment != DataLocationTreatments.None)
                                if (queEntryToCheck.DataLocation <= 0)
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Location); }

                            // The record-length test further down runs only when the width is
                            // valid, so an invalid width produces one fault, or one reset to the
                            // default, and nothing more.
                            if (!queEntryToCheck.HasValidDataWidth)
                            {
                                // For a Reflect project a bad width is silently replaced by the
                                // default instead of being logged.
                                if (pdpCheck.ProjectIsReflect)
                                { queEntryToCheck.SetDefaultWidth(); }
                                else
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Width); }
                            }
                            else if (pdpMain != null)
                            {
                                // When pdpMain is given but is not in card format, no
                                // record-length test runs, even if pdpCheck is in card format. The
                                // branch below is reached only when pdpMain is null.
                                if (pdpMain.CardDataFormat)
                                {
                                    // In card format a value must fit in one record after the
                                    // serial and card columns. Example: 80 minus 5 minus 2 gives
                                    // 73. The main project's layout is used when one is given.
                                    int maxL = pdpMain.RecordLength - pdpMain.WidthSerial - pdpMain.WidthCard;
                                    // Example: with maxL 73, a width of 73 passes and a width of
                                    // 74 logs ERR_Location_Faulty.
                                    if (queEntryToCheck.DataWidth > maxL)
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Location_Faulty); }
                                }
                            }
                            else if (pdpCheck.CardDataFormat)
                            {
                                // Used only when there is no main project: this project's own
                                // record layout then sets the limit.
                                int maxL = pdpCheck.RecordLength - pdpCheck.WidthSerial - pdpCheck.WidthCard;
                                if (queEntryToCheck.DataWidth > maxL)
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Location_Faulty); }
                            }
                        }

                        // Only a MultiTick answer held in one shared field has a repeat count to
                        // validate. Individual locations skip this block.
                        if (queEntryToCheck.AnswerType == AnswerType.MultiTick && !queEntryToCheck.IndividualLocations)
                        {
                            // The valid repeat count depends on the project's MultiFixedResponses
                            // setting. As with width, a Reflect project gets the default instead
                            // of a logged fault.
                            if (!queEntryToCheck.HasValidDataRepeats(pdpCheck.MultiFixedResponses))
                            {
                                if (pdpCheck.ProjectIsReflect)
                                { queEntryToCheck.SetDefaultRepeats(); }
                                else
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Repeats); }
                            }

                            // Too many repeats is only a warning, and it is tested after any
                            // default has been applied above.
                            if (queEntryToCheck.HasTooManyDataRepeats())
                            { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Entry_Repeats); }
                        }

                        // The picture file must exist on disk at check time. A null path skips the
                        // test. File.Exists returns false rather than throwing for an invalid or
                        // inaccessible path, and it resolves a relative path against the current
                        // directory.
                        if (queEntryToCheck.AnswerType == AnswerType.NumericPicture)
                            if (queEntryToCheck.strPictureFullPath != null)
                                if (!File.Exists(queEntryToCheck.strPictureFullPath))
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.strPictureFullPath, AllTexts.ERR_Picture_Missing); }

                        // Value answers: the valid range must be ordered, and any listed response
                        // codes must lie outside it.
                        if (queEntryToCheck.HasResponseAsValue)
                        {
                            if (queEntryToCheck.ValidRangeLow != null)
                                if (queEntryToCheck.ValidRangeHigh != null)
                                {
                                    // Example: low 10 and high 5 logs ERR_Valid_Range with "10 5"
                                    // as detail. Low "1.5" makes long.Parse throw, and the catch
                                    // logs the same fault text.
                                    try
                                    {
                                        // Low greater than high, or a bound that does not parse as
                                        // a long, is a range fault.
                                        if (long.Parse(queEntryToCheck.ValidRangeLow) > long.Parse(queEntryToCheck.ValidRangeHigh))
                                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.ValidRangeLow + " " + queEntryToCheck.ValidRangeHigh, AllTexts.ERR_Valid_Range); }
                                    }
                                    catch
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.ValidRangeLow + " " + queEntryToCheck.ValidRangeHigh, AllTexts.ERR_Valid_Range); }
                                }

                            // A value question may also list fixed responses. Each response's
                            // InputKey is parsed as a number and compared with whatever bounds are
                            // set.
                            if (queEntryToCheck.HasOnePlusResponses)
                            {
                                foreach (QuestionResponse qr in queEntryToCheck.ResponseList)
                                {
                                    try
                                    {
                                        // Example: with range 1..100, key 99 falls inside and is
                                        // logged, key 999 passes, and key "X" throws and is logged
                                        // by the catch. When neither bound is set, a numeric key
                                        // passes.
                                        long resp = long.Parse(qr.InputKey);
                                        if (queEntryToCheck.ValidRangeLow != null && queEntryToCheck.ValidRangeHigh != null)
                                        {
                                            // A numeric response code inside the valid range would
                                            // clash with a typed value. A non-numeric code is also
                                            // logged by the catch.
                                            if (resp >= long.Parse(queEntryToCheck.ValidRangeLow) && resp <= long.Parse(queEntryToCheck.ValidRangeHigh))
                                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, qr.InputKey, AllTexts.ERR_Valid_Plus); }
                                        }
                                        else if (queEntryToCheck.ValidRangeLow != null)
                                        {
                                            // With only a low bound, any key at or above it
                                            // clashes. With only a high bound (below), any key at
                                            // or below it clashes. Example: low 1 alone rejects
                                            // key 5 but accepts key 0.
                                            if (resp >= long.Parse(queEntryToCheck.ValidRangeLow))
                                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, qr.InputKey, AllTexts.ERR_Valid_Plus); }
                                        }
                                        else if (queEntryToCheck.ValidRangeHigh != null)
                                            if (resp <= long.Parse(queEntryToCheck.ValidRangeHigh))
                                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, qr.InputKey, AllTexts.ERR_Valid_Plus); }
                                    }
                                    catch
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, qr.InputKey, AllTexts.ERR_Valid_Plus); }
                                }
                            }
                        }

                        // List answers: the randomization source if one is named, then renumbering
                        // and a per-response pass, or a fault when the list is empty.
                        if (queEntryToCheck.HasResponseFromList)
                        {
                            // Randomization without a source name is not checked. The source is
                            // looked up in pdpCheck first and then in pdpMain.
                            if (queEntryToCheck.RandomizeResponses && !string.IsNullOrWhiteSpace(queEntryToCheck.StrRandomName))
                            {
                                Entry entryRand = pdpCheck.Entries.GetEntry(queEntryToCheck.StrRandomName);
                                if (entryRand == null)
                                    if (pdpMain != null)
                                        entryRand = pdpMain.Entries.GetEntry(queEntryToCheck.StrRandomName);
                                if (entryRand != null)
                                {
                                    // The randomization source must be an entry whose name starts
                                    // with ZZZRAN, looked up in this project and then in the main
                                    // one.
                                    if (!entryRand.Name.ToUpper().StartsWith("ZZZRAN"))
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.StrRandomName, AllTexts.ERR_RandomEntry_Value); }
                                }
                                else
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.StrRandomName, AllTexts.ERR_RandomEntry_Value); }
                            }

                            // HasOnePlusResponses false with a list answer type is logged as
                            // ERR_Response_None in the else branch.
                            if (queEntryToCheck.HasOnePlusResponses)
                            {
                                // Response numbers and keys are reallocated before the checks
                                // below use ResponseNumber.
                                queEntryToCheck.DictResponseTexts = null;
                                queEntryToCheck.AllocateResponseNumbers();
                                queEntryToCheck.AllocateResponseKeys(pdpCheck.UseAllDigits);
                                // rejS ends as the position of the last supplemental reject, or 0
                                // when there is none. thisS counts every reject flag seen, across
                                // both kinds.
                                int rejE = 0;
                                int rejS = 0;
                                int thisS = 0;
                                for (int iR = 1; iR <= queEntryToCheck.ResponseList.Count; iR++)
                                {
                                    // Example: the third response of Q5 is labelled "Q5/3" in the
                                    // log.
                                    strWhatToCheck = queEntryToCheck.Name + "/" + iR.ToString();
                                    QuestionResponse nextR = (QuestionResponse)(object)queEntryToCheck.ResponseList[iR - 1];
                                    if (!fromClip)
                                    {
                                        CheckCarryForward(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.Text);
                                        if (nextR.RoutingAfter != null)
                                            if (nextR.RoutingAfter.RoutingType == RoutingTypes.Entry)
                                            { CheckRoutingToEntry(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.RoutingAfter.RoutingText); }
                                        if (nextR.BaseFilter != null)
                                        { CheckResponseBase(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.BaseFilter); }

                                        // This uses ResponseNumber, assigned by
                                        // AllocateResponseNumbers above, not the list position.
                                        // Example: with DataWidth 1, a response numbered 10 has
                                        // two digits and logs ERR_Response_TooWide. Supplemental
                                        // rejects and individual-location lists are exempt.
                                        if (!queEntryToCheck.IndividualLocations)
                                            if (!nextR.RejectSupplemental)
                                                if (nextR.ResponseNumber.ToString().Length > queEntryToCheck.DataWidth)
                                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, nextR.ResponseNumber.ToString(), AllTexts.ERR_Response_TooWide); }
                                    }
                                    if (nextR.RejectEmbedded)
                                    {
                                        // rejE records the first embedded reject. thisS counts
                                        // every kind of reject, and more than one is a fault.
                                        if (rejE == 0)
                                        { rejE = iR; }
                                        thisS++;
                                    }
                                    // Each supplemental reject overwrites rejS, so only the last
                                    // one's position is kept for the last-position test below.
                                    if (nextR.RejectSupplemental)
                                    {
                                        rejS = iR;
                                        thisS++;
                                    }

                                    // Example: with five responses, a response at position 2 whose
                                    // text is "4" warns. The text "2" at position 2 does not warn,
                                    // and neither does "7". The range includes 0, so a text of "0"
                                    // warns too.
                                    int iCheck;
                                    // A response whose text is a different number within 0..Count
                                    // could be mistaken for that response number.
                                    if (!pdpCheck.IgnoreAmbiguous)
                                        if (int.TryParse(nextR.Text, out iCheck))
                                            if (iCheck != iR)
                                                if ((iCheck >= 0) && (iCheck <= queEntryToCheck.ResponseList.Count))
                                                {
                                                    strWhatToCheck = queEntryToCheck.Name + "/" + iR.ToString();
                                                    elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Response_Ambiguous);
                                                }
                                }
                                // The label is reset so that the surplus and last-position faults
                                // below are logged against the question as a whole.
                                strWhatToCheck = queEntryToCheck.Name;
                                // Example: one embedded and one supplemental reject give thisS 2,
                                // which is a fault even though each kind appears only once.
                                if (thisS > 1)
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Reject_Surplus); }
                                // A supplemental reject must be the last response.
                                if (rejS > 0 && rejS != queEntryToCheck.ResponseList.Count)
                                {
                                    QuestionResponse lastR = (QuestionResponse)(object)queEntryToCheck.ResponseList[rejS - 1];
                                    // Example: in six responses, a supplemental reject at position
                                    // 4 is logged as "Name/4" with ERR_Reject_Last.
                                    strWhatToCheck = queEntryToCheck.Name + "/" + rejS.ToString();
                                    elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Reject_Last);
                                }
                            }
                            else
                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Response_None); }
                        }
                    }
                    catch (Exception ex)  /* some unexpected syntax error?? */
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex); }
                    break;

                #endregion Question Entry
                #region Variable Entry

                // Variable entries: name, text, bases and response type first. Then come the
                // stored-data checks, the arithmetic definition for value variables, and a
                // filter-style definition per listed response.
                case EntryTypes.Variable:
                    VariableEntry varEntryToCheck = (VariableEntry)(object)entryToCheck;
                    strWhatToCheck = varEntryToCheck.Name;

                    try
                    {
                        /* CheckBuildName has to be first */
                        CheckBuildName(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck);
                        if (!pdpCheck.AllowEmptyTexts)
                            if (string.IsNullOrWhiteSpace(varEntryToCheck.Text))
                            { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Missing_Text); }
                        if (!fromClip)
                        { CheckBaseList(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck); }

                        if (!varEntryToCheck.HasValidResponseType)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_ResponseType); }
                    }
                    catch (Exception ex)  /* some unexpected syntax error?? */
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex); }

                    // Runs outside the try above, so a failing cast or property here is not caught
                    // by the method.
                    if (varEntryToCheck.StoreInData)
                    {
                        // Only variables stored in data are checked for location, width and
                        // repeats. A variable that is not stored skips the whole block.
                        if (varEntryToCheck.HasResponseAsValue || varEntryToCheck.HasResponseFromList)
                        {
                            if (pdpCheck.DataLocationTreatment != DataLocationTreatments.None)
                                if (varEntryToCheck.DataLocation <= 0)
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Location); }

                            if (!varEntryToCheck.HasValidDataWidth)
                            {
                                if (pdpCheck.ProjectIsReflect)
                                { varEntryToCheck.SetDefaultWidth(); }
                                else
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Width); }
                            }
                            else if (pdpMain != null)
                            {
                                // Same record-length rule as for questions. With pdpMain given,
                                // only the main project's card format and layout decide.
                                if (pdpMain.CardDataFormat)
                                {
                                    int maxL = pdpMain.RecordLength - pdpMain.WidthSerial - pdpMain.WidthCard;
                                    if (varEntryToCheck.DataWidth > maxL)
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Location_Faulty); }
                                }
                            }
                            else if (pdpCheck.CardDataFormat)
                            {
                                int maxL = pdpCheck.RecordLength - pdpCheck.WidthSerial - pdpCheck.WidthCard;
                                if (varEntryToCheck.DataWidth > maxL)
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Location_Faulty); }
                            }
                        }

                        // Unlike questions, a MultiTick variable is checked whatever its location
                        // mode, and an invalid repeat count is always a fault, even in a Reflect
                        // project.
                        if (varEntryToCheck.AnswerType == AnswerType.MultiTick)
                        {
                            if (!varEntryToCheck.HasValidDataRepeats(pdpCheck.MultiFixedResponses))
                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Repeats); }

                            if (varEntryToCheck.HasTooManyDataRepeats())
                            { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.WAR_Entry_Repeats); }
                        }
                    }

                    // A value variable takes its result from the arithmetic definition held in
                    // dac.
                    if (varEntryToCheck.HasResponseAsValue)
                    {
                        try
                        {
                            // A missing arithmetic collection is created so its syntax check can
                            // log the empty definition.
                            if (varEntryToCheck.dac == null)
                            { varEntryToCheck.dac = new DefArithCollection(); }

                            // Syntax is reparsed under the same rule as filters: always for
                            // CheckFromSyntax, otherwise only below CheckedSyntax.
                            if (cddw == CheckDefDoWhat.CheckFromSyntax || varEntryToCheck.dac.DefinitionStatus < DefStatus.CheckedSyntax)
                            { CheckArithmeticClass.CheckBuildArithSyntax(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck.dac); }
                            CheckArithmeticClass.CheckBuildArithRefs(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck.dac, pdpMain);
                            // The variable's AllowForward flag is passed to the order check. The
                            // filter entry's order check always passes false.
                            if (!fromClip)
                            { CheckArithmeticClass.CheckBuildArithOrder(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck.AllowForward, varEntryToCheck.dac); }
                        }
                        catch (Exception ex)  /* some unexpected syntax error?? */
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Arith_Syntax, ex); varEntryToCheck.dac.DefinitionStatus = DefStatus.Faulty; }
                    }

                    // In a list variable, each response carries its own filter definition in dtc,
                    // and each is checked like a filter entry.
                    if (varEntryToCheck.HasResponseFromList)
                    {
                        if (varEntryToCheck.HasOnePlusResponses)
                        {
                            // Here rejE counts PUSH responses. In the question branch it records a
                            // position instead.
                            int rejE = 0;
                            for (int iR = 1; iR <= varEntryToCheck.ResponseList.Count; iR++)
                            {
                                VariableResponse nextR = (VariableResponse)(object)varEntryToCheck.ResponseList[iR - 1];
                                // This concatenates the entry object, not its Name, so the label
                                // depends on its ToString.
                                strWhatToCheck = varEntryToCheck + "/" + iR.ToString();

                                try
                                {
                                    // The response-number width test applies only to stored
                                    // variables and is skipped for clipboard input.
                                    if (varEntryToCheck.StoreInData && !fromClip)
                                        if (nextR.ResponseNumber.ToString().Length > varEntryToCheck.DataWidth)
                                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, nextR.ResponseNumber.ToString(), AllTexts.ERR_Response_TooWide); }

                                    // If this block throws, the catch logs ERR_Definition_Syntax
                                    // for this response, marks its dtc Faulty and moves on to the
                                    // next response.
                                    if (cddw == CheckDefDoWhat.CheckFromSyntax || nextR.dtc.DefinitionStatus < DefStatus.CheckedSyntax)
                                    { CheckFilterClass.CheckBuildFilterSyntax(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.dtc); }
                                    CheckFilterClass.CheckBuildFilterRefs(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.dtc, pdpMain);
                                    if (!fromClip)
                                    {
                                        CheckFilterClass.CheckBuildFilterOrder(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, varEntryToCheck.AllowForward, nextR.dtc);
                                        CheckFilterClass.CheckBuildFilterTidy(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, nextR.dtc);
                                    }
                                    // Each response whose first test is the special PUSH counts as
                                    // a reject. More than one is a fault.
                                    if (nextR.dtc != null)
                                        if (nextR.dtc.Count > 0)
                                            if (nextR.dtc[0].TestIsSpecial)
                                                if (nextR.dtc[0].TestType == DefTestTypes.SpecialPUSH)
                                                {
                                                    // On a SingleLine variable even one PUSH response is
                                                    // logged, as a warning carrying the
                                                    // ERR_Reject_Variable text.
                                                    rejE++;
                                                    if (varEntryToCheck.AnswerType == AnswerType.SingleLine)
                                                    { elLog.AddWarning(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Reject_Variable); }
                                                }
                                }
                                catch (Exception ex)  /* some unexpected syntax error?? */
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Definition_Syntax, ex); nextR.dtc.DefinitionStatus = DefStatus.Faulty; }
                            }
                            // After the loop the label still holds the last response's "…/n" form,
                            // so the surplus fault is logged under that label.
                            if (rejE > 1)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Reject_Surplus);
                            }
                        }
                        else
                        {
                            // The label here is still the variable's name, set at the start of the
                            // case.
                            elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Response_None);
                        }
                    }

                    break;
                #endregion Variable Entry
                #region Program Entry

                // Program entries do not go through CheckBuildName. Only their program type and
                // randomization source are checked, and duplicate names among programs are
                // accepted elsewhere too.
                case EntryTypes.Program:

                    strWhatToCheck = entryToCheck.Name;
                    try
                    {
                        // The cast is inside the try, so a class that does not match EntryType is
                        // logged as ERR_Check_Fail and not thrown to the caller.
                        ProgramEntry prgEntryToCheck = (ProgramEntry)(object)entryToCheck;

                        if (!prgEntryToCheck.HasValidProgramType)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_ProgramType); }

                        // An empty or whitespace random name is not checked. The source lookup
                        // order matches the question branch: pdpCheck first, then pdpMain.
                        if (prgEntryToCheck.ProgramEntryType == ProgramEntryTypes.Randomization)
                            if (!string.IsNullOrWhiteSpace(prgEntryToCheck.RandomName))
                            {
                                Entry entryRand = pdpCheck.Entries.GetEntry(prgEntryToCheck.RandomName);
                                if (entryRand == null)
                                    if (pdpMain != null)
                                        entryRand = pdpMain.Entries.GetEntry(prgEntryToCheck.RandomName);
                                if (entryRand != null)
                                {
                                    if (!entryRand.Name.ToUpper().StartsWith("ZZZRAN"))
                                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, prgEntryToCheck.RandomName, AllTexts.ERR_RandomEntry_Value); }
                                }
                                else
                                { elLog.AddFault(indexEntryBase1, strWhatToCheck, prgEntryToCheck.RandomName, AllTexts.ERR_RandomEntry_Value); }
                            }
                    }
                    catch (Exception ex)  /* some unexpected syntax error?? */
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex); }
                    break;

                #endregion Program Entry
                #region Ignore Remark and ZZZOrig Entries

                // Remark and OriginalNumber entries get no checks of their own, but they still
                // reach the ZZZ test below and are marked usable.
                case EntryTypes.Remark:
                    break;

                case EntryTypes.OriginalNumber:
                    break;

                #endregion Ignore Remark and ZZZOrig Entries
                #region Default

                // Any other entry type is logged as ERR_Entry_Type, and the entry is still marked
                // usable at the end.
                default:
                    strWhatToCheck = entryToCheck.Name;
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Type);
                    break;

                #endregion Default
            }

            // The ZZZ test runs after the switch for every entry type. An invalid ZZZ type stops
            // the study-name width test below.
            if (entryToCheck.IsZZZ)
            {
                if (!entryToCheck.IsValidZZZType)
                {
                    strWhatToCheck = entryToCheck.Name;
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_ZZZ_Type);
                }
                else if (entryToCheck.Name.Length >= 6 && entryToCheck.Name.Substring(0, 6).ToUpper() == "ZZZSTU" && entryToCheck.EntryType == EntryTypes.Question)
                {
                    // A ZZZSTU question must be wide enough to hold the study name. Example: an
                    // 8-character study name with DataWidth 6 logs ERR_Width_Setting. When pdpMain
                    // is given, only its study name counts, and an empty one skips the test.
                    QuestionEntry queEntryToCheck = (QuestionEntry)(object)entryToCheck;
                    bool bFaultWidth = false;
                    if (pdpMain != null)
                    { if (!string.IsNullOrWhiteSpace(pdpMain.strStudyName)) if (queEntryToCheck.DataWidth < pdpMain.strStudyName.Length) bFaultWidth = true; }
                    else
                    { if (!string.IsNullOrWhiteSpace(pdpCheck.strStudyName)) if (queEntryToCheck.DataWidth < pdpCheck.strStudyName.Length) bFaultWidth = true; }
                    if (bFaultWidth)
                    {
                        strWhatToCheck = entryToCheck.Name;
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Width_Setting);
                    }
                }
            }

            // Usable is set even when faults were logged. Whether an entry is fit to use is left
            // to the log and the Has flags.
            entryToCheck.IsEntryUsable = true;
            return true;
        }

        #endregion Check One Entry

        #region Support Routines

        /// <summary>
        /// Validates the entry name. Must run first, because the later checks look entries up by
        /// name. Returns false after logging the first blocking fault. A long name is logged but
        /// not blocking. Duplicate program entries are allowed.
        /// </summary>
        private static bool CheckBuildName(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, Entry entryToCheck)
        {
            try
            {
                // Remarks need no name and are never counted as duplicates.
                if (entryToCheck.EntryType == EntryTypes.Remark)
                    return true;

                // A null or empty name blocks the later name tests. Whitespace-only names go on to
                // them.
                if (entryToCheck.Name == null || entryToCheck.Name == "")
                {
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Name);
                    return false;
                }
                // The serial-name test is skipped for Reflect projects. In other projects a name
                // that General.IsSerialName accepts is a blocking fault.
                if (!pdpCheck.ProjectIsReflect)
                    if (General.IsSerialName(entryToCheck.Name))
                    {
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Name_Serial);
                        return false;
                    }

                // Example: with EntryNameMax 8, a 10-character name logs ERR_Name_Big, and the
                // method still goes on to the duplicate test.
                if (entryToCheck.Name.Length > pdpCheck.EntryNameMax)
                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Name_Big); }

                // Finding the entry itself at its own index is not a duplicate. Only another entry
                // found first is.
                int entryMatchBase1 = pdpCheck.EntryFindEntryBase1(entryToCheck.Name);
                // A name that cannot be found needs no duplicate test.
                if (entryMatchBase1 <= 0)
                    return true;
                // Example: if entries 3 and 7 are both named Q1 and the lookup returns entry 3,
                // checking entry 3 passes and checking entry 7 logs the duplicate, so each clash
                // is reported once, on the later entry.
                if (entryMatchBase1 == indexEntryBase1)
                    return true;

                Entry entryMatch = pdpCheck.Entries[entryMatchBase1 - 1];
                if (entryToCheck.EntryType == EntryTypes.Program && entryMatch.EntryType == EntryTypes.Program)
                    return true;

                // The detail text describes the other entry with its position, from ToStringFull.
                elLog.AddFault(indexEntryBase1, strWhatToCheck, entryMatch.ToStringFull(entryMatchBase1), AllTexts.ERR_Name_Duplicate);
                return false;
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Name, ex); return false; }
        }

        /// <summary>
        /// Each base is looked up from its last known position and the position is stored back. It
        /// must exist, be of a fitting kind, and come before this entry. On success the name is
        /// reset to the found entry's spelling. Select and Quota bases must have the same number of
        /// real responses.
        /// </summary>
        private static void CheckBaseList(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, QueVarEntry qveToCheck)
        {
            try
            {
                // An entry with no FiltersApplied has nothing to check.
                if (qveToCheck.FiltersApplied == null) return;
                BaseFilterCollection bfc = qveToCheck.FiltersApplied.BaseList;
                if (bfc != null)
                    if (bfc.Count > 0)
                    {
                        foreach (BaseFilter bf in bfc)
                        {
                            // The stored LastBase1 is passed as a hint and the result is written
                            // back, so a base that has moved is tracked to its new position. A
                            // miss stores 0 or less and logs ERR_Base_Missing.
                            bf.LastBase1 = pdpCheck.Entries.EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
                            if (bf.LastBase1 <= 0)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_Missing);
                                continue;
                            }
                            Entry entryMatch = pdpCheck.Entries[bf.LastBase1 - 1];
                            // Blank and Filter bases accept a filter entry or any question or
                            // variable. Select and Quota bases (below) accept only a question or
                            // variable.
                            if (bf.FilterType == FilterTypes.ehBLANK || bf.FilterType == FilterTypes.Filter)
                                if (entryMatch.EntryType != EntryTypes.Filter && !entryMatch.IsQuestionOrVariable)
                                {
                                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Entry_Base);
                                    continue;
                                }
                            if (bf.FilterType == FilterTypes.Select || bf.FilterType == FilterTypes.Quota)
                                if (entryMatch.EntryType != EntryTypes.Question && entryMatch.EntryType != EntryTypes.Variable)
                                {
                                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Entry_Base);
                                    continue;
                                }
                            // Self and after are tested only once the kind fits, so a wrong-kind
                            // base gets just one fault.
                            if (bf.LastBase1 == indexEntryBase1)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_Self);
                                continue;
                            }
                            if (bf.LastBase1 > indexEntryBase1)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_After);
                                continue;
                            }
                            if (bf.FilterType == FilterTypes.Select || bf.FilterType == FilterTypes.Quota)
                            {
                                // The cast relies on the Question-or-Variable test above. A count
                                // mismatch is only a warning, but the continue still leaves the
                                // base's name unchanged.
                                if (((QueVarEntry)(object)entryMatch).ResponseList.RealResponsesCount != qveToCheck.ResponseList.RealResponsesCount)
                                { elLog.AddWarning(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_Responses); continue; }
                            }
                            // Only a base that passes every test has its name reset to the
                            // target's spelling. Example: "q1" becomes "Q1" when the entry is
                            // named Q1.
                            bf.BaseName = entryMatch.Name;
                        }
                        // Bases are tidied once, after every base in the list has been looked up.
                        pdpCheck.Entries.BasesTidy(bfc, false);
                    }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Base, ex); }
        }

        /// <summary>
        /// Checks the single base attached to one response. It follows the same lookup, self and
        /// after rules as CheckBaseList, but accepts only a Filter entry as the target. Each fault
        /// ends the check early, and the name is reset to the target's spelling only on success.
        /// </summary>
        private static void CheckResponseBase(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, BaseFilter bf)
        {
            try
            {
                // As in CheckBaseList, the old position is the search hint, and the position found
                // replaces it.
                bf.LastBase1 = pdpCheck.Entries.EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
                if (bf.LastBase1 <= 0)
                {
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_Missing);
                    return;
                }
                Entry entryMatch = pdpCheck.Entries[bf.LastBase1 - 1];
                if (entryMatch.EntryType != EntryTypes.Filter)
                {
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Entry_Base);
                    return;
                }
                if (bf.LastBase1 == indexEntryBase1)
                {
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_Self);
                    return;
                }
                if (bf.LastBase1 > indexEntryBase1)
                {
                    elLog.AddFault(indexEntryBase1, strWhatToCheck, bf.BaseName, AllTexts.ERR_Base_After);
                    return;
                }          
                bf.BaseName = entryMatch.Name;
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Base, ex); }
        }

        /// <summary>
        /// A preselect source must exist, be a question or variable, and have the same answer type.
        /// DataNumeric into MultiTick is also allowed. It must have the same number of real
        /// responses and come strictly before this question. A constant preselect must be non-null
        /// and no longer than the data width.
        /// </summary>
        private static void CheckPreSelect(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, QuestionEntry queEntryToCheck)
        {
            // A question without a preselect has nothing to check. The lookup below searches only
            // pdpCheck and does not fall back to a main project.
            if (queEntryToCheck.EntryPreSelect != null)
            {
                try
                {
                    if (queEntryToCheck.EntryPreSelect.RefersToEntry)
                    {
                        int entryMatchBase1 = pdpCheck.EntryFindEntryBase1(queEntryToCheck.EntryPreSelect.SelectFromEntryName);
                        if (entryMatchBase1 <= 0)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.EntryPreSelect.SelectFromEntryName, AllTexts.ERR_Preselect_Missing); return; }

                        Entry sourceEntry = pdpCheck.Entries[entryMatchBase1 - 1];
                        if (sourceEntry.EntryType != EntryTypes.Question && sourceEntry.EntryType != EntryTypes.Variable)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, sourceEntry.Name, AllTexts.ERR_Entry_Preselect); return; }

                        QueVarEntry sourceQV = (QueVarEntry)(object)sourceEntry;

                        // Example: a DataNumeric source into a MultiTick question passes, but a
                        // MultiTick source into a DataNumeric question logs ERR_Entry_Preselect.
                        if (sourceEntry.AnswerType != queEntryToCheck.AnswerType)
                        {
                            if (sourceEntry.AnswerType != AnswerType.DataNumeric || queEntryToCheck.AnswerType != AnswerType.MultiTick)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, sourceEntry.Name, AllTexts.ERR_Entry_Preselect);
                                return;
                            }
                        }

                        // The response counts are compared only when the source has a list. A
                        // value source skips this test.
                        if (sourceEntry.HasResponseFromList)
                            if (sourceQV.ResponseList.RealResponsesCount != queEntryToCheck.ResponseList.RealResponsesCount)
                            { elLog.AddFault(indexEntryBase1, strWhatToCheck, sourceEntry.Name, AllTexts.ERR_Preselect_Length); return; }

                        // Position is tested after type and length, so a source that is both later
                        // and of the wrong type is reported only as a type fault.
                        if (entryMatchBase1 == indexEntryBase1)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, sourceEntry.Name, AllTexts.ERR_Preselect_Self); return; }
                        if (entryMatchBase1 > indexEntryBase1)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, sourceEntry.Name, AllTexts.ERR_Preselect_After); return; }
                    }
                    else if (queEntryToCheck.EntryPreSelect.ConstantSelect)
                    {
                        // A constant preselect keeps its value in SelectFromEntryName. Example:
                        // with DataWidth 3, a constant "1234" logs ERR_Preselect_Constant and "12"
                        // passes.
                        string strConst = queEntryToCheck.EntryPreSelect.SelectFromEntryName;
                        if (strConst == null || strConst.Length > queEntryToCheck.DataWidth)
                        { elLog.AddFault(indexEntryBase1, strWhatToCheck, queEntryToCheck.EntryPreSelect.SelectFromEntryName, AllTexts.ERR_Preselect_Constant); }
                    }
                }
                catch (Exception ex)  /* some unexpected syntax error?? */
                { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Preselect, ex); }
            }
        }

        /// <summary>
        /// Every bracketed reference is checked by its name, up to the first space. A missing name
        /// is only a warning. Self and later references are faults but still go on to the type
        /// check. Filters, and questions or variables with answer types from SingleLine up to (not
        /// including) NumericPicture, are valid targets. Any other target is a reference fault.
        /// </summary>
        private static void CheckCarryForward(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, string textToCheck)
        {
            try
            {
                // With carry-forward checking turned off, nothing in the text is examined.
                if (pdpCheck.IgnoreCarryForward)
                {
                    return;
                }

                if (textToCheck != null)
                    if (textToCheck.IndexOf('[') >= 0)
                    {
                        // The cheap '[' test avoids running the regex on texts that cannot hold a
                        // reference.
                        MatchCollection MCarry = RegexStore.regexCarryForwardCheck.Matches(textToCheck);
                        foreach (Match m in MCarry)
                        {
                            string strRefDisplay = m.Result("${carry}");
                            // The carry group includes its brackets, so both ends are dropped
                            // before the name is cut at the first space. Example: "[Q1 extra]"
                            // becomes "Q1 extra" and then "Q1".
                            string strChk = strRefDisplay.Substring(1, strRefDisplay.Length - 2);
                            int cJunk = strChk.IndexOf(' ');
                            if (cJunk >= 0)
                            {
                                strChk = strChk.Substring(0, cJunk);
                            }

                            // References are resolved within pdpCheck only.
                            int entryMatchBase1 = pdpCheck.EntryFindEntryBase1(strChk);
                            if (entryMatchBase1 <= 0)
                            {
                                elLog.AddWarning(indexEntryBase1, strWhatToCheck, strRefDisplay, AllTexts.WAR_Carry_Missing);
                                continue;
                            }
                            // Self and later references are logged without continue, so a target
                            // of an unsuitable type also gets ERR_Carry_Reference.
                            if (entryMatchBase1 == indexEntryBase1)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, strRefDisplay, AllTexts.ERR_Carry_Self);
                            }
                            else if (entryMatchBase1 > indexEntryBase1)
                            {
                                elLog.AddFault(indexEntryBase1, strWhatToCheck, strRefDisplay, AllTexts.ERR_Carry_After);
                            }

                            Entry entryMatch = pdpCheck.Entries[entryMatchBase1 - 1];
                            // The continue statements inside the switch move to the next match.
                            // The break in the question case leaves only the switch and falls
                            // through to the reference fault, and so does any entry type without a
                            // case.
                            switch (entryMatch.EntryType)
                            {
                                case EntryTypes.Filter: continue; /* from here no need to check validity. OK */
                                case EntryTypes.Question:
                                case EntryTypes.Variable:
                                    {
                                        AnswerType thisAnswerType = entryMatch.AnswerType;
                                        // This range test depends on the numeric order of the
                                        // AnswerType values: anything from SingleLine up to, but
                                        // not including, NumericPicture can be carried forward.
                                        if (thisAnswerType >= AnswerType.SingleLine && thisAnswerType < AnswerType.NumericPicture)
                                            continue; /* from here no need to check validity. OK */
                                        break;
                                    }
                            }
                            elLog.AddFault(indexEntryBase1, strWhatToCheck, strRefDisplay, AllTexts.ERR_Carry_Reference);
                        }
                    }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Carry_Reference, ex); }
        }

        /// <summary>
        /// The code-to target must be an existing question that has a response list. An empty name
        /// is not checked.
        /// </summary>
        private static void CheckCodeToEntry(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, string sNameToCheck)
        {
            try
            {
                // A null or empty name means there is no code-to target, and nothing is checked.
                if (sNameToCheck != null && sNameToCheck != "")
                {
                    int entryMatchBase1 = pdpCheck.EntryFindEntryBase1(sNameToCheck);

                    if (entryMatchBase1 <= 0)
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_CodeTo_Missing); return; }

                    Entry sourceEntry = pdpCheck.Entries[entryMatchBase1 - 1];
                    // The target must be a Question; a Variable is rejected even when it has a
                    // response list.
                    if (sourceEntry.EntryType != EntryTypes.Question)
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Entry_CodeTo); return; }

                    if (!sourceEntry.HasResponseFromList)
                    { elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Entry_CodeTo); return; }
                }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Routing, ex); }
        }

        /// <summary>
        /// Routing may only jump forward, to a later question. The match is case-insensitive. The
        /// assignment at the end only changes the local copy.
        /// </summary>
        private static void CheckRoutingToEntry(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, string sNameToCheck)
        {
            try
            {
                if (sNameToCheck != null && sNameToCheck != "")
                {
                    // Routing targets are resolved within pdpCheck only.
                    int entryMatchBase1 = pdpCheck.EntryFindEntryBase1(sNameToCheck);

                    if (entryMatchBase1 <= 0)
                    {
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Routing_Missing);
                        return;
                    }

                    Entry entryMatch = pdpCheck.Entries[entryMatchBase1 - 1];
                    // Only a Question can be a routing target. The type test comes before the
                    // position tests, so a wrong-type earlier entry reports only the type fault.
                    if (entryMatch.EntryType != EntryTypes.Question)
                    {
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Entry_Routing);
                        return;
                    }
                    if (entryMatchBase1 == indexEntryBase1)
                    {
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Routing_Self);
                        return;
                    }
                    // Example: routing from entry 5 to entry 5 logs ERR_Routing_Self, routing to 3
                    // logs ERR_Routing_Before, and routing to 9 passes.
                    if (entryMatchBase1 < indexEntryBase1)
                    {
                        elLog.AddFault(indexEntryBase1, strWhatToCheck, sNameToCheck, AllTexts.ERR_Routing_Before);
                        return;
                    }
                    sNameToCheck = entryMatch.Name;
                }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(indexEntryBase1, strWhatToCheck, null, AllTexts.ERR_Entry_Routing, ex); }
        }

        #endregion Support Routines

        #region Data Locations

        /// <summary>
        /// Reports only flags already set by CheckDataLocations. Sort is called here only to keep
        /// the order of the collection.
        /// </summary>
        public static void CheckDataLocationsForEntry(EntryLog elLog, ProjectDetailsPortable pdpCheck, int indexEntryBase1, Entry entry)
        {
            // Without a DataLocs collection there is nothing to report.
            if (pdpCheck.DataLocs == null)
                return;

            try
            {
                DataLocInfoCollection dlic = pdpCheck.DataLocs;
                dlic.Sort();
                string strStored = AllTexts.INF_Location_Stored;

                for (int jR = 0; jR < dlic.Count; jR++)
                {
                    DataLocInfo dli = dlic[jR];
                    // Locations are matched to the entry by the Entry object, not by name. One
                    // entry can own several locations, and each one is reported.
                    if (dli.Entry == entry)
                    {
                        // Faulty takes precedence, so a location that is both faulty and duplicate
                        // is reported only once, as faulty.
                        if (dli.Faulty)
                        { elLog.AddFault(indexEntryBase1, dli.EntryName, "(" + dli.EntryNameDisplay + " " + strStored + " " + dli.DataLocationDisplay + ")", AllTexts.ERR_Location_Faulty); }
                        else if (dli.Duplicate)
                        { elLog.AddFault(indexEntryBase1, dli.EntryName, "(" + dli.EntryNameDisplay + " " + strStored + " " + dli.DataLocationDisplay + ")", AllTexts.ERR_Location_Duplicate); }
                    }
                }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(null, AllTexts.ERR_Location_Check, ex); }
        }

        /// <summary>
        /// Collects card numbers used by data locations but absent from both the project cards and
        /// cncToAdd, and adds them as Missing. LastLoc ends as the largest column in card format,
        /// or the largest location otherwise. Card format only updates LastLoc for columns out of
        /// range, so it starts and may stay at 0.
        /// </summary>
        public static void CheckDataLocationsExtend(EntryLog elLog, ProjectDetailsPortable pdpCheck, CardNumberCollection cncToAdd, out int LastLoc)
        {
            // An out parameter must be assigned on every path, so LastLoc is set before the early
            // return.
            LastLoc = 0;
            if (pdpCheck.DataLocs == null)
                return;

            try
            {
                DataLocInfoCollection dlic = pdpCheck.DataLocs;
                dlic.Sort();
                string strStored = AllTexts.INF_Location_Stored;

                for (int jR = 0; jR < dlic.Count; jR++)
                {
                    DataLocInfo dli = dlic[jR];
                    if (pdpCheck.CardDataFormat)
                    {
                        /* record no may have been reallocated on multi-line questions */

                        short nd = (short)(dli.DataLocation / pdpCheck.DigitsForCardDivisor);
                        // Example: with divisor 1000, location 3045 gives card 3 and column 45.
                        int nl = dli.DataLocation % pdpCheck.DigitsForCardDivisor;

                        /* see if out of bounds */
                        if (nl <= 0 || nl > pdpCheck.RecordLength)
                        { if (nl > LastLoc)
                                LastLoc = nl; }

                        /* check exists */
                        bool bAdded = true;
                        // The card must exist among the project's cards. Otherwise the list of
                        // cards already queued for adding is searched too.
                        if (pdpCheck.CardNumberCollection != null)
                            foreach (CardNumber cn in pdpCheck.CardNumberCollection)
                                if (nd == cn.CardNumberValue)
                                { bAdded = false; break; }
                        // Searching cncToAdd means a missing card used by several locations is
                        // added only once.
                        if (bAdded)
                            foreach (CardNumber cn in cncToAdd)
                                if (nd == cn.CardNumberValue)
                                { bAdded = false; }

                        if (bAdded)
                        {
                            // New cards are given the Missing card type, and the caller receives
                            // them through cncToAdd.
                            CardNumber cn = new CardNumber(nd, CardTypes.Missing);
                            cncToAdd.Add(cn);
                        }
                    }
                    else
                    {
                        /* record no may have been reallocated on multi-line questions */
                        if (dli.DataLocation > LastLoc)
                            LastLoc = dli.DataLocation;
                    }
                }
            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(null, AllTexts.ERR_Location_Check, ex); }
        }

        /// <summary>
        /// Recomputes the Faulty and Duplicate flags for every data location from scratch, so both
        /// are cleared first. The duplicate pass relies on the Sort call: entries that share a
        /// location must sit next to each other, since the inner scan stops at the first different
        /// location. In card format a location is split into card number (quotient) and column
        /// (remainder) by DigitsForCardDivisor. Example: with divisor 1000, location 3045 is card
        /// 3, column 45. A location is faulty if its column is 0 or past RecordLength, or if its
        /// card is not in CardNumberCollection.
        /// </summary>
        public static void CheckDataLocations(EntryLog elLog, ProjectDetailsPortable pdpCheck, bool logErrors)
        {
            if (pdpCheck.DataLocs == null) return;

            try
            {
                DataLocInfoCollection dlic = pdpCheck.DataLocs;
                dlic.Sort();
                string strStored = AllTexts.INF_Location_Stored;

                // Both flags are cleared for every location before either pass runs, so flags left
                // over from an earlier call do not survive.
                foreach (DataLocInfo dli in dlic)
                {
                    dli.Duplicate = false;
                    dli.Faulty = false;
                }

                // First pass: mark locations that fall outside the record or on a card the project
                // does not have.
                for (int iR = 0; iR < dlic.Count; iR++)
                {
                    bool bBad = false;
                    DataLocInfo dli = dlic[iR];

                    if (pdpCheck.CardDataFormat)
                    {
                        // Example: with divisor 1000 and RecordLength 80, location 3045 is valid
                        // if card 3 exists, while 3090 and 3000 are faulty because column 90 is
                        // past 80 and column 0 is below 1.
                        short nd = (short)(dli.DataLocation / pdpCheck.DigitsForCardDivisor);
                        int nl = dli.DataLocation % pdpCheck.DigitsForCardDivisor;

                        /* see if out of bounds */
                        if (nl <= 0 || nl > pdpCheck.RecordLength)
                        { bBad = true; }
                        else
                        {
                            /* check exists */
                            bool bAdded = true;
                            // A card that is not in CardNumberCollection makes the location
                            // faulty. A null collection makes every in-range location faulty.
                            if (pdpCheck.CardNumberCollection != null)
                                foreach (CardNumber cn in pdpCheck.CardNumberCollection)
                                    if (nd == cn.CardNumberValue)
                                    { bAdded = false; break; }
                            if (bAdded)
                            { bBad = true; }
                        }
                    }
                    else
                    {
                        // Without card format, a location must lie in 1..RecordLength. Example:
                        // with RecordLength 500, both 0 and 501 are faulty.
                        if (dli.DataLocation <= 0 || dli.DataLocation > pdpCheck.RecordLength)
                        { bBad = true; }
                    }

                    if (bBad)
                    {
                        dli.Faulty = true;
                        if (logErrors)
                        {
                            // The fault is logged at the position of the owning entry, looked up
                            // by object.
                            elLog.AddFault(pdpCheck.EntryFindEntryBase1(dli.Entry), dli.EntryName, "(" + dli.EntryNameDisplay + " " + strStored + " " + dli.DataLocationDisplay + ")", AllTexts.ERR_Location_Faulty);
                        }
                    }
                }

                // Second pass: faulty locations take no part in the duplicate test, either as
                // first or as second of a pair.
                for (int iR = 0; iR < dlic.Count; iR++)
                {
                    DataLocInfo dli = dlic[iR];
                    if (!dli.Faulty)
                    {
                        string strDups = "";
                        // The inner scan starts after iR and stops at the first location that
                        // differs. Without the earlier Sort, equal locations further down would
                        // never be compared.
                        for (int jR = iR + 1; jR < dlic.Count; jR++)
                        {
                            DataLocInfo dli2 = dlic[jR];
                            if (!dli2.Faulty)
                            {
                                // Two entries at the same location clash if either code is blank
                                // or both codes are equal. In non-binary format they also clash
                                // when the entry names differ, or when the first entry's answer
                                // type is not SingleLine. strDups stops the same partner from
                                // being logged twice in a row. A pair already marked as duplicate
                                // on both sides is not logged again.
                                if (dli.DataLocation != dli2.DataLocation)
                                { break; }
                                else if (dli.DataCodeAsCharUser == ' ' || dli2.DataCodeAsCharUser == ' ' || dli.DataCodeAsCharUser == dli2.DataCodeAsCharUser
                                        || (!pdpCheck.BinaryDataFormat && (dli.EntryName != dli2.EntryName || dli.AnswerType != AnswerType.SingleLine)))
                                {
                                    // Example: Q1 and Q2 both at location 10, with codes '1' and
                                    // '2', do not clash in binary format but do clash in
                                    // non-binary format because their names differ. The log line
                                    // is placed at the first entry's position and shows both
                                    // entries.
                                    if (logErrors && strDups != dli2.EntryName)
                                        if (!dli.Duplicate || !dli2.Duplicate)
                                        { elLog.AddDuplicate(pdpCheck.EntryFindEntryBase1(dli.Entry), dli.EntryName, "(" + dli.EntryNameDisplay + " " + strStored + " " + dli.DataLocationDisplay + ") (" + dli2.EntryNameDisplay + " " + strStored + " " + dli2.DataLocationDisplay + ")", AllTexts.ERR_Location_Duplicate); }
                                    // Both sides are marked after logging, so a later pair that is
                                    // already marked on both sides is not logged again.
                                    strDups = dli2.EntryName; dli.Duplicate = true; dli2.Duplicate = true;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)  /* some unexpected syntax error?? */
            { elLog.AddFault(null, AllTexts.ERR_Location_Check, ex); }
        }

        #endregion Data Locations
        #region Reflect

        /// <summary>
        /// Caps each question's data width at the value GetMaxWidthClassic returns. For SingleLine
        /// (shared location), DataNumeric and DataAlphaNumeric it moves DataLocation right by the
        /// removed amount, so the kept characters are the rightmost ones of the old field. Example:
        /// width 12, max 8, location 100 gives width 8 at location 104. DataMoney keeps its
        /// location, so it keeps the leftmost characters. Every changed entry is logged and listed
        /// in EntryListInfoFlagged, which is reset to null first and stays null when nothing
        /// changes.
        /// </summary>
        public static void PrepareClassicAll(EntryLog elLog, ProjectDetailsPortable pdpCheck)
        {
            // The list is rebuilt from nothing on every call. It is created only when the first
            // entry changes.
            pdpCheck.EntryListInfoFlagged = null;
            try
            {
                for (int iE = 1; iE <= pdpCheck.Entries.Count; iE++)
                {
                    Entry nextE = pdpCheck.Entries[iE - 1];
                    bool bFlagged = false;

                    // Only questions are adjusted. Variables and other entries pass unchanged.
                    if (nextE.EntryType == EntryTypes.Question)
                    {
                        string strWhatToCheck;
                        QuestionEntry queEntryToCheck = (QuestionEntry)(object)nextE;
                        strWhatToCheck = nextE.Name;

                        // The nested ifs limit the SingleLine adjustment to shared-location
                        // answers. A SingleLine question with individual locations is never
                        // shortened here.
                        if (queEntryToCheck.AnswerType == AnswerType.SingleLine)
                            if (!queEntryToCheck.IndividualLocations)
                                if (queEntryToCheck.DataWidth > queEntryToCheck.GetMaxWidthClassic())
                                {
                                    int Bigger = queEntryToCheck.DataWidth - queEntryToCheck.GetMaxWidthClassic();
                                    queEntryToCheck.DataWidth = queEntryToCheck.GetMaxWidthClassic();
                                    queEntryToCheck.DataLocation = queEntryToCheck.DataLocation + Bigger;
                                    // This warning is logged by name alone, without the entry's
                                    // position.
                                    elLog.AddWarning(strWhatToCheck, AllTexts.WAR_Entry_Moved);
                                    bFlagged = true;
                                }
                        // DataNumeric follows the same rule: width cut to the maximum and location
                        // moved right by the removed amount.
                        if (queEntryToCheck.AnswerType == AnswerType.DataNumeric)
                            if (queEntryToCheck.DataWidth > queEntryToCheck.GetMaxWidthClassic())
                            {
                                int Bigger = queEntryToCheck.DataWidth - queEntryToCheck.GetMaxWidthClassic();
                                queEntryToCheck.DataWidth = queEntryToCheck.GetMaxWidthClassic();
                                queEntryToCheck.DataLocation = queEntryToCheck.DataLocation + Bigger;
                                elLog.AddWarning(strWhatToCheck, AllTexts.WAR_Entry_Moved);
                                bFlagged = true;
                            }
                        if (queEntryToCheck.AnswerType == AnswerType.DataAlphaNumeric)
                            if (queEntryToCheck.DataWidth > queEntryToCheck.GetMaxWidthClassic())
                            {
                                int Bigger = queEntryToCheck.DataWidth - queEntryToCheck.GetMaxWidthClassic();
                                queEntryToCheck.DataWidth = queEntryToCheck.GetMaxWidthClassic();
                                queEntryToCheck.DataLocation = queEntryToCheck.DataLocation + Bigger;
                                elLog.AddWarning(strWhatToCheck, AllTexts.WAR_Entry_Moved);
                                bFlagged = true;
                            }
                        // DataMoney loses width but keeps its location.
                        if (queEntryToCheck.AnswerType == AnswerType.DataMoney)
                            if (queEntryToCheck.DataWidth > queEntryToCheck.GetMaxWidthClassic())
                            {
                                queEntryToCheck.DataWidth = queEntryToCheck.GetMaxWidthClassic();
                                elLog.AddWarning(strWhatToCheck, AllTexts.WAR_Entry_Moved);
                                bFlagged = true;
                            }
                    }

                    if (bFlagged)
                    {
                        if (pdpCheck.EntryListInfoFlagged == null)
                            pdpCheck.EntryListInfoFlagged = new EntryListInfoCollection();

                        // The entry is listed with its one-based position, at most once per call,
                        // even when several rules applied.
                        pdpCheck.EntryListInfoFlagged.AddKnownBase1(iE, nextE);
                    }
                }
            }
            catch (Exception ex)
            { elLog.AddFault(null, AllTexts.ERR_Entry_Classic, ex); }
        }

        /// <summary>
        /// Checks the limits of the classic format: names of at most 30 characters and without
        /// illegal characters, texts of at most 500 characters, and at most 10 bases. Width must be
        /// within GetMaxWidth, and the width must hold the response count, minus a supplemental
        /// reject. Entries that break any rule are listed in EntryListInfoFlagged.
        /// </summary>
        public static void CheckClassicAll(EntryLog elLog, ProjectDetailsPortable pdpCheck)
        {
            // Reset so that only entries breaking a rule in this call are listed.
            pdpCheck.EntryListInfoFlagged = null;
            try
            {
                for (int iE = 1; iE <= pdpCheck.Entries.Count; iE++)
                {
                    Entry nextE = pdpCheck.Entries[iE - 1];
                    // Here bFlagged true means no rule was broken. Each fault sets it false, and
                    // the entry is listed when it is false, which is the reverse of the flag in
                    // PrepareClassicAll.
                    bool bFlagged = true;

                    // The name tests are an else-if chain, so only the first name problem is
                    // logged: missing, then over 30 characters, then illegal characters.
                    if (nextE.Name == null)
                    {
                        // ToString serves as the label because Name is null here.
                        elLog.AddFault(iE, nextE.ToString(), nextE.Name, AllTexts.ERR_Name_Missing);
                        bFlagged = false;
                    }
                    else if (nextE.Name.Length > 30)
                    {
                        elLog.AddFault(iE, nextE.ToString(), nextE.Name, AllTexts.ERR_Name_Big);
                        bFlagged = false;
                    }
                    else if (nextE.Name.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                    {
                        elLog.AddFault(iE, nextE.ToString(), nextE.Name, AllTexts.ERR_Name_Chars);
                        bFlagged = false;
                    }
                    // The text length is tested whatever the name tests found. A null text is
                    // accepted.
                    if (nextE.Text != null)
                        if (nextE.Text.Length > 500)
                        {
                            elLog.AddFault(iE, nextE.ToString(), nextE.Text, AllTexts.ERR_Text_Long);
                            bFlagged = false;
                        }

                    if (nextE.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry queEntryToCheck = (QuestionEntry)(object)nextE;

                        if (queEntryToCheck.Instruct != null)
                            if (queEntryToCheck.Instruct.Text != null)
                                if (queEntryToCheck.Instruct.Text.Length > 500)
                                {
                                    elLog.AddFault(iE, nextE.ToString(), queEntryToCheck.Instruct.Text, AllTexts.ERR_Text_Long);
                                    bFlagged = false;
                                }

                        // A question with more than 10 bases logs the base count as detail.
                        if (queEntryToCheck.HasFiltersApplied)
                            if (queEntryToCheck.FiltersApplied.BaseCount > 10)
                            {
                                elLog.AddFault(iE, queEntryToCheck.ToString(), queEntryToCheck.FiltersApplied.BaseCount.ToString(), AllTexts.ERR_Filter_TooMany);
                                bFlagged = false;
                            }

                        // Individual-location list questions store no shared field, so their width
                        // is forced to 0 before the checks below.
                        if (queEntryToCheck.HasResponseFromList)
                            if (queEntryToCheck.IndividualLocations)
                                queEntryToCheck.DataWidth = 0;

                        // NumericPicture questions are exempt from the maximum-width test.
                        if (queEntryToCheck.AnswerType != AnswerType.NumericPicture)
                        {
                            // With the width forced to 0 above, individual-location list questions
                            // are also left out of this test.
                            if (!queEntryToCheck.HasResponseFromList || !queEntryToCheck.IndividualLocations)
                                if (queEntryToCheck.DataWidth > queEntryToCheck.GetMaxWidth())
                                {
                                    elLog.AddFault(iE, queEntryToCheck.ToString(), queEntryToCheck.DataWidth.ToString(), AllTexts.ERR_Entry_WidthBig);
                                    bFlagged = false;
                                }
                        }

                        if (queEntryToCheck.HasResponseFromList)
                        {
                            // A width of 0, including one forced above, skips the response-count
                            // test.
                            if (queEntryToCheck.DataWidth > 0)
                            {
                                // Example: 11 responses with a supplemental reject give wanted 10,
                                // which is two digits and fails at DataWidth 1. 10 responses with
                                // a reject give 9, which fits. The detail still shows the full
                                // count.
                                int wanted = queEntryToCheck.ResponseList.Count;
                                if (queEntryToCheck.HasSupplementalReject) wanted--;
                                if (wanted.ToString().Length > queEntryToCheck.DataWidth)
                                {
                                    elLog.AddFault(iE, queEntryToCheck.ToString(), queEntryToCheck.ResponseList.Count.ToString(), AllTexts.ERR_Entry_WidthClassic);
                                    bFlagged = false;
                                }
                            }

                            // Each response text is limited to 500 characters, the same as entry
                            // and instruction texts.
                            if (queEntryToCheck.HasOnePlusResponses)
                            {
                                for (int iR = 1; iR <= queEntryToCheck.ResponseList.Count; iR++)
                                {
                                    QuestionResponse nextR = (QuestionResponse)(object)queEntryToCheck.ResponseList[iR - 1];
                                    if (nextR.Text != null)
                                        if (nextR.Text.Length > 500)
                                        {
                                            elLog.AddFault(iE, queEntryToCheck + "/" + iR.ToString(), nextR.Text, AllTexts.ERR_Text_Long);
                                            bFlagged = false;
                                        }
                                }
                            }
                        }
                    }

                    // Variables are checked only for base count and response text length. They get
                    // no width test here.
                    if (nextE.EntryType == EntryTypes.Variable)
                    {
                        VariableEntry varEntryToCheck = (VariableEntry)(object)nextE;

                        if (varEntryToCheck.HasFiltersApplied)
                            if (varEntryToCheck.FiltersApplied.BaseCount > 10)
                            {
                                elLog.AddFault(iE, varEntryToCheck.ToString(), varEntryToCheck.FiltersApplied.BaseCount.ToString(), AllTexts.ERR_Filter_TooMany);
                                bFlagged = false;
                            }

                        if (varEntryToCheck.HasResponseFromList)
                            if (varEntryToCheck.HasOnePlusResponses)
                            {
                                for (int iR = 1; iR <= varEntryToCheck.ResponseList.Count; iR++)
                                {
                                    VariableResponse nextR = (VariableResponse)(object)varEntryToCheck.ResponseList[iR - 1];
                                    if (nextR.Text != null)
                                        if (nextR.Text.Length > 500)
                                        {
                                            elLog.AddFault(iE, varEntryToCheck + "/" + iR.ToString(), nextR.Text, AllTexts.ERR_Text_Long);
                                            bFlagged = false;
                                        }
                                }
                            }
                    }

                    // Once any rule fails, the entry is listed with its position, and all of its
                    // faults stay in the log.
                    if (!bFlagged)
                    {
                        if (pdpCheck.EntryListInfoFlagged == null)
                            pdpCheck.EntryListInfoFlagged = new EntryListInfoCollection();

                        pdpCheck.EntryListInfoFlagged.AddKnownBase1(iE, nextE);
                    }
                }
            }
            catch (Exception ex)
            { elLog.AddFault(null, AllTexts.ERR_Entry_Classic, ex); }
        }

        #endregion Reflect
        #region Renaming

        /// <summary>
        /// Replaces every '%' in entry names with '_' and applies the change through EntryDoRename
        /// so references follow. Returns whether any name had one.
        /// </summary>
        public static bool CheckGridRename(Object whoChanged, EntryLog elLog, ProjectDetailsPortable pdpCheck)
        {
            ChangeInfoCollection cic = new ChangeInfoCollection();
            bool someRenames = false;
            foreach (Entry nextE in pdpCheck.Entries)
            {
                // Example: "Q%1" becomes "Q_1". Every '%' in the name is replaced, not just the
                // first.
                if (nextE.Name != null && nextE.Name.IndexOf('%') >= 0)
                {
                    someRenames = true;
                    ChangeInfo ci = new ChangeInfo(nextE) { NewName = nextE.Name.Replace('%', '_') };
                    cic.Add(ci);
                }
            }
            // With no pdpMain and no selection, every matching entry is renamed, and filter
            // references are not rechecked against a main project.
            if (someRenames)
            { CheckEntryClass.EntryDoRename(whoChanged, elLog, pdpCheck, cic, null, null); }
            return someRenames;
        }

        /// <summary>
        /// Applies a set of renames and removals across the project. Entries whose ChangeInfo type
        /// is Block are treated as removals, and every base, preselect, routing, logic and
        /// carry-forward reference to them is dropped. Other entries are renamed. Names are matched
        /// without regard to case. Returns true if any entry changed. Any exception is logged as a
        /// rename fault and stops further changes.
        /// </summary>
        public static bool EntryDoRename(Object whoChanged, EntryLog elLog, ProjectDetailsPortable pdpCheck, ChangeInfoCollection cic, ProjectDetailsPortable pdpMain, EntryListInfoCollection elicSelected)
        {
            bool changeMade = false;

            try
            {
                /* deletes */
                ChangeInfoCollection cicX = new ChangeInfoCollection();
                // A Block with no new name still needs a non-empty NewName to survive the filter
                // below. This placeholder is only a marker, because Block changes never write
                // NewName into an entry. Other changes with no new name are dropped.
                foreach (ChangeInfo ci in cic)
                    if (ci.NewName == null || ci.NewName == "")
                        if (ci.Type == ChangeInfoTypes.Block)
                            ci.NewName = " *.-+/";
                // cicX is the working list. Only changes with a non-empty NewName, including
                // Blocks given the marker above, take part in the passes below.
                for (int iX = 0; iX < cic.Count; iX++)
                { if (cic[iX].NewName != null && cic[iX].NewName != "") cicX.Add(cic[iX]); }
                // With nothing left to apply, false is returned before any entry is touched.
                if (cicX.Count <= 0)
                    return changeMade;

                // Each entry is handled independently. The name it has before this pass is what
                // its own rename compares, while references are compared against OldName.
                foreach (Entry nextE in pdpCheck.Entries)
                {
                    // changedEntry records any change to this entry. gotChange only records that
                    // its own rename was found by object, so the name-based search is skipped.
                    bool changedEntry = false;
                    bool gotChange = false;

                    /* rename entry */
                    foreach (ChangeInfo ci in cicX)
                    {
                        // An entry is first matched by object identity through EntryGet. A Block
                        // never renames its own entry.
                        if (ci.Type != ChangeInfoTypes.Block)
                            if (ci.EntryGet == nextE)
                            {
                                nextE.Name = ci.NewName;
                                changedEntry = true;
                                gotChange = true;
                                break;
                            }
                    }
                    // If no change points at this object, the first change whose OldName matches
                    // the current name, ignoring case, is used.
                    if (!gotChange)
                    {
                        foreach (ChangeInfo ci in cicX)
                        {
                            if (ci.Type != ChangeInfoTypes.Block)
                                if (string.Compare(nextE.Name, ci.OldName, true) == 0)
                                {
                                    // When a selection is given, a name-matched non-program entry
                                    // that is not in it is not renamed, and a warning is logged.
                                    // The break also stops any later ChangeInfo being tried for
                                    // this entry.
                                    if (elicSelected != null && nextE.EntryType != EntryTypes.Program)
                                    {
                                        bool isSelected = false;
                                        foreach (EntryListInfo nextS in elicSelected)
                                            if (nextS.EntryGet == nextE)
                                            { isSelected = true; break; }
                                        if (!isSelected)
                                        { elLog.AddWarning(pdpCheck.EntryFindEntryBase1(nextE), nextE.Name, "", AllTexts.WAR_Rename_No); break; }
                                    }
                                    // Example: a change with OldName "q1" and NewName "Q9" renames
                                    // an entry named "Q1" to "Q9".
                                    nextE.Name = ci.NewName;
                                    changedEntry = true;
                                    break;
                                }
                        }
                    }

                    /* rename base filter names */
                    if (nextE.IsQuestionOrVariable)
                    {
                        // Bases on questions and variables are renamed, or removed for a Block, by
                        // case-insensitive name.
                        QueVarEntry nextQV = (QueVarEntry)(object)nextE;
                        if (nextQV.HasFiltersApplied)
                        {
                            // Removing a base inside the foreach would break the enumerator, so
                            // the loop stops after one removal and starts the scan again. When no
                            // bases remain, FiltersApplied is set to null rather than left empty.
                            while (true)
                            {
                                bool BaseAChanged = false;
                                // Only the first matching change is applied to each base, because
                                // of the break after a match.
                                foreach (BaseFilter bf in nextQV.FiltersApplied.BaseList)
                                {
                                    foreach (ChangeInfo ci in cicX)
                                    {
                                        if (string.Compare(bf.BaseName, ci.OldName, true) == 0)
                                        {
                                            if (ci.Type == ChangeInfoTypes.Block)
                                            {
                                                nextQV.FiltersApplied.BaseList.Remove(bf);
                                                BaseAChanged = true;
                                            }
                                            else
                                                bf.BaseName = ci.NewName;
                                            changedEntry = true;
                                            break;
                                        }
                                    }
                                    if (BaseAChanged)
                                        break;
                                }
                                if (BaseAChanged)
                                {
                                    // Bases still remain, so the scan starts again after the
                                    // removal. When none remain, FiltersApplied is cleared to
                                    // null.
                                    if (nextQV.FiltersApplied.BaseCount > 0)
                                        continue;
                                    else
                                        nextQV.FiltersApplied = null;
                                }
                                break;
                            }
                        }
                    }

                    // Preselects that name an entry follow renames, and a Block drops the whole
                    // preselect.
                    if (nextE.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry nextQue = (QuestionEntry)(object)nextE;

                        /* rename preselect names */
                        if (nextQue.EntryPreSelect != null)
                            if (nextQue.EntryPreSelect.RefersToEntry)
                                foreach (ChangeInfo ci in cicX)
                                {
                                    // Example: a preselect from "q2" with a change from Q2 to Q7
                                    // becomes "Q7".
                                    if (string.Compare(nextQue.EntryPreSelect.SelectFromEntryName, ci.OldName, true) == 0)
                                    {
                                        if (ci.Type == ChangeInfoTypes.Block)
                                            nextQue.EntryPreSelect = null;
                                        else
                                            nextQue.EntryPreSelect.SelectFromEntryName = ci.NewName;
                                        changedEntry = true;
                                        break;
                                    }
                                }
                    }

                    /* rename entry names in logic */
                    if (nextE.EntryType == EntryTypes.Filter)
                    {
                        FilterEntry filterEntry = (FilterEntry)(object)nextE;
                        // Filter entries have their definition tests updated through
                        // EntryDoRenameLogic, which also rebuilds the syntax text.
                        if (EntryDoRenameLogic(elLog, pdpCheck, pdpMain, cicX, nextE, filterEntry.dtc))
                            changedEntry = true;
                    }
                    if (nextE.EntryType == EntryTypes.Variable)
                    {
                        VariableEntry varEntry = (VariableEntry)(object)nextE;
                        // Variables have their arithmetic steps updated. Their response
                        // definitions are handled further down.
                        if (EntryDoRenameArithmetic(elLog, pdpCheck, pdpMain, cicX, nextE, varEntry.dac))
                            changedEntry = true;
                    }

                    /* routing after */
                    if (nextE.EntryType == EntryTypes.Question)
                        if (((QuestionEntry)(object)nextE).RoutingAfter != null)
                            if (((QuestionEntry)(object)nextE).RoutingAfter.RoutingType == RoutingTypes.Entry)
                                foreach (ChangeInfo ci in cicX)
                                {
                                    // The question's own routing follows a rename. A Block removes
                                    // the routing altogether.
                                    if (string.Compare(((QuestionEntry)(object)nextE).RoutingAfter.RoutingText, ci.OldName, true) == 0)
                                    {
                                        if (ci.Type == ChangeInfoTypes.Block)
                                            ((QuestionEntry)(object)nextE).RoutingAfter = null;
                                        else ((QuestionEntry)(object)nextE).RoutingAfter.RoutingText = ci.NewName;
                                        changedEntry = true;
                                        break;
                                    }
                                }

                    /* carry forwards */
                    if (!pdpCheck.IgnoreCarryForward)
                    {
                        // EntryDoRenameCarry returns null when nothing changed. A non-empty result
                        // replaces the text. An empty result leaves the text as it was.
                        string newText = EntryDoRenameCarry(elLog, nextE.Text, cicX);
                        if (newText != null && newText.Length > 0)
                        { nextE.Text = newText; changedEntry = true; }

                        if (nextE.EntryType == EntryTypes.Question)
                            if (((QuestionEntry)(object)nextE).Instruct != null)
                                if (((QuestionEntry)(object)nextE).Instruct.Text != null)
                                {
                                    // The instruction text is rewritten in the same way as the
                                    // main text.
                                    newText = EntryDoRenameCarry(elLog, ((QuestionEntry)(object)nextE).Instruct.Text, cicX);
                                    if (newText != null && newText.Length > 0)
                                    {
                                        ((QuestionEntry)(object)nextE).Instruct.Text = newText;
                                        changedEntry = true;
                                    }
                                }
                    }

                    /* rename references in responses */
                    if (nextE.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry queEntry = (QuestionEntry)(object)nextE;

                        // Each listed response of a question can name entries in its base, its
                        // routing and its text, and each of these is updated separately.
                        if (queEntry.HasResponseFromList)
                            if (((QueVarEntry)queEntry).HasOnePlusResponses)
                                for (int iR = 1; iR <= queEntry.ResponseList.Count; iR++)
                                {
                                    QuestionResponse nextR = (QuestionResponse)(object)queEntry.ResponseList[iR - 1];

                                    /* base filters */
                                    if (nextR.BaseFilter != null)
                                        foreach (ChangeInfo ci in cicX)
                                        {
                                            if (string.Compare(nextR.BaseFilter.BaseName, ci.OldName, true) == 0)
                                            {
                                                // A Block removes the response's base. A rename
                                                // changes only the base name.
                                                if (ci.Type == ChangeInfoTypes.Block)
                                                    nextR.BaseFilter = null;
                                                else nextR.BaseFilter.BaseName = ci.NewName;
                                                changedEntry = true;
                                                break;
                                            }
                                        }

                                    /* routing after */
                                    if (nextR.RoutingAfter != null)
                                        if (nextR.RoutingAfter.RoutingType == RoutingTypes.Entry)
                                            foreach (ChangeInfo ci in cicX)
                                            {
                                                if (string.Compare(nextR.RoutingAfter.RoutingText, ci.OldName, true) == 0)
                                                {
                                                    if (ci.Type == ChangeInfoTypes.Block)
                                                        nextR.RoutingAfter = null;
                                                    else nextR.RoutingAfter.RoutingText = ci.NewName;
                                                    changedEntry = true;
                                                    break;
                                                }
                                            }

                                    /* carry forwards */
                                    if (!pdpCheck.IgnoreCarryForward)
                                    {
                                        // Response texts are rewritten only while carry-forward
                                        // handling is on, the same as entry texts.
                                        string newText = EntryDoRenameCarry(elLog, nextR.Text, cicX);
                                        if (newText != null && newText.Length > 0)
                                        { nextR.Text = newText; changedEntry = true; }
                                    }
                                }
                    }

                    /* rename entry names in logic */
                    if (nextE.EntryType == EntryTypes.Variable)
                    {
                        // A list variable's responses each hold a filter definition. These are
                        // renamed through EntryDoRenameLogic, and their texts are rewritten.
                        VariableEntry queEntry = (VariableEntry)nextE;

                        if (queEntry.HasResponseFromList)
                            if (((QueVarEntry)queEntry).HasOnePlusResponses)
                                for (int iR = 1; iR <= queEntry.ResponseList.Count; iR++)
                                {
                                    VariableResponse nextR = (VariableResponse)queEntry.ResponseList[iR - 1];
                                    if (EntryDoRenameLogic(elLog, pdpCheck, pdpMain, cicX, nextE, nextR.dtc))
                                        changedEntry = true;

                                    if (!pdpCheck.IgnoreCarryForward)
                                    {
                                        string newText = EntryDoRenameCarry(elLog, nextR.Text, cicX);
                                        if (newText != null && newText.Length > 0)
                                        { nextR.Text = newText; changedEntry = true; }
                                    }
                                }
                    }

                    // The project-wide result turns true as soon as any entry finishes its pass
                    // with a change.
                    if (changedEntry)
                    { changeMade = true; }
                }
            }
            catch (Exception ex)
            { elLog.AddFault(null, AllTexts.ERR_Entry_Rename, ex); }

            // Changes applied before an exception stay on the entries. changeMade covers only
            // entries whose pass had finished.
            return changeMade;
        }

        /// <summary>
        /// Rebuilds text from regexCarryForwardAll matches. It assumes the "carry" and "rest"
        /// groups between them cover the whole text. A carry group is a bracketed reference like
        /// "[Q1 extra]"; only the part before the first space is compared. For example, "[Q1
        /// extra]" renamed to Q2 becomes "[Q2 extra]". A Block turns the name into the
        /// unknown-entry text and keeps the tail. Returns null when nothing was renamed or on
        /// error.
        /// </summary>
        private static string EntryDoRenameCarry(EntryLog elLog, string OldText, ChangeInfoCollection cicToDo)
        {
            if (OldText == null)
                return null;

            try
            {
                bool bChanged = false;
                // The result is built by concatenating every match in order. Text that falls
                // outside both groups would not appear in strRes.
                MatchCollection MCarry = RegexStore.regexCarryForwardAll.Matches(OldText);
                string strRes = "";

                foreach (Match m in MCarry)
                {
                    // A non-empty carry group is a bracketed reference. Otherwise the match holds
                    // ordinary text, which is copied from the rest group.
                    if (m.Result("${carry}") != "")
                    {
                        string strRefDisplay = m.Result("${carry}");
                        string strChk = strRefDisplay.Substring(1, strRefDisplay.Length - 2);
                        int cJunk = strChk.IndexOf(' ');
                        if (cJunk >= 0)
                        {
                            strChk = strChk.Substring(0, cJunk);
                        }

                        bool gotChange = false;
                        foreach (ChangeInfo ci in cicToDo)
                        {
                            // Names are compared without regard to case, and only the first
                            // matching change is used.
                            if (string.Compare(strChk, ci.OldName, true) == 0)
                            {
                                if (ci.Type == ChangeInfoTypes.Block)
                                {
                                    if (cJunk >= 0)
                                    {
                                        // Example: "[Q1 extra]" gives cJunk 2. Remove(0, 3) drops
                                        // "[Q1" and keeps " extra]", so the unknown-entry text
                                        // replaces the name and the tail stays.
                                        strRes += "[" + AllTexts.INF_Entry_Unknown + strRefDisplay.Remove(0, cJunk + 1);
                                    }
                                    else
                                    {
                                        strRes += "[" + AllTexts.INF_Entry_Unknown + "]";
                                    }
                                }
                                else
                                {
                                    if (cJunk >= 0)
                                    {
                                        strRes += "[" + ci.NewName + strRefDisplay.Remove(0, cJunk + 1);
                                    }
                                    else
                                    {
                                        strRes += "[" + ci.NewName + "]";
                                    }
                                }
                                gotChange = true; bChanged = true; break;
                            }
                        }
                        // A reference no change applies to is copied unchanged, brackets included.
                        if (!gotChange)
                            strRes += strRefDisplay;
                    }
                    else
                        strRes += m.Result("${rest}");
                }
                // strRes is returned only after at least one reference changed. Otherwise the
                // method falls through and returns null.
                if (bChanged)
                    return strRes;
            }
            catch (Exception ex)
            { elLog.AddFault("[?]", AllTexts.ERR_Entry_Rename, ex); }

            return null;
        }

        /// <summary>
        /// Updates DefTests that refer to renamed entries. A Block removes the whole test. Each
        /// removal ends the enumeration, tidies the definition and restarts, because the collection
        /// cannot change during foreach. Entry names are handled first. Compare-entry names are
        /// handled once no entry-name removal is pending. Only after a real change are refs
        /// rechecked (when pdpMain exists), the status set to CheckedRefs and the syntax text
        /// rebuilt.
        /// </summary>
        private static bool EntryDoRenameLogic(EntryLog elLog, ProjectDetailsPortable pdpCheck, ProjectDetailsPortable pdpMain, ChangeInfoCollection cic, Entry entry, DefTestCollection dtc)
        {
            bool gotChange = false;
            if (dtc != null)
            {
                // The loop ends only when a complete scan of both kinds of name removes nothing.
                while (true)
                {
                    bool anyRemoved = false;
                    foreach (DefTest dt in dtc)
                    {
                        // Tests that refer to an entry, and compare tests, are both cast to
                        // DefTestEntry so their main entry name can be compared first.
                        if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
                        {
                            DefTestEntry dte = (DefTestEntry)(object)dt;
                            foreach (ChangeInfo ci in cic)
                            {
                                if (string.Compare(dte.EntryName, ci.OldName, true) == 0)
                                {
                                    if (ci.Type == ChangeInfoTypes.Block)
                                    {
                                        // Removing the test inside the foreach is followed at once
                                        // by the breaks, so the enumeration stops before it
                                        // advances.
                                        dtc.Remove(dt);
                                        anyRemoved = true;
                                    }
                                    else
                                        dte.EntryName = ci.NewName;
                                    gotChange = true;
                                    break;
                                }
                            }
                            if (anyRemoved)
                                break;
                        }
                    }
                    // After a removal the definition is tidied, and the loop restarts from the
                    // entry-name pass.
                    if (anyRemoved)
                        dtc.TidyUpDefinition();
                    else
                    {
                        // The compare-entry pass runs only when the entry-name pass removed
                        // nothing in this round.
                        anyRemoved = false;
                        foreach (DefTest dt in dtc)
                        {
                            if (dt.TestRefersToEntryCompare)
                            {
                                // Only tests flagged as compare-entry are cast to
                                // DefTestValueCompare, which holds the second entry name.
                                DefTestValueCompare dte = (DefTestValueCompare)(object)dt;
                                foreach (ChangeInfo ci in cic)
                                {
                                    if (string.Compare(dte.CompareEntryName, ci.OldName, true) == 0)
                                    {
                                        if (ci.Type == ChangeInfoTypes.Block)
                                        { dtc.Remove(dt); anyRemoved = true; }
                                        else dte.CompareEntryName = ci.NewName;
                                        gotChange = true;
                                        break;
                                    }
                                }
                                if (anyRemoved)
                                    break;
                            }
                        }
                        // No removal in either pass means every name is up to date, so the loop
                        // ends.
                        if (!anyRemoved)
                            break;

                        dtc.TidyUpDefinition();
                    }
                }
                if (gotChange)
                {
                    if (pdpMain != null)
                    {
                        // The status is set to CheckedSyntax just before the reference check, and
                        // position 0 is given because this call has no entry index.
                        dtc.DefinitionStatus = DefStatus.CheckedSyntax;
                        CheckFilterClass.CheckBuildFilterRefs(elLog, pdpCheck, entry.Name, 0, dtc, pdpMain);
                    }
                    // Afterwards the status is set to CheckedRefs whatever the reference check
                    // logged.
                    dtc.DefinitionStatus = DefStatus.CheckedRefs;

                    // The syntax text is rebuilt from the updated tests, so the stored text shows
                    // the new names and leaves out the removed tests.
                    dtc.ReplaceSyntax();
                }
            }
            return gotChange;
        }

        /// <summary>
        /// Same restart-on-remove pattern for arithmetic. Add, Subtract and Multiply steps carry
        /// one entry name. Min and Max carry a list of names; a blocked name is removed from the
        /// list, and the step is dropped only when the list becomes empty. Removing from EntryNames
        /// inside its own foreach then ends that loop by the break that follows the match.
        /// </summary>
        private static bool EntryDoRenameArithmetic(EntryLog elLog, ProjectDetailsPortable pdpCheck, ProjectDetailsPortable pdpMain, ChangeInfoCollection cic, Entry entry, DefArithCollection dac)
        {
            bool gotChange = false;
            if (dac != null)
            {
                // The same restart-on-remove loop as in EntryDoRenameLogic, with a single pass per
                // round.
                while (true)
                {
                    bool anyRemoved = false;
                    foreach (DefArith da in dac)
                    {
                        // Add, Subtract and Multiply steps are cast to DefArithEntry to reach
                        // their one entry name.
                        if (da.ArithType == DefArithTypes.Add || da.ArithType == DefArithTypes.Subtract || da.ArithType == DefArithTypes.Multiply)
                        {
                            foreach (ChangeInfo ci in cic)
                            {
                                if (string.Compare(((DefArithEntry)(object)da).EntryName, ci.OldName, true) == 0)
                                {
                                    if (ci.Type == ChangeInfoTypes.Block)
                                    {
                                        dac.Remove(da);
                                        anyRemoved = true;
                                    }
                                    else
                                        ((DefArithEntry)(object)da).EntryName = ci.NewName;
                                    gotChange = true;
                                    break;
                                }
                            }
                            if (anyRemoved)
                                break;
                        }
                        else if (da.ArithType == DefArithTypes.Min || da.ArithType == DefArithTypes.Max)
                            foreach (DefArithMMEntry de in ((DefArithMinMax)(object)da).EntryNames)
                            {
                                foreach (ChangeInfo ci in cic)
                                {
                                    if (string.Compare(de.EntryName, ci.OldName, true) == 0)
                                    {
                                        if (ci.Type == ChangeInfoTypes.Block)
                                        {
                                            ((DefArithMinMax)(object)da).EntryNames.Remove(de);
                                            anyRemoved = true;
                                            // Example: in Min(A, B), blocking A leaves Min(B) in
                                            // place. If B is also blocked, the list is empty and
                                            // the step is removed on that round.
                                            if (((DefArithMinMax)(object)da).EntryNames.Count == 0)
                                            {
                                                dac.Remove(da);
                                                anyRemoved = true;
                                            }
                                        }
                                        else
                                            de.EntryName = ci.NewName;
                                        gotChange = true;
                                        break;
                                    }
                                }
                                if (anyRemoved)
                                    break;
                            }
                        // A removal ends the outer foreach as well, so the collection is tidied
                        // and scanned again from the start.
                        if (anyRemoved)
                            break;
                    }
                    if (!anyRemoved)
                        break;
                    dac.TidyUpDefinition();
                }
                // Unlike the filter version, no reference check is run here. The status goes
                // straight to CheckedRefs and the syntax text is rebuilt.
                if (gotChange)
                {
                    dac.DefinitionStatus = DefStatus.CheckedRefs;
                    dac.ReplaceSyntax();
                }
            }
            return gotChange;
        }

        #endregion Renaming
        #region Verify Order

        /// <summary>
        /// A data-code order is valid only if, after trimming, every character is in
        /// StrDataCodeOrderAll, none repeats, and each of the first ten characters of
        /// StrDataCodeOrderAll appears. Any further allowed characters are optional. Null, empty or
        /// whitespace-only input is rejected.
        /// </summary>
        public static bool DataCodeOrderOK(string sOrderToCheck)
        {
            if (sOrderToCheck == null)                                      /* null? */
                return false;

            // Leading and trailing whitespace is ignored, but a space inside the order is tested
            // like any other character.
            string sOrder = sOrderToCheck.Trim();

            if (sOrder == "")                                               /* empty? */
                return false;

            for (int iOrder = 0; iOrder < sOrder.Length; iOrder++)          /* illegal char? */
            {
                if (EntryConstants.StrDataCodeOrderAll.IndexOf(sOrder[iOrder]) < 0)
                    return false;
                // Each character is looked for only after its own index. Example: "0123456789"
                // passes, while "0112345678" fails at index 1.
                if (iOrder < (sOrder.Length - 1))                           /* duplicate character? */
                    if (sOrder.IndexOf(sOrder[iOrder], iOrder + 1) >= 0)
                        return false;
            }
            // All ten required characters must be present. Since they are distinct and repeats are
            // rejected, any order shorter than ten characters fails here.
            for (int iOrder = 0; iOrder < 10; iOrder++)                     /* missing character? */
            {
                if (sOrder.IndexOf(EntryConstants.StrDataCodeOrderAll[iOrder]) < 0)
                    return false;
            }
            // Reached only when the string has no illegal characters, no repeats and every
            // required character.
            return true;
        }

        #endregion Verify Order
    }
}
