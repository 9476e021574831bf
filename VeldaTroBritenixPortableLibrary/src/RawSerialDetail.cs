using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One record of the raw data: its serial number, its sequence among records with the same
    /// serial (0 when unique) and its lines (cards). Sorts by serial, then sequence.
    /// </summary>
    public class RawSerialDetail : IComparable<RawSerialDetail>
    {
        public long Serial { get; private set; }

        public int Sequence { get; set; }

        public bool HasFaultyCards { get; set; }

        public RawLinePositionCollection RawLinePositionCollection { get; private set; }

        public RawSerialDetail(long SerialNew) : this(SerialNew, 0)
        {
        }

        public RawSerialDetail(long SerialNew, int SequenceNew)
        {
            Serial = SerialNew;
            Sequence = SequenceNew;
            RawLinePositionCollection = new RawLinePositionCollection();
        }

        public void AddLine(RawLinePosition rlp)
        {
            RawLinePositionCollection.Add(rlp);
        }

        public bool ContainsCard(Int16 Card)
        {
            return RawLinePositionCollection.Exists(rlp => rlp.Card == Card);
        }

        /// <summary>
        /// Gives the record and its lines a new serial number.
        /// </summary>
        public void SerialChanged(long SerialNew)
        {
            Serial = SerialNew;
            foreach (RawLinePosition rlp in RawLinePositionCollection)
                rlp.Serial = SerialNew;
        }

        public int CompareTo(RawSerialDetail other)
        {
            int c = Serial.CompareTo(other.Serial);
            return c != 0 ? c : Sequence.CompareTo(other.Sequence);
        }
    }
}
