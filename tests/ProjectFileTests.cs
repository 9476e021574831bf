/*
 * Builds a small project in code and round-trips it through .qdf files. SmallProject is shared
 * with other tests. Save names the project after its file, writes it with
 * QDFParsingClass.SaveToProjectFile and returns the written text. Load clears a new
 * ProjectDistinct, sets its path and name from the file and reads it, reporting problems to the
 * given EntryLog. The tests check that fields survive a save and a load and that a second save
 * writes the same text apart from the name. They also cover the listed codes of an integer
 * question and the parsing and checking of table format strings.
 */
using System.IO;
using System.Linq;
using System.Text;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// A project saved as a .qdf file through QDFParsingClass reads back the same, as the program's
    /// SaveQDF and LoadQDF do it.
    /// </summary>
    public class ProjectFileTests
    {
        /// <summary>
        /// Serial in columns 1-4, Q1 a single in column 5 and Q2 a multi of three codes in 6-8.
        /// </summary>
        internal static ProjectDetailsPortable SmallProject()
        {
            // The serial takes columns 1-4, so the questions start at column 5; StrGlobalFormats
            // is one of the fields the round trip checks.
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { ProjectTitle = "Small", LocationSerial = 1, WidthSerial = 4, StrGlobalFormats = "DPS2" };
            pdp.Entries.Add(Question("Q1", "Gender", AnswerType.Single, 5, 0, "Male", "Female"));
            // Q2 starts at column 6 with 3 repeats, one per response.
            pdp.Entries.Add(Question("Q2", "Brands used", AnswerType.Multi, 6, 3, "Alpha", "Beta", "Gamma"));
            return pdp;
        }

        /// <summary>
        /// Makes the response list, adds the texts in their given order, numbers them with
        /// AllocateResponseNumbers once all are in, and only then sets the default width.
        /// </summary>
        static QuestionEntry Question(string name, string text, AnswerType at, int location, int repeats, params string[] responses)
        {
            QuestionEntry q = new QuestionEntry { Name = name, Text = text, AnswerType = at, DataLocation = location, DataRepeats = repeats };
            q.ResponseListMake();
            foreach (string r in responses)
                q.ResponseList.Add(new QuestionResponse { Text = r });
            q.AllocateResponseNumbers();
            q.SetDefaultWidth();
            return q;
        }

        /// <summary>
        /// Overwrites any file at path, writing UTF-8 with a byte-order mark, and sets
        /// pdp.ProjectName as a side effect; that name appears in the written text.
        /// </summary>
        internal static string Save(string path, ProjectDetailsPortable pdp)
        {
            using (StreamWriter sw = new StreamWriter(path, false, new UTF8Encoding(true, false)))
            {
                pdp.ProjectName = Path.GetFileNameWithoutExtension(path);
                QDFParsingClass.SaveToProjectFile(sw, pdp, 0);
            }
            // Read only after the writer is disposed, so the returned text holds everything
            // written.
            return File.ReadAllText(path);
        }

        /// <summary>
        /// ClearAll runs before the path and name are set. The reader detects the encoding from a
        /// byte-order mark, which matches the one Save writes.
        /// </summary>
        internal static ProjectDistinct Load(string path, EntryLog log)
        {
            ProjectDistinct pd = new ProjectDistinct();
            pd.ClearAll();
            GeneralProject.SetProjectFullPath(pd.Pdp, path);
            pd.Pdp.ProjectName = Path.GetFileNameWithoutExtension(path);
            using (StreamReader sr = new StreamReader(path, true))
                QDFParsingClass.LoadFromProjectFile(log, sr, pd);
            return pd;
        }

        [Fact]
        public void SavedProjectReadsBackEqualAndSavesAgainTheSame()
        {
            // Each test gets its own random temp folder, so names such as small.qdf do not clash.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDetailsPortable pdp = SmallProject();
            string first = Save(Path.Combine(dir, "small.qdf"), pdp);
            EntryLog log = new EntryLog();
            ProjectDetailsPortable back = Load(Path.Combine(dir, "small.qdf"), log).Pdp;

            Assert.Empty(log.EntryLogFaults);
            Assert.Equal("DPS2", back.StrGlobalFormats);
            Assert.Equal("Small", back.ProjectTitle);
            Assert.Equal(new[] { 1, 4 }, new[] { back.LocationSerial, back.WidthSerial });
            Assert.Equal(2, back.Entries.Count);
            for (int i = 0; i < 2; i++)
            {
                // Assert.IsType also fails if a loaded entry comes back as another entry type.
                QuestionEntry q = (QuestionEntry)pdp.Entries[i], b = Assert.IsType<QuestionEntry>(back.Entries[i]);
                Assert.Equal(new object[] { q.Name, q.Text, q.AnswerType, q.DataLocation, q.DataWidth, q.DataRepeats },
                             new object[] { b.Name, b.Text, b.AnswerType, b.DataLocation, b.DataWidth, b.DataRepeats });
                // Each response's number and text are joined, so both the order and the numbering
                // must match.
                Assert.Equal(q.ResponseList.Select(r => r.ResponseNumber + r.Text), b.ResponseList.Select(r => r.ResponseNumber + r.Text));
            }
            // The second save names the project "again", which the text shows as [again]; after
            // swapping it for [small], every other character must equal the first save.
            Assert.Equal(first, Save(Path.Combine(dir, "again.qdf"), back).Replace("[again]", "[small]"));
        }

        [Fact]
        public void IntegerQuestionListedCodesAreSavedAndReadBack()
        {
            string qdf = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "codes.qdf");
            ProjectDetailsPortable pdp = SmallProject();
            // An integer with the valid range 18-65 and two listed codes, 98 and 99, that lie
            // outside that range.
            QuestionEntry q3 = new QuestionEntry { Name = "Q3", Text = "Age", AnswerType = AnswerType.Integer, DataLocation = 9, DataWidth = 2, ValidRangeLow = "18", ValidRangeHigh = "65" };
            q3.ResponseListMake();
            q3.ResponseList.AddRange(new[] { new QuestionResponse { Text = "Don't know", InputKey = "98" }, new QuestionResponse { Text = "Refused", InputKey = "99" } });
            pdp.Entries.Add(q3);

            // The saved line holds the range as 18<>65 followed by the input keys of the listed
            // codes.
            Assert.Contains("S E V 18<>65 98 99", Save(qdf, pdp));
            QuestionEntry back = (QuestionEntry)Load(qdf, new EntryLog()).Pdp.Entries[2];
            Assert.Equal(new[] { "98", "99" }, back.ResponseList.OfType<QuestionResponse>().Select(r => r.InputKey));
        }

        [Fact]
        public void TableFormatsReadIntoSettingsAndRejectUnknownCodes()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            EntryLog log = new EntryLog();
            // Three slash-separated codes, which the asserts below read as a numeric, a boolean
            // and a character setting, in that order.
            FormatSettingList good = new FormatSettingList("DPS2/NATN/CAZ'*'");
            // A true result with no logged faults shows that all three codes were recognised.
            Assert.True(CheckTablesClass.CheckFormats(log, pdp, "T1", TableWhereFormat.TablesGlobal, 1, good));
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(2, ((FormatSettingNumeric)good[0]).ValueLong);
            Assert.False(((FormatSettingBoolean)good[1]).ValueBool);
            Assert.Equal('*', ((FormatSettingCharacter)good[2]).ValueChar);

            // DPS2 passed above, so the two faults the test expects come from XYZ1 and ABF, and
            // either one marks the whole list Faulty.
            FormatSettingList bad = new FormatSettingList("DPS2/XYZ1/ABF");
            CheckTablesClass.CheckFormats(log, pdp, "T1", TableWhereFormat.TablesGlobal, 1, bad);
            Assert.Equal(DefStatus.Faulty, bad.FormatStatus);
            Assert.Equal(2, log.EntryLogFaults.Count);
        }
    }
}
