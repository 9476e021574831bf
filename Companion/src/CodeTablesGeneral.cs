/*
 * Turns clipboard copies of classic tables into tables checked against the project, and renumbers
 * a list of tables so that references in arithmetic and syntax tables follow the new names.
 * ConvertClipToTables looks up each copied table's column, row and weight entries by name and
 * blanks any that no longer qualify. It then rebuilds the table's arithmetic, filter and formats
 * from their text, and the checks write their problems into the given EntryLog. TablesRenumber
 * walks the list in order and gives plain and first-continuation tables the next number,
 * continuations a prefix plus a position suffix, and overlays the name of the latest first
 * overlay, recording old-to-new names as it goes. Unless renumbering for Paste Special, it then
 * hands that map to ChangeReferences.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Holds only static methods and no state; NextNumber, passed by ref, is the only value carried
    /// from one renumbering into the next.
    /// </summary>
    public class CodeTablesGeneral
    {
        /// <summary>
        /// Function to convert the clip table list into a table class list
        /// checking some values.
        /// </summary>
        /// <param name="elLog">Report log holder.</param>
        /// <param name="Pdp">Project details.</param>
        /// <param name="tcfcl">Clip list of tables.</param>
        /// <returns>List of tables.</returns>
        public static ObservableCollection<TableClassic> ConvertClipToTables(
            EntryLog elLog, ProjectDetailsPortable Pdp, TableClassicForClipList tcfcl)
        {
            // Filled as each copied table is processed; the catch falls through to the same
            // return, so an exception partway leaves only the tables added before it.
            ObservableCollection<TableClassic> TcList = new ObservableCollection<TableClassic>();
            try
            {
                // A null clip list gives an empty collection, not null.
                if (tcfcl != null)
                {
                    foreach (TableClassicForClip tcfc in tcfcl)
                    {
                        TableClassic tc = tcfc.GetTableClassicFromClip();
                        // Collection.
                        if (!String.IsNullOrWhiteSpace(tc.StrColName))
                        {
                            // A column reference is kept only if the project has an entry of that
                            // name whose responses come from a list; otherwise the name is blanked
                            // so the table points at no missing entry.
                            Entry ent = Pdp.FindEntry(tc.StrColName);
                            if (ent != null && ent.HasResponseFromList)
                            {
                                tc.EntryCol = ent;
                            }
                            else
                            {
                                tc.StrColName = "";
                            }
                        }
                        // Row and weight always exist new, but may convert poorly if any copying problems.
                        if (!String.IsNullOrWhiteSpace(tc.StrRowName) && !tc.IsOldGrid)
                        {
                            // Reached only for tables that are not old grids, which keep their row
                            // name without this check; the row entry must have answers in the
                            // data.
                            Entry ent = Pdp.FindEntry(tcfc.StrRowName);
                            if (ent != null && ent.HasAnswerInData)
                            {
                                tc.ChangeRowEntry(Pdp, ent);
                                // The row limit and formats are the copy's (formats set below), not
                                // the 100 and RNA ChangeRowEntry gives a new value row.
                                tc.MaxRows = tcfc.MaxRows;
                                // Cleared so that a copy with no formats text ends with no
                                // formats; when formats text exists, the block below replaces this
                                // null.
                                tc.FsList = null;
                            }
                            else
                            {
                                tc.StrRowName = "";
                            }
                        }
                        if (!String.IsNullOrWhiteSpace(tc.StrWeight))
                        {
                            Entry ent = Pdp.FindEntry(tcfc.StrWeight);
                            // A weight needs both data and value responses, so an entry that fails
                            // either test is rejected and the weight name blanked.
                            if (ent != null && ent.HasAnswerInData && ent.HasResponseAsValue)
                            {
                                tc.EntryWeight = ent;
                            }
                            else
                            {
                                tc.StrWeight = "";
                            }
                        }
                        // Deal with levels.
                        if (!String.IsNullOrWhiteSpace(tcfc.StrArithAsText))
                        {
                            // Arithmetic is parsed from its copied text and checked with an empty
                            // name and 0 as the table context; setting DEF_QTF afterwards is what
                            // lets ChangeReferences rewrite its table names later.
                            tc.TacArithmetic = new TableArithCollection(tcfc.StrArithAsText);
                            CheckTablesClass.CheckTableArithSyntax(elLog, Pdp, "", 0, tc.TacArithmetic);
                            tc.TacArithmetic.DefinitionStatus = DefStatus.DEF_QTF;
                        }
                        if (!String.IsNullOrWhiteSpace(tcfc.StrFilterAsText))
                        {
                            tc.DtcFilter = new DefTestCollection(tcfc.StrFilterAsText);
                            // Filter problems are only logged; the filter is attached to the table
                            // either way.
                            CheckFilterClass.CheckBuildFilter(elLog, Pdp, tc.DtcFilter);
                        }
                        if (!String.IsNullOrWhiteSpace(tcfc.StrFormatsAsText))
                        {
                            tc.FsList = new FormatSettingList(tcfc.StrFormatsAsText);
                            // Overlay tables have their formats checked under the overlay rules
                            // and other tables under the table rules; the list is sorted
                            // afterwards.
                            if (tc.IsOverlay)
                            {
                                CheckTablesClass.CheckFormats(elLog, Pdp, "", TableWhereFormat.OVERLAY, 0, tc.FsList);
                            }
                            else
                            {
                                CheckTablesClass.CheckFormats(elLog, Pdp, "", TableWhereFormat.TABLE, 0, tc.FsList);
                            }
                            tc.FsList.Sort();
                        }
                        // Finally.
                        TcList.Add(tc);
                    }
                } // end if list is held.
            }
            catch (Exception ex)
            {
                // Any exception ends the loop; the message is shown and the tables converted so
                // far are still returned.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return TcList;
        } // end ConvertClipToTables

        /// <summary>
        /// Takes list of tables, re-numbers them for order, and changes references accordingly for Arithmetic.
        /// </summary>
        /// <param name="isPasteSpecial">Flag as to whether renumbering for Paste Special.</param>
        /// <param name="TcList">List of classic tables.</param>
        /// <param name="NextNumber">Next table number to use.</param>
        public static void TablesRenumber(bool isPasteSpecial, ObservableCollection<TableClassic> TcList, ref int NextNumber)
        {
            // LongNumber counts the _C_ prefixes handed out when a continuation name grows past 8
            // characters or clashes; Position is a continuation's place after its first
            // continuation.
            int LongNumber = 1;
            int Position = 0;
            // LastNumber is the prefix for continuation names; LastOverlay is the name given to
            // overlays after the latest first overlay.
            string LastNumber = "";
            string LastOverlay = "";
            bool fIsOverlong = false;
            bool fIsDup = false;
            // Keys are old names in upper case, so lookups ignore case; Dictionary.Add throws on a
            // second table with the same upper-cased old name, which the catch below turns into a
            // message and stops the renumbering.
            Dictionary<string, string> dictNewNames = new Dictionary<string, string>(); // For links in Arithmetic and Syntax.
            try
            {
                foreach (TableClassic tc in TcList)
                {
                    // Syntax and special tables keep their names; only their contents may change
                    // later, in ChangeReferences.
                    if (!tc.IsSyntaxOrSpecial)
                    {
                        // Overlays get no number of their own but share the name of the most
                        // recent first overlay; before any first overlay is seen, that name is
                        // empty.
                        if (tc.IsOverlay)
                        {
                            // Paste Special writes only StrNewName and leaves StrName as it was;
                            // otherwise StrName itself is changed.
                            if (isPasteSpecial)
                            {
                                tc.StrNewName = LastOverlay;
                            }
                            else
                            {
                                tc.StrName = LastOverlay;
                            }
                        }
                        else
                        {
                            int TableNumberPart = tc.GetTableNumberPart();
                            if (tc.IsFirstContinuation)
                            {
                                // Position resets so the continuations that follow count 1, 2 and
                                // so on under this table's new number.
                                Position = 0;
                                // When not pasting, a table whose number part is not positive
                                // keeps its name and changes neither LastNumber nor NextNumber.
                                if (TableNumberPart > 0 | isPasteSpecial)
                                {
                                    string NewName = NextNumber.ToString() ;
                                    dictNewNames.Add(tc.StrName.ToUpper(), NewName);
                                    if (isPasteSpecial) { tc.StrNewName = NewName; } else { tc.StrName = NewName; }
                                    LastNumber = NewName;
                                    NextNumber++;
                                }
                            }
                            else if (tc.IsContinuation)
                            {
                                bool fNew = false;
                                Position++;
                                string OldName = tc.StrName.ToUpper();
                                // In Paste Special mode only overlong or duplicate continuations
                                // are recorded in dictNewNames, and the map is not applied in that
                                // mode.
                                if (isPasteSpecial)
                                {
                                    tc.StrNewName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                    // Past 8 characters the prefix becomes "_C_" plus LongNumber,
                                    // for example "_C_1" when LongNumber is 1; because LastNumber
                                    // changes, later continuations of the same group also take
                                    // that prefix.
                                    if (tc.StrNewName.Length > 8)
                                    {
                                        LastNumber = "_C_" + LongNumber.ToString();
                                        string NewName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                        dictNewNames.Add(tc.StrName.ToUpper(), NewName);
                                        tc.StrNewName = NewName;
                                        LongNumber++;
                                        fIsOverlong = true;
                                        fNew = true;
                                    }
                                }
                                else
                                {
                                    tc.StrName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                    // The plain new name is recorded first and overwritten through
                                    // the indexer if the name is changed again below.
                                    dictNewNames.Add(OldName, tc.StrName);
                                    if (tc.StrName.Length > 8)
                                    {
                                        LastNumber = "_C_" + LongNumber.ToString();
                                        string NewName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                        dictNewNames[OldName] = NewName;
                                        tc.StrName = NewName;
                                        LongNumber++;
                                        fIsOverlong = true;
                                        fNew = true;
                                    }
                                }
                                // Check for duplicates ...
                                foreach (TableClassic tocheck in TcList)
                                {
                                    // Only tables before this one are compared, since later ones
                                    // are not renamed yet; overlays are skipped because they carry
                                    // another table's name.
                                    if (tocheck == tc) { break; }
                                    if (!tocheck.IsOverlay)
                                    {
                                        if (isPasteSpecial)
                                        {
                                            // The comparison is case-sensitive; on the first clash
                                            // the name moves to a fresh _C_ prefix and the search
                                            // stops.
                                            if (String.Compare(tc.StrNewName, tocheck.StrNewName) == 0)
                                            {
                                                LastNumber = "_C_" + LongNumber.ToString();
                                                string NewName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                                dictNewNames.Add(tc.StrName.ToUpper(), NewName);
                                                tc.StrNewName = NewName;
                                                LongNumber++;
                                                fIsDup = true;
                                                fNew = true;
                                                break;
                                            }
                                        }
                                        else if (String.Compare(tc.StrName, tocheck.StrName) == 0)
                                        {
                                            LastNumber = "_C_" + LongNumber.ToString();
                                            string NewName = LastNumber + ExcelCellNames.GetExcelColumnName(Position);
                                            dictNewNames[OldName] = NewName;
                                            tc.StrName = NewName;
                                            LongNumber++;
                                            fIsDup = true;
                                            fNew = true;
                                            break;
                                        }
                                    }
                                }
                                // A continuation renamed above is checked again against every
                                // earlier table, overlays included; each further clash shows an
                                // error box, but the name stays as it is.
                                if (fNew)
                                {
                                    // Check out of this loop.
                                    foreach (TableClassic tocheck in TcList)
                                    {
                                        if (tocheck == tc) { break; }
                                        if (isPasteSpecial)
                                        {
                                            if (String.Compare(tc.StrNewName, tocheck.StrNewName) == 0)
                                            {
                                                MessageBox.Show(AllTexts.INF_Table_Duplicated, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                                            }
                                        }
                                        else if (String.Compare(tc.StrName, tocheck.StrName) == 0)
                                        {
                                            MessageBox.Show(AllTexts.INF_Table_Duplicated, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                    }
                                }
                            }
                            else if (TableNumberPart > 0 | isPasteSpecial)
                            {
                                // Ordinary tables take the next number in the same way as a first
                                // continuation, but they do not set LastNumber.
                                string NewName = NextNumber.ToString();
                                dictNewNames.Add(tc.StrName.ToUpper(), NewName);
                                if (isPasteSpecial) { tc.StrNewName = NewName; } else { tc.StrName = NewName; }
                                NextNumber++;
                            }
                            if (tc.IsFirstOverlay)
                            {
                                // The first overlay's new name is remembered so that the overlays
                                // after it take the same name.
                                if (isPasteSpecial) { LastOverlay = tc.StrNewName; } else { LastOverlay = tc.StrName; }
                            }
                        }
                    }
                } // end tables.
                // The too-long warning is shown only when renaming in place.
                if (fIsOverlong && !isPasteSpecial)
                {
                    MessageBox.Show(AllTexts.INF_Table_TooLong, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (fIsDup)
                {
                    MessageBox.Show(AllTexts.INF_Table_Duplicated, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                // References are rewritten only when StrName itself was changed; in Paste Special
                // mode StrName is left untouched.
                if (!isPasteSpecial)
                {
                    ChangeReferences(TcList, dictNewNames);
                }
            } // end try
            catch (System.Exception ex)
            {
                // An exception skips both warnings and ChangeReferences, so tables renamed before
                // it keep their new names while references still use the old ones.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        } // end TableRenumber

        /// <summary>
        /// Changes references in Arithmetic and Syntax.
        /// </summary>
        /// <param name="TcList">List of tables.</param>
        /// <param name="dictNewNames">Dictionary holding the table reference conversions.</param>
        public static void ChangeReferences(ObservableCollection<TableClassic> TcList, Dictionary<string,string> dictNewNames)
        {
            foreach (TableClassic tc in TcList)
            {
                // Only arithmetic held in its parsed DEF_QTF state is rewritten; each table
                // operand is looked up by its upper-cased name and replaced if it was renamed.
                if (tc.IsArithmetic && tc.TacArithmetic != null && tc.TacArithmetic.DefinitionStatus == DefStatus.DEF_QTF)
                { 
                    foreach (TableArith ta in tc.TacArithmetic)
                    {
                        TableArithTable tat = ta as TableArithTable;
                        if (tat != null)
                        {
                            string NewName;
                            if (dictNewNames.TryGetValue(tat.TableName.ToUpper(), out NewName))
                            {
                                tat.TableName = NewName;
                            }
                        }
                    } // end arithmetics
                    // The definition text is rebuilt from the updated items so that it no longer
                    // shows the old table names.
                    tc.TacArithmetic.DefinitionArithSyntax = tc.TacArithmetic.ToStringQTF();
                }
                // Syntax text refers to tables as '#' followed by letters or digits; for example,
                // "#3+#4A" with 3 renamed to 1 and 4A renamed to 2A becomes "#1+#2A", and a link
                // not found in dictNewNames is copied unchanged.
                if (tc.IsSyntax && tc.StrSyntax.IndexOf('#') >= 0)
                {
                    string strToProcess = tc.StrSyntax;
                    System.Text.StringBuilder sbOut = new System.Text.StringBuilder();
                    // Each pass consumes at least the next '#', so the loop ends once no '#' is
                    // left, after appending the remaining tail.
                    while (true)
                    {
                        int indHash = strToProcess.IndexOf('#');
                        if (indHash < 0) // none if negative (exited above).
                        {
                            sbOut.Append(strToProcess);
                            break;
                        }
                        sbOut.Append(strToProcess.Substring(0, indHash + 1)); // Include '#' in the output.
                        strToProcess = strToProcess.Substring(indHash + 1);
                        // Check for valid table characters.
                        int indEnd = 0;
                        foreach(char c in strToProcess.ToCharArray())
                        {
                            // char.IsLetterOrDigit also accepts non-ASCII letters and digits, so
                            // those count as part of a link too.
                            if (!char.IsLetterOrDigit(c)) { break; }
                            indEnd++;
                        }
                        // A '#' not followed by a letter or digit is kept as it is, and scanning
                        // goes on from the next character.
                        if (indEnd != 0)
                        {
                            string TableLink = strToProcess.Substring(0, indEnd);
                            strToProcess = strToProcess.Substring(indEnd);
                            string OutLink = TableLink;
                            string NewName;
                            if (dictNewNames.TryGetValue(TableLink.ToUpper(), out NewName))
                            {
                                OutLink = NewName;
                            }
                            sbOut.Append(OutLink);
                        }
                    }
                    // StrSyntax is reassigned even when no link matched, in which case the text is
                    // unchanged.
                    tc.StrSyntax = sbOut.ToString();
                }
            } // end TCList tables.
        } // end function

    } // end class
} // end namespace
