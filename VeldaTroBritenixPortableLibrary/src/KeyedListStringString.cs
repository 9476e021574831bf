using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Texts with their attached texts, keyed by the text.
    /// </summary>
    public class KeyedListStringString : Dictionary<string, ListStringString>
    {
        public bool Contains(string Identifier)
        {
            return ContainsKey(Identifier);
        }

        /// <summary>
        /// The text attached to Identifier, or null when it is not held.
        /// </summary>
        public string GetAttached(string Identifier)
        {
            return TryGetValue(Identifier, out ListStringString lss) ? lss.Attached : null;
        }

        /// <summary>
        /// Holds the pair. A text already held with a different attached text is kept and false
        /// returned.
        /// </summary>
        public bool ReplaceOrAdd(ListStringString lssNew)
        {
            if (TryGetValue(lssNew.Identifier, out ListStringString lss) && lss.Attached != lssNew.Attached)
                return false;
            this[lssNew.Identifier] = lssNew;
            return true;
        }
    }
}
