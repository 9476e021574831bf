/*
 * Writes a two-record project as a CSI file with its first three bytes removed. It then makes
 * three passes: Raw › Type, Raw › Tidy, then neither. Each pass scans the file, gathers the
 * records as they would be shown, and rewrites the file in the type the scan found. The file is
 * then loaded as data and the answers are checked. Each pass reads the file the previous pass
 * wrote.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Data › Raw view of a CSI file, followed through the library calls FormRawData makes.
    /// </summary>
    public class CsiSaveTests
    {
        /// <summary>
        /// Raw › Type (the settings shown, kept), Raw › Tidy and the view opened (FormRawData.ShowRawDialog:
        /// scan, type, tidy or neither, the records held shown) on a CSI file, then File › Save (RawSave):
        /// the file reads back with its records, a multi-punched column too.
        /// </summary>
        [Fact]
        public void RawTypeOrTidyOfACsiFileSavesRecordsThatReadBack()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // Binary format makes OutputRawData write the records in binary, as CSI.
            pdp.BinaryDataFormat = true;
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ");
            string csi = Path.ChangeExtension(drb.DataName, ".csi");
            using (RawDataDetails rddOut = new RawDataDetails(pdp))
            {
                Assert.True(rddOut.RawDataOpenWrite(csi, new DataLog("Save", csi, 100L), out RawDataTypes rdt));
                OutputRaw.OutputRawData(drb.DataTable, drb.ColumnsInData, DataSelected.All, rddOut, new DataLog("Save", csi, 100L));
            }
            // without the UTF-8 mark that Mono's Encoding.Default puts first
            File.WriteAllBytes(csi, File.ReadAllBytes(csi).Skip(3).ToArray());
            // The passes run in this order on one file: false is Type, true is Tidy, null is
            // neither.
            foreach (bool? tidy in new bool?[] { false, true, null })
            {
                var shown = new List<string>();
                bool isCsi;
                using (RawDataDetails rdd = DataCheckTests.Scan(pdp, csi))
                {
                    // Tidy discards duplicate lines and then checks how the lines collate.
                    if (tidy == true)
                    {
                        rdd.RawTidyDiscardDuplicates();
                        rdd.RawCollateCheck(false, rdd.DataLogCurrent);
                    }
                    else if (tidy == false)
                    {
                        // Type keeps every current setting but the type, which is set to CSI.
                        // RawDataBackground then applies the treatment.
                        Assert.True(rdd.RawDataTreatmentPrepare(true, null, RawDataTypes.CSI, rdd.ColumnsPerLine, rdd.PaddingAfter, rdd.AcceptBlankLines,
                            rdd.IsFixedLineSize, false, rdd.SplitLines, rdd.FixedColumnWidth));
                        rdd.RawDataBackground();
                    }
                    // Each line of each serial is fetched. Binary lines become text as CBA or CBE,
                    // and any other type gives the record text as read.
                    foreach (RawSerialDetail rsd in rdd.RawSerialDetailCollection)
                        foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                            if (rdd.RawDataGetLine(DataNeeded.Both, rlp, out string record, out short[] binary))
                                shown.Add(rdd.RawDataType == RawDataTypes.CBA || rdd.RawDataType == RawDataTypes.CSI ? Encoding.ASCII.GetString(RawDataConvert.BinarytoCBA(binary))
                                    : rdd.RawDataType == RawDataTypes.CBE ? Encoding.ASCII.GetString(RawDataConvert.BinarytoCBE(binary)) : record);
                    // The type is read before the using block ends, because the next step depends
                    // on it.
                    isCsi = rdd.RawDataType == RawDataTypes.CSI;
                }
                // A file still seen as CSI is written back as CSI bytes, made from the shown text
                // through binary. Any other type is written as text lines.
                if (isCsi)
                    File.WriteAllBytes(csi, shown.SelectMany(l => RawDataConvert.BinarytoCSI(RawDataConvert.CBAtoBinary(Encoding.ASCII.GetBytes(l)))).ToArray());
                else
                    File.WriteAllLines(csi, shown);
                // The read-back follows FormRawData's order: scan, PrepareForReload, log,
                // LoadDataPrepare, then LoadDataBackground.
                DataRecordBlock back = new DataRecordBlock(pdp) { RawDataDetails = DataCheckTests.Scan(pdp, csi), DataName = csi };
                back.PrepareForReload(pdp);
                back.dlLog = new DataLog("Scan", csi, 100L);
                back.LoadDataPrepare(0, DataNotReferenced.NotProgram, null);
                back.LoadDataBackground();
                // Each row gives column 1 and the first two data columns, joined by spaces. The
                // second answer of the first row holds two codes, the multi-punched column.
                Assert.Equal(new[] { "1 2 1 3", "2 1 2" }, back.DataTable.Rows.Cast<System.Data.DataRow>().Select(r => r[1] + " " + r[back.ColumnsInData[0]] + " " + r[back.ColumnsInData[1]]));
                // This RawDataDetails sits in no using block, so it is disposed here at the end of
                // each pass.
                back.RawDataDetails.Dispose();
            }
        }
    }
}
