using System;
using System.Data;
using System.IO;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Input › Use: a record entered through the data entry window (WpfDataInput and its input
    /// controls), followed through the library calls they make.
    /// </summary>
    public class DataEntryTests
    {
        [Fact]
        public void CharacterAnswerIsAcceptedAndWrittenWithTheSessionFields()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { LocationSerial = 1, WidthSerial = 4 };
            QuestionEntry q = new QuestionEntry { Name = "Q1", Text = "Name", AnswerType = AnswerType.Character, DataLocation = 5, DataWidth = 8 };
            pdp.Entries.Add(q);
            pdp.Entries.Add(new QuestionEntry { Name = "ZZZSEQ", AnswerType = AnswerType.Integer, DataLocation = 13, DataWidth = 4 });
            pdp.Entries.Add(new QuestionEntry { Name = "ZZZDTS", AnswerType = AnswerType.Integer, DataLocation = 17, DataWidth = 8 });
            pdp.Entries.Add(new QuestionEntry { Name = "ZZZUNS", AnswerType = AnswerType.Character, DataLocation = 25, DataWidth = 40 });
            DataRecordBlock drb = new DataRecordBlock(pdp);
            drb.MakeDataSet();
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            InputRecordFile irf = new InputRecordFile(drb, file, true);
            DataRow dr = drb.MakeDataRow(new object[] { 0, 1L, 0, 0 }, null);
            int c = drb.ColumnsInData[0];
            InputEntryInfo iei = new InputEntryInfo(0, InputEntryStatus.Untouched, dr[c]);

            // the character control's GetValueNow on "Zeta" (the window's InputRecordInfo names
            // System.Device, which Mono lacks), then the window's NextEntry and EndRecord
            Assert.Equal(DataLogItemTypes.CorrectValue, q.IsValidValue("Zeta"));
            iei.ReplaceQuestionValue(0, InputEntryStatus.AnswerError, "Zeta");
            dr[c] = InputRecordFile.ToData(drb.DataTable.Columns[c].DataType, iei.ievCurrent.ObjectValue);
            drb.DataTable.Rows.Add(dr);
            drb.SetSessionZZZ();
            irf.AddRecord(dr);
            irf.Close();
            Assert.Equal("1,Zeta,1," + DateTime.Now.ToString("yyyyMMdd") + "," + Environment.UserName, File.ReadAllLines(file)[1]);
        }
    }
}
