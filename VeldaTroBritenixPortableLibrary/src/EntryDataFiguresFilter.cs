namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// An entry used as an extra filter on a table, and whether its text is shown with the table.
    /// </summary>
    public class EntryDataFiguresFilter
    {
        public EntryDataFigures Edf { get; set; }

        public bool ShowText { get; set; }

        public EntryDataFiguresFilter(EntryDataFigures edfNew, bool ShowTextNew)
        {
            Edf = edfNew;
            ShowText = ShowTextNew;
        }
    }
}
