/*
 * Builds the cells of a drill-down data table as ToggleButtons, plus a significance-level key
 * panel for the same window. BuildCell reads one figure for a row/column position from the current
 * figures tfNow, chooses it and its format string from the row and column rim types and the cell
 * type, then styles the button. Marker cells go to BuildCellMarker instead, except one
 * total-column case. Both builders create their button through MakeToggleButton, record it in
 * bcgrList, attach the shared tooltip handler and tag it with a DrillCellDragged, with
 * BuildSigColour tinting the background. BuildShowSigKey reads significance thresholds from the
 * format settings and appends legend rows to TableGrid, guided by the flags checkedSigRest,
 * showedSigRest, needsSigMarkers and showedSigMarker.
 */
#region Using directives

using System;
using System.Collections.Generic; // Dictionary
using System.Globalization; // NumberStyles
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives; // ToggleButton
using System.Windows.Input; // MouseButtonEventArgs
using System.Windows.Media; // Brush
using System.Windows.Shapes; // Rectangle
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Portable.Library;
using HandleTripleS.Names;

#endregion

namespace VeldaTro.Britenix.Program
    {
	/// <summary>
	/// Interaction logic for WpfDataDrill.xaml
	/// IComponentConnector adds the InitializeComponent function based on the attributes in the XAML.
	/// IStyleConnector adds the Connect function based on the attributes in the XAML.
	/// </summary>
	public partial class WpfDataDrill : Window
		{
		#region BuildCell

		/// <summary>
		/// Returns the button for cell (Row, Col), with the formatted figure as text, or empty text
		/// when the rims leave nothing to show.
		/// </summary>
		ToggleButton BuildCell (TableRim trRow, TableRim trCol,
				int Row, int Col, TableRowCellType trct)
			{
			TableCellType tct = trct.Tct;

			ToggleButton tb = null;
			// Marker cells are built by BuildCellMarker, except when the column is a total and the
			// cell is both first and last, which falls through to the normal numeric path.
			if ( trct.Tct == TableCellType.IntMarkers)
				{
				if ( trCol.IsTotal && trct.IsFirst && trct.IsLast )
					{ } // normal tests
				else
					return BuildCellMarker (trRow, trCol, Row, Col, trct);
				}

			bool show_rim, has_figs;
			// ShouldShowCellValue decides whether any value is shown, and through has_figs whether
			// the cell's own percentage type may pick the figure.
			show_rim = ShouldShowCellValue (trRow, trCol, Row, Col,
				trct, out has_figs);
			#region Style type

			// Unweighted and EffectiveSample.
			bool show_unweighted =
				( trRow.Trt == TableRimType.Unweighted ||
				  trCol.Trt == TableRimType.Unweighted);
			bool show_ess =
				trRow.Trt == TableRimType.EffectiveSampleSize ||
				trCol.Trt == TableRimType.EffectiveSampleSize;

			// Stats and Means
			bool show_stats, show_mean, show_deviation;
			show_stats = trRow.IsStats ||
				trCol.IsStats;
			// Mean and deviation are only considered when one of the rims is a stats rim;
			// otherwise both stay false so the format choice below skips them.
			if ( show_stats )
				{
				show_mean = trRow.IsMean ||
					trCol.IsMean;
				show_deviation = trRow.IsSDV ||
					trCol.IsSDV;
				}
			else
				{
				show_mean = false;
				show_deviation = false;
				}

			// MinValue is never displayed, because strNum stays empty whenever show_rim is false.
			double d_num = double.MinValue;
			// Source precedence: vertical or horizontal percentages when has_figs and the cell
			// type matches, then effective sample size, then weighted counts if the figures are
			// set to show them, else raw counts.
			if ( show_rim )
				{
				// Percentages maintain cell type
				if ( has_figs && tct == TableCellType.VerticalPercentages )
					d_num = tfNow.VerticalPercentages[Row, Col];
				else if ( has_figs && tct == TableCellType.HorizontalPercentages )
					d_num = tfNow.HorizontalPercentages[Row, Col];
				else if ( show_ess )
					d_num = tfNow.EffectiveSampleSize [Row, Col];
				else if ( tfNow.TftToShow == TableFiguresType.WeightedCounts )
					d_num = tfNow.WeightedCounts[Row, Col];
				else
					d_num = tfNow.RawCounts[Row, Col];
				}
			else // nothing common to all of row and col, So blank
				show_rim = false; // stop showing nothing

			#endregion

			// Checked after the lookup, so a Square cell between two regular rims is blanked even
			// though d_num was read.
			if ( ( trct.Tct == TableCellType.Square ) &&
				   trRow.IsRegular && trCol.IsRegular )
				show_rim = false; // nothing to show

			// Only a HorizontalPercentages rim counts here; a vertical-percentage cell is still
			// formatted by its cell type below.
			bool show_percentages =
				( trRow.Trt == TableRimType.HorizontalPercentages ||
				  trCol.Trt == TableRimType.HorizontalPercentages);

			#region Build the string

			string strNum = "";
			if ( show_rim )
				{
				// Format precedence is mean, then deviation, then unweighted/ESS rims, then
				// percentage rims, then the rest. Inside the last three, a percentage cell with
				// figures always uses the percentage format. Example: a Mean stats row crossed
				// with an Unweighted column uses StrFormatMeans, not StrFormatUnweighted.
				if ( show_mean )
					strNum = d_num.ToString (tfNow.Tos.StrFormatMeans(0));
				else if ( show_deviation )
					strNum = d_num.ToString (tfNow.Tos.StrFormatStandardDeviation (0));
				else if ( show_unweighted || show_ess )
					{
					if ( has_figs && tct == TableCellType.VerticalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else if ( has_figs && tct == TableCellType.HorizontalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else
						strNum = d_num.ToString (tfNow.Tos.StrFormatUnweighted(0));
					}
				else if ( show_percentages )
					{
					if ( has_figs && tct == TableCellType.VerticalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else if ( has_figs && tct == TableCellType.HorizontalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else if ( show_unweighted )
						strNum = d_num.ToString (tfNow.Tos.StrFormatUnweighted(0));
					else
						strNum = d_num.ToString (tfNow.Tos.StrFormatWeightedFigures(0));
					}
				else
					{
					if ( has_figs && tct == TableCellType.VerticalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else if ( has_figs && tct == TableCellType.HorizontalPercentages )
						strNum = d_num.ToString (tfNow.Tos.StrFormatPercentages(0));
					else if ( show_unweighted )
						strNum = d_num.ToString (tfNow.Tos.StrFormatUnweighted(0));
					else
						strNum = d_num.ToString (tfNow.Tos.StrFormatWeightedFigures(0));
					}
				}

			#endregion

			// The button is created even with empty text, so every grid position still gets a
			// cell.
			tb = MakeToggleButton (buildColWidth, strNum);
			tb.BorderThickness = BuildBorderThickness (trct);

			#region Apply fontsize and background

			// Stats cells take the means size and stats colour unless a rim is also unweighted. In
			// the percentage and plain branches only horizontal-percentage cells are restyled; the
			// rest keep the normal size from MakeToggleButton. The TextBox casts rely on
			// MakeToggleButton having set a TextBox as Content.
			if ( show_stats )
				{
				if ( show_unweighted ) // Mean, and percentages
					{
					tb.FontSize = tss.SizeUnweightedScaled;
					((TextBox)tb.Content).Foreground = tsb.ScbUnweighted;
					}
				else
					{ // Mean, and percentages
					tb.FontSize = tss.SizeMeansScaled;
					((TextBox)tb.Content).Foreground = tsb.ScbStats;
					}
				}
			else if ( show_unweighted || show_ess ) // Mean, and percentages
				{
				tb.FontSize = tss.SizeUnweightedScaled;
				((TextBox)tb.Content).Foreground = tsb.ScbUnweighted;
				}
			else if ( show_percentages ) // Percentages only, colour statically set
				{
				if ( has_figs && tct == TableCellType.HorizontalPercentages )
					{
					tb.FontSize = tss.SizePercentageScaled;
					((TextBox)tb.Content).Foreground = tsb.ScbHorizontal;
					}
				}
			else
				{ // Weighted figures, colour statically set
				if ( has_figs && tct == TableCellType.HorizontalPercentages )
					{
					tb.FontSize = tss.SizePercentageScaled;
					((TextBox)tb.Content).Foreground = tsb.ScbHorizontal;
					}
				}
			#endregion

			// Applied after the styling, so a significance brush replaces the ScbEmpty background
			// set at creation.
			if ( ShouldShowSigColors (trRow, trCol, tct) )
				BuildSigColour (Row, Col, tb);

			// Keeps a link from the button back to its rims and grid position.
			bcgrList.Add (new BuildCellGridRef (tb, trRow, trCol, Row, Col));
			tb.ToolTipOpening += Tb_ToolTipOpening;
			// WPF raises ToolTipOpening only when ToolTip is non-null, so this placeholder is what
			// lets Tb_ToolTipOpening run.
			tb.ToolTip = "?";
			// The tag carries both rim types and the position, so a dragged cell can be identified
			// without searching the grid.
			tb.Tag = new DrillCellDragged (trRow.Trt, trCol.Trt, Row, Col);
			return tb;
			}
		#endregion

		#region BuildCell font sizes

		/// <summary>
		/// Shows the marker string indexed by IntMarkers for this cell. A zero or negative index,
		/// or a negative column, leaves the text empty. Example: IntMarkers[2,3] = 4 shows
		/// StrAllMarkers[4].
		/// </summary>
		ToggleButton BuildCellMarker (TableRim trRow, TableRim trCol,
				int Row, int Col, TableRowCellType trct)
			{
			ToggleButton tb = null;
			string showMarker = "";
			// Col is tested first; short-circuit evaluation keeps a negative column from indexing
			// IntMarkers.
			if ( Col >= 0 &&
					tfNow.IntMarkers[Row, Col] > 0 )
				{
				showMarker = tfNow.StrAllMarkers[tfNow.IntMarkers[Row, Col]];
				}
			tb = MakeToggleButton (buildColWidth, showMarker);
			tb.BorderThickness = BuildBorderThickness (trct);
			// Markers sit at the top right, in the marker size and brush, unlike the plain right
			// alignment of numeric cells.
			tb.HorizontalContentAlignment = HorizontalAlignment.Right;
			tb.VerticalContentAlignment = VerticalAlignment.Top;
			tb.FontSize = tss.SizeMarkerScaled;
			TextBox tbmarker = (TextBox)tb.Content;
			tbmarker.Foreground = tsb.ScbMarker;
			tbmarker.VerticalAlignment = VerticalAlignment.Top;

			bcgrList.Add (new BuildCellGridRef (tb, trRow, trCol, Row, Col));

			tb.ToolTipOpening += Tb_ToolTipOpening;
			tb.ToolTip = "?";
			tb.Tag = new DrillCellDragged (trRow.Trt, trCol.Trt, Row, Col);

			// Only a marker cell that is both first and last, in a real column, is tinted by
			// significance.
			if ( trct.IsFirst && trct.IsLast && Col >= 0 )
				BuildSigColour (Row, Col, tb);
			return tb;
			}

		/// <summary>
		/// This function is shared with both MetaMarkers
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <param name="tb"></param>
		void BuildSigColour (int Row, int Col,  ToggleButton tb)
			{
			// Looks up the test value for the cell and maps it to a brush. A null brush leaves the
			// existing background. Otherwise both the button and its inner TextBox are painted.
			double dSigLevel = tfNow.StatsTotalTestValues[Row, Col];
			Brush abc = GetBrushForSig (dSigLevel);
			if ( abc != null )
				{
				tb.Background = abc;
				((TextBox)tb.Content).Background = abc;
				}
			}

		/// <summary>
		/// Table above the expansion/collapse buttons
		/// </summary>
		void BuildShowSigKey ()
			{
			// Any exception while reading formats or building the key is shown in a message box
			// rather than propagated.
			try {
				bool show = HandleFormats.GetFormatValueBoolean (pdp.FiArray,
					VeldaTro.Britenix.Portable.Library.FormatID.ShowSigLevelKey,
					tfNow.Tos.fsl);
				if ( ! show )
					return;

				double dLow = HandleFormats.GetSigValueAsDouble (pdp.FiArray,
					VeldaTro.Britenix.Portable.Library.FormatID.SigLevelThresholdLower,
					tfNow.Tos.fsl);
				double dMid = HandleFormats.GetSigValueAsDouble (pdp.FiArray,
					VeldaTro.Britenix.Portable.Library.FormatID.SigLevelThresholdMiddle,
					tfNow.Tos.fsl);
				double dHig = HandleFormats.GetSigValueAsDouble (pdp.FiArray,
					VeldaTro.Britenix.Portable.Library.FormatID.SigLevelThresholdUpper,
					tfNow.Tos.fsl);
				// The lowest of the three thresholds decides whether a key appears. The negated
				// comparison also returns for NaN, since NaN > 0 is false.
				double dSigLevel = tfNow.Tos.GetLowestSigLevel (dLow, dMid, dHig);
				if ( ! ( dSigLevel > 0 ) )
					return;

				#region Add control
				// Adds a 5-unit spacer, then either two legend rows (lower and higher) made of
				// coloured threshold chips each ending with a label, or a single line naming the
				// lowest level.
				if ( checkedSigRest )
					{
                    StackPanel spSp = new StackPanel { Height = 5 };
                    TableGrid.Children.Add (spSp);
					if ( showedSigRest )
						{
                        spSp = new StackPanel {Orientation = Orientation.Horizontal, Margin = new Thickness (16, 0, 0, 0)};
						TableGrid.Children.Add (spSp);
						TextBox tb;
						// Only thresholds strictly between 0 and 100 get a chip. "0.#" prints 5 as
						// "5%" and 2.5 as "2.5%".
						if ( dLow > 0 && dLow < 100 ) {
							tb = new TextBox { Text = dLow.ToString ("0.#") + "%", Background = tsb.ScbLowerA};
						    spSp.Children.Add (tb);
						    }
					    if ( dMid > 0 && dMid < 100 ) {
							tb = new TextBox {Text = dMid.ToString ("0.#") + "%", Background = tsb.ScbLowerB};
						    spSp.Children.Add (tb);
						    }
					    if ( dHig > 0 && dHig < 100 ) {
							tb = new TextBox {Text = dHig.ToString ("0.#") + "%", Background = tsb.ScbLowerC};
						    spSp.Children.Add (tb);
						    }
					    spSp.Children.Add (new TextBox {BorderThickness = new Thickness (1, 0, 0, 0), Margin = new Thickness (0, 1, 1, 1), Text = AllTexts.INF_Sig_Lower});

                        spSp = new StackPanel {Orientation = Orientation.Horizontal, Margin = new Thickness (16, 0, 0, 0)};
						TableGrid.Children.Add (spSp);
						TextBox tb2;
						if ( dLow > 0 && dLow < 100 ) {
							tb2 = new TextBox { Text = dLow.ToString ("0.#") + "%", Background = tsb.ScbHigherA};
						    spSp.Children.Add (tb2);
						    }
						if ( dMid > 0 && dMid < 100 ) {
							tb2 = new TextBox {Text = dMid.ToString ("0.#") + "%", Background = tsb.ScbHigherB};
						    spSp.Children.Add (tb2);
						    }
						if ( dHig > 0 && dHig < 100 ) {
							tb2 = new TextBox {Text = dHig.ToString ("0.#") + "%", Background = tsb.ScbHigherC};
						    spSp.Children.Add (tb2);
						    }
						spSp.Children.Add (new TextBox {BorderThickness = new Thickness (1, 0, 0, 0), Margin = new Thickness (0, 1, 1, 1), Text = AllTexts.INF_Sig_Higher});
						}
					else
						{
                        StackPanel horStack = new StackPanel {Orientation = Orientation.Horizontal, Margin = new Thickness (16, 0, 0, 2)};
					    TableGrid.Children.Add (horStack);
						TextBox tb = new TextBox {Text = AllTexts.INF_SigLevel_NoRest + " " + dSigLevel.ToString ("0.#") + "%"};
					    horStack.Children.Add (tb);
						}
					}
				// The marker legend follows the same pattern. It is shown only when markers are
				// needed, with either per-threshold texts or one line giving the lowest level.
				if ( dSigLevel > 0 && needsSigMarkers )
					{
                    StackPanel spSp = new StackPanel {Height = 5};
                    TableGrid.Children.Add (spSp);
					if ( showedSigMarker )
						{
                        spSp = new StackPanel {Orientation = Orientation.Horizontal, Margin = new Thickness (16, 0, 0, 0)};
						TableGrid.Children.Add (spSp);
						TextBox tb;
						if ( dLow > 0 && dLow < 100 ) {
							tb = new TextBox { Text = dLow.ToString ("0.#") + "%" + " " + AllTexts.INF_Sig_Marker};
							spSp.Children.Add (tb);
							}
						if ( dMid > 0 && dMid < 100 ) {
							// The middle threshold appears only when the columns lack upper
							// identifiers, or when the lower threshold is 0. With upper
							// identifiers it uses the marker label, otherwise the upper label.
							// Example: upper identifiers and dLow = 5 skip the middle entry.
							if ( ! tfNow.TrdCols.Edf.HasUpperIdentifiers
									|| ( dLow == 0 ) ) { // this avoids repetitive text
								tb = new TextBox();
								if ( tfNow.TrdCols.Edf.HasUpperIdentifiers )
									tb.Text = dMid.ToString ("0.#") + "%" + " " + AllTexts.INF_Sig_Marker;
								else
									tb.Text = dMid.ToString ("0.#") + "%" + " " + AllTexts.INF_Sig_Upper;
								spSp.Children.Add (tb);
							}
							}
						if ( dHig > 0 && dHig < 100 ) {
							tb = new TextBox {Text = dHig.ToString ("0.#") + "%" + " " + AllTexts.INF_Sig_Plus};
							spSp.Children.Add (tb);
							}
						spSp.Children.Add (new TextBox {BorderThickness = new Thickness (1, 0, 0, 0), Margin = new Thickness (0, 1, 1, 1), Text = AllTexts.INF_Sig_HigherMarker});
						}
					else
						{
                        StackPanel horStack = new StackPanel {Orientation = Orientation.Horizontal, Margin = new Thickness (16, 0, 0, 2)};
					    TableGrid.Children.Add (horStack);
						TextBox tb = new TextBox {Text = AllTexts.INF_SigLevel_NoMarker + " " + dSigLevel.ToString ("0.#") + "%"};
					    horStack.Children.Add (tb);
						}
					}
				#endregion
				}
			catch ( Exception wtf )
				{
				// Reports the failure under the request banner; any legend rows already added stay
				// in TableGrid.
				MessageBox.Show (wtf.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
				}
			}
		#endregion

		#region ToggleButton Support
		/// <summary>
		/// Blank toggle button
		/// </summary>
		/// <param name="Width"></param>
		/// <returns></returns>
		ToggleButton MakeToggleButton (double Width)
			{
			// Base cell: the given width, normal scaled font, border brush and empty background,
			// with no content.
			return new ToggleButton {
				FontSize = tss.SizeNormalScaled,
				Width = Width,
				BorderBrush = tsb.ScbBorder,
				Background = tsb.ScbEmpty
			};
			}

		/// <summary>
		/// Common to all ToggleButton customisation
		/// </summary>
		/// <param name="Width"></param>
		/// <param name="strText"></param>
		/// <returns></returns>
		ToggleButton MakeToggleButton (double Width, string strText)
			{
			// Puts a read-only, borderless, right-aligned wrapping TextBox inside the base button.
			// The casts to TextBox in the cell builders depend on this.
			ToggleButton tgCreated = MakeToggleButton(Width);
			tgCreated.HorizontalContentAlignment = HorizontalAlignment.Right;

			TextBox tbCreated;
			tbCreated = new TextBox
			{
				Text = strText,
				TextWrapping = TextWrapping.Wrap,
				TextAlignment = TextAlignment.Right,
				HorizontalAlignment = HorizontalAlignment.Right,
				BorderBrush = null,
				BorderThickness = new Thickness(0),
				IsReadOnly = true
			};

			// handledEventsToo is true, so ToggleButtonAll_MouseDown still runs when the button or
			// its TextBox has already marked the mouse-down as handled.
			tgCreated.AddHandler (ButtonBase.MouseDownEvent, new MouseButtonEventHandler (ToggleButtonAll_MouseDown), true);

			tgCreated.Content = tbCreated;
			return tgCreated;
			}

		/// <summary>
		/// Override to default toggle dropdown Background,
		/// and the text contents
		/// </summary>
		/// <param name="Width"></param>
		/// <param name="strText"></param>
		/// <param name="scb"></param>
		/// <returns></returns>
		ToggleButton MakeToggleButton (double Width, string strText, SolidColorBrush scb)
			{
			// Same construction as the two-argument overload, then the given brush is applied to
			// both the button and its TextBox.
			ToggleButton tgCreated = MakeToggleButton (Width);
			tgCreated.HorizontalContentAlignment = HorizontalAlignment.Right;

			TextBox tbCreated;
			tbCreated = new TextBox
			{
				Text = strText,
				TextWrapping = TextWrapping.Wrap,
				TextAlignment = TextAlignment.Right,
				HorizontalAlignment = HorizontalAlignment.Right,
				BorderBrush = null,
				BorderThickness = new Thickness(0),
				IsReadOnly = true
			};

			tgCreated.AddHandler (ButtonBase.MouseDownEvent, new MouseButtonEventHandler (ToggleButtonAll_MouseDown), true);

			tgCreated.Content = tbCreated;
			// The button background is set first and copied to the TextBox, so both show the same
			// brush.
			tgCreated.Background = scb;
			tbCreated.Background = tgCreated.Background;
			return tgCreated;
			}
		#endregion
		}
	}
