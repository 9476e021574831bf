using System;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// General helpers: digits and widths of numbers, serial names, and the types the project's serialization needs
    /// </summary>
    public static class General
    {
        /// <summary>
        /// Number of digits needed to show a value (at least 1)
        /// </summary>
        public static int DigitsNeeded(long value)
        {
            return Math.Abs(value).ToString().Length;
        }

        /// <summary>
        /// Largest number that fits in the width given (e.g. 999 for 3), 0 for no width
        /// </summary>
        public static long GetMaxLong(int width)
        {
            if (width <= 0)
                return 0;
            if (width >= 19)
                return long.MaxValue;
            long max = 1;
            for (int i = 0; i < width; i++)
                max *= 10;
            return max - 1;
        }

        /// <summary>
        /// Largest whole number that fits in the data width given, at most int.MaxValue
        /// </summary>
        public static int MaxIntegerInData(int width)
        {
            return (int)Math.Min(GetMaxLong(width), int.MaxValue);
        }

        /// <summary>
        /// Length of a text, 0 for none
        /// </summary>
        public static int TextLength(string text)
        {
            return text == null ? 0 : text.Length;
        }

        /// <summary>
        /// The name is that of the serial number (the current or the old name)
        /// </summary>
        public static bool IsSerialName(string name)
        {
            return string.Compare(name, AllTexts.CON_Serial_Name, true) == 0 || string.Compare(name, AllTexts.CON_Serial_OldName, true) == 0;
        }

        /// <summary>
        /// The derived entry, test, arithmetic and response types, so that XmlSerializer can write and read them where their base is declared
        /// </summary>
        public static Type[] GetExtraTypes()
        {
            return new[] { typeof(DefArithEntry), typeof(DefTestCharacter), typeof(DefTestEntry), typeof(DefTestValue), typeof(DefTestValueCompare),
                typeof(FilterEntry), typeof(GridQuestionEntry), typeof(ProgramEntry), typeof(QuestionEntry), typeof(QuestionResponse),
                typeof(VariableEntry), typeof(VariableResponse) };
        }
    }
}
