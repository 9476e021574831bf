using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Long values with their counts.
    /// </summary>
    public class ListLongCountCollection : List<ListLongCount>
    {
        public ListLongCountCollection()
        {
        }

        /// <summary>
        /// Takes the counted values, sorted by value.
        /// </summary>
        public ListLongCountCollection(HashtableLongCount htIn)
        {
            foreach (ListLongCount item in htIn.Values)
                Add(item);
            Sort();
        }

        /// <summary>
        /// The sum of all the counts.
        /// </summary>
        public long TotalCount()
        {
            long total = 0;
            foreach (ListLongCount item in this)
                total += item.Count;
            return total;
        }
    }
}
