namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Event data holding a yes or no, e.g. whether an entry was completed forwards.
    /// </summary>
    public class EventArgsBool : System.EventArgs
    {
        public bool Value { get; set; }

        public EventArgsBool(bool valueIn)
        {
            Value = valueIn;
        }
    }
}
