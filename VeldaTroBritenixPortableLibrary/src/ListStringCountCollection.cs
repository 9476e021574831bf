using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Strings with their counts.
    /// </summary>
    public class ListStringCountCollection : List<ListStringCount>
    {
        public ListStringCountCollection()
        {
        }

        /// <summary>
        /// Takes the counted strings, sorted by the string when Sorted is true.
        /// </summary>
        public ListStringCountCollection(HashtableStringCount htscIn, bool Sorted)
        {
            foreach (ListStringCount lsc in htscIn.Values)
                Add(lsc);
            if (Sorted)
                Sort();
        }

        /// <summary>
        /// The sum of all the counts.
        /// </summary>
        public long TotalCount()
        {
            long total = 0;
            foreach (ListStringCount lsc in this)
                total += lsc.Count;
            return total;
        }
    }
}
