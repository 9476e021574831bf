using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A double value with how often it was found. Sorts by the value.
    /// </summary>
    public class ListDoubleCount : IComparable<ListDoubleCount>
    {
        public double Identifier { get; set; }

        public long Count { get; set; }

        public ListDoubleCount(double identifierNew, long countNew)
        {
            Identifier = identifierNew;
            Count = countNew;
        }

        public int CompareTo(ListDoubleCount other)
        {
            return Identifier.CompareTo(other.Identifier);
        }
    }
}
