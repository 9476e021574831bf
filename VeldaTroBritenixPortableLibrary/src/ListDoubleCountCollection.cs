using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Double values with their counts.
    /// </summary>
    public class ListDoubleCountCollection : List<ListDoubleCount>
    {
        /// <summary>
        /// Takes the counted values, sorted by value.
        /// </summary>
        public ListDoubleCountCollection(HashtableDoubleCount htIn)
        {
            foreach (ListDoubleCount item in htIn.Values)
                Add(item);
            Sort();
        }

        /// <summary>
        /// The sum of all the counts.
        /// </summary>
        public long TotalCount()
        {
            long total = 0;
            foreach (ListDoubleCount item in this)
                total += item.Count;
            return total;
        }
    }
}
