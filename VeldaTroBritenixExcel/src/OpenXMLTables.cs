using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
	/// <summary>
	/// Writes the parts of a table (sheets, titles, rows, the contents sheet) to an Excel file
	/// through the ExcelTableInfo of that file. Column A of every row holds the row's code (TB, BT,
	/// VT ...) as a shared string; the table itself starts in column B.
	/// </summary>
	public static class OpenXMLTables
	{
		private static readonly string[] FixedCodes = { "JH", "JF", "TB", "TE", "IT", "VT", "HT", "BT", "FT", "CF", "CJ", "CI", "CH", "CL", "CT", "CM", "RI", "RH", "RU", "RE", "RT", "RW", "RS", "PV", "PH", "MK", "BL", "IN" };

		/// <summary>
		/// Puts the row codes in the shared string table and keeps their indices in SharedStringXX.
		/// </summary>
		public static void SharedStringsAddFixed(ExcelTableInfo Xti)
		{
			foreach (string code in FixedCodes)
				typeof(ExcelTableInfo).GetProperty("SharedString" + code).SetValue(Xti, SharedStringIndex(Xti, code), null);
		}

		/// <summary>
		/// The index of a text in the shared string table, adding it the first time.
		/// </summary>
		private static int SharedStringIndex(ExcelTableInfo Xti, string strText)
		{
			int index;
			if (Xti.SharedStrings.TryGetValue(strText, out index))
				return index;
			index = Xti.Sst.ChildElements.Count;
			Xti.Sst.AppendChild(new SharedStringItem(new Text(strText) { Space = SpaceProcessingModeValues.Preserve }));
			Xti.SharedStrings.Add(strText, index);
			return index;
		}

		/// <summary>
		/// A cell holding a text from the shared string table. The caller sets its style, which
		/// carries the font.
		/// </summary>
		public static Cell MakeCellWithShared(ExcelTableInfo Xti, int Col, int Row, string strText, ExcelCellFontStyle ecfs)
		{
			return OpenXMLHandling.MakeCellShared(Col, Row, SharedStringIndex(Xti, strText ?? ""));
		}

		/// <summary>
		/// Adds a row to the current sheet with its code in column A.
		/// </summary>
		public static Row NewRow(ExcelTableInfo Xti, string strCode)
		{
			Row newRow = OpenXMLHandling.AddNewRow(Xti);
			Xti.XlSheetData.AppendChild(newRow);
			newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, SharedStringIndex(Xti, strCode)));
			return newRow;
		}

		public static void BlankRow(ExcelTableInfo Xti)
		{
			NewRow(Xti, "BL");
		}

		public static void BlankRowHeight(ExcelTableInfo Xti, double Height)
		{
			Row newRow = NewRow(Xti, "BL");
			newRow.Height = Height;
			newRow.CustomHeight = true;
		}

		/// <summary>
		/// A row of code strCode with strText in column B in the given style.
		/// </summary>
		private static Row TextRow(ExcelTableInfo Xti, string strCode, string strText, int StyleIndex)
		{
			Row newRow = NewRow(Xti, strCode);
			Cell newCell = MakeCellWithShared(Xti, 2, Xti.RowsSoFar, strText, null);
			newCell.StyleIndex = (uint)StyleIndex;
			newRow.AppendChild(newCell);
			return newRow;
		}

		public static void HeaderToExcel(ExcelTableInfo Xti)
		{
			if (!string.IsNullOrWhiteSpace(Xti.StrHeader))
				TextRow(Xti, "JH", Xti.StrHeader, Xti.Tsi.IndexStyleHeader);
		}

		public static void FooterToExcel(ExcelTableInfo Xti)
		{
			if (!string.IsNullOrWhiteSpace(Xti.StrFooter))
				TextRow(Xti, "JF", Xti.StrFooter, Xti.Tsi.IndexStyleFooter);
		}

		public static void BaseTitle(ExcelTableInfo Xti, string strText, TableOptionsSettings tos)
		{
			TextRow(Xti, "BT", strText, Xti.Tsi.IndexStyleBT);
		}

		public static void HorizontalTitle(ExcelTableInfo Xti, string strText, TableOptionsSettings tos)
		{
			TextRow(Xti, "HT", strText, Xti.Tsi.IndexStyleHT);
		}

		public static void VerticalTitle(ExcelTableInfo Xti, string strText, TableOptionsSettings tos)
		{
			TextRow(Xti, "VT", strText, Xti.Tsi.IndexStyleVT);
		}

		public static void IdentifierTitle(ExcelTableInfo Xti, string strText, TableOptionsSettings tos)
		{
			TextRow(Xti, "IT", strText, Xti.Tsi.IndexStyleVT);
		}

		public static void FootnoteTitle(ExcelTableInfo Xti, string strText, TableOptionsSettings tos)
		{
			TextRow(Xti, "FT", strText, Xti.Tsi.IndexStyleFT);
		}

		/// <summary>
		/// An IN line: its texts from column B on.
		/// </summary>
		public static void InfoRow(ExcelTableInfo Xti, StringCollection Sc)
		{
			Row newRow = NewRow(Xti, Sc[0]);
			for (int u = 1; u < Sc.Count; u++)
				newRow.AppendChild(MakeCellWithShared(Xti, u + 1, Xti.RowsSoFar, Sc[u], Xti.Tsi.EcfsFontNormal));
		}

		/// <summary>
		/// The table's name row. Unless HideContentsLink, or when there is no contents sheet, the
		/// name links back to the contents sheet. IsDrill is kept for the callers: the row is the
		/// same for the drill-down's tables.
		/// </summary>
		public static void TableName(ExcelTableInfo Xti, bool IsDrill, bool HideContentsLink)
		{
			Row newRow = NewRow(Xti, "TB");
			Cell newCell;
			if (Xti.HasContents && !HideContentsLink)
			{
				newCell = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar);
				newCell.CellFormula = new CellFormula("HYPERLINK(\"#'" + Xti.StrContentsSheetName.Replace("'", "''") + "'!A1\",\"" + Xti.StrTableName.Replace("\"", "\"\"") + "\")");
				newCell.DataType = CellValues.String;
				newCell.CellValue = new CellValue(Xti.StrTableName);
			}
			else
				newCell = MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrTableName, Xti.Tsi.EcfsFontTitle);
			newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleTB;
			newRow.AppendChild(newCell);
		}

		/// <summary>
		/// Forgets the titles and borders of the table before, for the next one.
		/// </summary>
		public static void ClearTableSettings(ExcelTableInfo Xti)
		{
			Xti.StrRowTitle = "";
			Xti.StrColTitle = "";
			Xti.StrBaseTitle = "";
			Xti.StrExtraTitle = "";
			Xti.RowsToFreeze = 0;
			Xti.Cbc = new CellBorderCollection();
			Xti.RightBorders = new List<int>();
			Xti.RightMostBorder = 0;
			Xti.ColumnsInTable = 0;
			Xti.ColumnsTotal = 0;
		}

		/// <summary>
		/// A new sheet for one table, named after the table.
		/// </summary>
		public static void MakeTableSheet(ExcelTableInfo Xti, string strTableNo, TablesDetailsClassic tdc, TableClassic tc)
		{
			string strName = Xti.StrTableName;
			if (strName.Length > 31)
				strName = strName.Substring(0, 31);
			NewTableSheet(Xti, strName, tdc.Tdcg.Tos);
		}

		/// <summary>
		/// A new sheet that the tables that follow all go to.
		/// </summary>
		public static void MakeTableSheetSingle(ExcelTableInfo Xti, string strSheetName, TablesDetailsClassic tdc)
		{
			NewTableSheet(Xti, strSheetName, tdc.Tdcg.Tos);
			Xti.SingleSheetCreated = true;
		}

		private static void NewTableSheet(ExcelTableInfo Xti, string strSheetName, TableOptionsSettings tos)
		{
			int sheetNumber;
			Xti.XlSheetPart = OpenXMLHandling.CreateExcelSheet(Xti.XlDocument, strSheetName, true, out sheetNumber);
			Xti.XlWorksheet = Xti.XlSheetPart.Worksheet;
			Xti.XlSheetData = Xti.XlWorksheet.GetFirstChild<SheetData>();
			Xti.SheetNumberTable = sheetNumber;
			Xti.StrSheetName = strSheetName;
			Xti.ListOfRows.Clear();
			Xti.RowsSoFar = 0;
			Xti.FormatRLW = tos.RowLabelWidth;
			Xti.FormatCLW = tos.ColumnWidth;
			// Column A holds the codes, B the row labels, the rest the figures.
			Columns cols = new Columns(
				new Column { Min = 1, Max = 1, Width = 4, CustomWidth = true },
				new Column { Min = 2, Max = 2, Width = Xti.FormatRLW, CustomWidth = true },
				new Column { Min = 3, Max = 16384, Width = Xti.FormatCLW, CustomWidth = true });
			Xti.XlWorksheet.InsertBefore(cols, Xti.XlSheetData);
		}

		/// <summary>
		/// The first sheet, listing the tables with links to them.
		/// </summary>
		public static void MakeContentsSheet(ExcelTableInfo Xti, TableOptionsSettings tos)
		{
			int sheetNumber;
			Xti.StrContentsSheetName = AllTexts.INF_Format_TOC;
			Xti.XlContentsSheetPart = OpenXMLHandling.CreateExcelSheet(Xti.XlDocument, Xti.StrContentsSheetName, true, out sheetNumber);
			Xti.XlContentsWorksheet = Xti.XlContentsSheetPart.Worksheet;
			Xti.XlContentsSheetData = Xti.XlContentsWorksheet.GetFirstChild<SheetData>();
			Xti.SheetNumberContents = sheetNumber;
			Xti.HasContents = true;
			Xti.XlContentsWorksheet.InsertBefore(new Columns(new Column { Min = 1, Max = 6, Width = 40, CustomWidth = true }), Xti.XlContentsSheetData);
			ContentsRow(Xti, Xti.StrContentsSheetName, Xti.Tsi.IndexStyleCONH);
			Xti.ContentsHeaderRow = Xti.ContentsRowsSoFar;
		}

		private static Row ContentsRow(ExcelTableInfo Xti, string strText, int StyleIndex)
		{
			Row newRow = new Row { RowIndex = (uint)(++Xti.ContentsRowsSoFar) };
			Xti.XlContentsSheetData.AppendChild(newRow);
			Cell newCell = MakeCellWithShared(Xti, 1, Xti.ContentsRowsSoFar, strText, Xti.Tsi.EcfsFontContents);
			newCell.StyleIndex = (uint)StyleIndex;
			newRow.AppendChild(newCell);
			return newRow;
		}

		/// <summary>
		/// The header of the tables that go to a sheet, shown on the contents sheet.
		/// </summary>
		public static void HeaderToContents(ExcelTableInfo Xti, string strSheetName)
		{
			if (Xti.HasContents && !string.IsNullOrWhiteSpace(Xti.StrHeader))
				ContentsRow(Xti, Xti.StrHeader, Xti.Tsi.IndexStyleHeader);
		}

		/// <summary>
		/// One table on the contents sheet: its name, linked to strTopRow of its sheet, and its
		/// titles.
		/// </summary>
		public static void ContentsRowOut(ExcelTableInfo Xti, string strTopRow, string strRowTitle, string strColTitle, string strBaseTitle, string strExtraTitle)
		{
			if (!Xti.HasContents)
				return;
			Row newRow = ContentsRow(Xti, Xti.StrTableName, Xti.Tsi.IndexStyleCONT);
			Xti.XlContentsHyperlinks.Append(new Hyperlink
			{
				Reference = ExcelCellNames.GetExcelCellName(1, Xti.ContentsRowsSoFar),
				Location = "'" + Xti.StrSheetName.Replace("'", "''") + "'!" + strTopRow,
				Display = Xti.StrTableName
			});
			string[] titles = { strRowTitle, strColTitle, strBaseTitle, strExtraTitle };
			for (int u = 0; u < titles.Length; u++)
			{
				Cell newCell = MakeCellWithShared(Xti, u + 2, Xti.ContentsRowsSoFar, titles[u], Xti.Tsi.EcfsFontContents);
				newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCONH;
				newRow.AppendChild(newCell);
			}
		}

		public static void ContentsCancelled(ExcelTableInfo Xti)
		{
			if (Xti.HasContents)
				ContentsRow(Xti, AllTexts.INF_Table_Cancelled, Xti.Tsi.IndexStyleCONH);
		}

		/// <summary>
		/// Finishes the contents sheet: its links, and its header row frozen.
		/// </summary>
		public static void ContentsFreeze(ExcelTableInfo Xti)
		{
			if (!Xti.HasContents)
				return;
			if (Xti.XlContentsHyperlinks.HasChildren)
				Xti.XlContentsWorksheet.Append(Xti.XlContentsHyperlinks);
			Xti.XlContentsWorksheet.GetFirstChild<SheetViews>().Append(MakeFreezeSheetView(Xti, 1, 1, Xti.ContentsHeaderRow));
			Xti.XlContentsWorksheet.Save();
		}

		/// <summary>
		/// A sheet view showing ColLeft as the first column, with the columns before ColFreeze and
		/// the first RowFreeze rows frozen. Only the first view made is the selected tab.
		/// </summary>
		public static SheetView MakeFreezeSheetView(ExcelTableInfo Xti, int ColLeft, int ColFreeze, int RowFreeze)
		{
			SheetView sv = new SheetView { WorkbookViewId = 0U, TabSelected = Xti.ViewsSoFar++ == 0, TopLeftCell = ExcelCellNames.GetExcelCellName(ColLeft, 1) };
			int colsFrozen = ColFreeze - ColLeft;
			if (colsFrozen <= 0 && RowFreeze <= 0)
				return sv;
			string strTopLeft = ExcelCellNames.GetExcelCellName(ColFreeze, RowFreeze + 1);
			PaneValues pv = RowFreeze <= 0 ? PaneValues.TopRight : colsFrozen <= 0 ? PaneValues.BottomLeft : PaneValues.BottomRight;
			Pane pane = new Pane { TopLeftCell = strTopLeft, ActivePane = pv, State = PaneStateValues.Frozen };
			if (colsFrozen > 0)
				pane.HorizontalSplit = colsFrozen;
			if (RowFreeze > 0)
				pane.VerticalSplit = RowFreeze;
			sv.Append(pane);
			sv.Append(new Selection { Pane = pv, ActiveCell = strTopLeft, SequenceOfReferences = new ListValue<StringValue> { InnerText = strTopLeft } });
			return sv;
		}

		/// <summary>
		/// The height in points that strText needs when wrapped in Cols merged columns of Width
		/// characters in all.
		/// </summary>
		public static double MeasureTextHeight(ExcelTableInfo Xti, string strText, double FontSize, int Width, int Cols)
		{
			if (string.IsNullOrEmpty(strText))
				return 0;
			using (System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, (float)FontSize, System.Drawing.GraphicsUnit.Point))
			{
				// About 7 pixels a character, with the padding of each column.
				int pixels = Width * 7 + Cols * Xti.PixelsExtra;
				System.Drawing.SizeF size = Xti.GraphicsMeasure.MeasureString(strText, font, Math.Max(pixels, 1));
				return Math.Ceiling(size.Height * 72.0 / 96.0) + 2;
			}
		}
	}
}
