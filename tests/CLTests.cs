/*
 * Tests that write a script into a new temporary folder, run the pre-processor on it with no
 * project and silently, then read the expanded output file or the log. They cover loop expansion,
 * an END with no DO, SLE text on a stepped loop, and a data set declared with its length.
 */
using System.IO;
using VeldaTro.Britenix.CL;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The CL pre-processor run the way the Run PP menu runs it (Companion.CLRunInternalPP).
    /// </summary>
    public class CLTests
    {
        private static bool RunPP(string script, out CLDetails cl)
        {
            // A random folder keeps runs apart; nothing here deletes it afterwards.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "setup.stp");
            File.WriteAllText(file, script);
            cl = new CLDetails { Pdp = null, StrScriptFullName = file, Silent = 1 };
            // Initialisation comes before PP_NoCompile, whose result is what each test asserts.
            PP_Main.PP_Initialise(cl, false);
            return PP_Main.PP_NoCompile(cl);
        }

        [Fact]
        public void PreProcessorExpandsALoopIntoTheStpnFile()
        {
            // DO i=1:3 repeats its body for 1, 2 and 3; the two control lines pass through
            // unchanged.
            Assert.True(RunPP("start control,\r\nfinish control,\r\n[*DO i=1:3]line [i]\r\n[*END i]\r\n", out CLDetails cl));
            Assert.Equal(Path.Combine(cl.StrSetupDir, "setup.stpn"), cl.StrPPOutFullName);
            string output = File.ReadAllText(cl.StrPPOutFullName).Replace("\r\n", "\n");
            Assert.Equal("start control,\nfinish control,\nline 1\nline 2\nline 3\n", output);
        }

        [Fact]
        public void UnmatchedEndFailsAndIsLogged()
        {
            Assert.False(RunPP("x [*END j]\r\n", out CLDetails cl));
            string log = File.ReadAllText(cl.StrLogFullName);
            Assert.Contains(">>PP Error: Faulty loop", log);
            // Position 9, counted from 1, is the j in "x [*END j]".
            Assert.Contains("line 1, position 9", log);
        }

        [Fact]
        public void SleTextIsLeftOutOnTheLastPassOfASteppedLoop()
        {
            // DO i=1:4:2 steps by 2, giving 1 and 3; the text after [*SLE] appears on each pass
            // but the last, hence "1, 3".
            Assert.True(RunPP("start control,\r\nfinish control,\r\n[*DO i=1:4:2][i][*SLE], [*END i]\r\n", out CLDetails cl));
            Assert.EndsWith("\n1, 3\n", File.ReadAllText(cl.StrPPOutFullName).Replace("\r\n", "\n"));
        }

        [Fact]
        public void DataSetDeclaredWithItsLengthGivesItsItems()
        {
            // L=2 declares two items, x and y, read back as d.1 and d.2.
            Assert.True(RunPP("start control,\r\nfinish control,\r\n[*DATA d(L=2)=x,y][d.1] [d.2]\r\n", out CLDetails cl));
            Assert.EndsWith("\nx y\n", File.ReadAllText(cl.StrPPOutFullName).Replace("\r\n", "\n"));
        }
    }
}
