using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Texts with their numbers, keyed by the text.
    /// </summary>
    public class KeyedListStringInts : Dictionary<string, ListStringInts>
    {
        /// <summary>
        /// Adds the numbers to those of the text already held (in the order given), or holds the
        /// text with its numbers.
        /// </summary>
        public void IncludeOrAdd(ListStringInts lsiNew)
        {
            if (TryGetValue(lsiNew.Identifier, out ListStringInts lsi))
                lsi.Ints.AddRange(lsiNew.Ints);
            else
                Add(lsiNew.Identifier, lsiNew);
        }
    }
}
