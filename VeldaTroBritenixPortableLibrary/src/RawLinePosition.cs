using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where one raw line sits: which file, at which byte position and how long, with the serial
    /// and card number read from it.
    /// </summary>
    public class RawLinePosition
    {
        public Int16 FileIndex { get; private set; }

        public long Position { get; private set; }

        public int Length { get; private set; }

        public long Serial { get; set; }

        public Int16 Card { get; private set; }

        public RawLinePosition(Int16 FileIndexNew, long PositionNew, int LengthNew, long SerialNew, int CardNew)
        {
            LineReplaced(FileIndexNew, PositionNew, LengthNew, SerialNew, CardNew);
        }

        /// <summary>
        /// Points the line at its new copy, such as an edited line in the memory file.
        /// </summary>
        public void LineReplaced(Int16 FileIndexNew, long PositionNew, int LengthNew, long SerialNew, int CardNew)
        {
            FileIndex = FileIndexNew;
            Position = PositionNew;
            Length = LengthNew;
            Serial = SerialNew;
            Card = (Int16)CardNew;
        }
    }
}
