namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How many records have each kind of content in one raw column: blank, any content, a digit,
    /// a letter, anything else, each punch code (V, X, 0 to 9) and several codes at once.
    /// </summary>
    public class RawHoleCount
    {
        public int Blank, AnyContents, AnyDigit, AnyLetter, AnyOther, Multi;
        public int CodeV, CodeX, Code0, Code1, Code2, Code3, Code4, Code5, Code6, Code7, Code8, Code9;
    }
}
