using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One entry as shown in data summaries and drills: its data column, the kind of values it
    /// has (Dilt), the values found in the data and the responses to show.
    /// </summary>
    public class EntryDataFigures
    {
        public Entry Entry { get; set; }

        public string Entry_Name { get { return Entry.Name; } }

        public string Entry_Text { get { return Entry.Text; } }

        /// <summary>
        /// The entry's column in the data table, or -1.
        /// </summary>
        public int ColumnInData { get; set; }

        /// <summary>
        /// The entry's position in the project, from 1 (0 when not given).
        /// </summary>
        public int SequenceBase1 { get; set; }

        public DataInfoListType Dilt { get; set; }

        /// <summary>
        /// Response numbers found in the data (the value is free for the caller's use).
        /// </summary>
        public Dictionary<int, double> ResponsesInData { get; set; }

        public List<long> LongValues { get; set; }

        public List<double> DoubleValues { get; set; }

        public List<string> StrValues { get; set; }

        public List<DateTime> DtValues { get; set; }

        public List<EntryDataFiguresResponseInfo> EdfriList { get; set; }

        /// <summary>
        /// Over-heading and header texts of the responses; index 0 stands for none.
        /// </summary>
        public List<string> StrAllTexts { get; set; }

        /// <summary>
        /// Response number to its place among the responses shown.
        /// </summary>
        public Dictionary<int, int> ResponsesToShow { get; set; }

        public bool ListIsNeeded { get; set; }

        public bool ListIsReady { get; set; }

        public bool HasStats { get; set; }

        public bool HasIdentifiers { get; set; }

        public bool HasUpperIdentifiers { get; set; }

        public EntryDataFigures(Entry entryNew, int ColumnInDataNew)
        {
            Entry = entryNew;
            ColumnInData = ColumnInDataNew;
            Dilt = ListTypeFor(entryNew);
        }

        public EntryDataFigures(Entry entryNew, int ColumnInDataNew, int IndexEntry)
            : this(entryNew, ColumnInDataNew)
        {
            SequenceBase1 = IndexEntry + 1;
        }

        /// <summary>
        /// Responses for single and multi answers (and filters), else the kind of value.
        /// </summary>
        private static DataInfoListType ListTypeFor(Entry e)
        {
            if (e.EntryType == EntryTypes.Filter)
                return DataInfoListType.QuestionResponseNo;
            switch (e.AnswerType)
            {
                case AnswerType.Single:
                case AnswerType.Multi: return DataInfoListType.QuestionResponseNo;
                case AnswerType.Integer: return DataInfoListType.LongValue;
                case AnswerType.Float: return DataInfoListType.DoubleValue;
                case AnswerType.Date:
                case AnswerType.Time: return DataInfoListType.DateTimeValue;
            }
            return DataInfoListType.StringValue;
        }

        /// <summary>
        /// Empty lists ready to collect the values found in the data.
        /// </summary>
        public void MakeValuesList()
        {
            if (ListIsReady)
                return;
            ResponsesInData = new Dictionary<int, double>();
            LongValues = new List<long>();
            DoubleValues = new List<double>();
            StrValues = new List<string>();
            DtValues = new List<DateTime>();
        }

        /// <summary>
        /// Forgets the values found, so that they are collected again.
        /// </summary>
        public void ClearValuesList()
        {
            ResponsesInData = null;
            LongValues = null;
            DoubleValues = null;
            StrValues = null;
            DtValues = null;
            ListIsReady = false;
        }
    }
}
