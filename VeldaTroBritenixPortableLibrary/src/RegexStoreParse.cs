/*
 * Builds a set of regular expressions once, in the static constructor, and exposes them as public
 * static fields for other code to match against text.
 */
using System.Text.RegularExpressions;
namespace VeldaTro.Britenix.Portable.Library
{
    public class RegexStoreParse
    {
        public static Regex regexLocation;
        public static Regex regexLocationWidth;
        public static Regex regexLocationResp;
        public static Regex regexLocationRepeats;
        public static Regex regexName;
        public static Regex regexNameRand;
        public static Regex regexNameText;
        public static Regex regexNameBankText;
        public static Regex regexNameMaxText;
        public static Regex regexNumberText;
        public static Regex regexCommaList;

        static RegexStoreParse()
        {
            // An exception while building a pattern is swallowed, so that field and every field
            // assigned after it stay null.
            try
            {
                // Spaces are literal here. Both alternatives capture a run of non-L characters as
                // "location", and the first also needs a following "L0".
                regexLocation = new Regex(" (?<location>[^L]*)(?:L0) | (?<location>[^L]*)");
                regexLocationWidth = new Regex(" (?<location>[^L]*)L(?<width>.*)");
                regexLocationResp = new Regex("L (?<location>[^/]*)/(?<code>.)");
                // "L 5L3R2" gives location "5", width "3" and repeats "2".
                regexLocationRepeats = new Regex("L (?<location>[^L]*)L(?<width>[^R]*)R(?<repeats>.*)");

                // IgnorePatternWhitespace drops the spaces in these patterns, so "abc [foo]" gives
                // name "foo".
                regexName = new Regex(@"^[^\[]* \[(?<name>[^\]]*)\]", RegexOptions.IgnorePatternWhitespace);
                regexNameRand = new Regex(@"^[^\[]* \[(?<name>[^\]]*)\] \s* (\[(?<rand>.*)\])? ", RegexOptions.IgnorePatternWhitespace);
                regexNameText = new Regex(@"^[^\[]* \[(?<name>[^\]]*)\]  (?<text>.*)", RegexOptions.IgnorePatternWhitespace);
                // "x [n] (#3) hi" gives bank "3" and text "hi". The text must not start with "(".
                regexNameBankText = new Regex(@"^ [^\[]* \[(?<name>[^\]]*)\] \s* (\(\#(?<bank>\d*)\))? \s* (?<text>[^\(]{1}.*)", RegexOptions.IgnorePatternWhitespace);
                regexNameMaxText = new Regex(@"^ [^\[]* \[(?<name>[^\]]*)\] \s* (\((?<max>\d*)\))? \s* (?<text>[^\(]{1}.*)", RegexOptions.IgnorePatternWhitespace);
                regexNumberText = new Regex(@"^X I (?<number>[^ ]+)(?<text>(.*)?)");
                // Each item must end with a comma or ")", so a final item with neither is not
                // matched.
                regexCommaList = new Regex(@"(?<item>[^,\)]*)(?:[,\)])");
            }
            catch
            {

            }
        }

        public RegexStoreParse()
        {
        }
    }
}
