using System;
using System.Globalization;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Conversions between raw data lines and values. A binary column is an Int16 holding the
    /// punches of a card column: bit n for code n (0 to 9), bit 10 for X (the 11 row, '-') and bit
    /// 11 for V (the 12 row, '&amp;'). A text column holds the character of the standard card
    /// code for its punches. Locations are 0-based here.
    /// </summary>
    public static class RawDataConvert
    {
        private const int PunchX = 1 << 10;
        private const int PunchV = 1 << 11;

        /// <summary>
        /// The text character for punches that no character stands for (several codes at once).
        /// </summary>
        public const char MultiPunchChar = '~';

        private const char OverflowChar = '*';

        // Characters with their zone (V, X, 0 or none) and digit punches of the standard card code.
        private const string CharsV = "ABCDEFGHI", CharsX = "JKLMNOPQR", Chars0 = "/STUVWXYZ";
        private const string Chars8V = ".<(+|", Chars8X = "!$*);", Chars80 = ",%_>?", Chars8 = ":#@'=\"";

        /// <summary>
        /// The punches of one character; lower case counts as upper case, an unknown character as
        /// blank.
        /// </summary>
        public static Int16 CharToBinaryColumn(char c)
        {
            c = char.ToUpperInvariant(c);
            int i;
            if (c >= '0' && c <= '9') return (Int16)(1 << (c - '0'));
            if (c == '&') return PunchV;
            if (c == '-') return PunchX;
            if ((i = CharsV.IndexOf(c)) >= 0) return (Int16)(PunchV | 1 << (i + 1));
            if ((i = CharsX.IndexOf(c)) >= 0) return (Int16)(PunchX | 1 << (i + 1));
            if ((i = Chars0.IndexOf(c)) >= 0) return (Int16)(1 | 1 << (i + 1));
            if ((i = Chars8V.IndexOf(c)) >= 0) return (Int16)(PunchV | 1 << 8 | 1 << (i + 3));
            if ((i = Chars8X.IndexOf(c)) >= 0) return (Int16)(PunchX | 1 << 8 | 1 << (i + 3));
            if ((i = Chars80.IndexOf(c)) >= 0) return (Int16)(1 | 1 << 8 | 1 << (i + 3));
            if ((i = Chars8.IndexOf(c)) >= 0) return (Int16)(1 << 8 | 1 << (i + 2));
            return 0;
        }

        /// <summary>
        /// The character of one column's punches: blank for none, MultiPunchChar when no character
        /// has these punches.
        /// </summary>
        public static char BinaryColumnToChar(Int16 column)
        {
            if (column == 0) return ' ';
            if (charOfPunches == null)
            {
                var table = new System.Collections.Generic.Dictionary<Int16, char>();
                for (char c = '!'; c < (char)127; c++)
                    if (!char.IsLower(c) && CharToBinaryColumn(c) != 0 && !table.ContainsKey(CharToBinaryColumn(c)))
                        table.Add(CharToBinaryColumn(c), c);
                charOfPunches = table;
            }
            return charOfPunches.TryGetValue(column, out char found) ? found : MultiPunchChar;
        }

        private static System.Collections.Generic.Dictionary<Int16, char> charOfPunches;

        public static string BinaryToString(Int16[] BinaryRecord)
        {
            var sb = new StringBuilder(BinaryRecord.Length);
            foreach (Int16 column in BinaryRecord)
                sb.Append(BinaryColumnToChar(column));
            return sb.ToString();
        }

        public static Int16[] StringToBinary(string RecordAsString)
        {
            var record = new Int16[RecordAsString.Length];
            for (int i = 0; i < record.Length; i++)
                record[i] = CharToBinaryColumn(RecordAsString[i]);
            return record;
        }

        /// <summary>
        /// A CBA line holds two bytes a column, each 32 plus six bits of the punches (high bits
        /// first), so a blank column is two spaces and no byte is a line end. An odd last byte
        /// gives a column of its high bits only.
        /// </summary>
        public static Int16[] CBAtoBinary(byte[] bytes)
        {
            var record = new Int16[(bytes.Length + 1) / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int six = (bytes[i] - 32) & 63;
                record[i / 2] |= (Int16)(i % 2 == 0 ? six << 6 : six);
            }
            return record;
        }

        public static byte[] BinarytoCBA(Int16[] BinaryRecord)
        {
            var bytes = new byte[BinaryRecord.Length * 2];
            for (int i = 0; i < BinaryRecord.Length; i++)
            {
                bytes[i * 2] = (byte)(32 + (BinaryRecord[i] >> 6 & 63));
                bytes[i * 2 + 1] = (byte)(32 + (BinaryRecord[i] & 63));
            }
            return bytes;
        }

        /// <summary>
        /// A CBE line holds one character a column. When some column has punches that no character
        /// stands for, the byte 127 follows and then the whole line again in CBA form.
        /// </summary>
        public static Int16[] CBEtoBinary(byte[] bytes)
        {
            int marker = Array.IndexOf(bytes, (byte)127);
            if (marker >= 0 && marker + 1 < bytes.Length)
            {
                var cba = new byte[bytes.Length - marker - 1];
                Array.Copy(bytes, marker + 1, cba, 0, cba.Length);
                return CBAtoBinary(cba);
            }
            return StringToBinary(Encoding.ASCII.GetString(bytes, 0, marker >= 0 ? marker : bytes.Length));
        }

        public static byte[] BinarytoCBE(Int16[] BinaryRecord)
        {
            string text = BinaryToString(BinaryRecord);
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            if (text.IndexOf(MultiPunchChar) < 0)
                return bytes;
            byte[] cba = BinarytoCBA(BinaryRecord);
            var all = new byte[bytes.Length + 1 + cba.Length];
            bytes.CopyTo(all, 0);
            all[bytes.Length] = 127;
            cba.CopyTo(all, bytes.Length + 1);
            return all;
        }

        /// <summary>
        /// A CSI line holds each column as a little-endian Int16.
        /// </summary>
        public static Int16[] CSItoBinary(byte[] bytes)
        {
            var record = new Int16[bytes.Length / 2];
            for (int i = 0; i < record.Length; i++)
                record[i] = BitConverter.ToInt16(bytes, i * 2);
            return record;
        }

        /// <summary>
        /// A CSI record: two bytes a column, padded with blank columns to whole 80-column blocks, as the
        /// reader takes each block for a line (CSI records have no line end).
        /// </summary>
        public static byte[] BinarytoCSI(Int16[] BinaryRecord)
        {
            var bytes = new byte[(BinaryRecord.Length + 79) / 80 * 80 * 2];
            for (int i = 0; i < BinaryRecord.Length; i++)
                BitConverter.GetBytes(BinaryRecord[i]).CopyTo(bytes, i * 2);
            return bytes;
        }

        /// <summary>
        /// The raw data type of a file extension (".asc", ".cba"...), Unknown for any other.
        /// </summary>
        public static RawDataTypes RawDataTypeFromExtension(string Extension)
        {
            string ext = (Extension ?? string.Empty).TrimStart('.');
            if (Enum.TryParse(ext, true, out RawDataTypes rdt) && !int.TryParse(ext, out _))
            {
                switch (rdt)
                {
                    case RawDataTypes.ASC:
                    case RawDataTypes.UNI:
                    case RawDataTypes.CBA:
                    case RawDataTypes.CBE:
                    case RawDataTypes.CSI:
                        return rdt;
                }
            }
            return RawDataTypes.Unknown;
        }

        /// <summary>
        /// The smallest and largest whole numbers that fit in Width columns (a minus sign takes a
        /// column): width 3 gives -99 and 999.
        /// </summary>
        public static void MaxValueForWidth(int Width, ref long MinValue, ref long MaxValue)
        {
            long power = 1;
            for (int i = 0; i < Width && i < 18; i++)
                power *= 10;
            MaxValue = Width > 18 ? long.MaxValue : power - 1;
            MinValue = Width > 1 ? -(Width > 18 ? long.MaxValue : power / 10 - 1) : 0;
        }

        /// <summary>
        /// Reads the number in Width columns from Start: Blank when they are empty, Faulty when they
        /// are not a whole number.
        /// </summary>
        public static DataValueTypes GetValueFromString(string Record, int Start, int Width, out long Value)
        {
            Value = 0;
            string part = Cut(Record, Start, Width);
            if (part.Length == 0) return DataValueTypes.Blank;
            return long.TryParse(part, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Value) ? DataValueTypes.Good : DataValueTypes.Faulty;
        }

        public static DataValueTypes GetValueFromString(string Record, int Start, int Width, out int Value)
        {
            DataValueTypes dvt = GetValueFromString(Record, Start, Width, out long l);
            Value = 0;
            if (dvt != DataValueTypes.Good) return dvt;
            if (l < int.MinValue || l > int.MaxValue) return DataValueTypes.OutOfRange;
            Value = (int)l;
            return dvt;
        }

        public static DataValueTypes GetValueFromString(string Record, int Start, int Width, out double Value)
        {
            Value = 0.0;
            string part = Cut(Record, Start, Width);
            if (part.Length == 0) return DataValueTypes.Blank;
            return double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out Value) ? DataValueTypes.Good : DataValueTypes.Faulty;
        }

        private static string Cut(string Record, int Start, int Width)
        {
            if (Record == null || Start >= Record.Length) return string.Empty;
            return Record.Substring(Start, Math.Min(Width, Record.Length - Start)).Trim();
        }

        /// <summary>
        /// The number right-aligned in Width columns; all OverflowChar when it does not fit.
        /// </summary>
        public static void PutValueToString(long Value, int Width, out string Text)
        {
            Text = Fit(Value.ToString(CultureInfo.InvariantCulture), Width);
        }

        /// <summary>
        /// The number right-aligned in Width columns with as many decimals as fit (trailing zeros
        /// dropped).
        /// </summary>
        public static void PutValueToString(double Value, int Width, out string Text)
        {
            for (int d = Math.Max(Width - 2, 0); d > 0; d--)
            {
                string s = Value.ToString("0." + new string('#', d), CultureInfo.InvariantCulture);
                if (s.Length <= Width)
                {
                    Text = Fit(s, Width);
                    return;
                }
            }
            Text = Fit(Math.Round(Value).ToString(CultureInfo.InvariantCulture), Width);
        }

        private static string Fit(string s, int Width)
        {
            return s.Length > Width ? new string(OverflowChar, Width) : s.PadLeft(Width);
        }

        private static string Fixed(double Value, int Width, int DecimalPlaces)
        {
            return Fit(Value.ToString("F" + DecimalPlaces, CultureInfo.InvariantCulture), Width);
        }

        public static void PutValueToSB(StringBuilder sbRecord, int Start, int Width, long Value)
        {
            PutValueToString(Value, Width, out string s);
            PutStringToSB(sbRecord, Start, Width, s);
        }

        public static void PutValueToSB(StringBuilder sbRecord, int Start, int Width, double Value)
        {
            PutValueToString(Value, Width, out string s);
            PutStringToSB(sbRecord, Start, Width, s);
        }

        public static void PutValueToSB(StringBuilder sbRecord, int Start, int Width, int DecimalPlaces, double Value)
        {
            PutStringToSB(sbRecord, Start, Width, Fixed(Value, Width, DecimalPlaces));
        }

        /// <summary>
        /// Writes Text left-aligned over Width columns from Start, cut or padded with blanks; the
        /// record grows with blanks when it is shorter.
        /// </summary>
        public static void PutStringToSB(StringBuilder sbRecord, int Start, int Width, string Text)
        {
            if (sbRecord.Length < Start + Width)
                sbRecord.Append(' ', Start + Width - sbRecord.Length);
            for (int i = 0; i < Width; i++)
                sbRecord[Start + i] = i < Text.Length ? Text[i] : ' ';
        }

        public static void PutCodeToSB(StringBuilder sbRecord, int Position, char Code)
        {
            PutStringToSB(sbRecord, Position, 1, Code.ToString());
        }

        public static bool IsBlankSB(StringBuilder sbRecord, int Start, int Length)
        {
            for (int i = Start; i < Start + Length && i < sbRecord.Length; i++)
                if (sbRecord[i] != ' ')
                    return false;
            return true;
        }

        public static void PutValueToBinary(long Value, int Width, out Int16[] Columns)
        {
            PutValueToString(Value, Width, out string s);
            Columns = StringToBinary(s);
        }

        public static void PutValueToBinary(Int16[] BinaryRecord, int Start, int Width, long Value)
        {
            PutValueToString(Value, Width, out string s);
            PutStringToBinary(BinaryRecord, Start, Width, s);
        }

        public static void PutValueToBinary(Int16[] BinaryRecord, int Start, int Width, double Value)
        {
            PutValueToString(Value, Width, out string s);
            PutStringToBinary(BinaryRecord, Start, Width, s);
        }

        public static void PutValueToBinary(Int16[] BinaryRecord, int Start, int Width, int DecimalPlaces, double Value)
        {
            PutStringToBinary(BinaryRecord, Start, Width, Fixed(Value, Width, DecimalPlaces));
        }

        /// <summary>
        /// Writes Text left-aligned over Width columns from Start, replacing their punches.
        /// </summary>
        public static void PutStringToBinary(Int16[] BinaryRecord, int Start, int Width, string Text)
        {
            for (int i = 0; i < Width; i++)
                BinaryRecord[Start + i] = i < Text.Length ? CharToBinaryColumn(Text[i]) : (Int16)0;
        }

        /// <summary>
        /// Adds the punch of Code to the column, keeping the punches already there (multi-coding).
        /// </summary>
        public static void PutCodeToBinary(Int16[] BinaryRecord, int Position, char Code)
        {
            BinaryRecord[Position] |= CharToBinaryColumn(Code);
        }

        public static bool IsBlankBinary(Int16[] BinaryRecord, int Start, int Length)
        {
            for (int i = Start; i < Start + Length && i < BinaryRecord.Length; i++)
                if (BinaryRecord[i] != 0)
                    return false;
            return true;
        }
    }
}
