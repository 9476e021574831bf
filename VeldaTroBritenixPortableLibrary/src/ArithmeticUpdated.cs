namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What an arithmetic control last changed, passed to its listeners through EventArgsArithmeticUpdated.
    /// </summary>
    public class ArithmeticUpdated
    {
        /// <summary>
        /// The parts of an arithmetic entry that a change can touch.
        /// </summary>
        public enum WhatChanged
        {
            ArithmeticAndText,
            Definition,
            Text,
            InputFlags
        }

        /// <summary>
        /// The last change made.
        /// </summary>
        public WhatChanged wcLast;
    }
}
