namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Event data holding a number, e.g. a position on the screen.
    /// </summary>
    public class EventArgsInt : System.EventArgs
    {
        public int Value { get; set; }

        public EventArgsInt(int valueIn)
        {
            Value = valueIn;
        }
    }
}
