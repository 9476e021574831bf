/*
 * Cleans sheet names and holds an arithmetic definition as a list of TableArith items.
 * CorrectSheetName drops every character that is not a letter, digit or underscore and moves a
 * caret index to match. TableArithCollection keeps the raw definition text next to its items, and
 * DefinitionStatus picks which one the rendering methods use. At BlackText or above, text is
 * rebuilt from the items; below it, the stored text is returned unchanged. TidyUpDefinition
 * repairs the item sequence, and the First/Last getters scan it from either end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Runtime.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    public static class ClassSheetName
    {
        /// <summary>
        /// Rescans from the start after each removal until nothing is left to remove, and returns
        /// true if any character went. The caret moves left only when it sat after the removed
        /// character. For example, "a-b" with caret 3 gives "ab" with caret 2. char.IsLetterOrDigit
        /// also accepts non-Latin letters, so those stay.
        /// </summary>
        public static bool CorrectSheetName(string strOriginal, out string strNew, ref int whereCaret)
        {
            strNew = strOriginal;
            bool hasTolook = false;
            while (true)
            {
                int ichar = -1;
                for (int j = 0; j < strNew.Length; j++)
                {
                    char chrJ = strNew[j];
                    if (!char.IsLetterOrDigit(chrJ) && chrJ != '_')
                    {
                        ichar = j;
                        break;
                    }
                }
                if (ichar < 0) break;

                // Removal shifts later indices, which is why the scan restarts from index 0 on the
                // next pass.
                strNew = strNew.Remove(ichar, 1);
                if (whereCaret > ichar) whereCaret = whereCaret - 1;

                hasTolook = true;
            }
            return hasTolook;
        }
    }

    public class TableArithCollection : List<TableArith>
    {
        /// <summary>
        /// The definition as typed, trimmed, or null when it was blank; the To... methods return it
        /// while DefinitionStatus is below BlackText.
        /// </summary>
        [DataMember]
        public string DefinitionArithSyntax;
        public DefStatus DefinitionStatus;

        public TableArithCollection()
        {
        }

        /// <summary>
        /// Null, empty or whitespace-only input is stored as null, so callers never see a blank
        /// definition string.
        /// </summary>
        public TableArithCollection(string definitionNew)
        {
            if (!string.IsNullOrWhiteSpace(definitionNew))
            {
                DefinitionArithSyntax = definitionNew.Trim();
            }
            else
            {
                DefinitionArithSyntax = null;
            }
        }

        /// <summary>
        /// The definition text and status are copied, and each item is copied through its own
        /// Clone, so changing an item in the copy does not touch this list.
        /// </summary>
        public TableArithCollection Clone()
        {
            TableArithCollection taCol = new TableArithCollection(DefinitionArithSyntax)
            {
                DefinitionStatus = DefinitionStatus
            };
            foreach (TableArith taOne in this)
            {
                taCol.Add(taOne.Clone());
            }
            return taCol;
        }

        /// <summary>
        /// Below BlackText the raw text is kept as it is, because ToString would only return that
        /// same text.
        /// </summary>
        public void ReplaceSyntax()
        {
            if (DefinitionStatus >= DefStatus.BlackText) DefinitionArithSyntax = ToString();
        }

        /// <summary>
        /// Runs three repair passes; an exception inside any pass ends that pass silently, keeps
        /// its changes, and moves on to the next pass. Returns true if any pass changed the list.
        /// </summary>
        public bool TidyUpDefinition()
        {
            bool hasChanged = false;

            try
            {
                // Each change restarts the scan, because RemoveAt shifts later indices. An
                // operator is dropped when it follows another operator, comes first, or comes
                // last. For example, [+,3,*,/,4,-] loses the leading +, then /, then the trailing
                // -, leaving [3,*,4].
                while (true)
                {
                    bool HasTidied = false;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].ArithIsOperator)
                        {
                            if (i + 1 < this.Count && this[i + 1].ArithIsOperator)
                            {
                                this.RemoveAt(i + 1);
                                HasTidied = true;
                                break;
                            }
                            else if (i == 0 || this[i - 1].ArithIsOperator)
                            {
                                this.RemoveAt(i);
                                HasTidied = true;
                                break;
                            }
                            else if (i + 1 >= this.Count)
                            {
                                this.RemoveAt(i);
                                HasTidied = true;
                                break;
                            }
                        }
                    }
                    if (!HasTidied) break;
                    hasChanged = true;
                }
            }
            catch { }

            try
            {
                // Two neighbouring values are joined with an inserted Addition item, so [3,4]
                // becomes [3,+,4]; the scan restarts after each insert.
                while (true)
                {
                    bool HasTidied = false;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].ArithIsValue && i + 1 < this.Count && this[i + 1].ArithIsValue)
                        {
                            TableArith taNew = new TableArith(TableArithTypes.Addition);
                            this.Insert(i + 1, taNew);
                            HasTidied = true;
                            break;
                        }
                    }
                    if (!HasTidied) break;
                    hasChanged = true;
                }
            }
            catch { }

            try
            {
                // An emptied list gets a single constant 0, so it always holds at least one item
                // afterwards.
                if (this.Count <= 0)
                {
                    TableArithConstant taNew = new TableArithConstant(0);
                    this.Add(taNew);
                    hasChanged = true;
                }
            }
            catch { }

            return hasChanged;
        }

        /// <summary>
        /// Returns the first item flagged ArithRefersToTable, or null if there is none. The cast
        /// relies on that flag meaning the item is a TableArithTable.
        /// </summary>
        public TableArithTable GetFirstWithEntry()
        {
            if (Count > 0)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ArithRefersToTable)
                    {
                        return (TableArithTable)this[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same test as GetFirstWithEntry, scanning from the end of the list.
        /// </summary>
        public TableArithTable GetLastWithEntry()
        {
            if (Count > 0)
            {
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    if (this[i].ArithRefersToTable)
                    {
                        return (TableArithTable)this[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first item flagged ArithIsConstant, cast to TableArithConstant, or null.
        /// </summary>
        public TableArithConstant GetFirstWithConstant()
        {
            if (Count > 0)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ArithIsConstant)
                    {
                        return (TableArithConstant)this[i];
                    }
                }
            }

            return null;
        }

        public TableArithConstant GetLastWithConstant()
        {
            if (Count > 0)
            {
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    if (this[i].ArithIsConstant)
                    {
                        return (TableArithConstant)this[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts an item as a value when it refers to a table or is a constant; ArithIsValue is
        /// not checked here.
        /// </summary>
        public TableArith GetFirstWithValue()
        {
            if (Count > 0)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ArithRefersToTable || this[i].ArithIsConstant)
                    {
                        return this[i];
                    }
                }
            }

            return null;
        }

        public TableArith GetLastWithValue()
        {
            if (Count > 0)
            {
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    if (this[i].ArithRefersToTable || this[i].ArithIsConstant)
                    {
                        return this[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Joins each item's ToText with no separator.
        /// </summary>
        public string ToText()
        {
            if (DefinitionStatus >= DefStatus.BlackText)
            {
                StringBuilder sbReturn = new StringBuilder();
                foreach (TableArith taOne in this) sbReturn.Append(taOne.ToText());
                return sbReturn.ToString();
            }
            else
            {
                return DefinitionArithSyntax;
            }
        }

        /// <summary>
        /// This is the text that ReplaceSyntax writes back into DefinitionArithSyntax.
        /// </summary>
        public override string ToString()
        {
            if (DefinitionStatus >= DefStatus.BlackText)
            {
                StringBuilder sbReturn = new StringBuilder();
                foreach (TableArith taOne in this) sbReturn.Append(taOne.ToString());
                return sbReturn.ToString();
            }
            else
            {
                return DefinitionArithSyntax;
            }
        }

        /// <summary>
        /// Builds the text from each item's ToStringQDF.
        /// </summary>
        public string ToStringQTF()
        {
            if (DefinitionStatus >= DefStatus.BlackText)
            {
                StringBuilder sbReturn = new StringBuilder();
                foreach (TableArith taOne in this) sbReturn.Append(taOne.ToStringQDF());
                return sbReturn.ToString();
            }
            else
            {
                return DefinitionArithSyntax;
            }
        }

        /// <summary>
        /// Puts one space between item texts; Trim removes the trailing space.
        /// </summary>
        public string ToStringSpaced()
        {
            if (DefinitionStatus >= DefStatus.BlackText)
            {
                StringBuilder sbReturn = new StringBuilder();
                foreach (TableArith taOne in this)
                {
                    sbReturn.Append(taOne.ToString());
                    sbReturn.Append(" ");
                }
                return sbReturn.ToString().Trim();
            }
            else
            {
                return DefinitionArithSyntax;
            }
        }
    }

}
