using System;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Stubs
{
    /// <summary>
    /// A plain stand-in for the CL engine (CompanionCL64.exe / CompanionCL.exe), another program of
    /// the maker that is not in the repository. Companion starts it (CodeRunCL.NowRunCL) with the
    /// arguments "Companion", a check string and the quoted script path. It reads the script, writes
    /// "&lt;script&gt; Log.txt" naming what it read (its sections, definitions and tables) and exits
    /// with 0. It computes no tables and writes no "&lt;script&gt; Tables.csv".
    /// </summary>
    public static class CompanionCL
    {
        /// <summary>
        /// Words that start a definition or a table in the script that CreateSTP writes.
        /// </summary>
        private static readonly string[] Named = { "question ", "variable ", "filter ", "table ", "grid ", "arith ", "header ", "footer " };

        /// <summary>
        /// Reads the script named by the third argument and writes the log beside it.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3)
                return 1;
            string strScript = args[2];
            StringBuilder sbLog = new StringBuilder();
            sbLog.AppendLine("CL stand-in: no tables are computed");
            sbLog.AppendLine("Check " + args[1]);
            sbLog.AppendLine("Script " + strScript);
            string[] lines = File.ReadAllLines(strScript);
            foreach (string line in lines)
            {
                string strLine = line.Trim();
                if (strLine.StartsWith("start ", StringComparison.OrdinalIgnoreCase))
                    sbLog.AppendLine(strLine.TrimEnd(','));
                else
                {
                    foreach (string strWord in Named)
                    {
                        // A table's "filter (definition)" names nothing.
                        if (strLine.StartsWith(strWord, StringComparison.OrdinalIgnoreCase) && !strLine.Substring(strWord.Length).StartsWith("("))
                        {
                            int end = strLine.IndexOfAny(new[] { ' ', ',' }, strWord.Length);
                            sbLog.AppendLine("  " + (end < 0 ? strLine : strLine.Substring(0, end)));
                            break;
                        }
                    }
                }
            }
            sbLog.AppendLine("Read " + lines.Length.ToString() + " lines");
            File.WriteAllText(Path.ChangeExtension(strScript, null) + " Log.txt", sbLog.ToString(), new UTF8Encoding(true));
            return 0;
        }
    }
}
