namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A number with a text, such as a column number with its name.
    /// </summary>
    public class IntString
    {
        public int Value { get; set; }

        public string StrText { get; set; }

        public IntString(int valueNew, string strTextNew)
        {
            Value = valueNew;
            StrText = strTextNew;
        }
    }
}
