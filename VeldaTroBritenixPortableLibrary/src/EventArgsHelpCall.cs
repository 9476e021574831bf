namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Asks the program to show a help topic.
    /// </summary>
    public class EventArgsHelpCall : System.EventArgs
    {
        public string strTopic;

        public EventArgsHelpCall(string strTopicIn)
        {
            strTopic = strTopicIn;
        }
    }
}
