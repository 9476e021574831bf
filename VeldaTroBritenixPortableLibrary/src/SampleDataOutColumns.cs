namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One column of sample data being written: its name, what it holds, its source column and the
    /// widest value found.
    /// </summary>
    public class SampleDataOutColumns
    {
        public string StrName { get; set; }

        public SampleColumnType Sct { get; set; }

        public int InCol { get; set; }

        public int MaxColSize { get; set; }
    }
}
