using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Texts with their numbers.
    /// </summary>
    public class ListStringIntsCollection : List<ListStringInts>
    {
        /// <summary>
        /// Takes the texts held, sorted by the text when Sorted is true.
        /// </summary>
        public ListStringIntsCollection(KeyedListStringInts klsiIn, bool Sorted)
        {
            AddRange(klsiIn.Values);
            if (Sorted)
                Sort();
        }

        /// <summary>
        /// All the numbers, text by text.
        /// </summary>
        public Collection<int> GetInts()
        {
            var ints = new Collection<int>();
            foreach (ListStringInts lsi in this)
                foreach (int i in lsi.Ints)
                    ints.Add(i);
            return ints;
        }
    }
}
