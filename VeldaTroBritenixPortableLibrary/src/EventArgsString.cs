namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Event data holding a text, e.g. an input control's answer or error.
    /// </summary>
    public class EventArgsString : System.EventArgs
    {
        public string Value { get; set; }

        public EventArgsString(string valueIn)
        {
            Value = valueIn;
        }
    }
}
