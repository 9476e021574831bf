/*
 * Builds a table view out of horizontal StackPanels of toggle buttons, each panel appended to
 * TableGrid's children in the order it is built. Column-side panels come first from tfNow.TrdCols:
 * optional grouped caption rows, a label row and an optional identifier row. Row-side panels
 * follow from tfNow.TrdRows, with one or more panels per data row. Rims with a negative
 * PositionInView are skipped, and response columns go through the same ShouldSuppressCol filter in
 * every panel, so each panel has the same column slots. The shared colsSoFar field is reset for
 * each new panel and counts slots as buttons are added; each panel-building method catches any
 * exception and shows it in an error box, keeping the panels already added.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Builds up to two caption panels above the columns for each shown normal column rim whose
        /// data is a response list: one from each column's TextForOver index, then one from its
        /// TextForHeader index. Consecutive unsuppressed columns that share the same nonzero index
        /// merge into one wide, bold, centered button showing StrAllTexts at that index. Columns
        /// with index 0 get a blank column-width button. A caption panel is only added when at
        /// least one unsuppressed column has a nonzero index.
        /// </summary>
        private void BuildLabelHeaders()
        {
            this.colsSoFar = 0;
            try
            {
                System.Windows.Controls.Primitives.ToggleButton tb;
                System.Windows.Controls.StackPanel sp;

                // Each qualifying rim gets its own caption panels, so a table with several normal
                // column rims adds separate caption panels for each.
                foreach(TableRim trRow in this.tfNow.TrdCols.TrWhichToShow)
                {
                    if((trRow.PositionInView >= 0) && (trRow.Trt == TableRimType.TrNormal))
                    {
                        // Only response lists carry caption indices; column data of any other list
                        // type, or a null Edf, adds no caption panel here.
                        if((this.tfNow.TrdCols.Edf != null) && (this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.DilReponses))
                        {
                            // This first pass only decides whether the TextForOver panel is
                            // needed; it stops at the first unsuppressed column with a nonzero
                            // index.
                            bool showed = false;
                            for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                            {
                                EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                // Suppressed columns are skipped in both passes, so a hidden
                                // column's caption index can neither create the panel nor take a
                                // slot in it.
                                if(this.ShouldSuppressCol(i, edf)) continue;
                                if(edf.TextForOver > 0) { showed = true; break; }
                            }
                            if(showed)
                            {
                                sp = new System.Windows.Controls.StackPanel();
                                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                this.TableGrid.Children.Add(sp);
                                this.colsSoFar = 0;

                                // The first button fills the row label slot with a blank,
                                // borderless button; colsSoFar then counts it as slot 1.
                                tb = this.MakeToggleButton(this.buildRowLabelWidth);
                                tb.BorderBrush = null;
                                sp.Children.Add(tb);
                                this.colsSoFar++;
                                // Pads with blank borderless column-width buttons until colsSoFar
                                // equals PositionInView, so the grouped buttons start at the slot
                                // this rim's first column has in the label row. Example:
                                // PositionInView 3 adds two pads, taking colsSoFar from 1 to 3.
                                while(this.colsSoFar < trRow.PositionInView)
                                {
                                    tb = this.MakeToggleButton(this.buildColWidth);
                                    tb.BorderBrush = null;
                                    sp.Children.Add(tb);
                                    this.colsSoFar++;
                                }
                                // curTheme holds the caption index of the group being collected (0
                                // means none open), and curStart holds the slot of its first
                                // column. A group's button is only added once the group ends,
                                // because its width depends on how many columns the group spans.
                                int curTheme = 0;
                                int curStart = -1;
                                for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                {
                                    EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                    if(this.ShouldSuppressCol(i, edf)) continue;
                                    if(edf.TextForOver > 0)
                                    {
                                        // A nonzero index different from the open group's ends
                                        // that group, if any, and opens a new one for this column.
                                        if(edf.TextForOver != curTheme)
                                        {
                                            if(curTheme > 0)
                                            { //start previous
                                                // stop is the slot of the group's last column.
                                                // Example: a group opened while colsSoFar is 3 gets
                                                // curStart 4; after three columns colsSoFar is 6, so
                                                // w = (6 - 4 + 1) * buildColWidth, three columns
                                                // wide. A one-column group has stop equal to
                                                // curStart and keeps a single column width.
                                                int stop = this.colsSoFar;
                                                double w = this.buildColWidth;
                                                if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                                // Content is cast to TextBox to make the caption
                                                // bold; if it is anything else, the cast throws
                                                // InvalidCastException and the catch below reports
                                                // it.
                                                tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                                tb.FontSize = this.tss.SizeLabelScaled;
                                                tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                                ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                                sp.Children.Add(tb);
                                            }
                                            //stop previous, start new
                                            curTheme = edf.TextForOver;
                                            // The new group starts at the next slot, which this
                                            // column takes when colsSoFar is incremented just
                                            // after.
                                            curStart = this.colsSoFar + 1;
                                        }
                                        this.colsSoFar++;
                                    }
                                    else
                                    {
                                        // A column with index 0 first closes any open group, so
                                        // the group's wide button is placed in the panel before
                                        // this column's blank button.
                                        if(curTheme > 0)
                                        {
                                            int stop = this.colsSoFar;
                                            double w = this.buildColWidth;
                                            if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                            tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                            tb.FontSize = this.tss.SizeLabelScaled;
                                            tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                            tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                            ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                            sp.Children.Add(tb);
                                            curTheme = 0;
                                        }
                                        // Unlike the padding buttons, this blank button keeps its
                                        // border brush.
                                        tb = this.MakeToggleButton(this.buildColWidth);
                                        sp.Children.Add(tb);
                                        this.colsSoFar++;
                                    }
                                }
                                // Closes a group that is still open after the last column; without
                                // this, trailing grouped columns would get no caption button.
                                if(curTheme > 0)
                                {// stop at end
                                    int stop = this.colsSoFar;
                                    double w = this.buildColWidth;
                                    if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                    tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                    tb.FontSize = this.tss.SizeLabelScaled;
                                    tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                    tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                    ((System.Windows.Controls.TextBox)tb.Content).FontWeight = FontWeights.Bold;
                                    sp.Children.Add(tb);
                                    this.colsSoFar++;
                                }
                            }
                            // This is the second caption panel, built from TextForHeader with the
                            // same scan and grouping as the TextForOver panel. It is appended
                            // after that panel when both exist.
                            showed = false;
                            for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                            {
                                EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                if(this.ShouldSuppressCol(i, edf)) continue;
                                if(edf.TextForHeader > 0) { showed = true; break; }
                            }
                            if(showed)
                            {
                                sp = new System.Windows.Controls.StackPanel();
                                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                this.TableGrid.Children.Add(sp);
                                this.colsSoFar = 0;

                                tb = this.MakeToggleButton(this.buildRowLabelWidth);
                                tb.BorderBrush = null;
                                sp.Children.Add(tb);
                                this.colsSoFar++;
                                while(this.colsSoFar < trRow.PositionInView)
                                {
                                    tb = this.MakeToggleButton(this.buildColWidth);
                                    tb.BorderBrush = null;
                                    sp.Children.Add(tb);
                                    this.colsSoFar++;
                                }
                                int curTheme = 0;
                                int curStart = -1;
                                // As above, a change of nonzero index or a column with index 0
                                // ends the current span and adds its button.
                                for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                {
                                    EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                    if(this.ShouldSuppressCol(i, edf)) continue;
                                    if(edf.TextForHeader > 0)
                                    {
                                        if(edf.TextForHeader != curTheme)
                                        {
                                            if(curTheme > 0)
                                            { //start previous
                                                int stop = this.colsSoFar;
                                                double w = this.buildColWidth;
                                                if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                                tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                                tb.FontSize = this.tss.SizeLabelScaled;
                                                tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                                ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                                sp.Children.Add(tb);
                                            }
                                            //stop previous, start new
                                            curTheme = edf.TextForHeader;
                                            curStart = this.colsSoFar + 1;
                                        }
                                        this.colsSoFar++;
                                    }
                                    else
                                    {
                                        if(curTheme > 0)
                                        {
                                            int stop = this.colsSoFar;
                                            double w = this.buildColWidth;
                                            if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                            tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                            tb.FontSize = this.tss.SizeLabelScaled;
                                            tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                            tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                            ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                            sp.Children.Add(tb);
                                            curTheme = 0;
                                        }
                                        tb = this.MakeToggleButton(this.buildColWidth);
                                        sp.Children.Add(tb);
                                        this.colsSoFar++;
                                    }
                                }
                                if(curTheme > 0)
                                {// stop at end
                                    int stop = this.colsSoFar;
                                    double w = this.buildColWidth;
                                    if(stop > curStart) { w = (stop - curStart + 1) * this.buildColWidth; }
                                    tb = this.MakeToggleButton(w, this.tfNow.TrdCols.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                    tb.FontSize = this.tss.SizeLabelScaled;
                                    sp.Children.Add(tb);
                                    tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                    tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                    ((System.Windows.Controls.TextBox)tb.Content).FontWeight = FontWeights.Bold;
                                    this.colsSoFar++;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // MessageBox.Show is modal, so the message stays up until it is dismissed; the
                // rims after the failing one get no caption panels.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Builds the column label panel. It starts with a blank row-label slot, then adds one
        /// bottom-aligned label per unsuppressed column of each shown normal rim, using
        /// GetNormalLabel, and one per shown non-normal rim, using its GetLabel. When the response
        /// data has identifiers, a second panel gives each of those columns its plus text and
        /// identifier. Non-normal rims get an empty button in that panel so the slots match the
        /// label panel.
        /// </summary>
        private void BuildLabels()
        {
            this.colsSoFar = 0;
            try
            {
                System.Windows.Controls.Primitives.ToggleButton tb;
                System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.TableGrid.Children.Add(sp);
                this.colsSoFar = 0;

                tb = this.MakeToggleButton(this.buildRowLabelWidth);
                tb.BorderBrush = null;
                sp.Children.Add(tb);
                this.colsSoFar++;

                foreach(TableRim trRow in this.tfNow.TrdCols.TrWhichToShow)
                {
                    if(trRow.PositionInView >= 0)
                    {
                        if(trRow.Trt == TableRimType.TrNormal)
                        {
                            if(this.tfNow.TrdCols.Edf != null)
                            {
                                // colsSoFar is set so that the first normal column counts as slot
                                // PositionInView, matching the caption and data panels. The
                                // buttons themselves are still added in rim order.
                                this.colsSoFar = trRow.PositionInView - 1;

                                for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                {
                                    // Suppression only applies to response lists; for other list
                                    // types every column from 0 to NumNormal - 1 gets a label.
                                    if(this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.DilReponses)
                                    {
                                        EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                        if(this.ShouldSuppressCol(i, edf)) continue;
                                    }
                                    string strB = this.GetNormalLabel(this.tfNow.TrdCols, i, false);
                                    tb = this.MakeToggleButton(this.buildColWidth, strB, this.tsb.ScbLabels);
                                    tb.FontSize = this.tss.SizeLabelScaled;
                                    tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                    sp.Children.Add(tb);
                                    this.colsSoFar++;
                                }
                            }
                        }
                        else
                        {
                            tb = this.MakeToggleButton(this.buildColWidth, trRow.GetLabel(), this.tsb.ScbLabels);
                            tb.FontSize = this.tss.SizeLabelScaled;
                            tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                            sp.Children.Add(tb);
                            this.colsSoFar++;
                        }
                    }
                }
                // The identifier panel is only built when the column data reports identifiers;
                // otherwise the label panel is the last column-side panel.
                if((this.tfNow.TrdCols.Edf != null) && this.tfNow.TrdCols.Edf.HasIdentifiers)
                {
                    sp = new System.Windows.Controls.StackPanel();
                    sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    this.TableGrid.Children.Add(sp);
                    this.colsSoFar = 0;

                    tb = this.MakeToggleButton(this.buildRowLabelWidth);
                    tb.BorderBrush = null;
                    sp.Children.Add(tb);
                    this.colsSoFar++;

                    foreach(TableRim trRow in this.tfNow.TrdCols.TrWhichToShow)
                    {
                        if(trRow.PositionInView >= 0)
                        {
                            if(trRow.Trt == TableRimType.TrNormal)
                            {
                                if(this.tfNow.TrdCols.Edf != null)
                                {
                                    this.colsSoFar = trRow.PositionInView - 1;

                                    for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                    {
                                        EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                        if(this.ShouldSuppressCol(i, edf)) continue;

                                        // Example: StrColPlus "?A?" becomes " A ", giving "+ A +"
                                        // followed by a line break, and ColIdentifier 'b' then
                                        // appends "(b)". A StrColPlus made only of '?' turns into
                                        // blanks and adds nothing, and a space identifier adds
                                        // nothing, which can leave an empty label.
                                        string strI = "";
                                        if(!string.IsNullOrWhiteSpace(edf.Response.StrColPlus))
                                        {
                                            string strC = edf.Response.StrColPlus.Replace('?', ' ');
                                            if(!string.IsNullOrWhiteSpace(strC)) { strI = "+" + strC + "+" + Environment.NewLine; }
                                        }
                                        if(edf.Response.ColIdentifier != ' ') { strI = strI + "(" + edf.Response.ColIdentifier.ToString() + ")"; }
                                        tb = this.MakeToggleButton(this.buildColWidth, strI, this.tsb.ScbLabels);
                                        // Identifiers use their own font size and the marker brush
                                        // for the text, centered and bottom-aligned in the column
                                        // slot.
                                        tb.FontSize = this.tss.SizeIdentifierScaled;
                                        tb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                        tb.VerticalContentAlignment = VerticalAlignment.Bottom;
                                        ((System.Windows.Controls.TextBox)tb.Content).Foreground = this.tsb.ScbMarker;
                                        sp.Children.Add(tb);
                                        this.colsSoFar++;
                                    }
                                }
                            }
                            else
                            {
                                // A non-normal rim gets an empty button so later columns keep the
                                // same slots as in the label panel above.
                                tb = this.MakeToggleButton(this.buildColWidth, "", this.tsb.ScbLabels);
                                tb.FontSize = this.tss.SizeLabelScaled;
                                sp.Children.Add(tb);
                                this.colsSoFar++;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Builds the data rows for each shown row rim in rim order. Non-normal rims go to
        /// BuildSpecialRowFigures. A normal rim with data turns each value of its list into a row
        /// label and calls BuildRowFigures once per cell type, and each call adds its own panel.
        /// ctRows counts rows across all rims, so UpdateTableView runs on the first row and on
        /// every fifth row after it.
        /// </summary>
        private void BuildRows()
        {
            this.colsSoFar = 0;
            System.Windows.Controls.Primitives.ToggleButton tb;
            System.Windows.Controls.StackPanel sp;
            int ctRows = 0;
            try
            {
                foreach(TableRim trRow in this.tfNow.TrdRows.TrWhichToShow)
                {
                    if(trRow.PositionInView >= 0)
                    {
                        if(trRow.Trt != TableRimType.TrNormal)
                        {
                            this.BuildSpecialRowFigures(trRow);
                        }
                        else
                        {
                            if(this.tfNow.TrdRows.Edf != null)
                            {
                                // types lists the cell types shown for each row of this rim.
                                // Response rows pass it through AddMarkerTypesToShow, and the
                                // other list types use it as it is.
                                List<TableRowCellType> types = this.SetRowTypesToShow(trRow);
                                if(this.tfNow.TrdRows.Edf.Dilt == DataInfoListType.DilReponses)
                                {
                                    int curTheme = 0;
                                    int curHeader = 0;
                                    bool hasSomeLabels = false;
                                    // Rows are indexed by i into EdfriList, and the loop count is
                                    // taken from ResponsesToShow.
                                    for(int i = 0; i < this.tfNow.TrdRows.Edf.ResponsesToShow.Count; ++i)
                                    {
                                        EntryDataFiguresResponseInfo edf = this.tfNow.TrdRows.Edf.EdfriList[i];
                                        if(this.ShouldSuppressRow(i, edf)) continue;

                                        // ctRows is post-incremented: a count of 0 triggers
                                        // UpdateTableView and becomes 1, and the counts 5, 10 and
                                        // so on trigger it again. Suppressed rows are skipped
                                        // before they are counted.
                                        if((ctRows++ % 5) == 0) { this.UpdateTableView(); }

                                        // A change of TextForOver from the previous shown row adds
                                        // a caption panel with a bold, left-aligned StrAllTexts
                                        // entry at the new index. A change back to 0 also adds
                                        // one, with StrAllTexts[0]. A first row with 0 adds none,
                                        // because curTheme starts at 0.
                                        if(edf.TextForOver != curTheme)
                                        {
                                            curTheme = edf.TextForOver;
                                            sp = new System.Windows.Controls.StackPanel();
                                            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                            this.TableGrid.Children.Add(sp);
                                            this.colsSoFar = 0;

                                            tb = this.MakeToggleButton(this.buildRowLabelWidth, this.tfNow.TrdRows.Edf.StrAllTexts[curTheme], this.tsb.ScbLabels);
                                            tb.FontSize = this.tss.SizeLabelScaled;
                                            tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                                            ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                            sp.Children.Add(tb);
                                            this.colsSoFar++;
                                            if(!hasSomeLabels) { hasSomeLabels = true; }
                                        }
                                        // TextForHeader is checked after TextForOver, so when both
                                        // change on one row, the header caption panel follows the
                                        // theme caption panel.
                                        if(edf.TextForHeader != curHeader)
                                        {
                                            curHeader = edf.TextForHeader;
                                            sp = new System.Windows.Controls.StackPanel();
                                            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                            this.TableGrid.Children.Add(sp);
                                            this.colsSoFar = 0;

                                            tb = this.MakeToggleButton(this.buildRowLabelWidth, this.tfNow.TrdRows.Edf.StrAllTexts[curHeader], this.tsb.ScbLabels);
                                            tb.FontSize = this.tss.SizeLabelScaled;
                                            tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                                            ((System.Windows.Controls.TextBox)tb.Content).FontWeight = System.Windows.FontWeights.Bold;
                                            sp.Children.Add(tb);
                                            this.colsSoFar++;
                                            if(!hasSomeLabels) { hasSomeLabels = true; }
                                        }
                                        string strR = this.GetNormalLabel(this.tfNow.TrdRows, i, false);
                                        // Each type that AddMarkerTypesToShow returns for row i
                                        // gets its own panel through BuildRowFigures. The false
                                        // argument turns off automatic suppression of significance
                                        // markers for rows.
                                        foreach(TableRowCellType trct in this.AddMarkerTypesToShow(false, types, i)) //false for row auto suppress sig markers
                                        {
                                            this.BuildRowFigures(trRow, i, strR, trct);
                                        }
                                        if(hasSomeLabels) { hasSomeLabels = false; }
                                        // Resets the slot counter after the row's panels, so the
                                        // next row's caption panels start counting from 0.
                                        this.colsSoFar = 0;
                                    }
                                }
                                else if(this.tfNow.TrdRows.Edf.Dilt == DataInfoListType.DilLongs)
                                {
                                    // Integer values become row labels through plain ToString.
                                    // Each value is one row, and its index i selects the data row
                                    // passed to BuildRowFigures.
                                    for(int i = 0; i < this.tfNow.TrdRows.Edf.LongValues.Count; ++i)
                                    {
                                        if((ctRows++ % 5) == 0) { this.UpdateTableView(); }
                                        string strR = this.tfNow.TrdRows.Edf.LongValues[i].ToString();
                                        foreach(TableRowCellType trct in types)
                                        {
                                            this.BuildRowFigures(trRow, i, strR, trct);
                                        }
                                    }
                                }
                                else if(this.tfNow.TrdRows.Edf.Dilt == DataInfoListType.DilDoubles)
                                {
                                    // The cast throws InvalidCastException if Entry is not a
                                    // QueVarEntry; the catch below then reports it and no further
                                    // rows are built. FormatForDisplay is used as the numeric
                                    // format string for each double label.
                                    QueVarEntry qve = (QueVarEntry)this.tfNow.TrdRows.Edf.Entry;
                                    for(int i = 0; i < this.tfNow.TrdRows.Edf.DoubleValues.Count; ++i)
                                    {
                                        if((ctRows++ % 5) == 0) { this.UpdateTableView(); }
                                        string strR = this.tfNow.TrdRows.Edf.DoubleValues[i].ToString(qve.FormatForDisplay);
                                        foreach(TableRowCellType trct in types)
                                        {
                                            this.BuildRowFigures(trRow, i, strR, trct);
                                        }
                                    }
                                }
                                else if(this.tfNow.TrdRows.Edf.Dilt == DataInfoListType.DilStrings)
                                {
                                    // String values are used as row labels exactly as stored.
                                    for(int i = 0; i < this.tfNow.TrdRows.Edf.StrValues.Count; ++i)
                                    {
                                        if((ctRows++ % 5) == 0) { this.UpdateTableView(); }
                                        string strR = this.tfNow.TrdRows.Edf.StrValues[i];
                                        foreach(TableRowCellType trct in types)
                                        {
                                            this.BuildRowFigures(trRow, i, strR, trct);
                                        }
                                    }
                                }
                                else if(this.tfNow.TrdRows.Edf.Dilt == DataInfoListType.DilDateTimes)
                                {
                                    for(int i = 0; i < this.tfNow.TrdRows.Edf.DtValues.Count; ++i)
                                    {
                                        if((ctRows++ % 5) == 0) { this.UpdateTableView(); }
                                        // Dates and times use the current culture's short forms;
                                        // any other AnswerType keeps the INF_Entry_Unknown text as
                                        // the label.
                                        string strR = AllTexts.INF_Entry_Unknown;
                                        if(this.tfNow.TrdRows.Edf.Entry.AnswerType == AnswerType.AnsDate) { strR = this.tfNow.TrdRows.Edf.DtValues[i].ToShortDateString(); }
                                        else if(this.tfNow.TrdRows.Edf.Entry.AnswerType == AnswerType.AnsTime) { strR = this.tfNow.TrdRows.Edf.DtValues[i].ToShortTimeString(); }
                                        foreach(TableRowCellType trct in types)
                                        {
                                            this.BuildRowFigures(trRow, i, strR, trct);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //-------------------------

        private void BuildSpecialRowFigures(TableRim trRow)
        {
            // Builds the panels for a summary row rim, such as total, unweighted, column percent,
            // missing, count, mean or standard deviation. It maps the rim type to a data row
            // index, then adds one panel per cell type, with cells for every shown column rim. A
            // rim whose type is not mapped here, or whose mapped index is negative, adds nothing.
            this.colsSoFar = 0;
            try
            {
                System.Windows.Controls.Primitives.ToggleButton tb;
                System.Windows.Controls.StackPanel sp;

                TableRimType trt = trRow.Trt;
                string strLabel = "";
                int whichRow = -1;
                strLabel = trRow.GetLabel();

                bool hasSigNotAllHidden = false;

                List<TableRowCellType> types = this.SetRowTypesToShow(trRow);

                // TrColPercent reads the same data row as TrTotal; the rim itself is passed to
                // BuildCell along with the index.
                if(trt == TableRimType.TrTotal) { whichRow = this.tfNow.TrdRows.WhichIsTotal; }
                else if(trt == TableRimType.TrUnweighted) { whichRow = this.tfNow.TrdRows.WhichIsUnweighted; }
                else if(trt == TableRimType.TrColPercent) { whichRow = this.tfNow.TrdRows.WhichIsTotal; }
                else if(trt == TableRimType.TrMissing) { whichRow = this.tfNow.TrdRows.WhichIsMissing; }
                else if(trt == TableRimType.TrCount) { whichRow = this.tfNow.TrdRows.WhichIsCount; }
                else if(trt == TableRimType.TrMean)
                {
                    whichRow = this.tfNow.TrdRows.WhichIsStatsMean;
                    // For the mean row only, IntMarkers is scanned at this row over the
                    // unsuppressed columns; the first positive entry sets hasSigNotAllHidden and
                    // ends the scan. A null IntMarkers skips the scan.
                    if(this.tfNow.IntMarkers != null)
                    {
                        for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                        {
                            if(this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.DilReponses)
                            {
                                EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                if(this.ShouldSuppressCol(i, edf)) continue;
                            }
                            if(this.tfNow.IntMarkers[whichRow, i] > 0) { hasSigNotAllHidden = true; break; }
                        }
                    }
                }
                else if(trt == TableRimType.TrStdDev) { whichRow = this.tfNow.TrdRows.WhichIsStatsSDV; }
                // Returns before any panel is added, so an unmapped rim type leaves no empty panel
                // behind.
                if(whichRow < 0) { return; }

                // showedSigMarker is a form-level field that is set here and not cleared in this
                // method. The extra ToSigNotAllHidden type adds one more panel for this row.
                if(hasSigNotAllHidden)
                {
                    this.showedSigMarker = true;
                    types.Add(new TableRowCellType(TableCellType.ToSigNotAllHidden));
                }
                // SetFirstAndLastType runs after the optional marker type is appended, so the
                // first and last flags, which drive the label text and the borders, cover the full
                // list.
                this.SetFirstAndLastType(types);

                foreach(TableRowCellType trct in types)
                {
                    sp = new System.Windows.Controls.StackPanel();
                    sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    this.TableGrid.Children.Add(sp);
                    this.colsSoFar = 0;

                    // Only the first type's panel shows the rim label. Later panels get a blank
                    // label of the same width, so their cells stay under the same slots.
                    if(trct.IsFirst) tb = this.MakeToggleButton(this.buildRowLabelWidth, strLabel, this.tsb.ScbLabels);
                    else tb = this.MakeToggleButton(this.buildRowLabelWidth, "", this.tsb.ScbLabels);
                    tb.FontSize = this.tss.SizeLabelScaled;
                    tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                    tb.BorderThickness = BuildBorderThickness(trct);
                    sp.Children.Add(tb);
                    this.colsSoFar++;

                    foreach(TableRim trCol in this.tfNow.TrdCols.TrWhichToShow)
                    {
                        if(trCol.PositionInView >= 0)
                        {
                            int whichCol = -1;
                            // Summary column rims map to fixed column indices the same way row
                            // rims do; TrColPercent again shares the total index.
                            if(trCol.Trt == TableRimType.TrTotal) { whichCol = this.tfNow.TrdCols.WhichIsTotal; }
                            else if(trCol.Trt == TableRimType.TrUnweighted) { whichCol = this.tfNow.TrdCols.WhichIsUnweighted; }
                            else if(trCol.Trt == TableRimType.TrColPercent) { whichCol = this.tfNow.TrdCols.WhichIsTotal; }
                            else if(trCol.Trt == TableRimType.TrMissing) { whichCol = this.tfNow.TrdCols.WhichIsMissing; }
                            else if(trCol.Trt == TableRimType.TrCount) { whichCol = this.tfNow.TrdCols.WhichIsCount; }
                            else if(trCol.Trt == TableRimType.TrMean) { whichCol = this.tfNow.TrdCols.WhichIsStatsMean; }
                            else if(trCol.Trt == TableRimType.TrStdDev) { whichCol = this.tfNow.TrdCols.WhichIsStatsSDV; }
                            if(whichCol >= 0)
                            {
                                tb = this.BuildCell(trRow, trCol, whichRow, whichCol, trct);
                                sp.Children.Add(tb);
                            }

                            // A normal column rim leaves whichCol at -1, so it gets no cell from
                            // the block above. Instead it gets one cell per unsuppressed column,
                            // indexed by the column's position i in the data.
                            if(trCol.Trt == TableRimType.TrNormal)
                            {
                                if(this.tfNow.TrdCols.Edf != null)
                                {
                                    this.colsSoFar = trCol.PositionInView - 1;
                                    for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                    {
                                        if(this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.DilReponses)
                                        {
                                            EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                            if(this.ShouldSuppressCol(i, edf)) continue;
                                        }
                                        // colsSoFar is advanced before BuildCell, so during the
                                        // call it holds this column's slot; the first normal
                                        // column gets PositionInView.
                                        this.colsSoFar++;
                                        tb = this.BuildCell(trRow, trCol, whichRow, i, trct);
                                        sp.Children.Add(tb);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one panel for data row RespRow and cell type trct. It starts with a row-label-width
        /// label, indented by buildRowLabelIndent, that has text only when trct is the first type.
        /// Then it adds one cell per shown column rim in rim order: summary column rims use their
        /// fixed column index, and normal rims give one cell per unsuppressed column.
        /// </summary>
        private void BuildRowFigures(TableRim trRow, int RespRow, string strRowLabel, TableRowCellType trct)
        {
            this.colsSoFar = 0;
            try
            {
                System.Windows.Controls.Primitives.ToggleButton tb;
                System.Windows.Controls.StackPanel sp;

                int whichRow = RespRow;
                sp = new System.Windows.Controls.StackPanel();
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.TableGrid.Children.Add(sp);
                this.colsSoFar = 0;
                // Only the first type's label is left-aligned with text; the blank labels of the
                // other types keep the same width so the cells line up.
                if(trct.IsFirst)
                {
                    tb = this.MakeToggleButton(this.buildRowLabelWidth, strRowLabel, this.tsb.ScbLabels);
                    tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                }
                else
                {
                    tb = this.MakeToggleButton(this.buildRowLabelWidth, "", this.tsb.ScbLabels);
                }
                tb.FontSize = this.tss.SizeLabelScaled;
                tb.BorderThickness = BuildBorderThickness(trct);
                ((System.Windows.Controls.TextBox)tb.Content).Margin = new Thickness(this.buildRowLabelIndent, 0, 0, 0);
                sp.Children.Add(tb);
                this.colsSoFar++;

                foreach(TableRim trCol in this.tfNow.TrdCols.TrWhichToShow)
                {
                    if(trCol.PositionInView >= 0)
                    {
                        if(trCol.Trt == TableRimType.TrTotal)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsTotal, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrUnweighted)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsUnweighted, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrColPercent)
                        {
                            // Column percent cells read the total column index, the same as
                            // TrTotal; only the column rim passed with it differs.
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsTotal, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrMissing)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsMissing, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrCount)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsCount, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrMean)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsStatsMean, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrStdDev)
                        {
                            tb = this.BuildCell(trRow, trCol, whichRow, this.tfNow.TrdCols.WhichIsStatsSDV, trct);
                            sp.Children.Add(tb);
                        }
                        else if(trCol.Trt == TableRimType.TrNormal)
                        {
                            if(this.tfNow.TrdCols.Edf != null)
                            {
                                // The counter is handled the same way as in
                                // BuildSpecialRowFigures: it is set one below PositionInView and
                                // advanced before each cell, so the first normal column's cell is
                                // built at slot PositionInView.
                                this.colsSoFar = trCol.PositionInView - 1;
                                for(int i = 0; i < this.tfNow.TrdCols.NumNormal; ++i)
                                {
                                    if(this.tfNow.TrdCols.Edf.Dilt == DataInfoListType.DilReponses)
                                    {
                                        EntryDataFiguresResponseInfo edf = this.tfNow.TrdCols.Edf.EdfriList[i];
                                        if(this.ShouldSuppressCol(i, edf)) continue;
                                    }
                                    this.colsSoFar++;
                                    tb = this.BuildCell(trRow, trCol, whichRow, i, trct);
                                    sp.Children.Add(tb);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //--------------

        private Thickness BuildBorderThickness(TableRowCellType trct)
        {
            // Chooses the label button's border from its place among the stacked panels of one
            // row, in Thickness order left, top, right, bottom. Every panel has side borders, only
            // the first has a top and only the last has a bottom, so together they outline one
            // box. Example: three types give (1,1,1,0), (1,0,1,0) and (1,0,1,1), and a single type
            // gets all four sides.
            if(!trct.IsFirst && !trct.IsLast) { return new Thickness(1, 0, 1, 0); }
            else if(!trct.IsFirst) { return new Thickness(1, 0, 1, 1); }
            else if(!trct.IsLast) { return new Thickness(1, 1, 1, 0); }
            //if both are first and last (just one type)
            return new Thickness(1, 1, 1, 1);
        }
    }
}
