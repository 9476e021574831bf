namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Tells the listeners what part of a filter changed.
    /// </summary>
    public class EventArgsFilterUpdated : System.EventArgs
    {
        public FilterWhatChanged fcw;

        public EventArgsFilterUpdated(FilterWhatChanged fcwIn)
        {
            fcw = fcwIn;
        }
    }
}
