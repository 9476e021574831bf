using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Raw lines in an order: as in the files, by serial, or by serial and card. Lines that are
    /// equal in the order keep their order in the files.
    /// </summary>
    public class RawLinePositionCollection : List<RawLinePosition>
    {
        public RawLinePositionOrders RawLinePositionOrder { get; private set; }

        public void SortBy(RawLinePositionOrders rlpoNew)
        {
            RawLinePositionOrder = rlpoNew;
            SortDo();
        }

        public void SortDo()
        {
            Sort((a, b) =>
            {
                int c = 0;
                if (RawLinePositionOrder != RawLinePositionOrders.Position)
                    c = a.Serial.CompareTo(b.Serial);
                if (c == 0 && RawLinePositionOrder == RawLinePositionOrders.SerialAndCard)
                    c = a.Card.CompareTo(b.Card);
                if (c == 0)
                    c = a.FileIndex.CompareTo(b.FileIndex);
                return c != 0 ? c : a.Position.CompareTo(b.Position);
            });
        }
    }
}
