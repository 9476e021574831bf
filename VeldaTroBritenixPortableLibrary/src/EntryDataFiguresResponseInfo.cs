namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One response of an entry as shown: the response, and the places in the entry's StrAllTexts
    /// of its over-heading, header and own text (0 for none).
    /// </summary>
    public class EntryDataFiguresResponseInfo
    {
        public Response Response { get; set; }

        public int TextForOver { get; set; }

        public int TextForHeader { get; set; }

        public int TextForResponse { get; set; }
    }
}
