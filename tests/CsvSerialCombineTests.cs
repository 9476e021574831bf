using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Data open of a spreadsheet file whose serial repeats, and Input › Combine of CSV files
    /// written by Convert, followed through the library calls their handlers make.
    /// </summary>
    public class CsvSerialCombineTests
    {
        /// <summary>
        /// A CSV file and a workbook with serials 1,2,3,3,4 open with five records, and Check
        /// logs serial 3 as repeated.
        /// </summary>
        [Fact]
        public void RepeatedSerialOpensAndCheckReportsIt()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDistinct pd = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            File.WriteAllLines(Path.Combine(dir, "wave.csv"), new[] { "Serial,Q1", "1,1", "2,2", "3,1", "3,2", "4,1" });
            DataRecordBlock drb = DataOpenTests.Read(pd, Path.Combine(dir, "wave.csv"));
            // DataRefresh.DataSaveOpenXML
            foreach (DataRecordBlock read in new[] { drb, DataOpenTests.Read(pd, Workbook(drb, Path.Combine(dir, "wave.xlsx"), DataTableOutputScope.WithLocationsAndTotals)) })
            {
                Assert.Equal(5, read.DataTable.Rows.Count);
                Assert.True(read.HasDuplicateSerials);
                Assert.Equal("3", Assert.Single(read.dlLog.DataLogItems, i => i.DataLogItemType == DataLogItemTypes.ErrorDuplicateSerial).SerialAsString);
            }
        }

        /// <summary>
        /// A workbook save (DataRefresh.DataSaveOpenXML, HandleCSV.DataSaveOpenXML): CreateExcelDocument,
        /// without its WPF message box.
        /// </summary>
        static string Workbook(DataRecordBlock drb, string path, DataTableOutputScope dtos)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                doc.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                doc.WorkbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(new CellFormat()));
                OpenXMLHandling.WriteExcelFile(doc, new DataTableOptions { Dtos = dtos, ColumnsOut = drb.ColumnsWithLocations() }, drb.DataSet);
            }
            return path;
        }

        /// <summary>
        /// Data › Convert (DataRefresh) and Combine's save as CSV: the session entries set, then the
        /// records written.
        /// </summary>
        static string Save(DataRecordBlock drb, string path, CSVSaveType how)
        {
            drb.SetSessionZZZ();
            SpreadFileDetails sfdOut = new SpreadFileDetails(false) { StrFullFileName = path, ElLogSpread = new EntryLog(), DlLogSpread = new DataLog("Save", path, 100L) };
            drb.OutputCSVData(DataSelected.AllColumns, false, sfdOut);
            HandleSpread.SaveDataToCSV(sfdOut, how);
            sfdOut.CloseAll();
            return path;
        }

        /// <summary>
        /// FormInputCombine.ScanFiles, with its casts of the session entries, and MakeNewDataFile:
        /// each record (by session and ZZZSEQ) once.
        /// </summary>
        static DataRecordBlock Combine(ProjectDistinct pd, params string[] files)
        {
            var ep = new EntryPositionsZZZ(pd.Pdp);
            var records = new HashSet<string>();
            DataRecordBlock drbCombined = new DataRecordBlock(pd.Pdp);
            drbCombined.MakeDataSet();
            Func<int, int> col = b => drbCombined.ColumnsInData[b - 1];
            foreach (string file in files)
                foreach (DataRow dr in DataOpenTests.Read(pd, file).DataTable.Rows)
                {
                    object[] objs = dr.ItemArray;
                    long serialRead = (long)objs[1];
                    if (records.Add(string.Join("|", (DateTime)objs[col(ep.Base1ZZZTMS)], (DateTime)objs[col(ep.Base1ZZZDTS)], (string)objs[col(ep.Base1ZZZUNS)],
                        (string)objs[col(ep.Base1ZZZCNS)], (int)(long)objs[col(ep.Base1ZZZSEQ)])))
                    {
                        objs[0] = objs[2] = objs[4] = 0;
                        objs[3] = 1;
                        drbCombined.DataTable.Rows.Add(objs);
                    }
                }
            return drbCombined;
        }

        /// <summary>
        /// The small project with the session entries ZZZUNS, ZZZCNS, ZZZSEQ, ZZZDTS and ZZZTMS.
        /// </summary>
        static ProjectDistinct SessionProject()
        {
            ProjectDistinct pd = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            int location = 9;
            foreach (string name in new[] { "ZZZUNS", "ZZZCNS", "ZZZSEQ", "ZZZDTS", "ZZZTMS" })
                pd.Pdp.Entries.Add(new QuestionEntry { Name = name, DataLocation = (location += 8) - 8, DataWidth = 8,
                    AnswerType = name == "ZZZSEQ" ? AnswerType.Integer : name == "ZZZDTS" ? AnswerType.Date : name == "ZZZTMS" ? AnswerType.Time : AnswerType.Character });
            return pd;
        }

        /// <summary>
        /// Two CSV files written by Convert combine into their three records, and the combined
        /// file combines again with one of them, each record kept once.
        /// </summary>
        [Fact]
        public void CsvFilesFromConvertCombineAndTheCombinedFileCombinesAgain()
        {
            ProjectDistinct pd = SessionProject();
            // the first file's records name their user, so its session differs from the second's
            DataRecordBlock first = DataReadTests.ReadRaw(pd.Pdp, "00011   ann", "00022   ann"), second = DataReadTests.ReadRaw(pd.Pdp, "00031");
            string csv1 = Save(first, Path.ChangeExtension(first.DataName, ".csv"), CSVSaveType.RawDataConvert);
            string csv2 = Save(second, Path.ChangeExtension(second.DataName, ".csv"), CSVSaveType.RawDataConvert);

            DataRecordBlock combined = Combine(pd, csv1, csv2);
            Assert.Equal(3, combined.DataTable.Rows.Count);
            string again = Save(combined, Path.Combine(Path.GetDirectoryName(csv1), "combined.csv"), CSVSaveType.ZZZSetQuotes);
            Assert.Equal(new object[] { 1L, 2L, 3L }, Combine(pd, again, csv2).DataTable.Rows.Cast<DataRow>().Select(r => r[1]));
        }

        /// <summary>
        /// Input › Use (WpfDataInput.EndRecord) of three records into an input file, Input › Combine
        /// of it into a master saved as CSV, then of the master with a later download of the input
        /// file (two records more): each record once (the three duplicates ignored), and so when
        /// Combine's workbook of them is combined again with the input file.
        /// </summary>
        [Fact]
        public void MasterCombinesWithALaterDownloadOfItsInputFileEachRecordOnce()
        {
            ProjectDistinct pd = SessionProject();
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, input = Path.Combine(dir, "input.csv");
            foreach (int[] serials in new[] { new[] { 1, 2, 3 }, new[] { 4, 5 } })
            {
                DataRecordBlock drb = new DataRecordBlock(pd.Pdp);
                drb.MakeDataSet();
                InputRecordFile irf = new InputRecordFile(drb, input, true);
                foreach (int serial in serials)
                {
                    DataRow dr = drb.MakeDataRow(new object[] { 0, (long)serial, 0, 0 }, null);
                    drb.DataTable.Rows.Add(dr);
                    drb.SetSessionZZZ(irf.Records + 1 - drb.DataTable.Rows.Count);
                    irf.AddRecord(dr);
                }
                irf.Close();
                if (serials[0] == 1)
                    Save(Combine(pd, input), Path.Combine(dir, "master.csv"), CSVSaveType.ZZZSetQuotes);
            }
            DataRecordBlock combined = Combine(pd, Path.Combine(dir, "master.csv"), input);
            Assert.Equal(new object[] { 1L, 2L, 3L, 4L, 5L }, combined.DataTable.Rows.Cast<DataRow>().Select(r => r[1]));
            string book = Workbook(combined, Path.Combine(dir, "combined.xlsx"), DataTableOutputScope.Columns);
            Assert.Equal(new object[] { 1L, 2L, 3L, 4L, 5L }, Combine(pd, book, input).DataTable.Rows.Cast<DataRow>().Select(r => r[1]));
        }

        /// <summary>
        /// Input › Use adding to an existing data file (WpfDataInput.EndRecord): each record's ZZZSEQ is
        /// its place in the file, after the records already there.
        /// </summary>
        [Fact]
        public void DataEntryIntoAnExistingFileNumbersZZZSEQAfterItsRecords()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { LocationSerial = 1, WidthSerial = 4 };
            foreach (string name in new[] { "ZZZSEQ", "ZZZDTS" })
                pdp.Entries.Add(new QuestionEntry { Name = name, AnswerType = AnswerType.Integer, DataLocation = name == "ZZZSEQ" ? 5 : 9, DataWidth = 4 });
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            for (int session = 0; session < 2; session++)
            {
                DataRecordBlock drb = new DataRecordBlock(pdp);
                drb.MakeDataSet();
                InputRecordFile irf = new InputRecordFile(drb, file, true);
                for (int i = 0; i < 2; i++)
                {
                    DataRow dr = drb.MakeDataRow(new object[] { 0, 1L + irf.Records, 0, 0 }, null);
                    drb.DataTable.Rows.Add(dr);
                    drb.SetSessionZZZ(irf.Records + 1 - drb.DataTable.Rows.Count);
                    irf.AddRecord(dr);
                }
                irf.Close();
            }
            Assert.Equal(new[] { "1", "2", "3", "4" }, File.ReadAllLines(file).Skip(1).Select(l => l.Split(',')[1]));
        }
    }
}
