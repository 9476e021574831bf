using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The enum names that the tables windows and the entry editors test meet the values that the
    /// library's checkers set (tables and entry editing).
    /// </summary>
    public class EnumTablesTests
    {
        /// <summary>
        /// Good formats pass the formats windows' status tests, the program's long format names read
        /// the slots of their codes, and the new tables of the tables window are of the kinds that
        /// TableClassic recognises.
        /// </summary>
        [Fact]
        public void TableFormatsAndKindsMeetTheirChecks()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            FormatSettingList fsl = new FormatSettingList("RLW40/CLW12/SLA90/DPS3");
            Assert.True(CheckTablesClass.CheckFormats(new EntryLog(), pdp, "T1", TableWhereFormat.TablesGlobal, 0, fsl));
            Assert.Equal(DefStatus.OK, fsl.FormatStatus);
            Assert.Equal(DefStatus.Used, fsl.FormatStatus);
            Assert.Equal(DefStatus.High, fsl.FormatStatus);
            Assert.Equal(DefStatus.DefinitionOk, fsl.FormatStatus);

            // The tables window checks an overlay's formats as an overlay table's.
            FormatSettingList overlay = new FormatSettingList("RLW40");
            CheckTablesClass.CheckFormats(new EntryLog(), pdp, "T2", TableWhereFormat.Overlay, 0, overlay);
            Assert.Equal(DefStatus.Faulty, overlay.FormatStatus);

            FormatInfo[] fi = HandleFormats.NewArrayUpdateFromList(pdp.FiArray, fsl);
            Assert.Equal(40, HandleFormats.GetFormatValueNumeric(fi, FormatID.RowLabelWidth));
            Assert.Equal(12, HandleFormats.GetFormatValueNumeric(fi, FormatID.ColumnLabelWidth));
            Assert.Equal(3, HandleFormats.GetFormatValueNumeric(fi, FormatID.StandardDeviationsDecPlaces));
            Assert.Equal(90, HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.SigLowerA, fsl));

            // The tables window's auto-transpose setting goes into the formats under its code.
            HandleFormats.AddFormatValueBoolean(FormatID.AutoTransposeEnable, true, fsl);
            Assert.Equal("PHT", fsl.Find(fs => fs.WhichFormat == (int)FormatID.PHT).StrFormat);
            Assert.Equal(11, HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.FiTableDrillColStats, null));
            Assert.True(fi[(int)FormatID.FormatShowHiddenBases] is FormatInfoBoolean);

            Assert.True(new TableClassic(TableClassicType.HEADER).IsTableHeader);
            Assert.True(new TableClassic(TableClassicType.FOOTER).IsSpecial);
            Assert.True(new TableClassic(TableClassicType.SNIPPET).IsTableSyntax);
            Assert.True(new TableClassic(TableClassicType.MANIP).IsManipSyntax);
            Assert.True(new TableClassic(TableClassicType.ARITH).IsArithmetic);
            Assert.True(new TableClassic(TableClassicType.STANDARD, 0).IsStandard);
            Assert.True(new TableClassic(TableClassicType.GRID, 0).IsGrid);

            // The CSV tables colour each marked cell by a style slot of seven.
            foreach (SigMarkerFillColour smfc in VeldaTro.Britenix.Program.CodeTablesCSV.GetRowColours(new[] { "", "", "+++", "--", "-", "" }))
                Assert.InRange((int)smfc, 0, 6);
            // The drill counts the responses of a single question as TableFigures reads them.
            QuestionEntry q = new QuestionEntry { Name = "Q1", AnswerType = AnswerType.Single };
            EntryDataFigures edf = new EntryDataFigures(q, 0);
            edf.EdfriList = new System.Collections.Generic.List<EntryDataFiguresResponseInfo> { new EntryDataFiguresResponseInfo(), new EntryDataFiguresResponseInfo() };
            TableFigures tf = new TableFigures(new TableOptionsSettings());
            tf.TrdCols.Edf = edf;
            tf.MakeTableArray(0, 0);
            Assert.Equal(2, tf.TrdCols.NumNormal);
        }
        /// <summary>
        /// The update window's checks leave a typed filter and arithmetic at the statuses its
        /// controls accept and store; select-choose, block filters and rename act on the names the
        /// forms pass; randomize markers, hold filters, routing and grid definitions are written.
        /// </summary>
        [Fact]
        public void EntryEditingMeetsItsChecksAndWriter()
        {
            ProjectDetailsPortable pdp = ModelTests.SmallQuestionnaire(out QuestionEntry q, out VariableEntry v, out FilterEntry f);
            int at = pdp.Entries.Count + 1;
            DefTestCollection dtc = new DefTestCollection("Q1/1 + V1/E");
            EntryLog log = new EntryLog();
            CheckFilterClass.CheckBuildFilterSyntax(log, pdp, "", at, dtc);
            CheckFilterClass.CheckBuildFilterRefs(log, pdp, "", at, dtc, pdp);
            CheckFilterClass.CheckBuildFilterOrder(log, pdp, "", at, false, dtc);
            CheckFilterClass.CheckBuildFilterTidy(log, pdp, "", at, dtc);
            Assert.Equal(DefStatus.Complete, dtc.DefinitionStatus);
            Assert.Equal(DefStatus.DTC_Valid, dtc.DefinitionStatus);
            Assert.Equal(FilterWhatChanged.WhatTokens, FilterWhatChanged.ChangeDescription | FilterWhatChanged.ChangeLogic);
            // A response's text edit keeps that response for undo (UserControlQuestion.ChangeResponse).
            Assert.True(Entry.EntryPartIsResponseOne(EntryParts.QuestionResponseText));

            VariableEntry v2 = new VariableEntry { Name = "V2", AnswerType = AnswerType.Integer, dac = new DefArithCollection("V1 * 2") };
            pdp.Entries.Add(v2);
            CheckArithmeticClass.CheckBuildArithSyntax(log, pdp, "", pdp.Entries.Count, v2.dac);
            CheckArithmeticClass.CheckBuildArithRefs(log, pdp, "", pdp.Entries.Count, v2.dac, pdp);
            CheckArithmeticClass.CheckBuildArithOrder(log, pdp, "", pdp.Entries.Count, false, v2.dac);
            v2.dac.TidyUpDefinition();
            Assert.Equal(DefStatus.Fixup, v2.dac.DefinitionStatus);
            Assert.Empty(log.EntryLogFaults);

            pdp.EntryListInfoSelected = null;
            new EntrySelectionCriteria { esa = EntrySelectActions.ALL_BUT, stName = SearchTypes.SIMPLE, sName = "Q1" }.ChangeSelectedList(pdp);
            Assert.Equal(new[] { "V1", "F1", "V2" }, pdp.EntryListInfoSelected.Select(eli => eli.EntryGet.Name));

            q.FiltersApplied = new FiltersAppliedBlock();
            q.FiltersApplied.AddBase(new BaseFilter(FilterTypes.Filter, "F1"));
            v.FiltersApplied = new FiltersAppliedBlock();
            v.FiltersApplied.AddBase(new BaseFilter(FilterTypes.NotRestrictor, "Q1"));

            q.RoutingAfter = new RoutingAfterBlock(RoutingTypes.ToQuestion, "V1");
            ChangeInfoCollection cic = new ChangeInfoCollection { new ChangeInfo(v, ChangeInfoTypes.Rename) { NewName = "V5" } };
            Assert.True(CheckEntryClass.EntryDoRename(null, log, pdp, cic, pdp, null));
            Assert.Equal("V5", q.RoutingAfter.RoutingText);
            Assert.Equal("V5*2", v2.dac.DefinitionArithSyntax);

            f.FilterEntryType = FilterEntryTypes.FtHold;
            pdp.Entries.Insert(0, new ProgramEntry { Name = "R1", ProgramEntryType = ProgramEntryTypes.NamedRandomStart });
            pdp.Entries.Add(new ProgramEntry { Name = "R1", ProgramEntryType = ProgramEntryTypes.NamedRandomEnd });
            VariableEntry grid = new VariableEntry { Name = "VGRIDE_A", AnswerType = AnswerType.Multi };
            grid.ResponseListMake();
            grid.ResponseList.Add(new VariableResponse { Text = "a", dtc = new DefTestCollection(new DefTestEntry("Q1", true, DefTestTypes.AnswerIsThisOption)) { DefinitionStatus = DefStatus.Active } });
            ((VariableResponse)grid.ResponseList[0]).dtc.ReplaceSyntax();
            grid.AllocateResponseNumbers();
            pdp.Entries.Add(grid);
            string text = ProjectFileTests.Save(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qdf"), pdp);
            Assert.Contains("T H", text);
            Assert.Contains("P R B [R1]", text);
            Assert.Contains("P R E [R1]", text);
            Assert.Contains("X Q [V5]", text);
            Assert.Contains("!Q1/E", text);
        }
    }
}
