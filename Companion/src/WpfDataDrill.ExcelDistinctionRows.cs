/*
 * Writes the distinction comparison results in dcrStripped into an open OpenXML worksheet held in
 * xti, one row per result, and then closes the workbook and opens it in Excel. DistinctionAddRows
 * walks the results in order and groups consecutive results that share the same Edf object into a
 * set. It fills the set-level columns only on the set's first row and merges them down the set
 * afterwards. DistinctionSigColour picks the fill shade for each significance cell from three
 * configured thresholds. RunExcel must come after the rows are written, because it closes
 * xti.XlDocument and clears it.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using HandleOpenXML;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfDataDrill.xaml
    /// </summary>
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Each row gets cells in this order: an empty cell, the sequence number, the entry text,
        /// the significance label, the significance value, two rates or means, and two or three
        /// sample sizes. Columns 3, 8, 9 and optionally 10 carry set-level values and are the ones
        /// merged.
        /// </summary>
        private void DistinctionAddRows()
        {
            // Any exception only shows its message in a message box, and rows already appended
            // stay in the sheet.
            try
            {
                // firstRow stays 0 until the first set starts, so the merge check skips the first
                // pass. The check is also skipped when a set has a single row, because lastRow
                // then equals firstRow.
                int firstRow = 0, lastRow = 0;
                EntryDataFigures priorEntry = null; //Used for marking the first row of a set.

                for (int i = 0; i < dcrStripped.Count; i++)
                {
                    DistinctionCompareResult dcr = dcrStripped[i];
                    bool firstOfSet = false;
                    // This compares references, so results only group when they are adjacent and
                    // hold the very same Edf object.
                    if (dcr.Edf != priorEntry)
                    {
                        firstOfSet = true;
                        priorEntry = dcr.Edf;
                    }
                    // colsSoFar is a shared field, and the pre-increment before each cell makes
                    // the first cell column 1.
                    colsSoFar = 0;
                    var newRow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(newRow);

                    OpenXMLHandling.AddEmptyCell(newRow, ++colsSoFar, xti.RowsSoFar);

                    if (firstOfSet)
                    {
                        // This closes the previous set. For example, a set on rows 5 to 7 merges
                        // C5:C7, H5:H7 and I5:I7, and also J5:J7 when there is a second sample.
                        if (firstRow > 0 && lastRow > firstRow)
                        {
                            OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 3, lastRow, 3);
                            OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 8, lastRow, 8);
                            OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 9, lastRow, 9);
                            if (DrillDownSampleB.Count > 0)
                            {
                                OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 10, lastRow, 10);
                            }
                        }
                        // This uses RowsSoFar just after the row is appended, so the same value is
                        // the row index used for the cells below.
                        firstRow = xti.RowsSoFar;
                        xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                    }

                    lastRow = xti.RowsSoFar;
                    xti.Cbc.AddRightBorders(xti);

                    Cell C;
                    StringBuilder strNumber = new StringBuilder();
                    StringBuilder strFormat = new StringBuilder();
                    // The pad width is based on the number of entries, so every sequence number in
                    // the sheet has the same width. For example, if DigitsNeeded gives 3, the
                    // format is "000" and sequence 7 prints as "007".
                    strFormat.Append('0', General.DigitsNeeded(pdPreserved.Pdp.Entries.Count));

                    int SeqNo = dcr.Edf.SequenceBase1;
                    strNumber.Append(SeqNo.ToString(strFormat.ToString()));

                    // Response-rate results also show the response number, padded to the width of
                    // the highest response number, for example "007 / 04".
                    if (dcr.Dct == DistinctionCompareType.DifferenceInResponseRates)
                    {
                        QueVarEntry qve = (QueVarEntry)dcr.Edf.Entry;
                        strNumber.Append(" / ");
                        strFormat = new StringBuilder();
                        strFormat.Append('0', General.DigitsNeeded(qve.ResponseList.HighestResponseNumber));
                        strNumber.Append(dcr.ResponseNumber.ToString(strFormat.ToString()));
                    }

                    C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strNumber.ToString());
                    C.StyleIndex = (uint)xti.Tsi.IndexStyleRWL;
                    newRow.AppendChild(C);

                    if (firstOfSet)
                    {
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dcr.Edf.Entry.NameAndText);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleRWL;
                        newRow.AppendChild(C);
                    }
                    else
                    {
                        OpenXMLHandling.AddEmptyCell(newRow, ++colsSoFar, xti.RowsSoFar);
                    }

                    //SIG LEVEL
                    //Don't need to check for DrillDownSampleB.Count>0 as these are tested-for values...
                    string strSIG = "";
                    // For any other comparison type the label cell is written with an empty
                    // string.
                    if (dcr.Dct == DistinctionCompareType.DifferenceInResponseRates)
                    {
                        strSIG = dcr.Response.Text;
                    }
                    else if (dcr.Dct == DistinctionCompareType.DifferenceInMeanScores)
                    {
                        strSIG = AllTexts.INF_Mean_Score;
                    }
                    else if (dcr.Dct == DistinctionCompareType.DifferenceInMeanValues)
                    {
                        strSIG = AllTexts.INF_Mean_Value;
                    }
                    C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strSIG);
                    C.StyleIndex = (uint)xti.Tsi.IndexStyleRWL;
                    newRow.AppendChild(C);

                    //SIG
                    SigMarkerFillColour iShade = DistinctionSigColour(dcr.formatSIG, dcr.Worse);
                    C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dcr.formatSIG);

                    C.StyleIndex = (uint)xti.Tsi.IndexStyleSTATD[0][(int)iShade];
                    newRow.AppendChild(C);

                    //A or X colour
                    //Only the first has a responserate.
                    if (dcr.Dct == DistinctionCompareType.DifferenceInResponseRates)
                    {
                        // Index 0 and index 1 are the two compared groups, and each value is the
                        // count divided by the total for that group.
                        double dResponseA = dcr.CountTest[0] / dcr.TotalTest[0];
                        double dResponseB = dcr.CountTest[1] / dcr.TotalTest[1];
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dResponseA);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleNFPV[0][3];
                        newRow.AppendChild(C);
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dResponseB);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleNFPV[0][3];
                        newRow.AppendChild(C);
                    }
                    else if (dcr.Dct == DistinctionCompareType.DifferenceInMeanScores ||
                        dcr.Dct == DistinctionCompareType.DifferenceInMeanValues)
                    {
                        double dMeanA = dcr.SumTest[0] / dcr.TotalTest[0]; //Trust the Counts are already testing valid
                        double dMeanB = dcr.SumTest[1] / dcr.TotalTest[1];
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dMeanA);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleSTATM[0][3];
                        newRow.AppendChild(C);
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dMeanB);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleSTATM[0][3];
                        newRow.AppendChild(C);
                    }

                    //N
                    if (firstOfSet)
                    {
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dcr.SampleTest[0]);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleNFU[0][3];
                        newRow.AppendChild(C);
                        C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dcr.SampleTest[1]);
                        C.StyleIndex = (uint)xti.Tsi.IndexStyleNFU[0][3];
                        newRow.AppendChild(C);

                        // The third sample size is written only when DrillDownSampleB has items,
                        // which matches the extra merge of column 10.
                        if (DrillDownSampleB.Count > 0)
                        {
                            C = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, dcr.SampleTest[2]);
                            C.StyleIndex = (uint)xti.Tsi.IndexStyleNFU[0][3];
                            newRow.AppendChild(C);
                        }
                    }
                    else
                    {
                        // The empty cells keep the later columns aligned on rows that are not the
                        // first of their set.
                        OpenXMLHandling.AddEmptyCell(newRow, ++colsSoFar, xti.RowsSoFar);
                        OpenXMLHandling.AddEmptyCell(newRow, ++colsSoFar, xti.RowsSoFar);
                        if (DrillDownSampleB.Count > 0)
                        {
                            OpenXMLHandling.AddEmptyCell(newRow, ++colsSoFar, xti.RowsSoFar);
                        }
                    }
                }

                // The last set has no following first-of-set row to trigger its merge, so it is
                // merged here after the loop.
                if (firstRow > 0 && lastRow > firstRow)
                {
                    OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 3, lastRow, 3);
                    OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 8, lastRow, 8);
                    OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 9, lastRow, 9);
                    if (DrillDownSampleB.Count > 0)
                    {
                        OpenXMLHandling.MergeCells(xti.XlWorksheet, firstRow, 10, lastRow, 10);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// The shade starts as grey and is red when Worse is true or green otherwise, with three
        /// strengths. Value is compared against the bold, then normal, then lowest threshold. A
        /// threshold of 0 or less disables its tier. For example, with the three thresholds at
        /// 0.90, 0.95 and 0.99 and lo at 0.90, a value of 0.96 gives the normal shade and 0.85
        /// stays grey.
        /// </summary>
        private SigMarkerFillColour DistinctionSigColour(double Value, bool Worse)
        {
            SigMarkerFillColour iShade = SigMarkerFillColour.GreyBackground;
            double LowestSigLevel = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.ThresholdForMention, tfNow.Tos.fsl);
            double MidSigLevel = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.ThresholdForDarkLettering, tfNow.Tos.fsl);
            double HighestSigLevel = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.ThresholdForBoldb, tfNow.Tos.fsl);
            // The lowest threshold to use is chosen by tfNow.Tos from the three values, so it is
            // read from there and not taken directly from the mention threshold.
            double lo = tfNow.Tos.GetLowestSigLevel(LowestSigLevel, MidSigLevel, HighestSigLevel);

            if (Worse)
            {
                if (lo > 0 && Value >= lo)
                {
                    // This flag is set only when a worse result actually reaches a threshold.
                    showedSigRest = true;
                    if (HighestSigLevel > 0 && Value >= HighestSigLevel)
                    {
                        iShade = SigMarkerFillColour.RedBackgroundBold;
                    }
                    else if (MidSigLevel > 0 && Value >= MidSigLevel)
                    {
                        iShade = SigMarkerFillColour.RedBackgroundNormal;
                    }
                    else //Must be lo
                    {
                        // This shade applies whenever Value is at or above lo but below every
                        // enabled higher tier.
                        iShade = SigMarkerFillColour.RedBackgroundLight;
                    }
                }
            }
            else
            {
                // Unlike the worse branch, this flag is set for every non-worse result, whether or
                // not it reaches a threshold.
                checkedSigRest = true;
                if (lo > 0 && Value >= lo)
                {
                    if (HighestSigLevel > 0 && Value >= HighestSigLevel)
                    {
                        iShade = SigMarkerFillColour.GreenBackgroundBold;
                    }
                    else if (MidSigLevel > 0 && Value >= MidSigLevel)
                    {
                        iShade = SigMarkerFillColour.GreenBackgroundNormal;
                    }
                    else //Must be lo
                    {
                        iShade = SigMarkerFillColour.GreenBackgroundLight;
                    }
                }
            }
            return iShade;
        }

        private void RunExcel()
        {
            // A null document means no workbook is open, for example after a previous call has
            // already closed it.
            if (xti.XlDocument == null)
            {
                MessageBox.Show(AllTexts.ERR_File_Empty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (xti.SingleSheetCreated)
            {
                // The freeze view is added only when a single sheet was built, and it is appended
                // to the sheet's existing SheetViews element.
                SheetView W = OpenXMLTables.MakeFreezeSheetView(xti, 2, 3, 1);
                xti.XlWorksheet.GetFirstChild<SheetViews>().Append(W);
            }

            //Wrap the table.
            xti.XlDocument.Close();
            // Clearing the document and the flag lets the next export start fresh, and lets this
            // method detect a repeated call.
            xti.XlDocument = null;
            xti.SingleSheetCreated = false;
            OpenXMLHandling.ViewFileInExcel(mainClass.psMain, strFileOpenXML); //Close so there is a file to read...
        }
    }
}
