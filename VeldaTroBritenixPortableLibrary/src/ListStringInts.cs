using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A text with the numbers found under it, such as the rows holding one sort value. Sorts by
    /// the text.
    /// </summary>
    public class ListStringInts : IComparable<ListStringInts>
    {
        public string Identifier { get; set; }

        public List<int> Ints { get; set; }

        public ListStringInts(string identifierNew, int intFirst)
        {
            Identifier = identifierNew;
            Ints = new List<int> { intFirst };
        }

        public int CompareTo(ListStringInts other)
        {
            return string.Compare(Identifier, other.Identifier, StringComparison.CurrentCulture);
        }
    }
}
