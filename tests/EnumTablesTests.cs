using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The enum names that the tables windows and the entry editors test meet the values that the
    /// library's checkers set (issue 17, tables and entry editing).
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

            FormatInfo[] fi = HandleFormats.NewArrayUpdateFromList(pdp.FiArray, fsl);
            Assert.Equal(40, HandleFormats.GetFormatValueNumeric(fi, FormatID.RowLabelWidth));
            Assert.Equal(12, HandleFormats.GetFormatValueNumeric(fi, FormatID.ColumnLabelWidth));
            Assert.Equal(3, HandleFormats.GetFormatValueNumeric(fi, FormatID.StandardDeviationsDecPlaces));
            Assert.Equal(90, HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.SigLowerA, fsl));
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
            Assert.Equal(DataInfoListType.ResponseNumbers, new EntryDataFigures(q, 0).Dilt);
        }
    }
}
