using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The data enum names that one side sets and the other tests meet as one member.
    /// </summary>
    public class EnumDataTests
    {
        /// <summary>
        /// Data open and save kinds: the first open is free, each handler's reason reaches its
        /// continue step, each read request a branch of UserControlDataRead.DataReadStart, the
        /// multi export kinds reshape the multis in HandleExports, each save kind writes its file,
        /// an .xlsx is read as a workbook and read data is used at once.
        /// </summary>
        [Fact]
        public void DataOpenAndSaveKindsReachTheirBranches()
        {
            // Companion.wodfInProgress starts at default and is reset to these; OpenDataFileGeneral is free only at none.
            foreach (WhyOpeningDataFile reset in new[] { default(WhyOpeningDataFile), WhyOpeningDataFile.None, WhyOpeningDataFile.BLANK, WhyOpeningDataFile.DoNotOpen })
                Assert.Equal(WhyOpeningDataFile.none, reset);
            // What the handlers set against what formDO_DataOpenFinished tests.
            Assert.Equal(new[] { WhyOpeningDataFile.analysisFile, WhyOpeningDataFile.dataViewCombinations, WhyOpeningDataFile.dataTextToVariables,
                WhyOpeningDataFile.multiCombinations, WhyOpeningDataFile.dataExportCodeFile, WhyOpeningDataFile.dataToAnother },
                new[] { WhyOpeningDataFile.MakingAnalysis, WhyOpeningDataFile.ReportCrossTabTxt, WhyOpeningDataFile.ReadThenWriteDataDirectEdit,
                WhyOpeningDataFile.ReportTableCombinations, WhyOpeningDataFile.ExportedCodingSelected, WhyOpeningDataFile.ExportedData_Data });
            // Companion_Runtime: Save SPSS and Save Triple-S (no data load) write their syntax.
            Assert.Equal(WhyOpeningDataFile.DATA_EXPORTSINGLE, WhyOpeningDataFile.exportSPSS);
            Assert.Equal(WhyOpeningDataFile.DATA_EXPORT3SIG, WhyOpeningDataFile.exportTripleS);
            Assert.Equal(WhyOpeningDataFile.ReflectIntegration_SSS, WhyOpeningDataFile.exportTripleS);

            // The read requests that callers pass reach a branch of DataReadStart, not its throw.
            DataReadRequest[] branches = { DataReadRequest.PrepareFile, DataReadRequest.ChooseFileToRead, DataReadRequest.StartLoadingThese,
                DataReadRequest.MakeResultsFiles, DataReadRequest.OneFileFromOnline, DataReadRequest.OfficeMoving, DataReadRequest.VerbatimCheck };
            foreach (DataReadRequest drr in new[] { DataReadRequest.normal, DataReadRequest.Open, DataReadRequest.NotUsed, DataReadRequest.FlexibleSingle,
                DataReadRequest.ReloadSingle, DataReadRequest.Reload, DataReadRequest.Existing, DataReadRequest.Selected, DataReadRequest.Summary,
                DataReadRequest.Append, DataReadRequest.ReloadForOutput, DataReadRequest.ReadFileWholeForce, DataReadRequest.LoadData, DataReadRequest.FilePartOpenAll })
                Assert.Contains(drr, branches);
            Assert.Equal(DataReadRequest.NamedFileToLoad, DataReadRequest.ReadToCombine);

            // Export to singles and SPSS with grids, as ExportWithDataContinue passes them on.
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            drb.CountDataResponses(DataCountType.APPLY);
            foreach (var kind in new[] { (WhyOpeningDataFile.exportSinglesNative, "Q1 Q2_1 Q2_2 Q2_3 Q2"), (WhyOpeningDataFile.exportSPSSWithGrids, "Q1 Q2_1 Q2_2 Q2") })
            {
                ProjectDetailsPortable pdpOut = null;
                DataRecordBlock drbOut = null;
                HandleExports.ReformProjectMultis(new EntryLog(), "x.qdf", pdp, kind.Item1, drb, ref pdpOut, ref drbOut);
                Assert.Equal(kind.Item2, string.Join(" ", pdpOut.Entries.Select(e => e.Name)));
            }

            // Read and checked data is used at once: Finish in the export window goes ahead.
            DataFileData dfd = new DataFileData("none.asc", DataEditChecks.None) { drb = drb, dcp = DataCheckProgress.Checked };
            Assert.Equal(UseDataAnswer.GoAhead, dfd.UseDataNow(false));
            // A read the user stopped (as UserControlDataRead marks it) counts as partial.
            dfd.drs = DataReadStatus.HasInternalErrors;
            Assert.Equal(UseDataAnswer.ReloadWhole, dfd.UseDataNow(true));

            // HandleSpread.SaveDataToCSV with the kind each caller passes.
            string dir = Path.GetDirectoryName(drb.DataName);
            DataTable dt = new DataTable("d");
            dt.Columns.Add("Q1");
            dt.Rows.Add("2");
            foreach (CSVSaveType cst in new[] { CSVSaveType.RawDataConvert, CSVSaveType.AsCSV, CSVSaveType.directNew, CSVSaveType.CSV_SN_NV,
                CSVSaveType.RESPSONSE, CSVSaveType.ZZZSetQuotes, CSVSaveType.CombineFilesVerbatim, CSVSaveType.UseForSpreadData, CSVSaveType.ExportTable,
                CSVSaveType.Weighting, CSVSaveType.With_VeldaTro_ProjectName, CSVSaveType.tempNew, CSVSaveType.compressN, CSVSaveType.SeparatedValueForm })
            {
                string csv = Path.Combine(dir, cst + ".csv");
                File.WriteAllText(csv, "old");
                SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = csv, DtInUse = dt, ElLogSpread = new EntryLog() };
                if (cst == CSVSaveType.tempNew)
                    sfd.FsSpread = new FileStream(csv, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                Assert.Equal(1L, HandleSpread.SaveDataToCSV(sfd, cst));
                sfd.CloseAll();
                if (sfd.MsSpread != null)
                    Assert.NotEqual(0L, sfd.MsSpread.Length);
                else
                    Assert.Equal(new[] { "Q1", "2" }, File.ReadAllLines(csv));
            }

            // DataRefresh picks its writer by the output name; the raw writer's kind is one the
            // refresh and convert steps accept for the project's format.
            Assert.Equal(new[] { DataFileType.BinaryType, DataFileType.UnicodeType, DataFileType.OpenXMLType },
                new[] { "o.cba", "o.csv", "o.xlsx" }.Select(n => DataGeneral.GetFileTypeFromName(n, out _)).ToArray());
            foreach (var raw in new[] { ("o.cba", new[] { RawDataTypes.VELDATRO, RawDataTypes.Quantum, RawDataTypes.IBMOLD }), ("o.asc", new[] { RawDataTypes.Unicode, RawDataTypes.UTF8 }) })
                using (RawDataDetails rdd = new RawDataDetails(pdp))
                {
                    Assert.True(rdd.RawDataOpenWrite(Path.Combine(dir, raw.Item1), new DataLog("Save", raw.Item1, 100L), out RawDataTypes rdt));
                    Assert.Contains(rdt, raw.Item2);
                }

            // A workbook is read through the Open XML reader, not as delimited text.
            string xlsx = Path.Combine(dir, "book.xlsx");
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(xlsx, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                doc.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                doc.WorkbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(new CellFormat()));
                OpenXMLHandling.WriteExcelFile(doc, new DataTableOptions { Dtos = DataTableOutputScope.AllCol }, new DataSet { Tables = { dt.Copy() } });
            }
            Assert.Equal(DataFileType.excel, DataGeneral.GetFileTypeFromName(xlsx, out _));
            SpreadFileDetails book = new SpreadFileDetails(false) { StrFullFileName = xlsx, ElLogSpread = new EntryLog(), CftSpread = HandleSpread.GetSpreadFileType(xlsx) };
            SpreadDataTools.LoadSpreadFileToDataSet(book);
            Assert.False(book.ElLogSpread.HasContents);
            Assert.Equal("2", book.DsSpread.Tables[0].Rows[0][0].ToString());
        }

        /// <summary>
        /// Answer types and location treatments as the forms set them go through the .qdf and come
        /// back the same, a carry-forward to a multi is accepted and the SPSS export writes the
        /// character answer.
        /// </summary>
        [Fact]
        public void AnswerTypesGoThroughTheProjectFileAndExport()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The question form's Character text and Verbatim text, and HandleSample's key column.
            pdp.Entries.Add(new QuestionEntry { Name = "CH", Text = "Why [Q2]?", AnswerType = AnswerType.Character, DataLocation = 9, DataWidth = 5 });
            pdp.Entries.Add(new QuestionEntry { Name = "VB", Text = "Comments", AnswerType = AnswerType.Verbatim, DataLocation = 14, DataWidth = 20 });
            pdp.Entries.Add(new QuestionEntry { Name = "IN", Text = "Key", AnswerType = AnswerType.Input, DataLocation = 34, DataWidth = 6 });
            // Edit › Paste combined: one variable with an option for each response copied.
            VariableEntry combined = new VariableEntry { Name = "VCombined1", Text = "VCombined1", AnswerType = AnswerType.AsText };
            combined.ResponseListMake();
            foreach (Response r in ((QueVarEntry)pdp.Entries[0]).ResponseList)
                combined.ResponseList.Add(pdp.MakeVariableResponseFrom(pdp.Entries[0], r));
            // A text answer gives one option, "answered" (as EntryPasteCombine adds it).
            foreach (Entry e in pdp.Entries.Where(e => e.AnswerType == AnswerType.AsCurrency))
                combined.ResponseList.Add(new VariableResponse { Text = e.Text, dtc = new DefTestCollection(new DefTestEntry(e.Name, true, DefTestTypes.AsCurrency)) });
            combined.AllocateResponseNumbers();
            pdp.Entries.Add(combined);
            // The three settings of the global dialog's locations.
            foreach (DataLocationTreatments dlt in new[] { DataLocationTreatments.Automatic, DataLocationTreatments.Manual, DataLocationTreatments.ProjectFile })
            {
                pdp.DataLocationTreatment = dlt;
                ProjectFileTests.Save(Path.Combine(dir, "p.qdf"), pdp);
                EntryLog log = new EntryLog();
                ProjectDetailsPortable back = ProjectFileTests.Load(Path.Combine(dir, "p.qdf"), log).Pdp;
                Assert.Empty(log.EntryLogFaults);
                Assert.Equal(dlt, back.DataLocationTreatment);
                Assert.Equal(pdp.Entries.Select(e => e.Name + " " + e.AnswerType + " " + e.DataLocation + "L" + ((QueVarEntry)e).DataWidth),
                             back.Entries.Select(e => e.Name + " " + e.AnswerType + " " + e.DataLocation + "L" + ((QueVarEntry)e).DataWidth));
                Assert.Equal(new[] { "Male", "Female", "Why [Q2]?", "Key" }, ((QueVarEntry)back.Entries.Last()).ResponseList?.Select(r => r.Text));
            }

            EntryLog check = new EntryLog();
            CheckEntryClass.CheckBuildAll(false, check, pdp);
            Assert.DoesNotContain(check.EntryLogFaults, f => f.Problem == AllTexts.ERR_Carry_Reference);

            string sps = Path.Combine(dir, "p.sps");
            EntryLog spsLog = new EntryLog();
            HandleExports.SaveToSPSSFile(spsLog, sps, Path.Combine(dir, "p.asc"), pdp, WhyOpeningDataFile.exportSPSS, Encoding.UTF8, false);
            string[] lines = File.ReadAllLines(sps);
            Assert.Contains("CH 9-13 (A)", lines);
            Assert.Contains("IN 34-39 (A)", lines);
        }

        /// <summary>
        /// The six names as their jobs set and test them: Data › Refresh writes a CSV
        /// file back over itself, a reminder card reads back as set, each Raw › Type choice is kept,
        /// a Time question lets CSV data export, an integer question is a table row, and a
        /// combinations variable is multi-coded.
        /// </summary>
        [Fact]
        public void JobNamesReachTheirBranches()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // DataRefresh.DataSaveCSV locks the file it read (LockRawFile), then saves it with RawData.
            string csv = Path.Combine(dir, "d.csv");
            File.WriteAllText(csv, "Q1\r\n1\r\n");
            DataTable dt = new DataTable("d");
            dt.Columns.Add("Q1");
            dt.Rows.Add("2");
            SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = csv, DtInUse = dt, ElLogSpread = new EntryLog(), WhenLastChanged = File.GetLastWriteTimeUtc(csv) };
            Assert.True(SpreadDataTools.LockSpreadData(sfd, out _));
            Assert.Equal(1L, HandleSpread.SaveDataToCSV(sfd, CSVSaveType.RawData));
            Assert.Equal(new[] { "Q1", "2" }, File.ReadAllLines(csv));

            // FormProjectGlobal: GlobalAddCard makes card 1 a reminder and others normal; the Fixed tick off makes a card variable.
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.Reminder), new CardNumber(2, CardTypes.Normal), new CardNumber(3, CardTypes.Variable) };
            // Companion_Runtime's CSV export check, with a Time question.
            pdp.Entries.Add(new QuestionEntry { Name = "Q3", Text = "Count", AnswerType = AnswerType.Integer, DataLocation = 9, DataWidth = 2 });
            pdp.Entries.Add(new QuestionEntry { Name = "Q4", Text = "When", AnswerType = AnswerType.Time, DataLocation = 11, DataWidth = 4 });
            Assert.DoesNotContain(pdp.Entries, e => e.AnswerType == AnswerType.OTHER);
            // WpfCombinations: the combinations of Q2's answers overlap.
            VariableEntry combs = new VariableEntry { Name = "VQ2_Combs", Text = "Brands used", AnswerType = AnswerType.Variable };
            combs.ResponseListMake();
            foreach (string syntax in new[] { "Q2/1", "Q2/1*Q2/3" })
                combs.ResponseList.Add(new VariableResponse { Text = syntax, dtc = new DefTestCollection(syntax) });
            combs.AllocateResponseNumbers();
            pdp.Entries.Add(combs);
            ProjectFileTests.Save(Path.Combine(dir, "p.qdf"), pdp);
            ProjectDetailsPortable back = ProjectFileTests.Load(Path.Combine(dir, "p.qdf"), new EntryLog()).Pdp;
            Assert.Equal(pdp.CardNumberCollection.Select(cn => cn.CardType), back.CardNumberCollection.Select(cn => cn.CardType));
            Assert.Equal(AnswerType.Multi, back.Entries.Last().AnswerType);

            // WpfTablesWindow.CreateTopline: a table for each entry that IsEntryValid takes as a row.
            Assert.Contains("Q3", back.Entries.Where(e => e.AnswerType != AnswerType.YesNo && e.AnswerType != AnswerType.Date).Select(e => new TableClassic(back, e).EntryRow.Name));

            // FormRawType: the file read shows as its combo item; each item is a kind RawDataTreatmentPrepare keeps.
            DataRecordBlock drb = DataReadTests.ReadRaw(ProjectFileTests.SmallProject(), "0001213 ");
            RawDataDetails rdd = (RawDataDetails)drb.RawDataDetails;
            Assert.Equal(RawDataTypes.FixedWidthSimpleText, rdd.RawDataType);
            RawDataTypes[] items = { RawDataTypes.FixedWidthSimpleText, RawDataTypes.FixedWidthEcipseText, RawDataTypes.LineDelimitedSimpleText,
                RawDataTypes.LineDelimitedEclipseText, RawDataTypes.LineDelimitedOpenExcelText };
            Assert.Equal(5, items.Distinct().Count());
            foreach (RawDataTypes rdt in items)
            {
                Assert.True(rdd.RawDataTreatmentPrepare(true, null, rdt, 80, 0, true, false, false, false, 80));
                Assert.Equal(rdt, rdd.RawDataType);
            }
        }
    }
}
