/*
 * Reads a CSV data file as the data reader does, changes one answer, writes the records back over
 * the same file and releases it, then builds text-to-response variables from character answers.
 * ReadCsv serves every read in the first test, including the final read back. That test runs the
 * read, edit, write and release cycle twice on one file, so the second pass only works if the
 * first pass left the file readable and released. The second test scans each of the data's entries
 * and inserts one variable after each character question it keeps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Data › Update: the records read, edited in the view and written back over their own file
    /// by the calls Companion.DataViewDataContinue makes, and the file released by DataOpenThen.
    /// </summary>
    public class DataUpdateTests
    {
        /// <summary>
        /// A CSV data file opened for update as UserControlDataRead reads it.
        /// </summary>
        static DataFileData ReadCsv(ProjectDistinct pd, string csv)
        {
            // HowManyUpdating starts at 1 so that StopUsingFile can be seen bringing it back to 0
            // after the write.
            DataFileData dfd = new DataFileData(csv, DataEditChecks.None) { HowManyUpdating = 1 };
            dfd.GetFileTypeFromSuffix();
            dfd.drb = new DataRecordBlock(pd.Pdp) { DataName = csv };
            // The spread details take their file kind from the name; the file is then opened,
            // loaded into a data set, its columns checked, the record table made and filled by
            // CSVGetData.
            dfd.drb.sfd = new SpreadFileDetails(false) { StrFullFileName = csv, ElLogSpread = new EntryLog("Load", csv), CftSpread = HandleSpread.GetSpreadFileType(csv) };
            Assert.True(SpreadDataTools.OpenSpreadData(pd.Pdp, dfd.drb.sfd));
            SpreadDataTools.LoadSpreadFileToDataSet(dfd.drb.sfd);
            dfd.drb.CSVCheckColumns(false);
            dfd.drb.MakeDataSet();
            dfd.drb.dlLog = new DataLog("Load", csv, 1000L);
            dfd.drb.CSVGetData();
            return dfd;
        }

        [Fact]
        public void UpdateOfCsvKeepsTheEditAndTheKindTwiceInARow()
        {
            ProjectDistinct pd = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            string csv = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "data.csv");
            // Two records with serials 3 and 5; the second has Q1 = 2, so the first pass writes 1
            // and the second pass writes 2 back.
            File.WriteAllLines(csv, new[] { "Serial,Q1,Q2", "3,1,2", "5,2,1" });
            foreach (int q1 in new[] { 1, 2 })
            {
                DataFileData dfd = ReadCsv(pd, csv);
                DataRecordBlock drb = dfd.drb;
                // Rows[1] is serial 5 and ColumnsInData[0] is Q1's column.
                drb.DataTable.Rows[1][drb.ColumnsInData[0]] = q1;
                // DataViewDataContinue for a .csv, then DataOpenThen's release.
                Assert.Equal(DataFileType.UnicodeType, DataGeneral.GetFileTypeFromName(drb.DataName, out _));
                Assert.True(RawDataTools.LockRawFile(drb, DataFileType.UnicodeType, out _, out _));
                drb.OutputCSVData(DataSelected.None, false, drb.sfd);
                // The count returned is the number of records written, 2 here.
                Assert.Equal(2L, HandleSpread.SaveDataToCSV(drb.sfd, CSVSaveType.RawData));
                CompanionTools.StopUsingFile(dfd, true);
                Assert.Equal(0, dfd.HowManyUpdating);
                // DataOpenThen sets the entry dead and calls ClearDead while a Data summary views it: records kept till it lets go
                DataFileDataCollection dfdc = new DataFileDataCollection { dfd };
                // While HowManyViewing is 1 the dead entry keeps its records; only at 0 does
                // ClearDead drop drb.
                dfd.HowManyViewing = 1; dfd.drs = DataReadStatus.Dead; dfdc.ClearDead();
                Assert.NotNull(drb.DataTable);
                dfd.HowManyViewing = 0; dfdc.ClearDead();
                Assert.Null(dfd.drb);
            }
            // The header line survives both rewrites.
            Assert.Equal("Serial,Q1,Q2", File.ReadAllLines(csv)[0]);
            DataRecordBlock back = ReadCsv(pd, csv).drb;
            // The second pass's value, 2, is what reads back, so each write replaced the file's
            // contents.
            Assert.Equal(5L, back.DataTable.Rows[1][(int)DataConstants.ColumnSerial]);
            Assert.Equal(2L, System.Convert.ToInt64(back.DataTable.Rows[1][back.ColumnsInData[0]]));
        }

        /// <summary>
        /// Input › Text to response: the loop of Companion.DataTextToVariablesContinue over a copy
        /// of the data's entries, while the variables go into the project's list.
        /// </summary>
        [Fact]
        public void TextToResponseAddsAVariableForEachOfTwoTextQuestions()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new QuestionEntry { Name = "C1", Text = "Why?", AnswerType = AnswerType.Character, DataLocation = 9, DataWidth = 5 });
            pdp.Entries.Add(new QuestionEntry { Name = "C2", Text = "Where?", AnswerType = AnswerType.Character, DataLocation = 14, DataWidth = 5 });
            // C1 holds Zeta, Beta, Zeta and C2 holds Rome, Oslo and a blank.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 Zeta Rome ", "000212  Beta Oslo ", "00032   Zeta      ");
            // Companion.DataTextToVariablesContinue, with the record block read for the project.
            drb.CountDataResponses(DataCountType.OnlyHighestValidValue);
            EntryLog log = new EntryLog();
            // Looping over a copy keeps i aligned with ColumnsInData and dracArray while variables
            // are inserted into the project's list.
            List<Entry> dataEntries = new List<Entry>(drb.PdpForData.Entries);
            for (int i = 0; i < dataEntries.Count; i++)
            {
                QuestionEntry question = dataEntries[i] as QuestionEntry;
                // Entries with no data column, of another answer type, or with no valid value are
                // skipped, so Q1 and Q2 get no variable.
                if (drb.ColumnsInData[i] <= 0 || question?.AnswerType != AnswerType.Character || !(drb.dracArray[i]?.AnyValidValue > 0L))
                    continue;
                List<DataRecordAnswerText> answerTexts = new List<DataRecordAnswerText>(drb.dracArray[i].TextValues.Values);
                // Sorting orders the responses as the asserts expect: Beta before Zeta, Oslo
                // before Rome; the repeated Zeta gives one response and the blank gives none.
                answerTexts.Sort();
                VariableEntry variable = new VariableEntry { Name = "V" + question.Name, Text = question.Text, AnswerType = AnswerType.NumberOrText, IgnoreCase = true };
                variable.ResponseListMake();
                ((List<Entry>)pdp.Entries).Insert(pdp.EntryFindEntryBase1(question.Name), variable);
                foreach (DataRecordAnswerText answerText in answerTexts)
                {
                    VariableResponse response = new VariableResponse { Text = answerText.StrFirst, dtc = new DefTestCollection() };
                    response.dtc.Add(new DefTestCharacter(question.Name, false, answerText.StrFirst));
                    response.dtc.ReplaceSyntax();
                    // Each response's filter is built against the project, and any fault goes to
                    // log, which must stay empty.
                    CheckFilterClass.CheckBuildFilter(log, pdp, response.dtc);
                    variable.ResponseList.Add(response);
                }
                // Numbers are allocated once all of the variable's responses are in.
                variable.AllocateResponseNumbers();
            }
            Assert.Equal(new[] { "Q1", "Q2", "C1", "VC1", "C2", "VC2" }, pdp.Entries.Select(e => e.Name));
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(new[] { "Beta", "Zeta" }, ((VariableEntry)pdp.Entries[3]).ResponseList.Select(r => r.Text));
            Assert.Equal(new[] { "Oslo", "Rome" }, ((VariableEntry)pdp.Entries[5]).ResponseList.Select(r => r.Text));
        }
    }
}
