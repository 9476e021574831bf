/*
 * Fills the details pane of the Tables window from the tables selected in TablesListView.
 * ShowTableDetails clears the pane with ClearTableDetails and then calls SetOneTableDetails for
 * one selected table or SetManyTableDetails for several. SetOneTableDetails copies each field of
 * that table into its control. SetManyTableDetails merges each field across the selection through
 * the SetVaries overloads into a three-state flag, which the ShowVaries overloads turn into the
 * shared value, a varies marker or an empty control. Caret positions saved by ClearTableDetails
 * are put back after the boxes are refilled, and the fromArithDef and fromFilterDef flags keep
 * their definition boxes untouched across a redraw.
 */
namespace VeldaTro.Britenix.Program {

	/// <summary>
	/// The Views>Tables Window.
	/// </summary>
	public partial class WpfTablesWindow {

		/// <summary>
		/// Computes the long filter definition and the filter text for tcToSet through
		/// CLTableFilter and stores them in StrFilterDefUse and StrFilterTextUse.
		/// SetManyTableDetails falls back to StrFilterTextUse when a table has no filter text of
		/// its own. Non-grid tables pass strGridBaseText through unchanged, even when it is null.
		/// </summary>
		private void SetFilterForCL(VeldaTro.Britenix.Portable.Library.EntryLog elLog, VeldaTro.Britenix.Portable.Library.TableClassic tcToSet, string strGridBaseText) {
			string strFilterUse = strGridBaseText;
			// Only a grid table with no supplied base text needs the lookup; a caller that already
			// holds the grid base text skips it.
			if ((tcToSet.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Grid) && (strGridBaseText == null)) {
				//	Have to get it from the table datafile.
				VeldaTro.Britenix.Portable.Library.EntryCollection ecRows;
				System.Collections.Generic.List<string> listRows;
				// The row entries are gathered for the table's row name, and the base text is
				// derived from them; listRows is not used further here.
				Library.CreateSTP.GetGridRowEntries(Pdp, tcToSet.StrRowName, out ecRows, out listRows);
				strFilterUse = Library.CreateSTP.CLGetGridBaseText(Pdp, ecRows);
			}
			string strFilterLong;
			string strFilterText;
			Library.CreateSTP.CLTableFilter(elLog, Pdp, tcToSet, strFilterUse, out strFilterLong, out strFilterText);
			tcToSet.StrFilterDefUse = strFilterLong;
			tcToSet.StrFilterTextUse = strFilterText;
		}
		private void ShowTablesNowSelected() {
			// With exactly one item in the selection it is made the SelectedItem, because
			// SetOneTableDetails reads SelectedItem to find its table.
			if (TablesListView.SelectedItems.Count == 1) TablesListView.SelectedItem = TablesListView.SelectedItems[0];
			ShowTableDetails();
			RefreshTablesList(true);
		}
		/// <summary>
		/// Redraws the details pane for the current selection under a wait cursor. Any exception
		/// from the drawing is caught and shown in an error box, after which drawingTables is
		/// cleared and the previous cursor restored, so a failed redraw does not leave the window
		/// busy.
		/// </summary>
		private void ShowTableDetails() {
			System.Windows.Input.Cursor cursorWas = this.Cursor;
			this.Cursor = System.Windows.Input.Cursors.Wait;
			// drawingTables stays true while the controls are being filled and is cleared only
			// after the try block.
			drawingTables = true;
			try {
				// Reset before the dispatch, so tcShowingNow stays null and the name stays "???"
				// unless SetOneTableDetails or SetManyTableDetails replaces them.
				tcShowingNow = null;
				ClearTableDetails();
				strTableShowingName = "???";
				// No selection: the pane shows the no-table text, editing is turned off and the
				// arithmetic and column header groups are hidden.
				if (TablesListView.SelectedItems.Count == 0) {
					TypeOfTable.Content = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_NoneSelected;
					SetTableEnables(false);
					ArithmeticSet.Visibility = System.Windows.Visibility.Hidden;
					ColHeaderSet.Visibility = System.Windows.Visibility.Hidden;
				} else if (TablesListView.SelectedItems.Count == 1) {
					SetOneTableDetails();
				} else if (TablesListView.SelectedItems.Count > 1) {
					SetManyTableDetails();
				}
			} catch (System.Exception exc) {
				System.Windows.MessageBox.Show(exc.Message, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Screen, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
			drawingTables = false;
			this.Cursor = cursorWas;
		}
		/// <summary>
		/// Shows every field of the one selected table. The header, footer and syntax groups are
		/// first hidden, and only the one matching the table's kind is shown again. Header, footer
		/// and syntax tables turn editing off; all other tables get the full set of column, row,
		/// filter, format and quantity fields.
		/// </summary>
		private void SetOneTableDetails() {
			HeaderSet.Visibility = System.Windows.Visibility.Hidden;
			FooterSet.Visibility = System.Windows.Visibility.Hidden;
			SyntaxSet.Visibility = System.Windows.Visibility.Hidden;
			TypeOfTable.Content = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_One;
			VeldaTro.Britenix.Portable.Library.TableClassic tcSelected = (VeldaTro.Britenix.Portable.Library.TableClassic)this.TablesListView.SelectedItem;
			tcShowingNow = tcSelected;
			strTableShowingName = tcSelected.StrName;
			// The type label is a kind part and a row part joined by a space, for example the
			// standard-table text followed by the value-rows text. The first matching kind in this
			// chain wins, and a table matching none leaves the kind part empty.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Standard) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_Standard);
				this.TableName.Text = tcSelected.StrName;
			} else if (tcSelected.IsOldGrid) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_OldGrid);
				this.TableName.Text = tcSelected.StrName;
			} else if (tcSelected.IsNewGrid) {
				// A single new-grid table sets both grid flags, which ClearTableDetails has just
				// reset to false.
				onlyNewGridTablesSelected = true;
				anyNewGridTablesSelected = true;
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_Grid);
				this.TableName.Text = tcSelected.StrName;
			} else if (tcSelected.IsArithmetic) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_Arithmetic);
				this.TableName.Text = tcSelected.StrName;
			} else if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Header) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Special_Header);
			} else if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Footer) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Special_Footer);
			} else if (tcSelected.IsManipSyntax) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Syntax_Manip);
			}
			sb.Append(" ");
			// The row part is chosen in the order statistics-only, value, then text, so
			// statistics-only wins when more than one holds.
			if (tcSelected.IsStatsOnly) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_Statistics);
			} else if (tcSelected.IsValue) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_RowsValue);
			} else if (tcSelected.IsText) {
				sb.Append(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_RowsText);
			}
			TypeOfTable.Content = sb.ToString();
			if (tcSelected.IsSpecial) {
				if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Header) {
					HeaderSet.Visibility = System.Windows.Visibility.Visible;
					SetTableEnables(false);
					SheetName.Text = tcSelected.StrSheet;
					HeaderText.Text = tcSelected.StrSpecial;
				} else if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Footer) {
					FooterSet.Visibility = System.Windows.Visibility.Visible;
					SetTableEnables(false);
					FooterText.Text = tcSelected.StrSpecial;
				}
			} else if (tcSelected.IsSyntax) {
				SyntaxSet.Visibility = System.Windows.Visibility.Visible;
				SetTableEnables(false);
				SyntaxText.Text = tcSelected.StrSyntax;
			} else {
				SetTableEnables(true);
				// The transpose box is shown only for a new-grid table with row responses; for any
				// other table it is hidden.
				if (tcSelected.IsNewGrid && tcSelected.IsRowResponses) {
					CheckBoxTranspose.Visibility = System.Windows.Visibility.Visible;
					CheckBoxTranspose.IsChecked = tcSelected.Transpose;
					CheckBoxTranspose.IsEnabled = true;
				} else {
					CheckBoxTranspose.Visibility = System.Windows.Visibility.Hidden;
				}
				this.TableName.Text = tcSelected.StrName;
				this.Overlay.IsChecked = tcSelected.IsOverlay;
				// Level is shown only when the window uses levels. With TableUseLevel.Yes the
				// combo index is the level minus one, so level 3 selects index 2; otherwise the
				// index equals the level. An index past the end of the combo list leaves the
				// selection where ClearTableDetails put it.
				if (this.tul != TableUseLevel.No) {
					this.lastSelectedLevel = tcSelected.TrailerLevel;
					int nLevel = this.lastSelectedLevel;
					if (this.tul == TableUseLevel.Yes) nLevel--;
					if (nLevel < this.ComboLevel.Items.Count) this.ComboLevel.SelectedIndex = nLevel;
				}
				this.TitleText.Text = tcSelected.StrTitle;
				this.FootnoteText.Text = tcSelected.StrFootnote;
				if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Arithmetic) {
					this.ComboLevel.IsEnabled = false;
					this.ArithmeticSet.Visibility = System.Windows.Visibility.Visible;
					this.ButtonArithmetic.IsEnabled = true;
					this.ArithmeticDef.IsEnabled = true;
					// While fromArithDef is set the arithmetic box keeps its current text, here
					// and in ClearTableDetails; otherwise it shows the spaced definition, or an
					// empty text when there is none.
					if (!fromArithDef) {
						if (tcSelected.TacArithmetic != null) {
							this.ArithmeticDef.Text = tcSelected.TacArithmetic.ToStringSpaced();
						} else {
							this.ArithmeticDef.Text = "";
						}
					}
				} else {
					this.ArithmeticSet.Visibility = System.Windows.Visibility.Hidden;
				}
				this.ColsEntry.Text = tcSelected.StrColName;
				// Puts back the caret position ClearTableDetails saved before emptying the box;
				// setting Text moves the caret, so the restore has to follow the assignment.
				this.ColsEntry.CaretIndex = this.caretColsEntry;
				// An old grid table has its column entry and column filter controls disabled and
				// its column header text shown instead.
				if (tcSelected.IsOldGrid) {
					this.ButtonColumn.IsEnabled = false;
					this.ColsEntry.IsEnabled = false;
					this.UseColFilter.IsEnabled = false;
					this.ShowColFilter.IsEnabled = false;
					ColHeaderSet.Visibility = System.Windows.Visibility.Visible;
					ColHeaderText.Text = tcSelected.StrColHeaderText;
				} else {
					this.ButtonColumn.IsEnabled = true;
					this.ColsEntry.IsEnabled = true;
					this.UseColFilter.IsEnabled = true;
					this.ShowColFilter.IsEnabled = true;
					ColHeaderSet.Visibility = System.Windows.Visibility.Hidden;
				}
				if (tcSelected.IsGrid) {
					this.SingleColumn.IsEnabled = false;
				} else {
					this.SingleColumn.IsEnabled = true;
				}
				// The single-column box is checked only for a non-grid table with an EntryCol and
				// a BankCol above zero, and then WhichColumn shows that bank column; otherwise the
				// box keeps the unchecked state from ClearTableDetails.
				if ((tcSelected.EntryCol != null) && (!tcSelected.IsGrid) && (tcSelected.BankCol > 0)) {
					this.SingleColumn.IsChecked = true;
					this.WhichColumn.Text = tcSelected.BankCol.ToString();
					this.LabelWhichColumn.IsEnabled = true;
					this.WhichColumn.IsEnabled = true;
				}
				SetColTextForeground(tcSelected);
				// Use is checked for both Use and Show, and Show only for Show, so a Show setting
				// always appears with Use checked too.
				this.UseColFilter.IsChecked = (tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Use) || (tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show);
				this.ShowColFilter.IsChecked = (tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show);
				this.RowsEntry.Text = tcSelected.StrRowName;
				this.RowsEntry.CaretIndex = this.caretRowsEntry;
				// For new grid tables the row entry and its button are disabled;
				// SetManyTableDetails does the same when only new grid tables are selected.
				if (tcSelected.IsNewGrid) {
					this.ButtonRow.IsEnabled = false;
					this.RowsEntry.IsEnabled = false;
				} else {
					this.ButtonRow.IsEnabled = true;
					this.RowsEntry.IsEnabled = true;
				}
				// Statistics-only can be changed only for a table whose row is a value.
				this.StatsOnly.IsEnabled = tcSelected.IsRowAValue;
				if (tcSelected.IsRowAValueOrText) {
					if (tcSelected.IsStatsOnly) {
						this.StatsOnly.IsChecked = true;
						MaxRows.Text = "";
					} else {
						this.LabelMaxRows.IsEnabled = true;
						this.MaxRows.IsEnabled = true;
						// A MaxRows of zero is replaced by 100 on the table object itself, not
						// only in the box, so showing a table can change its stored limit.
						if (tcSelected.MaxRows == 0) tcSelected.MaxRows = 100;
						MaxRows.Text = tcSelected.MaxRows.ToString();
					}
				} else {
					MaxRows.Text = "";
				}
				SetRowTextForeground(tcSelected);
				this.UseRowFilter.IsChecked = (tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Use) || (tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show);
				this.ShowRowFilter.IsChecked = (tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show);
				// fromFilterDef guards the filter definition box the same way fromArithDef guards
				// the arithmetic box.
				if (!fromFilterDef) {
					if (tcSelected.DtcFilter != null) {
						FilterDef.Text = tcSelected.DtcFilter.ToStringSpaced();
					} else {
						this.FilterDef.Text = "";
					}
				}
				SetFilterTextForeground(tcSelected);
				if (tcSelected.FsList != null) {
					Formats.Text = tcSelected.FsList.ToString();
				} else {
					Formats.Text = "";
				}
				Quantity.Text = tcSelected.StrWeight;
			}
		}
		/// <summary>
		/// Merges the fields of all selected tables into one display. Each field has a three-state
		/// found flag and a holder: false means no table has given a value yet, true means all
		/// tables that gave one agree and the holder has it, null means they differ. Header, footer
		/// and syntax tables add only their own text. All other tables add the ordinary fields, and
		/// some fields are merged only from the tables they apply to.
		/// </summary>
		private void SetManyTableDetails() {
			// Starts true and is cleared by any ordinary table that is not a new grid; a selection
			// of only header, footer or syntax tables leaves it true.
			onlyNewGridTablesSelected = true;
			string strDetails = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Table_Many + this.TablesListView.SelectedItems.Count.ToString();
			TypeOfTable.Content = strDetails;
			strTableShowingName = strDetails;
			// No single table is being shown, so the name slot holds the count text, for example
			// the many-tables text followed by 3.
			tcShowingNow = null;
			bool foundNotSpecial = false;
			System.Nullable<bool> foundTranspose = false, foundHeaderText = false, foundFooterText = false, foundSyntaxText = false, foundIsOverlay = false, foundIsSingleColumn = false;
			System.Nullable<bool> foundSheetName = false, foundName = false, foundLevel = false, foundTitle = false, foundFootnote = false, foundArithmetic = false, foundCols = false, foundColBank = false;
			System.Nullable<bool> foundUseText = false, foundColText = false, foundUseCol = false, foundShowCol = false, foundRows = false, foundAValue = false, foundStatsOnly = false;
			System.Nullable<bool> foundMax = false, foundUseRowText = false, foundRowText = false, foundUseRow = false, foundShowRow = false, foundFilDef = false, foundUseFilText = false, foundFilText = false;
			System.Nullable<bool> foundFormats = false, foundQuant = false;
			bool boolTranspose = false, boolOverlay = false, boolSingleColumn = false;
			string strSheetName = null, strHeaderText = null, strFooterText = null, strSyntaxText = null, strName = null, strTitle = null;
			string strFootnote = null, strArithmetic = null, strColName = null, strColText = null, strRowName = null, strRowText = null;
			string strFilDef = null, strFilText = null, strFormats = null, strQuant = null;
			int byteColBank = 0, byteLevel = 0, maxRows = 0;
			bool boolAValue = false, boolStatsOnly = false, boolUseText = false, boolUseCol = false, boolShowCol = false, boolUseRowText = false, boolUseRow = false, boolShowRow = false, boolUseFilText = false;
			foreach (VeldaTro.Britenix.Portable.Library.TableClassic tcSelected in this.TablesListView.SelectedItems) {
				if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Header) {
					SetVaries(tcSelected.StrSpecial, ref foundHeaderText, ref strHeaderText);
					SetVaries(tcSelected.StrSheet, ref foundSheetName, ref strSheetName);
				} else if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Footer) {
					SetVaries(tcSelected.StrSpecial, ref foundFooterText, ref strFooterText); ;
				} else if (tcSelected.IsSyntax) {
					SetVaries(tcSelected.StrSyntax, ref foundSyntaxText, ref strSyntaxText);
				} else {
					foundNotSpecial = true;
					if (tcSelected.IsNewGrid) {
						anyNewGridTablesSelected = true;
					} else {
						onlyNewGridTablesSelected = false;
					}
					// Transpose is merged only from new grid tables with row responses, so other
					// tables neither match nor differ from it.
					if (tcSelected.IsNewGrid && tcSelected.IsRowResponses) SetVaries(tcSelected.Transpose, ref foundTranspose, ref boolTranspose);
					SetVaries(tcSelected.StrName, ref foundName, ref strName);
					SetVaries(tcSelected.IsOverlay, ref foundIsOverlay, ref boolOverlay);
					// Level is merged only when indexOfLevel is zero or more, and arithmetic
					// tables are left out of it.
					if (this.indexOfLevel >= 0) {
						if (tcSelected.Tct != VeldaTro.Britenix.Portable.Library.TableClassicType.Arithmetic) SetVaries(tcSelected.TrailerLevel, ref foundLevel, ref byteLevel);
					}
					SetVaries(tcSelected.StrTitle, ref foundTitle, ref strTitle);
					SetVaries(tcSelected.StrFootnote, ref foundFootnote, ref strFootnote);
					// A null TacArithmetic is merged as an empty text, like the single-table
					// path, which shows an empty text for a null definition.
					if (tcSelected.Tct == VeldaTro.Britenix.Portable.Library.TableClassicType.Arithmetic) SetVaries((tcSelected.TacArithmetic != null) ? tcSelected.TacArithmetic.ToStringSpaced() : "", ref foundArithmetic, ref strArithmetic);
					SetVaries(tcSelected.StrColName, ref foundCols, ref strColName);
					if (!tcSelected.IsGrid) {
						// For non-grid tables the single-column state is merged as a flag, and the
						// bank column only from tables where it holds, so two single-column tables
						// with banks 2 and 5 show the column as varying.
						bool isSingleColumn = (tcSelected.EntryCol != null) && (tcSelected.BankCol > 0);
						SetVaries(isSingleColumn, ref foundIsSingleColumn, ref boolSingleColumn);
						if (isSingleColumn) SetVaries(tcSelected.BankCol, ref foundColBank, ref byteColBank);
					}
					// Column text merges the table's own text when it is not blank, otherwise the
					// text of its EntryCol; whether the text is the table's own is merged
					// separately in foundUseText.
					bool hasColText = !string.IsNullOrWhiteSpace(tcSelected.StrColText);
					SetVaries(hasColText, ref foundUseText, ref boolUseText);
					if (!hasColText) {
						if (tcSelected.EntryCol != null) {
							SetVaries(tcSelected.EntryCol.Text, ref foundColText, ref strColText);
						}
					} else {
						SetVaries(tcSelected.StrColText, ref foundColText, ref strColText);
					}
					bool useCol = tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Use || tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show;
					bool showCol = tcSelected.TcfCols == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show;
					SetVaries(useCol, ref foundUseCol, ref boolUseCol);
					SetVaries(showCol, ref foundShowCol, ref boolShowCol);
					SetVaries(tcSelected.StrRowName, ref foundRows, ref strRowName);
					// Statistics-only is merged only from tables whose row is a value, and MaxRows
					// only from value or text tables, so other tables do not make those fields
					// vary.
					if (tcSelected.IsRowAValue) SetVaries(tcSelected.IsStatsOnly, ref foundStatsOnly, ref boolStatsOnly);
					SetVaries(tcSelected.IsValue || tcSelected.IsText, ref foundAValue, ref boolAValue);
					if (tcSelected.IsValue || tcSelected.IsText) SetVaries(tcSelected.MaxRows, ref foundMax, ref maxRows);
					bool hasRowText = !string.IsNullOrWhiteSpace(tcSelected.StrRowText);
					SetVaries(hasRowText, ref foundUseRowText, ref boolUseRowText);
					if (!hasRowText) {
						if (tcSelected.EntryRow != null) {
							SetVaries(tcSelected.EntryRow.Text, ref foundRowText, ref strRowText);
						}
					} else {
						SetVaries(tcSelected.StrRowText, ref foundRowText, ref strRowText);
					}
					bool useRow = tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Use || tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show;
					bool showRow = tcSelected.TcfRows == VeldaTro.Britenix.Portable.Library.TableClassicFilters.Show;
					SetVaries(useRow, ref foundUseRow, ref boolUseRow);
					SetVaries(showRow, ref foundShowRow, ref boolShowRow);
					// A missing filter definition or format list is merged as an empty text, so it
					// matches a table whose definition or list gives an empty text.
					string filterDef = "";
					if (tcSelected.DtcFilter != null) filterDef = tcSelected.DtcFilter.ToStringSpaced();
					SetVaries(filterDef, ref foundFilDef, ref strFilDef);
					bool hasFilText = !string.IsNullOrWhiteSpace(tcSelected.StrFilterText);
					SetVaries(hasFilText, ref foundUseFilText, ref boolUseFilText);
					if (!hasFilText) {
						// Without its own filter text the table falls back to StrFilterTextUse,
						// the text SetFilterForCL stores; a table where that is null adds nothing
						// to the merge.
						if (tcSelected.StrFilterTextUse != null) {
							SetVaries(tcSelected.StrFilterTextUse, ref foundFilText, ref strFilText);
						}
					} else {
						SetVaries(tcSelected.StrFilterText, ref foundFilText, ref strFilText);
					}
					string formats = "";
					if (tcSelected.FsList != null) formats = tcSelected.FsList.ToString();
					SetVaries(formats, ref foundFormats, ref strFormats);
					SetVaries(tcSelected.StrWeight, ref foundQuant, ref strQuant);
				}
			}
			// Editing is turned on only if at least one ordinary table is selected.
			SetTableEnables(foundNotSpecial);
			if (onlyNewGridTablesSelected) {
				this.ButtonRow.IsEnabled = false;
				this.RowsEntry.IsEnabled = false;
			}
			// Each optional group is hidden only when no selected table gave it a value; when the
			// tables gave the same value or differing ones it is shown and filled through
			// ShowVaries.
			if (foundTranspose.HasValue && (foundTranspose == false)) {
				CheckBoxTranspose.Visibility = System.Windows.Visibility.Hidden;
			} else {
				CheckBoxTranspose.Visibility = System.Windows.Visibility.Visible;
				ShowVaries(foundTranspose, boolTranspose, CheckBoxTranspose);
				CheckBoxTranspose.IsEnabled = true;
			}
			if (foundHeaderText.HasValue && (foundHeaderText == false)) {
				HeaderSet.Visibility = System.Windows.Visibility.Hidden;
			} else {
				HeaderSet.Visibility = System.Windows.Visibility.Visible;
				ShowVaries(foundSheetName, strSheetName, SheetName);
				ShowVaries(foundHeaderText, strHeaderText, HeaderText);
			}
			if (foundFooterText.HasValue && (foundFooterText == false)) {
				FooterSet.Visibility = System.Windows.Visibility.Hidden;
			} else {
				FooterSet.Visibility = System.Windows.Visibility.Visible;
				ShowVaries(foundFooterText, strFooterText, FooterText);
			}
			if (foundSyntaxText.HasValue && (foundSyntaxText == false)) {
				SyntaxSet.Visibility = System.Windows.Visibility.Hidden;
			} else {
				SyntaxSet.Visibility = System.Windows.Visibility.Visible;
				ShowVaries(foundSyntaxText, strSyntaxText, SyntaxText);
			}
			// The name box is disabled with several tables selected, though it still shows the
			// shared name or the varies text.
			TableName.IsEnabled = false;
			if (foundNotSpecial) {
				ShowVaries(foundName, strName, TableName);
				ShowVaries(foundIsOverlay, boolOverlay, Overlay);
				if (indexOfLevel >= 0) {
					// The level combo shows the varies text when levels differ, the shared level
					// as an index (minus one under TableUseLevel.Yes), or an empty text when no
					// table gave a level.
					if (!foundLevel.HasValue) {
						ComboLevel.Text = VeldaTro.Britenix.Portable.Library.AllTexts.INF_List_Varies;
					} else if (foundLevel == true) {
						int nLevel = byteLevel;
						if (tul == TableUseLevel.Yes) nLevel--;
						ComboLevel.SelectedIndex = nLevel;
					} else {
						ComboLevel.Text = "";
					}
				}
				ShowVaries(foundTitle, strTitle, TitleText);
				ShowVaries(foundFootnote, strFootnote, FootnoteText);
				if (foundArithmetic.HasValue && (foundArithmetic == false)) {
					ArithmeticSet.Visibility = System.Windows.Visibility.Hidden;
				} else {
					ArithmeticSet.Visibility = System.Windows.Visibility.Visible;
					ButtonArithmetic.IsEnabled = true;
					ArithmeticDef.IsEnabled = true;
					ShowVaries(foundArithmetic, strArithmetic, ArithmeticDef);
				}
				ShowVaries(foundCols, strColName, ColsEntry);
				ColsEntry.CaretIndex = this.caretColsEntry;
				ShowVaries(foundIsSingleColumn, boolSingleColumn, SingleColumn);
				// WhichColumn is enabled whenever at least one non-grid table is in the selection,
				// since each such table sets foundIsSingleColumn to true or null.
				if (foundIsSingleColumn != false) {
					ShowVaries(foundColBank, byteColBank, WhichColumn);
					this.LabelWhichColumn.IsEnabled = true;
					this.WhichColumn.IsEnabled = true;
				}
				ShowVaries(foundColText, strColText, ColText);
				// Caret and colour are set only when all tables agree on having their own text:
				// when all have it the saved caret comes back, when none do the box gets the
				// default brush and the caret goes to the start. A mixed selection leaves both
				// untouched.
				if (foundUseText == true) {
					if (boolUseText) {
						ColText.CaretIndex = this.caretColText;
					} else {
						ColText.Foreground = this.scbDefault;
						ColText.CaretIndex = 0;
					}
				}
				ShowVaries(foundUseCol, boolUseCol, UseColFilter);
				ShowVaries(foundShowCol, boolShowCol, ShowColFilter);
				ShowVaries(foundRows, strRowName, RowsEntry);
				RowsEntry.CaretIndex = this.caretRowsEntry;
				// Statistics-only is enabled when any value-row table was merged, and then shows
				// its shared, varying or unchecked state.
				if (foundStatsOnly != false) {
					StatsOnly.IsEnabled = true;
					ShowVaries(foundStatsOnly, boolStatsOnly, StatsOnly);
				}
				if (foundAValue != false) {
					this.LabelMaxRows.IsEnabled = true;
					this.MaxRows.IsEnabled = true;
				}
				ShowVaries(foundMax, maxRows, MaxRows);
				ShowVaries(foundRowText, strRowText, RowText);
				if (foundUseRowText == true) {
					if (boolUseRowText) {
						RowText.CaretIndex = this.caretRowText;
					} else {
						RowText.Foreground = this.scbDefault;
						RowText.CaretIndex = 0;
					}
				}
				ShowVaries(foundUseRow, boolUseRow, UseRowFilter);
				ShowVaries(foundShowRow, boolShowRow, ShowRowFilter);
				// As in the single-table path, the filter definition box is left alone while
				// fromFilterDef is set.
				if (!fromFilterDef) ShowVaries(foundFilDef, strFilDef, FilterDef);
				ShowVaries(foundFilText, strFilText, FilterText);
				if (foundUseFilText == true) {
					if (boolUseFilText) {
						FilterText.CaretIndex = this.caretFilterText;
					} else {
						FilterText.Foreground = this.scbDefault;
						FilterText.CaretIndex = 0;
					}
				}
				ShowVaries(foundFormats, strFormats, Formats);
				ShowVaries(foundQuant, strQuant, Quantity);
			}
		}
		/// <summary>
		/// Folds one table's text into the merged state. The first value turns found from false to
		/// true and is kept; a later value that differs under string.Compare sets found to null,
		/// and from then on nothing changes because found has no value. For texts "A", "A", "B"
		/// found goes false, true, true, null, and a further "A" leaves it null.
		/// </summary>
		private void SetVaries(string strThisText, ref System.Nullable<bool> found, ref string strSameText) {
			if (found.HasValue) {
				if (found == false) {
					found = true;
					strSameText = strThisText;
				} else if (string.Compare(strThisText, strSameText) != 0) {
					found = null;
				}
			}
		}
		/// <summary>
		/// Same rule as the text overload for whole numbers: values 2 and 2 end with found true and
		/// 2 held, values 2 and 5 end with found null.
		/// </summary>
		private void SetVaries(int valueThis, ref System.Nullable<bool> found, ref int valueSame) {
			if (found.HasValue) {
				if (found == false) {
					found = true;
					valueSame = valueThis;
				} else if (valueThis != valueSame) {
					found = null;
				}
			}
		}
		/// <summary>
		/// Same rule for flags, used both for check box states and for whether a field applies to a
		/// table.
		/// </summary>
		private void SetVaries(bool boolThis, ref System.Nullable<bool> found, ref bool boolSame) {
			if (found.HasValue) {
				if (found == false) {
					found = true;
					boolSame = boolThis;
				} else if (boolThis != boolSame) {
					found = null;
				}
			}
		}
		/// <summary>
		/// Writes a merged text into a box: the varies text when found is null, the shared text
		/// when true, and an empty text when no table gave a value.
		/// </summary>
		private void ShowVaries(System.Nullable<bool> found, string strSameText, System.Windows.Controls.TextBox tbShow) {
			if (!found.HasValue) {
				tbShow.Text = VeldaTro.Britenix.Portable.Library.AllTexts.INF_List_Varies;
			} else if (found == true) {
				tbShow.Text = strSameText;
			} else {
				tbShow.Text = "";
			}
		}
		/// <summary>
		/// Same as the text overload, writing the shared number in its default string form.
		/// </summary>
		private void ShowVaries(System.Nullable<bool> found, int valueSame, System.Windows.Controls.TextBox tbShow) {
			if (!found.HasValue) {
				tbShow.Text = VeldaTro.Britenix.Portable.Library.AllTexts.INF_List_Varies;
			} else if (found == true) {
				tbShow.Text = valueSame.ToString();
			} else {
				tbShow.Text = "";
			}
		}
		/// <summary>
		/// For a check box a varying value sets IsChecked to null, the indeterminate state, and a
		/// missing value leaves it unchecked.
		/// </summary>
		private void ShowVaries(System.Nullable<bool> found, bool boolSame, System.Windows.Controls.CheckBox cbShow) {
			if (!found.HasValue) {
				cbShow.IsChecked = null;
			} else if (found == true) {
				cbShow.IsChecked = boolSame;
			} else {
				cbShow.IsChecked = false;
			}
		}
		/// <summary>
		/// Empties every detail control and resets both grid flags before a redraw. The caret index
		/// of each entry box is saved before its text is cleared, since clearing moves the caret,
		/// so the refill can put it back. Check button images are removed and those buttons
		/// disabled.
		/// </summary>
		private void ClearTableDetails() {
			onlyNewGridTablesSelected = false;
			anyNewGridTablesSelected = false;
			this.SyntaxText.Text = "";
			// With levels in use the combo goes back to its first entry, which SetOneTableDetails
			// keeps when the table's level has no matching index.
			if (this.tul != TableUseLevel.No) this.ComboLevel.SelectedIndex = 0;
			this.TableName.Text = "";
			this.TitleText.Text = "";
			this.FootnoteText.Text = "";
			// The arithmetic definition box, its image and its button are left as they are while
			// fromArithDef is set; the filter definition box is handled the same way under
			// fromFilterDef.
			if (!fromArithDef) {
				this.ArithmeticDef.Text = "";
				this.ButtonArithmeticDefImage.Source = null;
				this.ButtonArithmeticDef.IsEnabled = false;
			}
			this.caretColsEntry = this.ColsEntry.CaretIndex;
			this.ColsEntry.Text = "";
			this.ButtonColCheckImage.Source = null;
			this.ButtonColCheck.IsEnabled = false;
			this.SingleColumn.IsChecked = false;
			this.caretColText = this.ColText.CaretIndex;
			this.ColText.Text = "";
			this.UseColFilter.IsChecked = false;
			this.ShowColFilter.IsChecked = false;
			this.WhichColumn.Text = "";
			this.ButtonWhichColumnImage.Source = null;
			this.ButtonWhichColumn.IsEnabled = false;
			this.caretRowsEntry = this.RowsEntry.CaretIndex;
			this.RowsEntry.Text = "";
			this.ButtonRowCheckImage.Source = null;
			this.ButtonRowCheck.IsEnabled = false;
			this.StatsOnly.IsChecked = false;
			this.caretRowText = this.RowText.CaretIndex;
			this.RowText.Text = "";
			this.UseRowFilter.IsChecked = false;
			this.ShowRowFilter.IsChecked = false;
			this.MaxRows.Text = "";
			this.ButtonMaxRowsImage.Source = null;
			this.ButtonMaxRows.IsEnabled = false;
			// The filter text caret is saved even when fromFilterDef keeps the definition box,
			// since FilterText itself is always cleared.
			this.caretFilterText = this.FilterText.CaretIndex;
			if (!fromFilterDef) {
				this.FilterDef.Text = "";
				this.ButtonFilterDefImage.Source = null;
				this.ButtonFilterDef.IsEnabled = false;
			}
			this.FilterText.Text = "";
			this.Formats.Text = "";
			this.ButtonFormatsDefImage.Source = null;
			this.ButtonFormatsDef.IsEnabled = false;
			this.Quantity.Text = "";
			this.ButtonQuantityCheckImage.Source = null;
			this.ButtonQuantityCheck.IsEnabled = false;
		}
	}
}
