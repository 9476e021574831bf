namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Tells the listeners that an arithmetic control changed, and what changed (au).
    /// </summary>
    public class EventArgsArithmeticUpdated : System.EventArgs
    {
        public ArithmeticUpdated au;

        public EventArgsArithmeticUpdated(object senderIn, ArithmeticUpdated auIn)
        {
            au = auIn;
        }
    }
}
