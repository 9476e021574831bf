namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Tells the listeners which entry changed; null means the entry list as a whole.
    /// </summary>
    public class EventArgsEntryChanged : System.EventArgs
    {
        public Entry entry;

        public EventArgsEntryChanged(Entry entryIn)
        {
            entry = entryIn;
        }
    }
}
