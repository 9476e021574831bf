/*
 * Handles the table editor's format, quantity and definition fields. Click handlers either open a
 * dialog (the format editor or the entry chooser) or run the library checks and show any findings
 * in a log window. Text-changed handlers copy a valid value onto every selected table, then mark
 * the collection as changed through RefreshTablesList and SetChangedTrue. Each CheckXxxOK method
 * validates one field, sets its status image and enables its check button when the value is
 * faulty. CheckAllOK reads those enabled buttons as outstanding faults, so the checks must have
 * run on the current texts before a save asks CheckBeforeSave.
 */
#nullable enable
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Library; // The custom library
using VeldaTro.Britenix.Portable.Library; // Portable parts of custom library

namespace VeldaTro.Britenix.Program
{
	public partial class WpfTablesWindow
	{
		/// <summary>
		/// Builds the starting format list from the single table being shown, or else from the
		/// Formats text. It then lets the user edit that list in WpfFormats. The result reaches the
		/// tables only by being written back into Formats.
		/// </summary>
		private void ButtonFormats_Click(object sender, RoutedEventArgs e)
		{
			FormatSettingList fsl = new FormatSettingList();
			TableWhereFormat twf = TableWhereFormat.Standard;
			string? strName = AllTexts.INF_Formats_Standard;
			if (tcShowingNow != null)
			{
				// With one table shown, the dialog is titled with that table's name and starts
				// from a clone of its list; an overlay table is checked under the overlay rules.
				strName = strTableShowingName;
				if (tcShowingNow.FsList != null)
				{
					fsl = tcShowingNow.FsList.Clone();
				}
				if (tcShowingNow.IsOverlay)
				{
					twf = TableWhereFormat.Overlay;
				}
			}
			else
			{
				// With no single table shown, a blank text or the "varies" marker (selected tables
				// disagree) starts from an empty list. Any other text is parsed and checked as
				// standard formats first.
				if (string.Compare(Formats.Text, AllTexts.INF_List_Varies) == 0 || string.IsNullOrWhiteSpace(Formats.Text))
				{
					fsl = new FormatSettingList();
				}
				else
				{
					fsl = new FormatSettingList(Formats.Text);
					CheckTablesClass.CheckFormats(new EntryLog(AllTexts.INF_Log_TableFormats), Pdp, AllTexts.INF_Formats_Standard, twf, 0, fsl);
				}
			}
			// FiArrayTables is rebuilt from FiArray and the global format list each time, before
			// the dialog is created.
			Pdp.FiArrayTables = HandleFormats.NewArrayUpdateFromList(Pdp.FiArray, tdc.Tdcg.FsListGlobal);
			WpfFormats wf = new WpfFormats(psMain, Pdp, strName, twf, fsl)
			{
				Owner = this
			};
			wf.ShowDialog();
			// Cancelling leaves Formats, and so every table, untouched.
			if (wf.DialogResult != true)
			{
				return;
			}
			// Assigning the text fires Formats_TextChanged, which applies the new list to the
			// selected tables.
			Formats.Text = fsl.ToString();
		}

		private void Formats_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The check runs before the guard so the status image follows every edit, even while
			// drawingTables is set and the tables are not written.
			TablePartStatus tpsFormatsok = CheckFormatsOK(out FormatSettingList? fsl);
			if (!drawingTables && AreTablesSelected())
			{
				bool boolChanged = false;
				if (tpsFormatsok == TablePartStatus.Filled)
				{
					foreach (TableClassic tc in TablesListView.SelectedItems)
					{
						// Tables are only reassigned when their format syntax differs, compared
						// case-insensitively. This keeps boolChanged false when the text is merely
						// re-displayed.
						if (tc.FsList == null || string.Compare(fsl!.StrFormatSyntax, tc.FsList.StrFormatSyntax, true) != 0)
						{
							boolChanged = true;
							tc.FsList = fsl!;
						}
					}
				}
				else if (tpsFormatsok == TablePartStatus.Blank)
				{
					// A blank text clears the list on each selected table that still has one. A
					// Conflicting or Missing status writes nothing.
					foreach (TableClassic tc in TablesListView.SelectedItems)
					{
						if (tc.FsList != null)
						{
							boolChanged = true;
							tc.FsList = fsl;
						}
					}
				}
				if (boolChanged)
				{
					// Overlays are recomputed after any format change, and lastTableNumberUsed
					// takes the value TablesSetOverlays returns.
					lastTableNumberUsed = tdc.TablesSetOverlays();
				}
				RefreshTablesList(boolChanged);
			}
		}

		private void ButtonQuantity_Click(object sender, RoutedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				WpfEntryChoose.EntryChooseTypes ecp = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;
				string? strQuantity = null;
				// The chooser is pre-filled with the current quantity unless that is blank or the
				// "varies" marker.
				if (!string.IsNullOrWhiteSpace(Quantity.Text) && (string.Compare(Quantity.Text, AllTexts.INF_List_Varies) != 0))
				{
					strQuantity = Quantity.Text;
				}
				WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, ecp, 0, strQuantity, null)
				{
					Owner = GetWindow(this)
				};
				if (wec.ShowDialog() != true)
				{
					return;
				}
				// A true dialog result is taken to mean an item is selected in the chooser's list;
				// only the first selected item is used.
				ListViewEntryChooseData le = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0]!;
				bool boolChanged = false;
				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					// Syntax/special and arithmetic tables keep their weight. Others are updated
					// only when the chosen name differs case-insensitively.
					if (!(tc.IsSyntaxOrSpecial || tc.IsArithmetic) && string.Compare(le.Entry_Name, tc.StrWeight, true) != 0)
					{
						boolChanged = true;
						tc.StrWeight = le.Entry_Name;
						tc.EntryWeight = le.Entry;
					}
				}
				if (boolChanged)
				{
					ShowTableDetails();
				}
				RefreshTablesList(boolChanged);
			}
		}

		private void Quantity_TextChanged(object sender, TextChangedEventArgs e)
		{
			TablePartStatus tpsToolsok = CheckQuantityOK(out Entry? entQty);
			if (!drawingTables && AreTablesSelected())
			{
				// Both filled and blank text are written through, so clearing the box clears the
				// weight of the selected tables. Unlike the chooser button, arithmetic tables are
				// not skipped here.
				if ((tpsToolsok == TablePartStatus.Filled) || (tpsToolsok == TablePartStatus.Blank))
				{
					bool boolChanged = false;
					foreach (TableClassic tc in TablesListView.SelectedItems)
					{
						if (!(tc.IsSyntaxOrSpecial) && (string.Compare(Quantity.Text, tc.StrWeight, true) != 0))
						{
							boolChanged = true;
							tc.StrWeight = Quantity.Text;
							tc.EntryWeight = entQty!;
						}
					}
					RefreshTablesList(boolChanged);
				}
			}
		}

		/// <summary>
		/// Does nothing when nothing changed, so the save icon and change flag are only touched by
		/// real edits.
		/// </summary>
		private void RefreshTablesList(bool changed)
		{
			if (changed)
			{
				SetChangedTrue();
				TablesListView.Items.Refresh();
			}
		}

		/// <summary>
		/// Flags the collection as needing a save and swaps the save toolbar image to the red
		/// resource.
		/// </summary>
		private void SetChangedTrue()
		{
			tdc.HasBeenChanged = true;
			ImageToolFileSave.Source = (BitmapImage)Resources["BitmapFileSaveRed"];
		}

		/// <summary>
		/// Runs the arithmetic syntax check and then the reference check into one fresh log. A
		/// window appears only if either check logged something, so a clean definition gives no
		/// feedback.
		/// </summary>
		private void ButtonArithmeticDef_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(ArithmeticDef.Text))
			{
				MessageBox.Show(AllTexts.ERR_Arith_TableEmpty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			TableArithCollection tac = new TableArithCollection(ArithmeticDef.Text);
			EntryLog el = new EntryLog();
			string strName = AllTexts.INF_Table_Arithmetic;
			CheckTablesClass.CheckTableArithSyntax(el, Pdp, strName, 0, tac);
			_ = CheckTablesClass.CheckTableArithRefs(el, Pdp, tdc, strName, 0, tac, out _, out _); // We don't need to know all the tables referenced
			if (el.HasContents)
			{
				Window wl = new WpfLog(Pdp, psMain, el, null)
				{
					Owner = this
				};
				wl.ShowDialog();
			}
		}

		/// <summary>
		/// The button is enabled only while CheckNameOK finds the name faulty; it explains the
		/// naming rules, with a separate message for an empty name.
		/// </summary>
		private void ButtonNameCheck_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(TableName.Text))
			{
				MessageBox.Show(AllTexts.ERR_Table_NameEmpty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			MessageBox.Show(AllTexts.ERR_Table_Name, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		/// <summary>
		/// Arithmetic tables get their own explanation of the column rules, since CheckColsOK
		/// matches their column entry against the first referenced table.
		/// </summary>
		private void ButtonColCheck_Click(object sender, RoutedEventArgs e)
		{
			if ((tcShowingNow != null) && tcShowingNow.IsArithmetic)
			{
				MessageBox.Show(AllTexts.ERR_Table_ColsArith, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			else
			{
				MessageBox.Show(AllTexts.ERR_Table_Cols, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void ButtonWhichColumn_Click(object sender, RoutedEventArgs e)
		{
			MessageBox.Show(AllTexts.ERR_Table_WhichColumn, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		/// <summary>
		/// Grid tables are tested before arithmetic ones, so a table that is both gets the grid
		/// message.
		/// </summary>
		private void ButtonRowCheck_Click(object sender, RoutedEventArgs e)
		{
			if ((tcShowingNow != null) && tcShowingNow.IsGrid)
			{
				MessageBox.Show(AllTexts.ERR_Tables_RowGrid, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			else
			{
				if ((tcShowingNow != null) && tcShowingNow.IsArithmetic)
				{
					MessageBox.Show(AllTexts.ERR_Table_RowsArith, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					MessageBox.Show(AllTexts.ERR_Table_Rows, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Like the other plain check buttons, it only explains the rule for the field it belongs
		/// to.
		/// </summary>
		private void ButtonMaxRows_Click(object sender, RoutedEventArgs e)
		{
			MessageBox.Show(AllTexts.ERR_Table_MaxRows, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		private void ButtonFilterDef_Click(object sender, RoutedEventArgs e)
		{
			// A one-character definition of T, F or R in either case is refused before any
			// parsing.
			if ((FilterDef.Text.Length == 1) && (FilterDef.Text.ToUpper().IndexOfAny(new char[] { 'T', 'F', 'R' }) >= 0))
			{
				MessageBox.Show(AllTexts.ERR_Logic_TableTFR, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			EntryLog el = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
			DefTestCollection dtc = new DefTestCollection(FilterDef.Text);
			// The filter is checked under an empty name at position Entries.Count + 1, one past
			// the last entry.
			CheckFilterClass.CheckBuildFilterSyntax(el, Pdp, "", Pdp.Entries.Count + 1, dtc);
			// Reference, order and tidy checks only run when parsing yielded at least one test.
			if (dtc.Count > 0)
			{
				_ = CheckFilterClass.CheckBuildFilterRefs(el, Pdp, "", Pdp.Entries.Count + 1, dtc, Pdp);
				CheckFilterClass.CheckBuildFilterOrder(el, Pdp, "", (Pdp.Entries.Count) + 1, false, dtc);
				_ = CheckFilterClass.CheckBuildFilterTidy(el, Pdp, "", Pdp.Entries.Count + 1, dtc); // This is required to kill off TFC, etc
			}
			if (el.HasContents)
			{
				Window wl = new WpfLog(Pdp, psMain, el, null)
				{
					Owner = this
				};
				wl.ShowDialog();
			}
		}

		private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
		{
			// Repeats the check that ButtonFormats_Click makes before opening its dialog, but
			// keeps the log and shows it. Overlay tables are checked under the overlay rules and
			// others under the standard rules.
			EntryLog el = new EntryLog(AllTexts.INF_Global_Formats);
			FormatSettingList strFormatSettings = new FormatSettingList(Formats.Text);
			if (tcShowingNow != null)
			{
				if (tcShowingNow.IsOverlay)
				{
					CheckTablesClass.CheckFormats(el, Pdp, strTableShowingName!, TableWhereFormat.Overlay, 0, strFormatSettings);
				}
				else
				{
					CheckTablesClass.CheckFormats(el, Pdp, strTableShowingName!, TableWhereFormat.Standard, 0, strFormatSettings);
				}
			}
			else
			{
				CheckTablesClass.CheckFormats(el, Pdp, AllTexts.INF_Formats_Standard, TableWhereFormat.Standard, 0, strFormatSettings);
			}
			if (el.HasContents)
			{
				Window wl = new WpfLog(Pdp, psMain, el, null)
				{
					Owner = this
				};
				wl.ShowDialog();
			}
		}

		private void ButtonQuantityCheck_Click(object sender, RoutedEventArgs e)
		{
			MessageBox.Show(AllTexts.ERR_Table_Quantity, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		/// <summary>
		/// Returns true straight away when every field passed. Otherwise it asks the user; the
		/// default button is No, so anything but Yes cancels.
		/// </summary>
		private bool CheckBeforeSave()
		{
			if (!CheckAllOK())
			{
				if (MessageBox.Show(AllTexts.QUE_Tables_Go, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the nine check buttons' enabled state as fault flags. Each Check method shown here
		/// enables its button exactly when it shows the faulty image.
		/// </summary>
		private bool CheckAllOK()
		{
			if (ButtonNameCheck.IsEnabled)
			{
				return false;
			}
			if (ButtonArithmeticDef.IsEnabled)
			{
				return false;
			}
			if (ButtonColCheck.IsEnabled)
			{
				return false;
			}
			if (ButtonWhichColumn.IsEnabled)
			{
				return false;
			}
			if (ButtonRowCheck.IsEnabled)
			{
				return false;
			}
			if (ButtonMaxRows.IsEnabled)
			{
				return false;
			}
			if (ButtonFilterDef.IsEnabled)
			{
				return false;
			}
			if (ButtonFormatsDef.IsEnabled)
			{
				return false;
			}
			if (ButtonQuantityCheck.IsEnabled)
			{
				return false;
			}
			return true;
		}

		private TablePartStatus CheckNameOK()
		{
			string strTemp = TableName.Text;
			// A blank name is acceptable with no single table shown or for a syntax/special table;
			// an ordinary table must have a name.
			if (string.IsNullOrWhiteSpace(strTemp))
			{
				if ((tcShowingNow == null) || tcShowingNow.IsSyntaxOrSpecial)
				{
					ButtonNameCheckImage.Source = null;
					ButtonNameCheck.IsEnabled = false;
					return TablePartStatus.Blank;
				}
				else
				{
					ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonNameCheck.IsEnabled = true;
					return TablePartStatus.Missing;
				}
			}
			// The "varies" marker means the selected tables disagree; it counts as neither right
			// nor wrong.
			if (string.Compare(strTemp, AllTexts.INF_List_Varies) == 0)
			{
				ButtonNameCheckImage.Source = null;
				ButtonNameCheck.IsEnabled = false;
				return TablePartStatus.Conflicting;
			}
			bool boolFound = true;
			// Names are limited to 8 characters and must avoid EntryConstants.IllegalCharsInNames.
			if ((strTemp.Length > 8) || (strTemp.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0))
			{
				boolFound = false;
			}
			if (boolFound)
			{
				bool boolTestOne = false;
				bool boolTestTwo = false;
				// Walks TcList, skipping syntax/special tables, and tracks each run of consecutive
				// tables whose name matches case-insensitively. A run is acceptable only if one of
				// its tables is selected. For example, with names A, B, B, C and the second B
				// selected, entering B gives boolTestOne then boolTestTwo true, and C resets both,
				// so the name is Filled; with neither B selected it fails at C.
				foreach (TableClassic tc in tdc.TcList)
				{
					if (!tc.IsSyntaxOrSpecial)
					{
						if (string.Compare(tc.StrName, strTemp, true) == 0)
						{
							boolTestOne = true;
							foreach (TableClassic tct in TablesListView.SelectedItems)
							{
								if (!tct.IsSyntaxOrSpecial && tct == tc)
								{
									boolTestTwo = true;
									break;
								}
							}
						}
						else
						{
							// The run of matches has just ended: if no table in it was selected,
							// the name clashes with an unselected table. A matching run at the
							// very end of TcList is tested after the loop.
							if (boolTestOne)
							{
								if (!boolTestTwo)
								{
									boolFound = false;
									break;
								}
								boolTestOne = false;
								boolTestTwo = false;
							}
						}
					}
				}
				// Catches a matching run that reaches the end of TcList without being closed by a
				// non-matching name.
				if (boolTestOne && !boolTestTwo)
				{
					boolFound = false;
				}
			}
			if (boolFound)
			{
				ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonNameCheck.IsEnabled = false;
				return TablePartStatus.Filled;
			}
			else
			{
				ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonNameCheck.IsEnabled = true;
				return TablePartStatus.Missing;
			}
		}

		private TablePartStatus CheckArithOK(out TableArithCollection? tac, out int cols, out int rows)
		{
			// Outputs are reset first, so every early return leaves tac null and cols and rows
			// zero.
			tac = null;
			cols = 0;
			rows = 0;
			try
			{
				string strTemp = ArithmeticDef.Text;
				if (string.IsNullOrWhiteSpace(strTemp))
				{
					// Unlike the other fields, a blank definition shows the faulty image and
					// enables the button. It returns Blank, yet still counts as a fault in
					// CheckAllOK.
					ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonArithmeticDef.IsEnabled = true;
					return TablePartStatus.Blank;
				}
				if (string.Compare(strTemp, AllTexts.INF_List_Varies) == 0)
				{
					ButtonArithmeticDefImage.Source = null;
					ButtonArithmeticDef.IsEnabled = false;
					return TablePartStatus.Conflicting;
				}
				tac = new TableArithCollection(strTemp);
				EntryLog el = new EntryLog();
				string strName = AllTexts.INF_Table_Arithmetic;
				CheckTablesClass.CheckTableArithSyntax(el, Pdp, strName, 0, tac);
				// cols and rows come from the reference check and describe the size the arithmetic
				// produces.
				_ = CheckTablesClass.CheckTableArithRefs(el, Pdp, tdc, strName, 0, tac, out cols, out rows); // We don't need to know all the tables referenced
				// The result follows the collection's DefinitionStatus rather than whether the log
				// has contents.
				if (tac.DefinitionStatus == DefStatus.FullyValid)
				{
					ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
					ButtonArithmeticDef.IsEnabled = false;
					return TablePartStatus.Filled;
				}
				else
				{
					ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonArithmeticDef.IsEnabled = true;
					return TablePartStatus.Missing;
				}
			}
			catch (Exception ex)
			{
				// After an exception the image and button keep their previous state and the status
				// is Missing.
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return TablePartStatus.Missing;
		}

		private TablePartStatus CheckColsOK(out Entry? entryCol)
		{
			entryCol = null;
			string strTemp = ColsEntry.Text;
			// For a new-grid name, the characters from index 7 on are kept and prefixed with
			// VGRIDE_.
			if (CheckTablesClass.IsNewGridName(strTemp))
			{
				string strNamePart = strTemp.Substring(7);
				strTemp = "VGRIDE_" + strNamePart;
			}
			if (tcShowingNow != null) // Being applied to a single table - because it has been selected by msg at top
			{
				// An old-style grid may not use the grid-column text; that returns NotApplicable
				// with no image.
				if (tcShowingNow.IsOldGrid)
				{
					if (string.Compare(strTemp, AllTexts.INF_Table_GridCol) == 0) // Must not be the set of respondents for a grid of old type
					{
						ButtonColCheckImage.Source = null;
						ButtonColCheck.IsEnabled = false;
						return TablePartStatus.NotApplicable;
					}
				}
				// A new-style grid accepts only a new-grid name that resolves to an entry with
				// list responses. Anything else, including blank, is Missing.
				if (tcShowingNow.IsNewGrid)
				{
					if (CheckTablesClass.IsNewGridName(strTemp))
					{
						Entry? enTestThis = Pdp.FindEntry(strTemp);
						if ((enTestThis != null) && enTestThis.HasResponseFromList)
						{
							ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
							ButtonColCheck.IsEnabled = false;
							entryCol = enTestThis;
							return TablePartStatus.FilledGrid;
						}
					}
					ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonColCheck.IsEnabled = true;
					return TablePartStatus.Missing;
				}
				if (tcShowingNow.IsArithmetic)
				{
					// For arithmetic, the column entry must have exactly as many list responses as
					// the first referenced table has columns. For example, 4 columns need a
					// 4-response entry. If sizeCol is 0, the general checks below decide.
					SizeOfFirstTableInArith(tcShowingNow.TacArithmetic!, out int sizeCol, out int iDummy);
					if (sizeCol > 0)
					{
						Entry? enCommon = Pdp.FindEntry(strTemp);
						if ((enCommon != null) && enCommon.HasResponseFromList && (enCommon.NumberOfResponses() == sizeCol))
						{
							ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
							ButtonColCheck.IsEnabled = false;
							entryCol = enCommon;
							return TablePartStatus.Filled;
						}
						else
						{
							ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
							ButtonColCheck.IsEnabled = true;
							return TablePartStatus.Missing;
						}
					}
				}
			}
			if (string.IsNullOrWhiteSpace(strTemp))
			{
				ButtonColCheckImage.Source = null;
				ButtonColCheck.IsEnabled = false;
				return TablePartStatus.Blank;
			}
			if (string.Compare(strTemp, AllTexts.INF_List_Varies) == 0)
			{
				ButtonColCheckImage.Source = null;
				ButtonColCheck.IsEnabled = false;
				return TablePartStatus.Conflicting;
			}
			// The general case accepts any entry with list responses, and returns FilledGrid
			// rather than Filled when the text is a new-grid name.
			Entry? enTestCol = Pdp.FindEntry(strTemp);
			if ((enTestCol != null) && enTestCol.HasResponseFromList)
			{
				ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonColCheck.IsEnabled = false;
				entryCol = enTestCol;
				if (CheckTablesClass.IsNewGridName(strTemp))
				{
					return TablePartStatus.FilledGrid;
				}
				return TablePartStatus.Filled;
			}
			else
			{
				ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonColCheck.IsEnabled = true;
				return TablePartStatus.Missing;
			}
		}

		private TablePartStatus CheckWhichColumnOK(out int bank)
		{
			bank = 0;
			try
			{
				string strTemp = WhichColumn.Text;
				if (string.IsNullOrWhiteSpace(strTemp))
				{
					// Blank is acceptable only when SingleColumn is explicitly unchecked. An
					// indeterminate (null) state counts as faulty.
					if (SingleColumn.IsChecked == false)
					{
						ButtonWhichColumnImage.Source = null;
						ButtonWhichColumn.IsEnabled = false;
						return TablePartStatus.Blank;
					}
					ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonWhichColumn.IsEnabled = true;
					return TablePartStatus.Missing;
				}
				if (string.Compare(strTemp, AllTexts.INF_List_Varies) == 0)
				{
					ButtonWhichColumnImage.Source = null;
					ButtonWhichColumn.IsEnabled = false;
					return TablePartStatus.Conflicting;
				}
				// A parse failure sets bank to 0 and falls through to the faulty result.
				if (int.TryParse(strTemp, out bank))
				{
					bool boolOK = true;
					if (bank <= 0)
					{
						boolOK = false;
					}
					else
					{
						// The bank must be at least 1 and must not exceed the response count of
						// the column entry of every selected, ordinary table with BankCol above 0.
						// For example, bank 5 against a 4-response entry is Missing, though bank
						// keeps the value 5.
						foreach (TableClassic tc in TablesListView.SelectedItems)
						{
							if (!(tc.IsSyntaxOrSpecial || tc.IsArithmetic) && (tc.EntryCol != null) && (tc.BankCol > 0))
							{
								QueVarEntry qveT = (QueVarEntry)tc.EntryCol;
								if (bank > (qveT.ResponseList!.Count))
								{
									boolOK = false;
								}
							}
						}
					}
					if (boolOK)
					{
						ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
						ButtonWhichColumn.IsEnabled = false;
						return TablePartStatus.Filled;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, such as a column entry that is not a QueVarEntry, is shown to the
				// user and the field is marked faulty.
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonWhichColumn.IsEnabled = true;
			return TablePartStatus.Missing;
		}
	}
}
