using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The records of the raw data with the counts found when collating them.
    /// </summary>
    public class RawSerialDetailCollection : List<RawSerialDetail>
    {
        public int DuplicatedSerialNumbers { get; set; }

        public int FaultySerialNumbers { get; set; }

        public int FaultyCards { get; set; }

        public int MissingCards { get; set; }

        public int RemovedSerialNumbers { get; set; }

        /// <summary>
        /// The lowest serial above 0; long.MaxValue until one is found.
        /// </summary>
        public long LowestSerialNumber { get; set; } = long.MaxValue;

        public long HighestSerialNumber { get; set; }
    }
}
