using System;
using System.Collections.Generic;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The record being entered through the input window: the project and the data column of each
    /// entry (-1 when it has none).
    /// </summary>
    public class InputRecordBlock
    {
        public ProjectDetailsPortable Pdp { get; set; }

        public int[] ColumnsInData { get; set; }

        public InputRecordBlock(ProjectDetailsPortable PdpNew, int[] ColumnsInDataNew)
        {
            Pdp = PdpNew;
            ColumnsInData = ColumnsInDataNew;
        }

        /// <summary>
        /// Checks a new value for the entry irc.irct.entry and puts the result in irc.irct.iei.dlit
        /// (None when it is fine), logging any fault in irc.dlLog. No value (emptied) is not checked here.
        /// </summary>
        public void CheckQuestionInput(InputRecordCheck irc, InputEntryValue iev)
        {
            var qve = irc.irct.entry as QueVarEntry;
            if (qve == null || iev.ObjectValue == null)
                return;
            irc.irct.iei.dlit = CheckValue(qve, iev.ObjectValue);
            if (irc.irct.iei.dlit != DataLogItemTypes.None)
                irc.dlLog?.AddItem(irc.irct.iei.dlit, irc.rsd, qve, Convert.ToString(iev.ObjectValue, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Replaces each [Name ...] in text by the current answer of entry Name, when Name comes
        /// before the entry at indexEntryBase1; other references stay as they are.
        /// </summary>
        public string CarryForwardText(InputRecordInfo iri, int indexEntryBase1, string text)
        {
            if (text == null || Pdp.IgnoreCarryForward)
                return text;
            return RegexStore.regexCarryForwardCheck.Replace(text, m =>
            {
                string name = m.Value.Substring(1, m.Value.Length - 2);
                int space = name.IndexOf(' ');
                if (space >= 0)
                    name = name.Substring(0, space);
                int b = Pdp.Entries.EntryFindEntryBase1(name);
                if (b <= 0 || b >= indexEntryBase1)
                    return m.Value;
                return AnswerText(Pdp.Entries[b - 1], ValueOf(iri, b));
            });
        }

        /// <summary>
        /// Whether one test (of an entry or of two entries) holds for the record being entered.
        /// </summary>
        public bool IsTestTrue(InputRecordCheck irc, DefTest dt)
        {
            return TestIsTrue(dt, Pdp.Entries, b => ValueOf(irc.iri, b));
        }

        /// <summary>
        /// Whether the definition holds for the record being entered; isReject is set when a
        /// reject part was reached.
        /// </summary>
        public bool IsDefinitionTrue(InputRecordCheck irc, DefTestCollection dtc, ref bool isReject)
        {
            return DefinitionIsTrue(dtc, Pdp, b => ValueOf(irc.iri, b), ref isReject);
        }

        /// <summary>
        /// The current answer of the entry at base-1 position b (0 for the serial number); a filter
        /// with no data column gives the result of its definition.
        /// </summary>
        private object ValueOf(InputRecordInfo iri, int b)
        {
            int col = b == 0 ? (int)DataConstants.ColumnSerial : ColumnsInData[b - 1];
            if (col >= 0)
                return iri.IeiDataValues[col].ievCurrent.ObjectValue;
            var fe = Pdp.Entries[b - 1] as FilterEntry;
            bool isReject = false;
            return fe == null ? null : (object)DefinitionIsTrue(fe.dtc, Pdp, n => ValueOf(iri, n), ref isReject);
        }

        /// <summary>
        /// An answer as text: response texts joined, a filter as true or false, a value as shown.
        /// </summary>
        private static string AnswerText(Entry e, object v)
        {
            if (IsBlank(v, e))
                return string.Empty;
            if (v is bool b)
                return b ? AllTexts.INF_Logic_True : AllTexts.INF_Logic_False;
            var qve = e as QueVarEntry;
            if (qve != null && qve.HasResponseFromList && qve.HasOnePlusResponses)
            {
                var texts = new List<string>();
                foreach (double n in Numbers(v, e))
                    texts.Add(qve.ResponseList.GetResponseNumber((int)n)?.Text ?? n.ToString(CultureInfo.CurrentCulture));
                return string.Join(", ", texts);
            }
            if (v is DateTime dt)
                return e.AnswerType == AnswerType.Time ? dt.ToLongTimeString() : dt.ToShortDateString();
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// What is wrong with the value v of an entry: a response that is not in the list, more
        /// codes than allowed, a single-only response with others, a value outside the valid range
        /// (and not a listed code) or a text too wide; None when it is fine.
        /// </summary>
        internal static DataLogItemTypes CheckValue(QueVarEntry qve, object v)
        {
            List<double> nums = Numbers(v, qve);
            if (qve.HasResponseFromList)
            {
                if (qve.AnswerType == AnswerType.Single && nums.Count > 1)
                    return DataLogItemTypes.ErrorResponseMulti;
                if (qve.DataRepeats > 0 && nums.Count > qve.DataRepeats)
                    return DataLogItemTypes.ErrorResponseTooMany;
                foreach (double n in nums)
                {
                    Response r = qve.ResponseList?.GetResponseNumber((int)n);
                    if (r == null)
                        return DataLogItemTypes.ErrorResponseInvalid;
                    if (r.SingleOnly && nums.Count > 1)
                        return DataLogItemTypes.ErrorResponseSingleOnly;
                }
                return DataLogItemTypes.None;
            }
            if (v is string s)
                return qve.DataWidth > 0 && s.TrimEnd().Length > qve.DataWidth ? DataLogItemTypes.ErrorTooManyCharacters : DataLogItemTypes.None;
            var qe = qve as QuestionEntry;
            if (qe != null && nums.Count == 1 && qe.ResponseList?.Exists(r => (r as QuestionResponse)?.InputKey == nums[0].ToString(CultureInfo.InvariantCulture)) != true
                && ((double.TryParse(qe.ValidRangeLow, NumberStyles.Float, CultureInfo.InvariantCulture, out double low) && nums[0] < low)
                || (double.TryParse(qe.ValidRangeHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out double high) && nums[0] > high)))
                return DataLogItemTypes.ErrorValueOutOfRange;
            return DataLogItemTypes.None;
        }

        /// <summary>
        /// The definition's result on one record, whose answers valueOf gives by base-1 entry
        /// position (0 for the serial). An empty definition is true. "*" (and) binds before "+"
        /// (or), "(" and "!(" group; t and f are true and false, r (reject) is false and sets isReject.
        /// </summary>
        internal static bool DefinitionIsTrue(DefTestCollection dtc, ProjectDetailsPortable pdp, Func<int, object> valueOf, ref bool isReject)
        {
            if (dtc == null)
                return true;
            if (dtc.Count == 0 && dtc.DefinitionTestSyntax != null)
                CheckFilterClass.CheckBuildFilterSyntax(new EntryLog(), pdp, "", 0, dtc);
            if (dtc.Count == 0)
                return true;
            int pos = 0;
            return EvalOr(dtc, ref pos, pdp.Entries, valueOf, ref isReject);
        }

        private static bool EvalOr(DefTestCollection dtc, ref int pos, EntryCollection ec, Func<int, object> valueOf, ref bool isReject)
        {
            bool result = EvalAnd(dtc, ref pos, ec, valueOf, ref isReject);
            while (pos < dtc.Count && !dtc[pos].TestIsClose)
            {
                if (dtc[pos].TestType == DefTestTypes.ControlOr)
                    pos++;
                result |= EvalAnd(dtc, ref pos, ec, valueOf, ref isReject);
            }
            return result;
        }

        private static bool EvalAnd(DefTestCollection dtc, ref int pos, EntryCollection ec, Func<int, object> valueOf, ref bool isReject)
        {
            bool result = EvalOne(dtc, ref pos, ec, valueOf, ref isReject);
            while (pos < dtc.Count && dtc[pos].TestType == DefTestTypes.ControlAnd)
            {
                pos++;
                result &= EvalOne(dtc, ref pos, ec, valueOf, ref isReject);
            }
            return result;
        }

        private static bool EvalOne(DefTestCollection dtc, ref int pos, EntryCollection ec, Func<int, object> valueOf, ref bool isReject)
        {
            if (pos >= dtc.Count)
                return false;
            DefTest dt = dtc[pos++];
            if (dt.TestIsOpen)
            {
                bool inner = EvalOr(dtc, ref pos, ec, valueOf, ref isReject);
                if (pos < dtc.Count)
                    pos++;
                return dt.TestType == DefTestTypes.ControlNotOpen ? !inner : inner;
            }
            if (dt.TestType == DefTestTypes.ControlSpecialTrue)
                return true;
            if (dt.TestType == DefTestTypes.ControlSpecialReject)
                isReject = true;
            return TestIsTrue(dt, ec, valueOf);
        }

        /// <summary>
        /// One test on the answers of a record: empty, single or multi coded, not valid, a value
        /// (any code for multi answers), more, less, a range, a text, or a comparison of two entries.
        /// A negative test gives the opposite; an entry not found makes the test false.
        /// </summary>
        internal static bool TestIsTrue(DefTest dt, EntryCollection ec, Func<int, object> valueOf)
        {
            var dte = dt as DefTestEntry;
            if (dte == null)
                return false;
            int b = FindBase1(ec, dte.EntryName, ref dte.LastBase1);
            if (b < 0)
                return false;
            Entry e = b > 0 ? ec[b - 1] : null;
            object v = valueOf(b);
            List<double> nums = Numbers(v, e);
            bool result = false;
            switch (dt.TestType)
            {
                case DefTestTypes.Empty:
                    result = IsBlank(v, e);
                    break;
                case DefTestTypes.SingleCoded:
                    result = nums.Count == 1;
                    break;
                case DefTestTypes.MultiCoded:
                    result = nums.Count > 1;
                    break;
                case DefTestTypes.NotValid:
                    result = e is QueVarEntry qve && !IsBlank(v, e) && CheckValue(qve, v) != DataLogItemTypes.None;
                    break;
                case DefTestTypes.OneValue:
                case DefTestTypes.GreaterThan:
                case DefTestTypes.LessThan:
                case DefTestTypes.Range:
                    if (dt is DefTestCharacter dtc)
                        result = v != null && v != DBNull.Value && string.Equals(Convert.ToString(v, CultureInfo.CurrentCulture).TrimEnd(), dtc.TestString.TrimEnd());
                    else if (dt is DefTestValue dtv)
                        result = nums.Exists(n => dt.TestType == DefTestTypes.GreaterThan ? n > dtv.TestValueFloat
                            : dt.TestType == DefTestTypes.LessThan ? n < dtv.TestValueFloat
                            : n >= dtv.TestValueFloat && n <= dtv.TestValueHighFloat);
                    break;
                case DefTestTypes.CompareEqualTo:
                case DefTestTypes.CompareGreaterThan:
                case DefTestTypes.CompareLessThan:
                    var dtvc = (DefTestValueCompare)dt;
                    int b2 = FindBase1(ec, dtvc.CompareEntryName, ref dtvc.CompareLastBase1);
                    if (b2 < 0)
                        return false;
                    List<double> nums2 = Numbers(valueOf(b2), b2 > 0 ? ec[b2 - 1] : null);
                    if (nums.Count == 0 || nums2.Count == 0)
                        return false;
                    int c = nums[0].CompareTo(nums2[0]);
                    result = dt.TestType == DefTestTypes.CompareEqualTo ? c == 0 : dt.TestType == DefTestTypes.CompareGreaterThan ? c > 0 : c < 0;
                    break;
            }
            return result != dte.NegativeTest;
        }

        /// <summary>
        /// Base-1 position of the entry named (0 for the serial number, -1 when not found); last
        /// is the starting hint and keeps the position found.
        /// </summary>
        internal static int FindBase1(EntryCollection ec, string name, ref int last)
        {
            if (General.IsSerialName(name))
                return 0;
            int b = ec.EntryFindEntryBase1(name, last);
            if (b <= 0)
                return -1;
            last = b;
            return b;
        }

        /// <summary>
        /// No answer: nothing, a blank text or a multi answer without codes.
        /// </summary>
        private static bool IsBlank(object v, Entry e)
        {
            if (v == null || v == DBNull.Value)
                return true;
            if (v is string || v is int[])
                return e != null && e.HasResponseFromList ? Numbers(v, e).Count == 0 : (v as string ?? "x").Trim().Length == 0;
            return false;
        }

        /// <summary>
        /// The numbers an answer holds: the codes of a multi answer (data text or int[]), a value,
        /// a date as YYYYMMDD or a time as HHMMSS, a filter as 1 or 0; none when blank or not a number.
        /// </summary>
        private static List<double> Numbers(object v, Entry e)
        {
            var nums = new List<double>();
            if (v == null || v == DBNull.Value)
                return nums;
            if (v is int[] codes)
                nums.AddRange(Array.ConvertAll(codes, n => (double)n));
            else if (v is string s)
            {
                if (e != null && e.AnswerType == AnswerType.Multi)
                    nums.AddRange(Array.ConvertAll(DataConvert.GetMultiIntFromDataQuick(s), n => (double)n));
                else if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    nums.Add(d);
            }
            else if (v is DateTime dt)
                nums.Add(e != null && e.AnswerType == AnswerType.Time ? DataConvertDT.DateTimeToHHMMSS(dt) : DataConvertDT.DateTimeToYYYYMMDD(dt));
            else if (v is bool b)
                nums.Add(b ? 1 : 0);
            else
                nums.Add(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            return nums;
        }
    }
}
