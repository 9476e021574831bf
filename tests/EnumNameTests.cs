using System.IO;
using System.Linq;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Answer types as the question and variable forms give them, and enum names with aliases.
    /// </summary>
    public class EnumNameTests
    {
        /// <summary>
        /// Each type of the question form's combo (9 items) and the variable form's (5), index + 1,
        /// goes through the .qdf and comes back the same and inside its combo; the entry list
        /// shows a type by its own name.
        /// </summary>
        [Fact]
        public void FormAnswerTypesGoThroughTheProjectFile()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { ProjectTitle = "Types", LocationSerial = 1, WidthSerial = 4 };
            for (int i = 0; i < 9; i++)
                pdp.Entries.Add(new QuestionEntry { Name = "Q" + i, Text = "Q", AnswerType = (AnswerType)(i + 1), DataLocation = i < 8 ? 5 + 10 * i : 0, DataWidth = i < 8 ? 6 : 0 });
            for (int i = 0; i < 5; i++)
                pdp.Entries.Add(new VariableEntry { Name = "V" + i, Text = "V", AnswerType = (AnswerType)(short)(i + 1), StoreInData = true, DataLocation = 100 + 10 * i, DataWidth = 6 });
            ProjectFileTests.Save(Path.Combine(dir, "t.qdf"), pdp);
            EntryLog log = new EntryLog();
            ProjectDetailsPortable back = ProjectFileTests.Load(Path.Combine(dir, "t.qdf"), log).Pdp;

            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(pdp.Entries.Select(e => e.Name + " " + (int)e.AnswerType + " " + e.DataLocation + "L" + ((QueVarEntry)e).DataWidth),
                         back.Entries.Select(e => e.Name + " " + (int)e.AnswerType + " " + e.DataLocation + "L" + ((QueVarEntry)e).DataWidth));
            Assert.All(back.Entries, e => Assert.InRange((int)e.AnswerType - 1, 0, e is VariableEntry ? 4 : 8));

            Assert.Equal("Question (Character)", back.Entries[4].ToStringType());
        }
    }
}
