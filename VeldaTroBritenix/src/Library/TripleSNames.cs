/*
 * Constant strings for writing Triple-S metadata with one spelling: element names, attribute names
 * (the Att prefix) and the fixed values some attributes take. Each is a const, so its value is
 * copied into any assembly that uses it, and a change reaches that assembly only when it is
 * rebuilt.
 */
namespace HandleTripleS.Names
{
    /// <summary>
    /// Element, attribute and value names of the Triple-S 1.2 XML schema, as TripleSDo writes them.
    /// </summary>
    public static class TripleSNames
    {
        public const string Version = "1.2";
        /// <summary>
        /// Extension of the fixed-column data file that goes with the XML metadata.
        /// </summary>
        public const string DataExtension = ".asc";
        public const string Sss = "sss";
        public const string AttVersion = "version";
        public const string Survey = "survey";
        public const string Name = "name";
        public const string Title = "title";
        public const string Record = "record";
        public const string AttIdent = "ident";
        /// <summary>
        /// Value written to the record element's ident attribute.
        /// </summary>
        public const string RecordIdent = "A";
        public const string Variable = "variable";
        public const string AttType = "type";
        public const string AttUse = "use";
        /// <summary>
        /// Value of the use attribute that marks the serial-number variable.
        /// </summary>
        public const string UseSerial = "serial";
        public const string Label = "label";
        public const string Position = "position";
        public const string AttStart = "start";
        public const string AttFinish = "finish";
        public const string Spread = "spread";
        public const string AttSubfields = "subfields";
        public const string AttWidth = "width";
        public const string Values = "values";
        public const string Value = "value";
        public const string AttCode = "code";
        public const string Range = "range";
        public const string AttFrom = "from";
        public const string AttTo = "to";
        /// <summary>
        /// The values a variable's type attribute can take.
        /// </summary>
        public const string TypeSingle = "single";
        public const string TypeMultiple = "multiple";
        public const string TypeQuantity = "quantity";
        public const string TypeCharacter = "character";
        public const string TypeLogical = "logical";
    }
}
