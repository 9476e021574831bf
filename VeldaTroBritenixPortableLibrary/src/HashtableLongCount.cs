using System.Collections;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Counts long values: each value is held once, keyed by itself, with the counts added up.
    /// </summary>
    public class HashtableLongCount : Hashtable
    {
        /// <summary>
        /// Adds the count to the value already held, or holds the value with its count.
        /// </summary>
        public void IncludeOrAdd(ListLongCount itemNew)
        {
            if (this[itemNew.Identifier] is ListLongCount itemHeld)
                itemHeld.Count += itemNew.Count;
            else
                Add(itemNew.Identifier, itemNew);
        }
    }
}
