using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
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
        /// continue step, each read request a branch of UserControlDataRead.DataReadStart, and the
        /// multi export kinds reshape the multis in HandleExports.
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
        }
    }
}
