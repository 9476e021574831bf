/*
 * Runs model chains taken from main-window jobs on the small project: an analysis file header made
 * from data and read back, a saved project rechecked after a location change, and entries pasted
 * through a clipboard project. It also covers a stored filter placed in a Triple-S export, data
 * check faults, hole counts per column, grid row texts, a variable made from a number question,
 * and groups that hide entries. Most tests read raw records through DataReadTests.ReadRaw.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Chains of the model code that stopped jobs: the project keys, locations, filters, data check,
    /// hole count, paste and groups.
    /// </summary>
    public class ModelFaultTests
    {
        [Fact]
        public void AnalysisFileMadeFromTheDataReadsBack()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The project gets analysis options so the header has some to carry; afo is checked as
            // non-null after the round trip.
            pdp.afo = new AnalysisFileOptions();
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            AnalysisFileHeader afh = CompanionTools.CreateAnalysisFileHeader(new ProjectDistinct { Pdp = pdp }, drb);
            XmlSerializer xs = new XmlSerializer(typeof(AnalysisFileHeader));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, afh);
            // Round trip through XmlSerializer, so only what serializes reaches
            // GetAnalysisFileHeader.
            AnalysisFileHeader back = (AnalysisFileHeader)xs.Deserialize(new StringReader(sw.ToString()));

            Assert.True(CompanionTools.GetAnalysisFileHeader(back, out AnalysisFileOptions afo, out ProjectDistinct pd, out DataSet ds));
            Assert.NotNull(afo);
            Assert.Equal(new[] { "Q1", "Q2" }, pd.Pdp.Entries.Select(e => e.Name));
            // The DataSet rebuilt from the header holds one row for each of the three records
            // read.
            Assert.Equal(3, ds.Tables[0].Rows.Count);
        }

        [Fact]
        public void ProjectOpenedFromQdfChecksItsFilterAndColumns()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.RecordLength = 20;
            pdp.DataLocationTreatment = DataLocationTreatments.Manual;
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2" });
            ProjectFileTests.Save(Path.Combine(dir, "small.qdf"), pdp);
            ProjectDistinct pd = ProjectFileTests.Load(Path.Combine(dir, "small.qdf"), new EntryLog());
            EntryLog log = new EntryLog();
            CheckEntryClass.CheckBuildAll(false, log, pd.Pdp);
            Assert.Empty(log.EntryLogFaults);
            // The serial's locations are found by their special kind among DataLocs and must be 1
            // to 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, pd.Pdp.DataLocs.Where(d => d.DataLocInfoSpecial == DataLocInfoSpecials.LocationIFieldSerI).Select(d => d.DataLocation));

            ((QueVarEntry)pd.Pdp.Entries[1]).DataLocation = 5;
            // Q2 is moved onto location 5, where Q1 is. EntryLocsGlobalChanged marks the locations
            // as changed, so the next check reports a duplicate.
            pd.Pdp.EntryLocsGlobalChanged();
            CheckEntryClass.CheckBuildAll(false, log, pd.Pdp);
            Assert.Contains(log.EntryLogFaults, f => f.Problem == AllTexts.ERR_Location_Duplicate);
        }

        [Fact]
        public void PastedEntriesGoIntoTheClipboardProjectOnly()
        {
            ProjectDistinct pdMain = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            // As EntryCopy puts it on the clipboard
            StringWriter sw = new StringWriter();
            // The clipboard text is a marker line, then the entry as a project file writes it,
            // then a closing "Z " line.
            sw.WriteLine(AllTexts.CON_Clipboard_Entries);
            QDFParsingClass.SaveEntryToQDF(pdMain.Pdp, sw, new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2" });
            sw.WriteLine("Z ");

            // The clone has the main project's global settings but none of its entries, so the
            // load fills it with F1 only.
            ProjectDistinct pdClip = pdMain.CloneGlobal();
            pdClip.Pdp.IsClipboard = true;
            EntryLog log = new EntryLog();
            QDFParsingClass.LoadFromProjectFile(log, new StringReader(sw.ToString()), pdClip);
            // The main project is passed as well, so F1's reference to Q1 is checked even though
            // the clipboard project has no Q1.
            CheckEntryClass.CheckBuildAll(true, log, pdClip.Pdp, pdMain.Pdp);
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(new[] { "F1" }, pdClip.Pdp.Entries.Select(e => e.Name));
            foreach (Entry entryClip in pdClip.Pdp.Entries)
                pdMain.Pdp.AddEntry(entryClip, true);
            Assert.Equal(new[] { "Q1", "Q2", "F1" }, pdMain.Pdp.Entries.Select(e => e.Name));
        }

        [Fact]
        public void StoredFilterGetsItsOwnColumnInTripleS()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2", StoreInData = true });
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            string qdf = Path.Combine(Path.GetDirectoryName(drb.DataName), "small Exported.qdf");
            EntryLog log = new EntryLog();
            // ReformProject makes the export project and SetDataMaxSizes sets widths from the data
            // read; then every location is freed and allocated again from the start.
            ProjectDetailsPortable use = HandleExports.ReformProject(log, qdf, pdp, drb.UsingVerbatimFile, ExportToType.SXSS);
            HandleExports.SetDataMaxSizes(log, use, drb.ColumnsInData, drb);
            use.DataLocationTreatment = DataLocationTreatments.FREE_ALL_LOCATIONS;
            use.DataLocationsAllocate(0);
            TripleSDo.SaveToTripleS12File(log, Path.ChangeExtension(qdf, ".xml"), use);

            Assert.Empty(log.EntryLogFaults);
            // Q2 takes columns 6 and 7, so the stored filter's own column starts at 8.
            Assert.Equal(new[] { "Serial 1", "Q1 5", "Q2 6", "F1 8" }, XDocument.Load(Path.ChangeExtension(qdf, ".xml")).Root.Descendants("variable")
                .Select(v => (string)v.Element("name") + " " + (string)v.Element("position").Attribute("start")));
        }

        [Fact]
        public void DataCheckLogsFaultyCodesSingleOnlyAndOutOfRangeAnswers()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            ((QueVarEntry)pdp.Entries[1]).ResponseList[2].SingleOnly = true;
            // Record 2 has X in Q1 and codes 1 and 3 in Q2, where 3 is single-only; record 3 has 9
            // in Q2, which is not one of its responses.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "000121  ", "0002X13 ", "000329  ");
            drb.CheckDataPrepare(false, false, DataGeneral.DataEditChecksNormal(false), null);
            drb.CheckDataBackground();

            // Sorting makes the check independent of the order in which the items were logged.
            Assert.Equal(new[] { "ErrorFaulty Q1 X", "ErrorResponseOutOfRange Q2 9", "ErrorResponseSingleOnly Q2 1 3" },
                drb.dlLog.DataLogItems.Select(i => i.DataLogItemType + " " + i.EntryAsString + " " + i.ExtraAsString).OrderBy(t => t));
            Assert.Equal(typeof(int), drb.edic[0].dataType);
        }

        [Fact]
        public void HoleCountCountsEachCodeOfEachColumn()
        {
            // Records of different lengths give six columns, the longest record's length; a record
            // too short for a column counts as blank there.
            RawHoleCount[] rhc = RawHoleCount.CountColumns(new[] { "0001-1", "00023", "0003A&" });
            Assert.Equal(6, rhc.Length);
            // Column 2 is 0 in all three records; column 3 holds 1, 2 and 3, so each digit once
            // and AnyDigit 3.
            Assert.Equal(new[] { 3, 0, 1, 1, 1, 1 }, new[] { rhc[2].Code0, rhc[3].Code0, rhc[3].Code1, rhc[3].Code2, rhc[3].Code3, rhc[3].AnyDigit / 3 });
            // Column 4 holds '-', '3' and 'A'; the expected counts follow from how CountColumns
            // reads those three characters.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, new[] { rhc[4].CodeX, rhc[4].CodeV, rhc[4].Code1, rhc[4].Code3, rhc[4].AnyLetter, rhc[4].Blank });
            Assert.Equal(new[] { 1, 1, 2, 1, 1 }, new[] { rhc[4].Multi, rhc[4].AnyOther, rhc[5].AnyContents, rhc[5].CodeV, rhc[5].Blank });
        }

        [Fact]
        public void GridRowTextsDropTheNameAndItsSeparatorsButKeepAnOpeningBracketOrQuote()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            foreach (string text in new[] { "G_1 (READ OUT) Which shop?", "G_2 \"Best\" brand", "G_3. Gender" })
                pdp.Entries.Add(new QuestionEntry { Name = text.Substring(0, 3), Text = text, AnswerType = AnswerType.Single });
            CreateSTP.GetGridRowEntries(pdp, "G", out _, out var lt);
            // Each text loses the name and the separator after it, either a space or ". ", but a
            // leading bracket or quote stays.
            Assert.Equal(new[] { "(READ OUT) Which shop?", "\"Best\" brand", "Gender" }, lt);
        }

        /// <summary>
        /// Paste as variables (and Copy to variable) of Integer Q3 gives Q31 defined as Q3, and of a date nothing.
        /// </summary>
        [Fact]
        public void VariableMadeFromANumberQuestionIsDefinedAsTheQuestion()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new QuestionEntry { Name = "Q3", Text = "Q3 text", AnswerType = AnswerType.Integer, DataLocation = 9, DataWidth = 2 });
            // The variable made from Q3 is added after Q3, and the script written next must define
            // it as Q3.
            pdp.AddEntry(pdp.MakeVariableFrom(pdp.Entries[2], false, false), true);
            // The script is built as a string for review, so its variable line can be searched
            // directly.
            CreateSTP.SaveScriptAsString(new EntryLog(), "small.stp", pdp, PurposeOfSTP.Review, new TablesDetailsClassic(), out string script);
            Assert.Contains("variable Q31 integer 'Q3 text' = (Q3),", script);
            // The project file keeps no variable definition for a date, so none is made from one
            Assert.Null(pdp.MakeVariableFrom(new QuestionEntry { Name = "QD", AnswerType = AnswerType.Date }, false, false));
        }

        [Fact]
        public void UngroupedQuestionCanBePutIntoAGroup()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            Entry q = pdp.Entries[0];
            // As FormGroupEntries adds the selected entries to a group
            Assert.True(q.HasEntryGroups);
            // Q1 is put into a new group G1, and MakeEntryGroupList rebuilds egc from the entries'
            // groups.
            q.EntryGroupCollection = new EntryGroupCollection { pdp.GetEntryGroup("G1", true) };
            pdp.MakeEntryGroupList();
            pdp.egc[0].HideGroup = true;
            Assert.Equal(1, pdp.egc.Single().NumberOfEntries);
            // Hiding the group hides Q1 only, as Q2 is in no group.
            Assert.Equal(new[] { true, false }, pdp.Entries.Select(e => pdp.IsEntryHidden(e)));
        }
    }
}
