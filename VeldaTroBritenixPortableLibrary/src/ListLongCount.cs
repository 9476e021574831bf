using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A long value with how often it was found. Sorts by the value.
    /// </summary>
    public class ListLongCount : IComparable<ListLongCount>
    {
        public long Identifier { get; set; }

        public long Count { get; set; }

        public ListLongCount(long identifierNew, long countNew)
        {
            Identifier = identifierNew;
            Count = countNew;
        }

        public int CompareTo(ListLongCount other)
        {
            return Identifier.CompareTo(other.Identifier);
        }
    }
}
