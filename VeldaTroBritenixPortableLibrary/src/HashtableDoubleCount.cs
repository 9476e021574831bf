using System.Collections;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Counts double values: each value is held once, keyed by itself, with the counts added up.
    /// </summary>
    public class HashtableDoubleCount : Hashtable
    {
        /// <summary>
        /// Adds the count to the value already held, or holds the value with its count.
        /// </summary>
        public void IncludeOrAdd(ListDoubleCount itemNew)
        {
            if (this[itemNew.Identifier] is ListDoubleCount itemHeld)
                itemHeld.Count += itemNew.Count;
            else
                Add(itemNew.Identifier, itemNew);
        }
    }
}
