namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A text with a text attached to it, such as an old text with its replacement.
    /// </summary>
    public class ListStringString
    {
        public string Identifier { get; set; }

        public string Attached { get; set; }

        public ListStringString(string identifierNew, string attachedNew)
        {
            Identifier = identifierNew;
            Attached = attachedNew;
        }
    }
}
