using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using StringArray = System.Collections.Generic.List<string>;

namespace VeldaTro.Britenix.Library
{
	public class OpenXMLHandling
		{
        public static void ViewFileInExcel(ProjectSettings ps, string strFileName)
        {
            Process viewExcel = new Process();
            // With no editor set, the file name itself is started, so Windows opens it with the
            // program registered for .xlsx; the quotes keep paths with spaces as one argument.
            if(string.IsNullOrWhiteSpace(ps.ProgramEditXLSX))
				viewExcel.StartInfo.FileName = "\"" + strFileName + "\"";
			else
			{
				viewExcel.StartInfo.FileName = ps.ProgramEditXLSX;
				viewExcel.StartInfo.Arguments = "\"" + strFileName + "\"";
			}
            BackgroundWorker bwViewExcel = new BackgroundWorker();
            bwViewExcel.DoWork += BwViewExcel_DoWork;
            // Process.Start runs on a background thread so the caller does not wait while the
            // program launches; an exception there is not shown to the user.
            bwViewExcel.RunWorkerAsync(viewExcel);
        }

        private static void BwViewExcel_DoWork(object sender, DoWorkEventArgs e)
        {
            Process viewExcel = e.Argument as Process;
            viewExcel.Start();
        }

		public static SpreadsheetDocument CreateExcelFile(string strFilePath)
		{
			SpreadsheetDocument document = null;
			// Creation is retried for as long as the user answers Yes, for example after closing
			// the file in another program; No returns null.
			while (true)
			{
				try
				{
					document = SpreadsheetDocument.Create(strFilePath, SpreadsheetDocumentType.Workbook);
					if (document != null) break;
				}
				catch (Exception exc)
				{
		            MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
		            if (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) 
						return null;
                }
            }

			if (document == null) 
				return null;

			try
			{
				document.AddWorkbookPart();

				document.WorkbookPart.Workbook = new Workbook();

				document.WorkbookPart.Workbook.Append(new BookViews(new WorkbookView()));

                SharedStringTablePart shareStringPart = null;
                if (document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
                    shareStringPart = document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
                else
                    shareStringPart = document.WorkbookPart.AddNewPart<SharedStringTablePart>();
                // Count and UniqueCount start at 1 though the table has no items; they are never
                // updated in this class.
                shareStringPart.SharedStringTable = new SharedStringTable { Count = 1, UniqueCount = 1 };
                // The id "rIdStyles" is fixed, so this part can be added only once per document.
                WorkbookStylesPart stylesPart = document.WorkbookPart.AddNewPart<WorkbookStylesPart>("rIdStyles");
				stylesPart.Stylesheet = new Stylesheet();
				Stylesheet stylesheet = stylesPart.Stylesheet;
				// Blank font list
				stylesheet.Fonts = new Fonts();
				stylesheet.Fonts.Append(new Font());
				stylesheet.Fonts.Count = (uint)(stylesheet.Fonts.ChildElements.Count);
				// Create a Fill
				stylesheet.Fills = new Fills();
				// Fills 0 and 1 must be none and gray125 in this order, because Excel reserves the
				// first two fill slots; added fills therefore start at index 2.
				stylesheet.Fills.Append(new Fill()); //0 - blank
				stylesheet.Fills.Count = (uint)(stylesheet.Fills.ChildElements.Count);
				// Set Fill type as PatternType.Gray125
				Fill fill1 = new Fill();
				PatternFill patternFill1 = new PatternFill { PatternType = PatternValues.Gray125 };
				fill1.Append(patternFill1);
				stylesheet.Fills.Append(fill1);
				stylesheet.Fills.Count++;
				// Blank Borders
				stylesheet.Borders = new Borders();
				stylesheet.Borders.Append(new Border());
				stylesheet.Borders.Count = (uint)(stylesheet.Borders.ChildElements.Count);
				stylesheet.CellStyleFormats = new CellStyleFormats();
				stylesheet.CellStyleFormats.Append(new CellFormat());
				stylesheet.CellStyleFormats.Count = (uint)(stylesheet.CellStyleFormats.ChildElements.Count);
				// The CellFormats list must hold a default format at index 0, since cells with no
				// StyleIndex use it and added formats are counted from 1.
				stylesheet.CellFormats = new CellFormats();  // we need this header to be here.
				stylesheet.CellFormats.Append(new CellFormat());
				stylesheet.CellFormats.Count = (uint)(stylesheet.CellFormats.ChildElements.Count);

				DifferentialFormats diffs = new DifferentialFormats { Count = 0 };
				stylesheet.Append(diffs);
				
				TableStyles tableStyles = new TableStyles
				{
					Count = 0,
					DefaultTableStyle = "TableStyleMedium9",
					DefaultPivotStyle = "PivotStyleLight16"
				};
				stylesheet.Append(tableStyles);
				
				stylesheet.Save();
				
				document.WorkbookPart.Workbook.AppendChild(new Sheets());

                document.WorkbookPart.Workbook.Save();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
			// If the setup fails after the file is created, a partly built document is still
			// returned and must still be disposed by the caller.
			return document;
        }
		
		/// <summary>
		/// Gets the single SharedStringTable in the given WorkbookPart
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public static SharedStringTable GetSharedStringTable(SpreadsheetDocument document)
		{
            try
            {
                return document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First().SharedStringTable;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

		public static WorksheetPart CreateExcelSheet(SpreadsheetDocument xlDocument, string strSheetName, bool AddSheetViews, out int sheetNumber)
		{
			WorkbookPart workbookPart = xlDocument.WorkbookPart;
			WorksheetPart xlSheetPart = workbookPart.AddNewPart<WorksheetPart>();
				xlSheetPart.Worksheet = new Worksheet();
			
			// SheetViews has to come before SheetData in the worksheet XML, so it is added first.
			if (AddSheetViews)
				xlSheetPart.Worksheet.Append(new SheetViews());
			xlSheetPart.Worksheet.Append(new SheetData());
			
			Sheets xlSheets = workbookPart.Workbook.GetFirstChild<Sheets>();

			string strId = workbookPart.GetIdOfPart(xlSheetPart);
			string strSchema = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";

			// The worksheet relationship is created again with a target relative to the workbook
			// part, by stripping "/xl/" from the part URI, and the id from AddNewPart is then
			// deleted, so the sheet must refer to the new id looked up by target.
			xlDocument.Package.GetPart(xlDocument.WorkbookPart.Uri).CreateRelationship(new Uri(xlSheetPart.Uri.OriginalString.Replace("/xl/", string.Empty).Trim(), UriKind.Relative), System.IO.Packaging.TargetMode.Internal, strSchema);

			xlDocument.Package.GetPart(xlDocument.WorkbookPart.Uri).DeleteRelationship(strId);
			// Single throws if no relationship, or more than one, has this target.
			strId =
                (from r in
                    xlDocument.Package.GetPart(xlDocument.WorkbookPart.Uri).GetRelationshipsByType(strSchema).
                        Where(
                            f =>
								f.TargetUri.OriginalString == xlSheetPart.Uri.OriginalString.Replace("/xl/", string.Empty).Trim())
                 select r).Single().Id;
			// The sheet number is the count of existing sheets plus one, so it stays unique only
			// while no sheet is removed.
			sheetNumber = xlSheets.ChildElements.Count + 1;
			Sheet xlSheet = new Sheet { Id = strId, SheetId = (uint)sheetNumber, Name = strSheetName };
			xlSheets.Append(xlSheet);
			return xlSheetPart;
		}

		public static Cell MakeCellShared(int Col, int Row, int stringId)
		{
			Cell cell = new Cell();
			try
			{
				cell.CellReference = ExcelCellNames.GetExcelColumnName(Col) + Row.ToString();
				cell.CellValue = new CellValue(stringId.ToString());
				cell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return cell;
		}

		/// <summary>
		/// Create an empty cell of reference Col and Row
		/// </summary>
		/// <param name="Col">Count Col first = 1</param>
		/// <param name="Row">Count Row first = 1</param>
		/// <returns></returns>
		public static Cell MakeCell(int Col, int Row)
		{
			Cell cell = new Cell();
			try
			{
				cell.CellReference = ExcelCellNames.GetExcelColumnName(Col) + Row.ToString();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return cell;
		}
		
		/// <summary>
		/// Creates a cell for the reference Col and Row, containing text.
		/// </summary>
		/// <param name="Col">Col start at 1</param>
		/// <param name="Row">Row starts at 1</param>
		/// <param name="strText">Text to appear in cell</param>
		/// <returns></returns>
		public static Cell MakeCell(int Col, int Row, string strText)
		{
			Cell cell = new Cell();
			try
			{
				cell.CellReference = ExcelCellNames.GetExcelColumnName(Col) + Row.ToString(); //Cell number 1 in the Row 1
				if (!string.IsNullOrWhiteSpace(strText))
				{
					InlineString inlString = new InlineString();
					Text text = new Text {Text = strText};
					inlString.AppendChild(text);

					cell.DataType = CellValues.InlineString; // List for types
					cell.AppendChild<InlineString>(inlString);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return cell;
		}

		/// <summary>
		/// Creates a cell for the reference Col and Row, and appends the value, with decimal point formatting.
		/// </summary>
		/// <param name="Col">Col start at 1</param>
		/// <param name="Row">Row starts at 1</param>
		/// <param name="Value">Value to appear in cell</param>
		/// <returns></returns>
		public static Cell MakeCell(int Col, int Row, double Value)
		{
			Cell cell = new Cell();
			try
			{
				cell.CellReference = ExcelCellNames.GetExcelColumnName(Col) + Row.ToString(); //Cell number 1 in the Row 1

				CellValue cv = new CellValue
				{
					Text = Value.ToString().Replace(",", ".")  // Excel requires a point as decimal separator
				};
				cell.Append(cv);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return cell;
		}

		public static void AddEmptyCell(Row xlRow, int Col, int Row)
		{
			Cell newCell = new Cell { CellReference = ExcelCellNames.GetExcelColumnName(Col) + Row.ToString() };
			xlRow.AppendChild(newCell);
		}

		public static CellFormat GetCellFormat(Stylesheet xlStyleSheet, int styleIndex)
		{
			return (CellFormat)xlStyleSheet.CellFormats.ElementAt(styleIndex);
		}

		public static Cell GetThisCell(ExcelTableInfo Xti, int colIndex, int rowIndex)
		{
			try
			{
				Row xlRow = GetRow(Xti, rowIndex);
				if (xlRow == null) 
					return null;
				string strRef = ExcelCellNames.GetExcelCellName(colIndex, rowIndex);
				// An existing cell with this reference is returned unchanged; otherwise a new one
				// is inserted before the first cell with a higher column, because Excel needs
				// cells in column order within a row.
				if (xlRow.Elements<Cell>().Where(c => c.CellReference.Value == strRef).Count() > 0)
				{
					return xlRow.Elements<Cell>().Where(c => c.CellReference.Value == strRef).First();
				}
				Cell refCell = null;
				foreach (Cell cell in xlRow.Elements<Cell> ())
				{
					if (ExcelCellNames.ExcelExtractColumnNumber(cell.CellReference.Value) > colIndex)
					{
						refCell = cell;
						break;
					}
				}

				Cell newCell = new Cell {CellReference = strRef};
				if (refCell != null)
				{
					xlRow.InsertBefore(newCell, refCell);
				}
				else
					xlRow.Append(newCell);
				return newCell;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return null;
		}

		private static Row GetRow(ExcelTableInfo Xti, int rowIndex)
		{
			int iArraySubscript = rowIndex - 1;
			// Rows are added until the requested one exists, so asking for row 5 on an empty list
			// creates rows 1 to 5; rowIndex must be 1 or more.
			while (iArraySubscript >= Xti.ListOfRows.Count())
				AddNewRow(Xti);
			return Xti.ListOfRows[iArraySubscript];	
		}

		/// <summary>
		/// Add a new row to an OpenXML Worksheet, and update the data for the overall Worksheet.
		/// </summary>
		/// <param name="Xti"></param>
		/// <returns></returns>
		public static Row AddNewRow(ExcelTableInfo Xti)
		{
			// RowsSoFar is increased first, so row numbers start at 1 and match the one-based list
			// position plus one.
			Row newRow = new Row {RowIndex = (UInt32) (++Xti.RowsSoFar)};
			Xti.ListOfRows.Add(newRow);
			return newRow;
		}

		/// <summary>
		/// Returns FontIndex for use elsewhere.
		/// </summary>
		/// <param name="xlStyleSheet">Styles part of the Excel Spreadsheet</param>
		/// <param name="FontSize">Base Font size</param>
		/// <param name="hbvColour">Foreground font colour: set hbvColour = null to inherit from Excel's style rules.</param>
		/// <param name="IsItalic">Set font italic</param>
		/// <param name="IsBold">Set font bold</param>
		/// <returns></returns>
		public static int AddExcelFont(Stylesheet xlStyleSheet, int FontSize, HexBinaryValue hbvColour, bool IsBold, bool IsItalic, bool IsUnderline)
		{
			int FontIndex = -1;
			try
			{
				Fonts fonts = xlStyleSheet.Fonts;
				Font xlFont = new Font();

				DocumentFormat.OpenXml.Spreadsheet.FontSize fs = new DocumentFormat.OpenXml.Spreadsheet.FontSize { Val = FontSize };
				xlFont.Append(fs);
				if (hbvColour != null && hbvColour.HasValue)
				{
					Color c = new Color { Rgb = hbvColour };
					xlFont.Append(c);
				}
				if (IsBold)
				{
					Bold b = new Bold();
					xlFont.Append(b);
				}
				if (IsItalic)
				{
					DocumentFormat.OpenXml.Spreadsheet.Italic i = new DocumentFormat.OpenXml.Spreadsheet.Italic();
					xlFont.Append(i);
				}
				if (IsUnderline)
				{
					DocumentFormat.OpenXml.Spreadsheet.Underline u = new DocumentFormat.OpenXml.Spreadsheet.Underline { Val = UnderlineValues.Single };
					xlFont.Append(u);
				}

				xlStyleSheet.Fonts.Append(xlFont);
				// Count is read before it is increased, so it equals the new font's position only
				// while Count matches the number of child elements; the blank font makes the first
				// added font index 1.
				FontIndex = (int)xlStyleSheet.Fonts.Count.Value;
				xlStyleSheet.Fonts.Count++;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return FontIndex;
		}

		/// <summary>
		/// Returns FillIndex which can be referenced in the CellFormats section.
		/// Use AddCellFormat to add the cell formats.
		/// </summary>
		/// <param name="xlStyleSheet">Excel Styles object</param>
		/// <param name="hbvFillColour">hbvFillColour = null inherits rules from Excel</param>
		/// <returns></returns>
		public static int AddExcelFill(Stylesheet xlStyleSheet, HexBinaryValue hbvFillColour)
		{
			int FillIndex = -1;
			try
			{
				Fills fills = xlStyleSheet.Fills;
				Fill xlFill = new Fill();
				if (hbvFillColour != null && hbvFillColour.HasValue)
				{
					PatternFill pf = new PatternFill();
					pf.PatternType = PatternValues.Solid;
					pf.ForegroundColor = new ForegroundColor { Rgb = hbvFillColour };
					// Indexed colour 64 is the system foreground colour, the usual background for
					// a solid fill.
					pf.BackgroundColor = new BackgroundColor { Indexed = 64 };
					xlFill.Append(pf);
				}
				fills.Append(xlFill);
				// Same count rule as fonts: with the two reserved fills, the first added fill gets
				// index 2.
				FillIndex = (int)fills.Count.Value;
				fills.Count++;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return FillIndex;
		}

		/// <summary>
		/// Adds a Number Format to the Stylesheet and returns the index value of the Format number.
		/// </summary>
		/// <param name="xlStyleSheet">The Stylesheet object</param>
		/// <param name="strFormat">Format String</param>
		/// <returns>FormatIndex</returns>
		public static int AddNumberFormat(Stylesheet xlStyleSheet, string strFormat)
		{
			int iNumberFormat = -1;
			try
			{
				if (xlStyleSheet.NumberingFormats == null)
				{
					xlStyleSheet.NumberingFormats = new NumberingFormats {Count = 0};
				}
				// Ids are 200 plus the number of custom formats already added, so the first is
				// 200, the next 201; this stays clear of the built-in ids below 164.
				iNumberFormat = 200 + (int)xlStyleSheet.NumberingFormats.Count.Value; // 200 is the minimum allowable number for a Number Format Index
				var numFormat = new NumberingFormat
				{
					FormatCode = strFormat,
					NumberFormatId = (UInt32)iNumberFormat
				};

				xlStyleSheet.NumberingFormats.Append(numFormat);
				xlStyleSheet.NumberingFormats.Count++;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return iNumberFormat;
		}

		/// <summary>
		/// Adds a Cell format to the Stylesheet and returns the index value of the Format number.
		/// </summary>
		/// <param name="xlStyleSheet">The Stylesheet object</param>
		/// <param name="fontIndex">Font index</param>
		/// <param name="fillIndex">Fill index</param>
		/// <param name="NumberIndex">Number index</param>
		/// <returns>FormatIndex</returns>
		
		public static int AddCellFormat(Stylesheet xlStyleSheet, int FontIndex, int FillIndex, int NumberIndex)
		{
			int FormatIndex = -1;
			try
			{
				//create a new cell format
				CellFormat cellFormat = new CellFormat();
				//set font
				if (FontIndex >= 0)
					cellFormat.FontId = (uint)FontIndex;
				//set fill
				if (FillIndex >= 0)
				{
					cellFormat.FillId = (uint)FillIndex;
					cellFormat.ApplyFill = true;
				}
				//set number format
				if (NumberIndex >= 0)
				{
					cellFormat.NumberFormatId = (uint)NumberIndex;
					cellFormat.ApplyNumberFormat = true;
				}
				//set cell format into cell formats collection
				xlStyleSheet.CellFormats.Append(cellFormat);

				// The returned index is the position of the new format, valid only while Count has
				// been kept equal to the child count by every method that appends.
				FormatIndex = (int)xlStyleSheet.CellFormats.Count.Value;
				xlStyleSheet.CellFormats.Count++;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			return FormatIndex;
		}

		/// <summary>
		/// Merges cells and creates a relevant element in the Worksheet.
		/// </summary>
		/// <param name="xlWorksheet">The Excel worksheet</param>
		/// <param name="RowBeg">Top-left cell row</param>
		/// <param name="ColBeg">Top-left cell Col</param>
		/// <param name="RowEnd">Bottom-right cell row</param>
		/// <param name="ColEnd">Bottom-right cell Col</param>
		public static void MergeCells(Worksheet xlWorksheet, int RowBeg, int ColBeg, int RowEnd, int ColEnd)
		{
			if (xlWorksheet == null)
				return;

			// Get the single merge cells element
			var mergeCells = xlWorksheet.GetFirstChild<MergeCells>();
			if (mergeCells == null)
			{
				mergeCells = new MergeCells();
				// MergeCells must follow specific elements in the worksheet schema order, so it is
				// placed after the last of these that exists, falling back to right after
				// SheetData.
				if (xlWorksheet.GetFirstChild<CustomSheetView>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<CustomSheetView>());
				else if (xlWorksheet.GetFirstChild<DataConsolidate>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<DataConsolidate>());
				else if (xlWorksheet.GetFirstChild<SortState>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<SortState>());
				else if (xlWorksheet.GetFirstChild<AutoFilter>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<AutoFilter>());
				else if (xlWorksheet.GetFirstChild<Scenarios>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<Scenarios>());
				else if (xlWorksheet.GetFirstChild<ProtectedRanges>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<ProtectedRanges>());
				else if (xlWorksheet.GetFirstChild<SheetProtection>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<SheetProtection>());
				else if (xlWorksheet.GetFirstChild<SheetCalculationProperties>() != null)
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<SheetCalculationProperties>());
				else
					xlWorksheet.InsertAfter(mergeCells, xlWorksheet.GetFirstChild<SheetData>());
			}

			string cellRange = ExcelCellNames.GetExcelRangeName(ColBeg, RowBeg, ColEnd, RowEnd);
			var mergeCell = new MergeCell { Reference = new StringValue(cellRange) };
			mergeCells.Append(mergeCell);
		}

		/// <summary>
		/// Constructs a string-type cell
		/// </summary>
		/// <param name="cellReference">The cell identification e.g. "B4"</param>
		/// <param name="cellStringValue">The data to go in the cell</param>
		/// <returns></returns>
		/// <remarks>There's no Col count or row count as in the other methods.</remarks>
		public static Cell MakeTextCell(string cellReference, string cellStringValue )
		{
			var cell1 = new Cell {CellReference = cellReference, DataType = CellValues.String};
			CellValue cv = new CellValue {Text = cellStringValue};
			cell1.Append(cv);
			return cell1;
		}

		/// <summary>
		/// Constructs a number-type cell
		/// </summary>
		/// <param name="cellReference">The cell identification e.g. "B4"</param>
		/// <param name="cellStringValue">The data to go in the cell</param>
		/// <returns></returns>
		public static Cell MakeNumericCell(string cellReference, string cellStringValue)
		{
			var cell1 = new Cell { CellReference = cellReference };
			CellValue cv = new CellValue { Text = cellStringValue };
			cell1.Append(cv);
			return cell1;
		}

		/// <summary>
		/// Create a 1-worksheet Excel Document from a data table.
		/// </summary>
		/// <param name="dt">Source DataTable</param>
		/// <param name="strFilePath">Destination file path</param>
		/// <returns>0  = OK</returns>
		/// <returns>-1 = failure</returns>
		public static int CreateExcelDocument(DataTable dt, string strFilePath)
		{
			int iReturn = 0;
			DataSet ds = new DataSet {Tables = {dt}};
			iReturn = CreateExcelDocument(ds, strFilePath);
			// The table is removed again because a DataTable can belong to only one DataSet, so
			// the caller can reuse it.
			ds.Tables.Remove(dt);
			return iReturn;
		}

		/// <summary>
		/// Create a many-worksheet Excel Document from a data set.
		/// </summary>
		/// <param name="ds">Source Dataset</param>
		/// <param name="strFilePath">Destination file path</param>
		/// <returns>0  = OK</returns>
		/// <returns>-1 = failure</returns>
		public static int CreateExcelDocument(DataSet ds, string strFilePath)
		{
			DataTable dt = ds.Tables[0];
			// AllCol writes every row; Included and Excluded filter rows by the value in column 3.
			const DataTableOutputScope iOptions = DataTableOutputScope.AllCol;
			DataTableOptions dto = new DataTableOptions
			{
				Dtos = iOptions,
				ColumnsOut = null,	// no list: each table writes all of its own columns
				StringsToNumbers = true
			};
			return CreateExcelDocument(dto, ds, strFilePath);
		}

		private static List<int> GetAllCols(DataTable dt)
		{
			List<int> li = new List<int>();
			for (int i = 0; i < dt.Columns.Count; i++)
				li.Add(i);
			return li;
		}

		public static int CreateExcelDocument(DataTableOptions dto, DataTable dt, string strFilePath)
		{
			DataSet ds = new DataSet();
			ds.Tables.Add(dt);

			int iReturn = CreateExcelDocument(dto, ds, strFilePath);
			ds.Tables.Remove(dt);
			return iReturn;
		}

		public static int CreateExcelDocument(DataTableOptions dto, DataSet ds, string strFilePath)
		{
			int iReturn = 0;
			try
			{
				// If the user cancels creation, xlDocument is null and WriteExcelFile throws,
				// which is caught below and returns -1.
				SpreadsheetDocument xlDocument = CreateExcelFile(strFilePath);
				iReturn = WriteExcelFile(xlDocument, dto, ds);
				if (xlDocument != null)
				{
					xlDocument.Dispose();
					xlDocument = null;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return -1;
            }
			return iReturn;
		}

		/// <summary>
		/// Write each datatable of the data set to its own worksheet of an Excel file.
		/// </summary>
		/// <param name="xlDocument">Excel file to be added to</param>
		/// <param name="dto">Options to determine output format for the data table</param>
		/// <param name="ds">DataSet being output</param>
		/// <returns>Count of lines output</returns>
		public static int WriteExcelFile(SpreadsheetDocument xlDocument, DataTableOptions dto, DataSet ds)
		{
			int iCountLines = 0;
			uint iSheetID = 1;

			foreach (DataTable dt in ds.Tables)
			{
				string strRelationshipID = "rId" + iSheetID.ToString();
				string strTableName = dt.TableName;
				// Excel limits sheet names to 31 characters.
				if (strTableName.Length > 31)
					strTableName = strTableName.Substring(0, 31);
				// Add worksheet and attach to excel document
				WorksheetPart worksheetPart = xlDocument.WorkbookPart.AddNewPart<WorksheetPart>();
				worksheetPart.Worksheet = new Worksheet();
				// SheetFormatProperties must come before SheetData in the worksheet, so it is
				// appended first.
				if (dto.DefaultColumnWidth > 0)
				{
					SheetFormatProperties sfp = new SheetFormatProperties
					{
						DefaultColumnWidth = dto.DefaultColumnWidth,
						DefaultRowHeight = 15
					};
					worksheetPart.Worksheet.AppendChild(sfp);
				}
				worksheetPart.Worksheet.AppendChild(new SheetData());
				iCountLines += WriteDataTableToExcelWorksheet(xlDocument, dto, dt, worksheetPart);
				worksheetPart.Worksheet.Save();
				xlDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().AppendChild(new Sheet()
				                                                                     {
					                                                                     Id = xlDocument.WorkbookPart.GetIdOfPart(worksheetPart),
					                                                                     SheetId = iSheetID,
					                                                                     Name = strTableName
				                                                                     });

				iSheetID++;
			}

			xlDocument.WorkbookPart.Workbook.Save();
			return iCountLines;
		}

		/// <summary>
		/// Write datatable to an Excel worksheet w/o closing it
		/// </summary>
		/// <param name="xlDocument">The Excel file</param>
		/// <param name="SheetNumber">Counts sheets as added</param>
		/// <param name="dto">Decides output type of the columns</param>
		/// <param name="dt">DataTable source</param>
		/// <returns>Count of lines output</returns>
		public static int WriteDataTableToExcel(SpreadsheetDocument xlDocument, ref int SheetNumber, DataTableOptions dto, DataTable dt)
		{
			ExcelStyles es = AddStandardStyles(xlDocument, dto);

			string strSheetName = dt.TableName;
			int iReturn;
			WorksheetPart worksheetPart = xlDocument.WorkbookPart.AddNewPart<WorksheetPart>();
			worksheetPart.Worksheet = new Worksheet();
			Columns cols = new Columns();

			GetExcelColumnStyles(xlDocument, dto, dt, cols, es);
			// An empty Columns element is invalid in a worksheet, so it is added only when a width
			// is set.
			if (cols.HasChildren)
			{
				worksheetPart.Worksheet.Append(cols);
			}
			worksheetPart.Worksheet.Save();
			
			worksheetPart.Worksheet.AppendChild(new SheetData());
			
			iReturn = WriteDataTableToExcelWorksheet(xlDocument, dto, dt, worksheetPart);
			worksheetPart.Worksheet.Save();
			
			xlDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().AppendChild(new Sheet()
			                                                                     {
				                                                                     Id = xlDocument.WorkbookPart.GetIdOfPart(worksheetPart),
				                                                                     SheetId = (uint) SheetNumber,
				                                                                     Name = strSheetName
			                                                                     });
			SheetNumber++;
			return iReturn;
		}

		public static void GetExcelColumnStyles(SpreadsheetDocument xlDocument, DataTableOptions dto, DataTable dt, Columns columns, ExcelStyles es)
		{
			Stylesheet stylesheet = xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet;
			int i = 1;
			foreach (int j in dto.ColumnsOut)
			{
				DataColumn dc = dt.Columns[j];
				bool blnWidth = dc.ExtendedProperties.ContainsKey("ExcelColWidth");
				bool blnIndent = dc.ExtendedProperties.ContainsKey("ExcelColIndent");

				if (blnWidth || blnIndent)
				{
					var xlCol = new Column {Min = (uint) i, Max = (uint) i};
					if (blnWidth)
					{
						xlCol.Width = (int) dc.ExtendedProperties["ExcelColWidth"];
						xlCol.CustomWidth = true;
					}
					if (blnIndent)
					{
						// Only the indent of the last column that has one stays in dto, since each
						// column overwrites it.
						dto.IndentValue = (int)dc.ExtendedProperties["ExcelColIndent"];
					}

					columns.Append(xlCol);
				}
				i++;
				xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet.Save();
			}
		}

		public static ExcelStyles AddStandardStyles(SpreadsheetDocument xlDocument, DataTableOptions dto)
		{
			ExcelStyles ey = new ExcelStyles();

			Stylesheet stylesheet = xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet;

			int fontID = ey.AddOrGetFontStyle(stylesheet, new ExcelCellFontStyle(10, null, true, false));
			HexBinaryValue hbv = new HexBinaryValue { Value = System.Drawing.Color.LightYellow.ToArgb().ToString("X8") };
			int fillID = ey.AddOrGetFillStyle(stylesheet, hbv);
			int ecesHL = ey.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Bottom));
			int ecesHR = ey.AddOrGetExtraStyle(new ExcelCellExtraStyle(true, HorizontalAlignmentValues.Right, VerticalAlignmentValues.Bottom));
			dto.IndexHeaderLeft  = ey.AddOrGetOpenXMLStyle(stylesheet, new ExcelCellStyle(fontID, fillID, -1, ecesHL));
			dto.IndexHeaderRight = ey.AddOrGetOpenXMLStyle(stylesheet, new ExcelCellStyle(fontID, fillID, -1, ecesHR));

			xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet.Save();
			return ey;
		}
		
		/// <summary>
		/// Writes data table data to an Excel worksheet **but does not close it**.
		/// </summary>
		/// <param name="xlDocument">The Excel document being written to</param>
		/// <param name="dto">Various parameters of the data being output</param>
		/// <param name="dt">DataTable being output</param>
		/// <param name="worksheetPart">WorkSheet in Excel to which data is being appended</param>
		/// <returns>Count of lines output</returns>
		public static int WriteDataTableToExcelWorksheet(SpreadsheetDocument xlDocument, DataTableOptions dto, DataTable dt, WorksheetPart worksheetPart)
		{
			// When no column list is given, all columns are used for this call and the list is set
			// back to null afterwards, so the caller's options are left unchanged.
			bool blnRestoreCols = dto.ColumnsOut == null;
			if (blnRestoreCols) // If the Col list is empty, simply take all columns
				dto.ColumnsOut = GetAllCols(dt);

			int iCountLines = 0;
			SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();

			string strValue = "";
			Cell refCell = null;
			ColumnDataType[] colTypes = new ColumnDataType[dt.Columns.Count];

			int iRowIndex = 1; // We will start with the first line of the worksheet
			UInt32 u32Index = (uint)iRowIndex;

			Row xlRow = new Row { RowIndex = u32Index }; // Add the first line, the one we will use to write Col headings
			sheetData.Append(xlRow);     // Append the Row to the sheet data
			int iColOutNumber = 1;
			foreach (int iColumnIndex in dto.ColumnsOut)
			{
				DataColumn dc = dt.Columns[iColumnIndex];
				refCell = MakeTextCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), dc.ColumnName);
				iColOutNumber++;
				xlRow.Append(refCell);

				// Figure out how we output each column
				if (dc.DataType.FullName == "System.Decimal" ||
				    dc.DataType.FullName == "System.Int32" ||
				    dc.DataType.FullName == "System.Int64" ||
				    dc.DataType.FullName == "System.Double")
				{
				    // colTypes is indexed by the source column index, not the output position, so
				    // it must be sized to every column in the table.
				    colTypes[iColumnIndex] = ColumnDataType.Number;
					refCell.StyleIndex = (uint) dto.IndexHeaderRight;
				}
				else if (dc.DataType.FullName == "System.DateTime")
				{
					colTypes[iColumnIndex] = ColumnDataType.DateTime;
					refCell.StyleIndex = (uint) dto.IndexHeaderLeft;
				}
				else
				{
					colTypes[iColumnIndex] = ColumnDataType.String;
					refCell.StyleIndex = (uint) dto.IndexHeaderLeft;
				}
			}
			double dblTemp = 0D;
			foreach (DataRow dr in dt.Rows)
			{
				// In Included or Excluded mode the table must have a column at index 3 that holds
				// an integer flag.
				if ((dto.Dtos == DataTableOutputScope.Included && dr[3].GetIntFromDR() == 0) || (dto.Dtos == DataTableOutputScope.Excluded && dr[3].GetIntFromDR() != 0))
					continue;
				// We are just prepping row and column indices. These start at 1
				++iRowIndex;
				u32Index = (uint) iRowIndex;
				xlRow = new Row { RowIndex = u32Index };		// https://www.ecma-international.org/news/TC45_current_work/OpenXML%20White%20Paper.pdf section 3.3.2.18
				sheetData.Append(xlRow);     			
				iCountLines++;
				iColOutNumber = 1;
				foreach (int iColumnIndex in dto.ColumnsOut)
				{
					// DBNull and empty values get no cell, but the output column still moves on so
					// that later values keep their places.
					if (dr.ItemArray[iColumnIndex] == DBNull.Value)  // This is a holder for expanded options with virgin empty cells
					{
						iColOutNumber++;
						continue;
					}
					strValue = dr.ItemArray[iColumnIndex].ToString();
					if (strValue.Length == 0)						// Empty cell
					{
						iColOutNumber++;
						continue;
					}

                    if (colTypes[iColumnIndex] == ColumnDataType.Number)
                    {
	                    dblTemp = 0D;
	                    if (double.TryParse(strValue, out dblTemp))
	                    {
		                    strValue = dblTemp.ToString(System.Globalization.CultureInfo.InvariantCulture);
		                    refCell = MakeNumericCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), strValue);
		                    xlRow.Append(refCell);
	                    }
                    }
                    else if (colTypes[iColumnIndex] == ColumnDataType.DateTime)
                    {
	                    DateTime dtTemp = dr.ItemArray[iColumnIndex].GetDateTimeFromDR();
	                    // Dates in or before 1753 are shown as time only, on the rule that such a
	                    // value holds just a time of day.
	                    if (dtTemp.Date.Year <= 1753)
		                    strValue = dtTemp.ToLongTimeString();
	                    else
		                    strValue = dtTemp.ToShortDateString();
	                    refCell = MakeTextCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), strValue);
                        xlRow.Append(refCell);
                    }
                    else
                    {
		                if (dto.StringsToNumbers)
		                    // Excel allows chars to be converted to numbers, and converts them silently, so send as char to EXCEL so the user sees what is what.
		                {
			                dblTemp = 0D;
			                // Strings starting with a letter stay as text even when they would
			                // parse as numbers, such as "Infinity" or "NaN".
			                if (!char.IsLetter(strValue[0]) && double.TryParse(strValue, out dblTemp)) // https://stackoverflow.com/a/26417037
			                {
				                strValue = dblTemp.ToString(System.Globalization.CultureInfo.InvariantCulture);
				                refCell = MakeNumericCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), strValue);
				                xlRow.Append(refCell);
			                }
			                else
			                {
				                refCell = MakeTextCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), strValue);
				                xlRow.Append(refCell);
			                }
		                }
		                else
		                {
			                refCell = MakeTextCell(ExcelCellNames.GetExcelCellName(iColOutNumber, iRowIndex), strValue);
			                xlRow.Append(refCell);
		                }
                    }
                    iColOutNumber++;
				}
			}
            if (blnRestoreCols)
            {
	            dto.ColumnsOut = null;
            }

			return iCountLines;
		}

		/// <summary>
		/// Loads every worksheet of the Excel file into the DataSet of the file details,
		/// using the header line for column names and reading data from the data start row.
		/// </summary>
		/// <param name="sfd"></param>
		public static void LoadXLSXToDataSet(SpreadFileDetails sfd)
		{
			sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
			sfd.DtInUse = null;
            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(0, CSVDataProgress.Loading);
            try
			{
				// FileShare.ReadWrite lets the file be read while the spreadsheet program still
				// has it open for editing.
				using (FileStream stream = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					using (SpreadsheetDocument xlDocument = SpreadsheetDocument.Open(stream, false))
					{
						WorkbookPart workbookPart = xlDocument.WorkbookPart;
						Sheets sheets = workbookPart.Workbook.Sheets;
						SharedStringTable sst = null;
						var sstpart = workbookPart.SharedStringTablePart;
						if (sstpart != null)
						{
							sst = sstpart.SharedStringTable;
						}

						StringArray columns = new StringArray();
						foreach (Sheet sheet in sheets)
						{
							WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
							if (worksheetPart != null)
							{
								CellFormats formats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
								NumberingFormats nformats = workbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats;

								Worksheet workSheet = worksheetPart.Worksheet;

								String strSheetName = null;
								foreach (var attr in sheet.GetAttributes())
								{
									if (attr.LocalName == "name")
									{
										strSheetName = attr.Value;
									}
								}

								DataTable dt = new DataTable(strSheetName);
								StringArray row;
								StringArray headercolumns = null; // The last saved headers
								int iRowIndex = 0;
								int iColIndex;
								bool blnDate, blnTime;
								DataColumn newCol;

								// Do a row at a time
								foreach (SheetData sheetData in workSheet.Elements<SheetData>())
								{
									foreach (var erow in sheetData.Elements())
									{
										iRowIndex++;
										row = new StringArray();
										iColIndex = 0;
										// Do a cell at a time
										foreach (Cell c in erow.Elements<Cell>())
										{
											iColIndex++;

											// How many cells to process before we reach this reference - where there are gaps.
											int iRefCol = ExcelCellNames.ExcelExtractColumnNumber(c.CellReference);
											// Cells missing from the XML leave gaps in the row, so
											// nulls are added until the list position matches the
											// column letter; a row whose cells are C and E yields
											// null, null, C, null, E.
											while (iColIndex < iRefCol)
											{
												iColIndex++;
												row.Add(null);
											}

											// Check for date or time formatting in Excel
											blnDate = false;
											blnTime = false;
											if (c.StyleIndex != null)
											{
												UInt32 u32 = (UInt32) c.StyleIndex.Value;
												if (u32 > 0)
												{
													// The style index is used as a position in the
													// CellFormats list, so index 0 (the default format)
													// is skipped and any other index must exist in this
													// workbook's stylesheet.
													var celFormat = (CellFormat) formats.ElementAt((int) u32);
													if (celFormat != null)
													{
														// A format without a number format id has the General format, id 0.
														UInt32 numberFormatIdxCurr = celFormat.NumberFormatId?.Value ?? 0;
														// Built-in number format ids 14 to 17 are treated as
														// dates and 18 to 21 as times; custom formats with
														// ids of 164 or more are not recognised here, so
														// their cells keep the raw serial number.
														if (numberFormatIdxCurr == 14 || numberFormatIdxCurr == 15 || numberFormatIdxCurr == 16 || numberFormatIdxCurr == 17)
														{
															blnDate = true;
														}
														if (numberFormatIdxCurr == 18 || numberFormatIdxCurr == 19 || numberFormatIdxCurr == 20 || numberFormatIdxCurr == 21)
														{
															blnTime = true;
														}
													}
												}
											}

											string strValue = "";
											if (c.DataType != null && (CellValues)c.DataType == CellValues.SharedString)
											{
												// A shared string cell holds an index into the
												// shared string table rather than the text, so "3"
												// means the fourth string item.
												int iValue = int.Parse(c.CellValue.Text);
												strValue = sst.ChildElements[iValue].InnerText;
											}
											else if (c.CellValue != null)
											{
												strValue = c.CellValue.Text;
											}

											// Users want to see Excel's formatting, not the base data.
											double dTemp;
											if (blnDate && double.TryParse(strValue, out dTemp))
											{
												// Excel stores dates as OLE Automation serial
												// numbers, so 45000.5 becomes noon on the matching
												// day before it is shown in the short date pattern.
												var date = DateTime.FromOADate(dTemp);
												strValue = date.ToShortDateString();
											}
											if (blnTime && double.TryParse(strValue, out dTemp))
											{
												DateTime date = DateTime.FromOADate(dTemp);
												strValue = date.ToLongTimeString();
											}

											row.Add(strValue);
										}

										// Only the row whose number equals HeaderLine sets the
										// column names; rows before DataStartRow that are not the
										// header are dropped.
										if (iRowIndex == sfd.HeaderLine)
										{
											headercolumns = row;
											// We now know our column names and we can index up the columns collections.
											foreach (string strH in row)
											{
												// Null headers from gaps get no column, so the data
												// row below writes through a separate counter jo
												// that advances only for named headers, keeping
												// values aligned with the columns that exist.
												if (strH != null)
												{
													newCol = new DataColumn(strH, typeof(string))
													{
														AllowDBNull = true
													};
													dt.Columns.Add(newCol);
												}
											}
											var iTot = dt.Columns.Count;
										}
										else if (iRowIndex != sfd.HeaderLine && iRowIndex >= sfd.DataStartRow)
										{
										        DataRow dataRow = dt.NewRow();
										        int j = 0;
										        int jo = 0;
										        foreach (string s in row)
										        {
										        	// Make sure the Col exists before trying to read/write the Row arrays.
										        	if (j < headercolumns.Count)
										            if (headercolumns[j] != null)
										            {
										                dataRow[jo++] = s;
										            }
										        	j++;
										        }
										        dt.Rows.Add(dataRow);
										}
									}
									// The table is added once per SheetData element, after all its
									// rows are read, so every worksheet gives one table named
									// after its sheet.
									sfd.DsSpread.Tables.Add(dt);
								}
							}
						}
						// WhichWorksheet is a zero-based position into the loaded tables; an
						// out-of-range value throws and goes to the fault log like any other load
						// failure.
						sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
					}
				}
			}
			catch (Exception exc)
			{
				sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, exc);
            }
			finally
			{
	            if (sfd.BwSpread != null)
		            sfd.BwSpread.ReportProgress(100);
			}
		}
		
		public static void BordersToExcel(ExcelTableInfo Xti)
		{
			try
			{
				Stylesheet xlStyleSheet = Xti.XlStyleSheet;
				CellBorderCollection cbc = Xti.Cbc;
				string strItemName;
				foreach (var item in cbc)
				{
					// AddAdjacentBorders returns the border to draw for this cell, taking into
					// account the borders of neighbouring cells in the collection.
					CellBorder cb = cbc.AddAdjacentBorders(item.Value);
					int col = cb.Col;
					int row = cb.Row;
					Cell xlCell = GetThisCell(Xti, col, row);
					if (xlCell != null)
					{
						int iStyleIndex = -1;
						if (xlCell.StyleIndex != null)
						{
							iStyleIndex = (int) xlCell.StyleIndex.Value;
						}
						int iStyleToUse = iStyleIndex;
						string strItem = cb.GetBorderAsString();
						// Formats are cached by original style index plus border pattern, so cells
						// that share both reuse one new format rather than adding another each
						// time.
						strItemName = iStyleIndex + "_" + strItem;
						if (cbc.BorderStyles.ContainsKey(strItemName))
						{
							iStyleToUse = cbc.BorderStyles[strItemName];
						}
						else
						{
							int borderID = -1;
							// Border elements are cached by pattern alone, so every style that
							// uses the same sides shares one Border entry.
							if (cbc.BorderSets.ContainsKey(strItem))
							{
								borderID = cbc.BorderSets[strItem];
							}
							else
							{
								Border border = new Border();
								if (cb.Left)
									border.Append(new LeftBorder { Style = BorderStyleValues.Thin, Color = new Color { Auto = true } });
								if (cb.Right)
									border.Append(new RightBorder { Style = BorderStyleValues.Thin, Color = new Color { Auto = true } });
								if (cb.Top)
									border.Append(new TopBorder { Style = BorderStyleValues.Thin, Color = new Color { Auto = true } });
								if (cb.Bottom)
									border.Append(new BottomBorder { Style = BorderStyleValues.Thin, Color = new Color { Auto = true } });
								xlStyleSheet.Borders.Append(border);
								// Borders start with one blank entry, so the first added border
								// gets index 1.
								borderID = (int)xlStyleSheet.Borders.Count.Value;
								xlStyleSheet.Borders.Count++;
								cbc.BorderSets.Add(strItem, borderID);
							}

							// if we have a CellStyle use it to save on space - but clone it, because it really does reference the base one.
							CellFormat newCellFormat = null;
							if (iStyleIndex >= 0)
							{
								// The existing format is cloned so that adding a border does not
								// change other cells that share the original style.
								newCellFormat = (CellFormat) GetCellFormat(xlStyleSheet, iStyleIndex).Clone();
							}
							else
							{
								newCellFormat = new CellFormat();
							}
							newCellFormat.BorderId = (uint) borderID;
							newCellFormat.ApplyBorder = true;
							xlStyleSheet.CellFormats.Append(newCellFormat);
							iStyleToUse = (int)xlStyleSheet.CellFormats.Count.Value;
							xlStyleSheet.CellFormats.Count++;
							cbc.BorderStyles.Add(strItemName, iStyleToUse);
						}
						if (iStyleToUse >= 0)
						{
							xlCell.StyleIndex = (uint) iStyleToUse;
						}
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
			// The collection is cleared even after a failure, so the next table starts with no
			// borders pending.
			Xti.Cbc.Clear();
		}
	}
}
