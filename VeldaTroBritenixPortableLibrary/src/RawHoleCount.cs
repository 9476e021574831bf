using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How many records have each kind of content in one raw column: blank, any content, a digit,
    /// a letter, anything else, each punch code (V, X, 0 to 9) and several codes at once.
    /// </summary>
    public class RawHoleCount
    {
        public int Blank, AnyContents, AnyDigit, AnyLetter, AnyOther, Multi;
        public int CodeV, CodeX, Code0, Code1, Code2, Code3, Code4, Code5, Code6, Code7, Code8, Code9;

        /// <summary>
        /// The counts of each column (index 0 is column 1) of the raw records given, as FormRawHolecount shows them;
        /// a record shorter than the longest is blank in the columns it lacks.
        /// </summary>
        public static RawHoleCount[] CountColumns(IEnumerable<string> records)
        {
            return CountColumns(records.Select(rec => rec.ToCharArray()), c => c, RawDataConvert.CharToBinaryColumn);
        }

        /// <summary>
        /// The counts of each column of binary records (each column its punches, as CBA, CBE and CSI hold them),
        /// a column being of the kind of the character of its punches.
        /// </summary>
        public static RawHoleCount[] CountColumns(IEnumerable<Int16[]> records)
        {
            return CountColumns(records, RawDataConvert.BinaryColumnToChar, p => p);
        }

        private static RawHoleCount[] CountColumns<T>(IEnumerable<T[]> records, Func<T, char> kind, Func<T, Int16> punches)
        {
            List<RawHoleCount> counts = new List<RawHoleCount>();
            int total = 0;
            foreach (T[] rec in records)
            {
                total++;
                while (counts.Count < rec.Length)
                    counts.Add(new RawHoleCount());
                for (int i = 0; i < rec.Length; i++)
                    counts[i].Add(kind(rec[i]), punches(rec[i]));
            }
            foreach (RawHoleCount rhc in counts)
                rhc.Blank = total - rhc.AnyContents;
            return counts.ToArray();
        }

        /// <summary>
        /// Count one column of one record: its kind of character and its punches ('-' is X, '&amp;' is V, a letter a zone and a digit)
        /// </summary>
        private void Add(char c, Int16 punches)
        {
            if (c == ' ')
                return;
            AnyContents++;
            if (char.IsDigit(c))
                AnyDigit++;
            else if (char.IsLetter(c))
                AnyLetter++;
            else
                AnyOther++;
            int[] codes = new int[10];
            int found = 0;
            for (int d = 0; d < 10; d++)
            {
                codes[d] = (punches >> d) & 1;
                found += codes[d];
            }
            Code0 += codes[0]; Code1 += codes[1]; Code2 += codes[2]; Code3 += codes[3]; Code4 += codes[4];
            Code5 += codes[5]; Code6 += codes[6]; Code7 += codes[7]; Code8 += codes[8]; Code9 += codes[9];
            if ((punches & RawDataConvert.CharToBinaryColumn('-')) != 0)
            { CodeX++; found++; }
            if ((punches & RawDataConvert.CharToBinaryColumn('&')) != 0)
            { CodeV++; found++; }
            if (found > 1)
                Multi++;
        }
    }
}
