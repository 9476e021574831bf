using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The answers of one entry counted over the records: how many records answer it, how many
    /// give each response, the most responses in one multi answer and the different texts.
    /// </summary>
    public class DataRecordAnswerCount
    {
        public long AnyValidValue { get; set; }

        public int MaxValuesInMulti { get; set; }

        /// <summary>
        /// Records giving each response; index ResponseNumber - 1.
        /// </summary>
        public long[] ResponseValues { get; set; }

        /// <summary>
        /// The different texts answered, keyed without case or outer blanks.
        /// </summary>
        public Dictionary<string, DataRecordAnswerText> TextValues { get; set; }

        /// <summary>
        /// Set when the entry is left out of an export.
        /// </summary>
        public bool NotNeeded { get; set; }

        public DataRecordAnswerCount(int Responses)
        {
            ResponseValues = new long[Math.Max(Responses, 0)];
        }

        public void AddResponse(int ResponseNumber)
        {
            if (ResponseNumber < 1)
                return;
            if (ResponseNumber > ResponseValues.Length)
            {
                long[] more = ResponseValues;
                Array.Resize(ref more, ResponseNumber);
                ResponseValues = more;
            }
            ResponseValues[ResponseNumber - 1]++;
        }

        public void AddText(string Text)
        {
            if (TextValues == null)
                TextValues = new Dictionary<string, DataRecordAnswerText>();
            string key = Text.Trim().ToUpperInvariant();
            if (TextValues.TryGetValue(key, out DataRecordAnswerText drat))
                drat.Count++;
            else
                TextValues.Add(key, new DataRecordAnswerText(Text.Trim()));
        }
    }
}
