/*
 * Builds the hover tooltip for the toggle buttons of the cross-table grid, and numbers the column
 * and row headers that are visible. Tb_ToolTipOpening finds the BuildCellGridRef for the hovered
 * button in bcgrList. It then stacks labelled lines read from the current table tfNow: column,
 * row, effective sample size, counts, percentages, confidence ranges and significance markers.
 * ConfidenceIntervalMargin supplies the half-width used for each confidence range.
 * ToggleButtonAll_MouseDown keeps a button's inner TextBox highlight in line with its checked
 * state. SetColumnNumbers and SetRowNumbers walk TrWhichToShow and give each rim a running
 * position, or -1 when it is hidden; SetColumnNumbers also records the column count in colsInSheet
 * and, for Excel, border positions in xti.RightBorders.
 */
using System;
using System.Collections.Generic;
using System.Deployment;
using System.Windows;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Documents;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;
using Microsoft.Win32;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Wp = DocumentFormat.OpenXml.Wordprocessing;
using Ss = DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
    {
    /// <summary>
    /// Interaction logic for WpfDataDrill.xaml
    /// </summary>
    public partial class WpfDataDrill : Window
        {
        /// <summary>
        /// Builds the tooltip as a vertical StackPanel of horizontal rows. Each row is an italic
        /// caption Label followed by a value Label, and the panel is assigned to the hovered
        /// ToggleButton. Every exception is swallowed by the outer catch, so a failing lookup never
        /// reaches the caller.
        /// </summary>
        private void Tb_ToolTipOpening(object sender, ToolTipEventArgs e)
            {
            try
                {
                // Only a ToggleButton source is handled; hovering anything else leaves every
                // tooltip unchanged.
                ToggleButton tb = e.Source as ToggleButton;
                if (tb != null)
                    {
                    // The whole list is scanned with no break, so if two entries refer to the same
                    // button, the last match's panel is the tooltip that stays assigned.
                    foreach (BuildCellGridRef x in this.bcgrList)
                        {
                        if (x.Tb == tb)
                            {
                            // The panel is created outside the inner try, so whatever rows were
                            // added before an exception are still assigned as the tooltip at the
                            // end.
                            StackPanel sp = new StackPanel();
                            try
                                {
                                // The three confidence levels are read once here and reused by
                                // both the vertical and horizontal percentage sections. A level of
                                // zero or less is later skipped, so between zero and three
                                // confidence rows can appear per percentage.
                                double levelLower = HandleFormats.GetSigValueAsDouble(this.pdp.FiArray, FormatID.Crossbreak_Interval_1, this.tfNow.Tos.fsl);
                                double levelMiddle = HandleFormats.GetSigValueAsDouble(this.pdp.FiArray, FormatID.Crossbreak_Interval_2, this.tfNow.Tos.fsl);
                                double levelUpper = HandleFormats.GetSigValueAsDouble(this.pdp.FiArray, FormatID.Crossbreak_Interval_3, this.tfNow.Tos.fsl);
                                StackPanel sp1 = new StackPanel();
                                sp1.Orientation = Orientation.Horizontal;
                                sp1.Margin = new Thickness(-2);
                                Label lab7 = new Label();
                                lab7.FontStyle = FontStyles.Italic;
                                lab7.Content = AllTexts.INF_Table_Column;
                                sp1.Children.Add(lab7);
                                // The column letter, bold in parentheses, is added only for a
                                // Normal column whose entry data is of the SliceEntryFigures kind
                                // and whose identifier is not a blank space.
                                if (x.TrCol.Trt == TableRimType.Normal)
                                    {
                                    Label lb2 = new Label();
                                    if (this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.SliceEntryFigures)
                                        {
                                        char ci = this.tfNow.TrdCols.Edf.EdfriList[x.Col].Response.ColIdentifier;
                                        if (ci != ' ')
                                            {
                                            lb2.Content = "(" + ci.ToString() + ")";
                                            lb2.FontWeight = FontWeights.Bold;
                                            sp1.Children.Add(lb2);
                                            }
                                        }
                                    }
                                // Normal rims show the entry name, an equals sign and the label
                                // from GetNormalLabel; every other rim type shows its own GetLabel
                                // text.
                                Label lab2 = new Label();
                                if (x.TrCol.Trt == TableRimType.Normal)
                                    {
                                    lab2.Content = this.tfNow.TrdCols.Edf.Entry_Name + "=" + GetNormalLabel(this.tfNow.TrdCols, x.Col, true);
                                    }
                                else
                                    {
                                    lab2.Content = x.TrCol.GetLabel();
                                    }
                                sp1.Children.Add(lab2);
                                sp.Children.Add(sp1);
                                StackPanel sp2 = new StackPanel();
                                sp2.Orientation = Orientation.Horizontal;
                                sp2.Margin = new Thickness(-2);
                                Label lab8 = new Label();
                                lab8.FontStyle = FontStyles.Italic;
                                lab8.Content = AllTexts.INF_Table_Row;
                                sp2.Children.Add(lab8);
                                Label lab3 = new Label();
                                if (x.TrRow.Trt == TableRimType.Normal)
                                    {
                                    lab3.Content = this.tfNow.TrdRows.Edf.Entry_Name + "=" + GetNormalLabel(this.tfNow.TrdRows, x.Row, true);
                                    }
                                else
                                    {
                                    lab3.Content = x.TrRow.GetLabel();
                                    }
                                sp2.Children.Add(lab3);
                                sp.Children.Add(sp2);
                                // The statistics rows below appear only when both the column rim
                                // and the row rim are standard. The TotalColumn2 case further down
                                // is tested independently of this check.
                                if (x.TrCol.IsStandard && x.TrRow.IsStandard)
                                    {
                                    // Every statistic is looked up at [x.Row, x.Col], so each
                                    // array is indexed by row first and column second. Each
                                    // section is skipped when its array is null.
                                    if (this.tfNow.EffectiveSampleSize != null)
                                        {
                                        StackPanel sp6 = new StackPanel();
                                        sp6.Orientation = Orientation.Horizontal;
                                        sp6.Margin = new Thickness(-2);
                                        Label lab = new Label();
                                        lab.FontStyle = FontStyles.Italic;
                                        lab.Content = AllTexts.INF_Table_ESS;
                                        sp6.Children.Add(lab);
                                        Label lb = new Label();
                                        lb.Content = this.tfNow.EffectiveSampleSize[x.Row, x.Col].ToString("0.0####");
                                        sp6.Children.Add(lb);
                                        sp.Children.Add(sp6);
                                        }
                                    if (this.tfNow.RawCounts != null)
                                        {
                                        string txt = AllTexts.INF_Table_Value;
                                        // With weighting on, the raw count is captioned as
                                        // unweighted. The weighted count that follows then takes
                                        // the plain value caption.
                                        if (this.tfNow.IsWeighted)
                                            {
                                            txt = AllTexts.INF_Table_Unweighted;
                                            }
                                        StackPanel spA = new StackPanel();
                                        spA.Orientation = Orientation.Horizontal;
                                        spA.Margin = new Thickness(-2);
                                        Label lab = new Label();
                                        lab.FontStyle = FontStyles.Italic;
                                        lab.Content = txt;
                                        spA.Children.Add(lab);
                                        Label lb = new Label();
                                        // Raw counts use the default ToString, while the other
                                        // figures use "0.0####": at least one decimal and at most
                                        // five, so 12.3 prints as "12.3" and 12 as "12.0".
                                        lb.Content = this.tfNow.RawCounts[x.Row, x.Col].ToString();
                                        spA.Children.Add(lb);
                                        sp.Children.Add(spA);
                                        }
                                    if (this.tfNow.WeightedCounts != null)
                                        {
                                        StackPanel spB = new StackPanel();
                                        spB.Orientation = Orientation.Horizontal;
                                        spB.Margin = new Thickness(-2);
                                        Label lab = new Label();
                                        lab.FontStyle = FontStyles.Italic;
                                        lab.Content = AllTexts.INF_Table_Value;
                                        spB.Children.Add(lab);
                                        Label lb = new Label();
                                        lb.Content = this.tfNow.WeightedCounts[x.Row, x.Col].ToString("0.0####");
                                        spB.Children.Add(lb);
                                        sp.Children.Add(spB);
                                        }
                                    // Vertical percentages are stored as fractions from 0 to 1 and
                                    // shown under the INF_Table_RowPerc caption. The horizontal
                                    // ones further down are shown under INF_Table_ColPerc.
                                    if (this.tfNow.VerticalPercentages != null)
                                        {
                                        double percentage = this.tfNow.VerticalPercentages[x.Row, x.Col];
                                        StackPanel sp8 = new StackPanel();
                                        sp8.Orientation = Orientation.Horizontal;
                                        sp8.Margin = new Thickness(-2);
                                        Label lab4 = new Label();
                                        lab4.FontStyle = FontStyles.Italic;
                                        lab4.Content = AllTexts.INF_Table_RowPerc;
                                        sp8.Children.Add(lab4);
                                        Label lb3 = new Label();
                                        // The fraction is scaled to a percent, so 0.4235 becomes
                                        // "42.35%" and 0.5 becomes "50.0%".
                                        lb3.Content = (percentage * 100.0).ToString("0.0####") + "%";
                                        sp8.Children.Add(lb3);
                                        sp.Children.Add(sp8);
                                        // Confidence ranges are added only when the table options
                                        // enable IntervalSigHover.
                                        if (this.tfNow.Tos.IntervalSigHover)
                                            {
                                            // k simply selects the first, second and third
                                            // configured level in turn. Each level gives at most
                                            // one range row.
                                            for (int k = 1; k <= 3; k++)
                                                {
                                                double levelPercentage = 0.0;
                                                if (k == 1)
                                                    {
                                                    levelPercentage = levelLower;
                                                    }
                                                else if (k == 2)
                                                    {
                                                    levelPercentage = levelMiddle;
                                                    }
                                                else if (k == 3)
                                                    {
                                                    levelPercentage = levelUpper;
                                                    }
                                                // A level of zero or below means that interval is
                                                // switched off.
                                                if (levelPercentage > 0)
                                                    {
                                                    // Passing false makes ConfidenceIntervalMargin use
                                                    // VerticalPercentages and the column's total-row
                                                    // sample. A negative result means no margin could be
                                                    // computed, and the row is then left out.
                                                    double ciMargin = this.ConfidenceIntervalMargin(this.pdp.FiArray, false, levelPercentage, x.Row, x.Col);
                                                    if (ciMargin >= 0)
                                                        {
                                                        // The range is clamped to 0–100 percent. For
                                                        // example, a fraction of 0.03 with a margin of 0.05
                                                        // gives -2, shown as 0.0, and an upper bound of 8.0.
                                                        double ciLower = (percentage - ciMargin) * 100.0;
                                                        if (ciLower < 0.0)
                                                            {
                                                            ciLower = 0.0;
                                                            }
                                                        double ciUpper = (percentage + ciMargin) * 100.0;
                                                        if (ciUpper > 100.0)
                                                            {
                                                            ciUpper = 100.0;
                                                            }
                                                        StackPanel spC = new StackPanel();
                                                        spC.Orientation = Orientation.Horizontal;
                                                        spC.Margin = new Thickness(-2);
                                                        Label lab1C = new Label();
                                                        lab1C.FontStyle = FontStyles.Italic;
                                                        // "0.#" drops a trailing zero, so a level of 95
                                                        // prints as "95%" and 99.9 as "99.9%".
                                                        lab1C.Content = levelPercentage.ToString("0.#") + "% " + AllTexts.INF_Table_Confidence;
                                                        spC.Children.Add(lab1C);
                                                        Label lb4C = new Label();
                                                        lb4C.Content = ciLower.ToString("0.0####") + "% - " + ciUpper.ToString("0.0####") + "%";
                                                        spC.Children.Add(lb4C);
                                                        sp.Children.Add(spC);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    // Mirrors the vertical section, but with HorizontalPercentages
                                    // and the INF_Table_ColPerc caption.
                                    if (this.tfNow.HorizontalPercentages != null)
                                        {
                                        double percentage = this.tfNow.HorizontalPercentages[x.Row, x.Col];
                                        StackPanel sp7 = new StackPanel();
                                        sp7.Orientation = Orientation.Horizontal;
                                        sp7.Margin = new Thickness(-2);
                                        Label lab = new Label();
                                        lab.FontStyle = FontStyles.Italic;
                                        lab.Content = AllTexts.INF_Table_ColPerc;
                                        sp7.Children.Add(lab);
                                        Label lb = new Label();
                                        lb.Content = (percentage * 100.0).ToString("0.0####") + "%";
                                        sp7.Children.Add(lb);
                                        sp.Children.Add(sp7);

                                        if (this.tfNow.Tos.IntervalSigHover)
                                            {
                                            for (int k = 1; k <= 3; k++)
                                                {
                                                double levelPercentage = 0.0;
                                                if (k == 1)
                                                    {
                                                    levelPercentage = levelLower;
                                                    }
                                                else if (k == 2)
                                                    {
                                                    levelPercentage = levelMiddle;
                                                    }
                                                else if (k == 3)
                                                    {
                                                    levelPercentage = levelUpper;
                                                    }
                                                if (levelPercentage > 0)
                                                    {
                                                    // Passing true makes the margin use
                                                    // HorizontalPercentages and the row's total-column
                                                    // sample size.
                                                    double ciMargin = this.ConfidenceIntervalMargin(this.pdp.FiArray, true, levelPercentage, x.Row, x.Col);
                                                    if (ciMargin >= 0)
                                                        {
                                                        double ciLower = (percentage - ciMargin) * 100.0;
                                                        if (ciLower < 0.0)
                                                            {
                                                            ciLower = 0.0;
                                                            }
                                                        double ciUpper = (percentage + ciMargin) * 100.0;
                                                        if (ciUpper > 100.0)
                                                            {
                                                            ciUpper = 100.0;
                                                            }
                                                        StackPanel spC = new StackPanel();
                                                        spC.Orientation = Orientation.Horizontal;
                                                        spC.Margin = new Thickness(-2);
                                                        Label lab1C = new Label();
                                                        lab1C.FontStyle = FontStyles.Italic;
                                                        lab1C.Content = levelPercentage.ToString("0.#") + "% " + AllTexts.INF_Table_Confidence;
                                                        spC.Children.Add(lab1C);
                                                        Label lb4C = new Label();
                                                        lb4C.Content = ciLower.ToString("0.0####") + "% - " + ciUpper.ToString("0.0####") + "%";
                                                        spC.Children.Add(lb4C);
                                                        sp.Children.Add(spC);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    // The test value is signed: its sign gives the direction and
                                    // its magnitude is a percent. NaN means no test result and
                                    // shows nothing.
                                    if (this.tfNow.StatsTotalTestValues != null)
                                        {
                                        double sigValue = this.tfNow.StatsTotalTestValues[x.Row, x.Col];
                                        if (!double.IsNaN(sigValue))
                                            {
                                            bool isNeg = false;
                                            if (sigValue < 0)
                                                {
                                                isNeg = true;
                                                sigValue = -sigValue;
                                                }
                                            // Only magnitudes above 50 are shown. For example,
                                            // -97.5 is displayed as "97.5% " followed by
                                            // INF_Sig_Lower, while 40 or exactly 50 adds no row.
                                            if (sigValue > 50)
                                                {
                                                StackPanel sp2C = new StackPanel();
                                                sp2C.Orientation = Orientation.Horizontal;
                                                sp2C.Margin = new Thickness(-2);
                                                Label lab2C = new Label();
                                                lab2C.FontStyle = FontStyles.Italic;
                                                lab2C.Content = AllTexts.INF_Table_SigLevelTotal;
                                                sp2C.Children.Add(lab2C);
                                                Label lab3C = new Label();
                                                if (isNeg)
                                                    {
                                                    lab3C.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Lower;
                                                    }
                                                else
                                                    {
                                                    lab3C.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Higher;
                                                    }
                                                sp2C.Children.Add(lab3C);
                                                sp.Children.Add(sp2C);
                                                }
                                            }
                                        }
                                    // ColumnsToCompare[x.Col] lists the column indexes that this
                                    // column is tested against. AllMarkerPropLevels[x.Row, x.Col]
                                    // holds one signed level per listed column, in the same order.
                                    if (this.tfNow.ColumnsToCompare != null &&
                                        this.tfNow.AllMarkerPropLevels != null &&
                                        this.tfNow.ColumnsToCompare[x.Col] != null &&
                                        this.tfNow.AllMarkerPropLevels[x.Row, x.Col] != null)
                                        {
                                        int cnt = 0;
                                        foreach (int j in this.tfNow.ColumnsToCompare[x.Col])
                                            {
                                            // cnt walks the level array in step with the foreach
                                            // over column indexes. The array therefore needs at
                                            // least as many entries as the comparison list.
                                            double sigValue = this.tfNow.AllMarkerPropLevels[x.Row, x.Col][cnt++];
                                            if (!double.IsNaN(sigValue))
                                                {
                                                bool isNeg = false;
                                                if (sigValue < 0)
                                                    {
                                                    isNeg = true;
                                                    sigValue = -sigValue;
                                                    }
                                                if (sigValue > 50)
                                                    {
                                                    // The compared column j, not the hovered one,
                                                    // supplies the identifier letter. A blank identifier
                                                    // suppresses the row even when the level passes the
                                                    // threshold.
                                                    char ci = this.tfNow.TrdCols.Edf.EdfriList[j].Response.ColIdentifier;
                                                    if (ci != ' ')
                                                        {
                                                        StackPanel spD = new StackPanel();
                                                        spD.Orientation = Orientation.Horizontal;
                                                        spD.Margin = new Thickness(-2);
                                                        Label lab2D = new Label();
                                                        lab2D.FontStyle = FontStyles.Italic;
                                                        lab2D.Content = AllTexts.INF_Table_SigLevelColumn;
                                                        spD.Children.Add(lab2D);
                                                        Label lb1D = new Label();
                                                        lb1D.Content = "(" + ci.ToString() + ")";
                                                        lb1D.FontWeight = FontWeights.Bold;
                                                        spD.Children.Add(lb1D);
                                                        Label lab3D = new Label();
                                                        if (isNeg)
                                                            {
                                                            lab3D.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Lower;
                                                            }
                                                        else
                                                            {
                                                            lab3D.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Higher;
                                                            }
                                                        spD.Children.Add(lab3D);
                                                        sp.Children.Add(spD);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                // A Normal column crossed with a TotalColumn2 row gets its own
                                // value line and significance rows here. This happens whether or
                                // not the standard-rim section above ran.
                                if (x.TrCol.Trt == TableRimType.Normal
                                    && x.TrRow.Trt == TableRimType.TotalColumn2)
                                    {
                                    double[,] shownCounts = null;
                                    // The value comes from the weighted counts when the table is
                                    // showing weighted counts; every other display mode falls back
                                    // to raw counts.
                                    if (this.tfNow.TftToShow == TableFiguresType.WeightedCounts)
                                        {
                                        shownCounts = this.tfNow.WeightedCounts;
                                        }
                                    else
                                        {
                                        shownCounts = this.tfNow.RawCounts;
                                        }
                                    StackPanel sp10 = new StackPanel();
                                    sp10.Orientation = Orientation.Horizontal;
                                    sp10.Margin = new Thickness(-2);
                                    Label lab = new Label();
                                    lab.FontStyle = FontStyles.Italic;
                                    lab.Content = AllTexts.INF_Table_Value;
                                    sp10.Children.Add(lab);
                                    Label lb = new Label();
                                    lb.Content = shownCounts[x.Row, x.Col].ToString("0.0####");
                                    sp10.Children.Add(lb);
                                    sp.Children.Add(sp10);
                                    // Same signed-percent rule as the earlier total test: NaN
                                    // shows nothing, and only magnitudes above 50 add a line.
                                    if (this.tfNow.StatsTotalTestValues != null)
                                        {
                                        double sigValue = this.tfNow.StatsTotalTestValues[x.Row, x.Col];
                                        if (!double.IsNaN(sigValue))
                                            {
                                            bool isNeg = false;
                                            if (sigValue < 0)
                                                {
                                                isNeg = true;
                                                sigValue = -sigValue;
                                                }
                                            if (sigValue > 50)
                                                {
                                                StackPanel spC = new StackPanel();
                                                spC.Orientation = Orientation.Horizontal;
                                                spC.Margin = new Thickness(-2);
                                                Label lab1C = new Label();
                                                lab1C.FontStyle = FontStyles.Italic;
                                                lab1C.Content = AllTexts.INF_Table_SigLevelTotal;
                                                spC.Children.Add(lab1C);
                                                Label lab2C = new Label();
                                                if (isNeg)
                                                    {
                                                    lab2C.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Lower;
                                                    }
                                                else
                                                    {
                                                    lab2C.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Higher;
                                                    }
                                                spC.Children.Add(lab2C);
                                                sp.Children.Add(spC);
                                                }
                                            }
                                        }

                                    // Here the marker levels come from AllMarkerMeanLevels, which
                                    // is indexed by column only. The same list applies whichever
                                    // row of that column is hovered.
                                    if (this.tfNow.ColumnsToCompare != null &&
                                        this.tfNow.AllMarkerMeanLevels != null &&
                                        this.tfNow.ColumnsToCompare[x.Col] != null &&
                                        this.tfNow.AllMarkerMeanLevels[x.Col] != null)
                                        {
                                        int cnt = 0;
                                        foreach (int j in this.tfNow.ColumnsToCompare[x.Col])
                                            {
                                            double sigValue = this.tfNow.AllMarkerMeanLevels[x.Col][cnt++];
                                            if (!double.IsNaN(sigValue))
                                                {
                                                bool isNeg = false;
                                                if (!double.IsNaN(sigValue) && sigValue < 0)
                                                    {
                                                    isNeg = true;
                                                    sigValue = -sigValue;
                                                    }
                                                if (sigValue > 50)
                                                    {
                                                    char ci = this.tfNow.TrdCols.Edf.EdfriList[j].Response.ColIdentifier;
                                                    if (ci != ' ')
                                                        {
                                                        StackPanel spD = new StackPanel();
                                                        spD.Orientation = Orientation.Horizontal;
                                                        spD.Margin = new Thickness(-2);
                                                        Label lab2D = new Label();
                                                        lab2D.FontStyle = FontStyles.Italic;
                                                        lab2D.Content = AllTexts.INF_Table_SigLevelColumn;
                                                        spD.Children.Add(lab2D);
                                                        Label lb1D = new Label();
                                                        lb1D.Content = "(" + ci.ToString() + ")";
                                                        lb1D.FontWeight = FontWeights.Bold;
                                                        spD.Children.Add(lb1D);
                                                        Label lab3D = new Label();
                                                        if (isNeg)
                                                            {
                                                            lab3D.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Lower;
                                                            }
                                                        else
                                                            {
                                                            lab3D.Content = sigValue.ToString("0.0####") + "% " + AllTexts.INF_Sig_Higher;
                                                            }
                                                        spD.Children.Add(lab3D);
                                                        sp.Children.Add(spD);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            catch
                                {
                                }
                            // Assigned even when the inner build threw part-way, so the tooltip
                            // may show only the rows completed before the failure.
                            tb.ToolTip = sp;
                            }
                        }
                    }
                }
            catch
                {
                }
            }

        /// <summary>
        /// Returns the half-width of a confidence interval for the percentage at [Row, Col], as a
        /// fraction rather than a percent. It returns -1 when the level or proportion is out of
        /// range or any step throws, and callers treat a negative result as no interval.
        /// </summary>
        private double ConfidenceIntervalMargin(FormatInfo[] Fi, bool isHorizontal, double Level, int Row, int Col)
            {
            double ret = -1.0;
            try
                {
                // Level is a percent and is turned into tenths, so 95 gives 950. The tiny addition
                // stops a value such as 99.9, which may be held as 998.999…, from truncating to
                // 998.
                int lev = (int)((Level * 10.0) + 0.000001);
                // Only levels from 0.1 to 99.9 percent are accepted; for example, 100 gives 1000
                // and returns -1.
                if (lev <= 0 || lev > 999)
                    {
                    return ret;
                    }
                double prop = 0.0;
                if (isHorizontal)
                    {
                    prop = this.tfNow.HorizontalPercentages[Row, Col];
                    }
                else
                    {
                    prop = this.tfNow.VerticalPercentages[Row, Col];
                    }
                // The proportion must be a fraction from 0 to 1, or no margin is produced.
                if (prop < 0.0 || prop > 1.0)
                    {
                    return ret;
                    }
                // These two format settings decide the flag passed to StatsWhichFigures, which
                // selects the figure arrays used. Only samplesToUse is read from its outputs.
                int systemBase = (int)HandleFormats.GetFormatValueNumeric(this.pdp.FiArray, FormatID.Crossbreak_Multistat_Option, this.tosGlobal.fsl);
                int percBase = (int)HandleFormats.GetFormatValueNumeric(this.pdp.FiArray, FormatID.PercentageBase, this.tosGlobal.fsl);
                double[,] countsToUse;
                double[,] countsSquaredToUse;
                double[,] samplesToUse;
                List<double[]> countsToUseO;
                List<double[]> countsSquaredToUseO;
                List<double[]> samplesToUseO;
                PortableStats.StatsWhichFigures((systemBase > 4 || percBase > 2), this.tfNow, out countsToUse, out countsSquaredToUse, out samplesToUse, out countsToUseO, out countsSquaredToUseO, out samplesToUseO);
                double popSize = 1.0;
                // The sample size is the total for the same row when horizontal, or for the same
                // column when vertical, matching the percentage base used by the caller.
                if (isHorizontal)
                    {
                    popSize = samplesToUse[Row, this.tfNow.TrdCols.WhichIsTotal];
                    }
                else
                    {
                    popSize = samplesToUse[this.tfNow.TrdRows.WhichIsTotal, Col];
                    }
                // This is the standard error of a proportion, sqrt(p(1-p)/n). For example, p = 0.4
                // with n = 100 gives sqrt(0.0024), about 0.049.
                double err = Math.Sqrt(prop * (1.0 - prop) / popSize);
                // SigValues is indexed by tenths of a percent minus one, so a level of 95 uses
                // entry 949. That multiplier scales the standard error into the margin.
                ret = PortableStats.StatsConstants.SigValues[lev - 1] * err;
                }
            catch
                {
                }
            return ret;
            }

        /// <summary>
        /// Keeps the background of the TextBox inside a toggle button in step with its checked
        /// state. Clicks can land on the button itself or on the inner TextBox.
        /// </summary>
        private void ToggleButtonAll_MouseDown(object sender, MouseButtonEventArgs e)
            {
            ToggleButton tb = null;
            TextBox tbx;
            // When the button is the source, its IsChecked is not changed here. The highlight is
            // applied when the button is currently unchecked and removed when it is checked.
            if (e.Source is ToggleButton)
                {
                tb = (ToggleButton)e.Source;
                // The button's Content must be a TextBox, or the cast throws.
                tbx = (TextBox)tb.Content;
                if (tb.IsChecked != true)
                    {
                    tbx.Background = SystemColors.GradientActiveCaptionBrush;
                    }
                else
                    {
                    tbx.Background = tb.Background;
                    }
                }
            else if (e.Source is TextBox)
                {
                // A click on the TextBox does not reach the toggle logic by itself, so the parent
                // button is toggled here. The TextBox must be the button's direct content for the
                // cast to hold.
                tb = (ToggleButton)((TextBox)e.Source).Parent;
                tb.IsChecked = !tb.IsChecked;
                tbx = (TextBox)tb.Content;
                // Unlike the branch above, this test reads the state after toggling. A null
                // IsChecked stays null when negated and ends up unhighlighted.
                if (tb.IsChecked == true)
                    {
                    tbx.Background = SystemColors.GradientActiveCaptionBrush;
                    }
                else
                    {
                    tbx.Background = tb.Background;
                    }
                }
            }

        /// <summary>
        /// Gives each column rim in TrWhichToShow a running PositionInView, or -1 if hidden, and
        /// stores the last position in colsInSheet. The Normal rim stands for the whole block of
        /// normal columns.
        /// </summary>
        private void SetColumnNumbers(bool ForExcel)
            {
            int i = 0;
            try
                {
                // For Excel the numbering starts after two reserved columns, so the first visible
                // rim gets position 3. Column 2 is recorded as a right border.
                if (ForExcel)
                    {
                    i = 2;
                    this.xti.RightBorders.Add(2);
                    }
                foreach (TableRim trd in this.tfNow.TrdCols.TrWhichToShow)
                    {
                    // Resetting to -1 first means any rim type not matched below, or any hidden
                    // one, ends with -1.
                    trd.PositionInView = -1;
                    if (trd.Trt == TableRimType.RowHeading)
                        {
                        trd.PositionInView = ++i;
                        continue;
                        }
                    else if (trd.Trt == TableRimType.TotalColumn)
                        {
                        // Total columns are hidden when the table shows raw counts.
                        if (this.tfNow.TftToShow != TableFiguresType.RawCounts)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.TotalColumnFrequency)
                        {
                        if (this.tfNow.TftToShow != TableFiguresType.RawCounts)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.MissingColumn)
                        {
                        // Missing, count and total columns are shown only when their raw count in
                        // the total row is above zero. RawCounts must therefore be present before
                        // this runs.
                        if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsMissing] > 0.0)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.CountColumn)
                        {
                        if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsCount] > 0.0)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.TotalColumn2)
                        {
                        if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.GrandTotalColumn)
                        {
                        if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                            {
                            trd.PositionInView = ++i;
                            }
                        continue;
                        }
                    else if (trd.Trt == TableRimType.Normal)
                        {
                        // The Normal rim takes the first position of the block. As a side effect,
                        // NumNormalToShow is recounted on every call.
                        trd.PositionInView = ++i;
                        if (this.tfNow.TrdCols.Edf != null)
                            {
                            this.tfNow.TrdCols.NumNormalToShow = 0;
                            for (int j = 0; j < this.tfNow.TrdCols.NumNormal; j++)
                                {
                                // Suppression is checked only for SliceEntryFigures data; for
                                // other kinds every normal column counts as shown.
                                if (this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.SliceEntryFigures)
                                    {
                                    EntryDataFiguresResponseInfo edfrii = this.tfNow.TrdCols.Edf.EdfriList[j];
                                    if (this.ShouldSuppressCol(j, edfrii))
                                        {
                                        continue;
                                        }
                                    }
                                this.tfNow.TrdCols.NumNormalToShow++;
                                }
                            // Moves i to the last column of the block. For example, a heading at 1
                            // and a Normal rim at 2 with four shown columns leaves i at 5, so the
                            // next total column gets 6. With zero shown columns i drops back by
                            // one.
                            i += this.tfNow.TrdCols.NumNormalToShow - 1;
                            }
                        continue;
                        }
                    continue;
                    }
                // The last used column is recorded as the closing right border for Excel output.
                if (ForExcel)
                    {
                    this.xti.RightBorders.Add(i);
                    }
                }
            catch (Exception ex)
                {
                // An error is shown to the user instead of being thrown to the caller.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            // Set outside the try, so after an error colsInSheet holds the position reached before
            // the failure.
            this.colsInSheet = i;
            }

        /// <summary>
        /// Same numbering rules as SetColumnNumbers, applied to TrdRows. There is no try block
        /// here, so exceptions go to the caller, and nothing is stored beyond each rim's
        /// PositionInView.
        /// </summary>
        private void SetRowNumbers(bool ForExcel)
            {
            int i = 0;
            foreach (TableRim trd in this.tfNow.TrdRows.TrWhichToShow)
                {
                trd.PositionInView = -1;
                if (trd.Trt == TableRimType.RowHeading)
                    {
                    trd.PositionInView = ++i;
                    continue;
                    }
                else if (trd.Trt == TableRimType.TotalColumn)
                    {
                    if (this.tfNow.TftToShow != TableFiguresType.RawCounts)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.TotalColumnFrequency)
                    {
                    if (this.tfNow.TftToShow != TableFiguresType.RawCounts)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.MissingColumn)
                    {
                    // For rows, the missing and count checks read the row's own index against the
                    // total column, the transpose of the column case.
                    if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsMissing, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.CountColumn)
                    {
                    if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsCount, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.TotalColumn2)
                    {
                    if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.GrandTotalColumn)
                    {
                    if (this.tfNow.RawCounts[this.tfNow.TrdRows.WhichIsTotal, this.tfNow.TrdCols.WhichIsTotal] > 0.0)
                        {
                        trd.PositionInView = ++i;
                        }
                    continue;
                    }
                else if (trd.Trt == TableRimType.Normal)
                    {
                    // The Normal row block spans NumNormal positions with no suppression filter.
                    // For example, a Normal rim at 2 with NumNormal 3 leaves i at 4.
                    trd.PositionInView = ++i;
                    if (this.tfNow.TrdRows.Edf != null)
                        {
                        i += this.tfNow.TrdRows.NumNormal - 1;
                        }
                    continue;
                    }
                continue;
                }
            }
        }
    }
