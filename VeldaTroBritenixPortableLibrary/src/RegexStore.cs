using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Regular expressions shared by the checks, built once.
  /// </summary>
  public class RegexStore
  {
    /// <summary>
    /// Carried-forward references "[Name ...]" (carry, brackets included) and the text between
    /// them (rest), so a text can be rebuilt piece by piece.
    /// </summary>
    public static readonly Regex regexCarryForwardAll = new Regex(@"(?<carry>\[[^\[\]]*\])|(?<rest>[^\[]+|\[)");

    public static readonly Regex regexCarryForwardCheck = new Regex(@"(?<carry>\[[^\[\]]*\])");

    /// <summary>
    /// A column identifier "(A)" or a column plus "+3+" in a response text.
    /// </summary>
    public static readonly Regex regexGetColumnIdentifiers = new Regex(@"\((?<identifier>[A-Za-z0-9])\)|\+(?<plus>[^+\s]+)\+");

    /// <summary>
    /// Format codes separated by '/', e.g. "SIG5/NANR".
    /// </summary>
    public static readonly Regex regexGetFormats = new Regex(@"\s*(?<format>[^/\s]+/?)\s*");

    /// <summary>
    /// Table arithmetic (white space removed): operator, constant, or table name (plain, 'quoted',
    /// [bracketed], or #name as the arithmetic dialog and the tables file write it).
    /// </summary>
    public static readonly Regex regexTableArith = new Regex(@"(?<control>[-+*/])|(?<constant>\d+(\.\d*)?|\.\d+)|(?<table>'[^']*'|\[[^\]]*\]|[A-Za-z_][^-+*/]*)|#(?<table>[^-+*/]+)");

    /// <summary>
    /// Test definition parts (white space removed): "!(", "(", ")", "+", "*", t/f/r, a comparison
    /// [!]Name=Other (or &gt; &lt;), or an entry test [!][$]Name/spec.
    /// </summary>
    public static readonly Regex regexDefTest = new Regex(
      @"(?<notopen>!\()|(?<control>[()+*])|(?<special>[tfrTFR])(?=$|[)+*])"
      + @"|(?<not>!)?\$?(?<name>[^!()+*/=<>$""]+)(?:(?<compare>[=<>])\$?(?<name2>[^!()+*/=<>$""]+)|/(?<spec>""[^""]*""|[^()+*]+))");

    /// <summary>
    /// Test value specs: a value or range, &gt;value, &lt;value.
    /// </summary>
    public static readonly Regex regexDefTestValue = new Regex(@"^(?<op>[<>])?(?<low>-?(\d+(\.\d*)?|\.\d+))(-(?<high>-?(\d+(\.\d*)?|\.\d+)))?$");

    /// <summary>
    /// Arithmetic definition parts (white space removed): operator or bracket, function of entries
    /// count(A) score(A) min(A,B) max(A,B), constant, or entry name.
    /// </summary>
    public static readonly Regex regexDefArith = new Regex(
      @"(?<control>[-+*/()])|(?<function>count|score|min|max)\((?<args>[^()]*)\)|(?<constant>\d+(\.\d*)?|\.\d+)|\$?(?<entry>[A-Za-z_%][^-+*/(),$]*)",
      RegexOptions.IgnoreCase);
  }
}
