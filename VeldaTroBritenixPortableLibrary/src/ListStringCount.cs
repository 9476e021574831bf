using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A string value with how often it was found. Sorts by the value.
    /// </summary>
    public class ListStringCount : IComparable<ListStringCount>
    {
        public string Identifier { get; set; }

        public long Count { get; set; }

        public ListStringCount(string identifierNew, long countNew)
        {
            Identifier = identifierNew;
            Count = countNew;
        }

        public int CompareTo(ListStringCount other)
        {
            return string.CompareOrdinal(Identifier, other.Identifier);
        }
    }
}
