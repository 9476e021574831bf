/*
 * Checks spreadsheet handling against the OpenXML SDK. A one-table DataSet is written into a new
 * workbook by OpenXMLHandling.WriteExcelFile and a header merge is added, then the file is
 * reopened to compare sheet name, cell references, values and cell types. A hand-built workbook
 * whose styled cell has no number format id is loaded through LoadXLSXToDataSet. Column letters
 * and numbers are converted both ways.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Tables go to .xlsx files through OpenXMLHandling and come back where the code put them.
    /// </summary>
    public class ExcelTests
    {
        [Fact]
        public void TableWrittenToExcelReadsBackCellByCell()
        {
            DataTable dt = new DataTable("Counts");
            dt.Columns.Add("Answer", typeof(string));
            dt.Columns.Add("Total", typeof(int));
            dt.Rows.Add("Male", 12);
            // A null answer gives no cell, so row 3 holds only B3 in the references read back
            // below.
            dt.Rows.Add(DBNull.Value, 7);
            // With StringsToNumbers set, this text is written as a number cell (A4, whose DataType
            // is null).
            dt.Rows.Add("3", 5);
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            // CreateExcelFile names WPF's MessageBox, so the test makes the bare workbook itself.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(file, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                doc.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                // The sheet part has to exist before WriteExcelFile runs, because the writer
                // appends to the workbook's Sheets.
                Assert.Equal(3, OpenXMLHandling.WriteExcelFile(doc, new DataTableOptions { Dtos = DataTableOutputScope.AllCol, StringsToNumbers = true }, ds));
                Worksheet ws = doc.WorkbookPart.WorksheetParts.First().Worksheet;
                OpenXMLHandling.MergeCells(ws, 1, 1, 1, 2);
                ws.Save();
            }
            // Reopening read-only checks what was saved to disk, not the objects still held in
            // memory.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(file, false))
            {
                Assert.Equal("Counts", doc.WorkbookPart.Workbook.Descendants<Sheet>().Single().Name.Value);
                Worksheet ws = doc.WorkbookPart.WorksheetParts.First().Worksheet;
                Cell[] cells = ws.Descendants<Cell>().ToArray();
                // Header cells come first, then one row per record in order; A3 is missing for the
                // null answer.
                Assert.Equal(new[] { "A1", "B1", "A2", "B2", "B3", "A4", "B4" }, cells.Select(c => c.CellReference.Value));
                Assert.Equal(new[] { "Answer", "Total", "Male", "12", "7", "3", "5" }, cells.Select(c => c.CellValue.Text));
                // cells[2] is A2, "Male", which stays a text cell.
                Assert.Equal(CellValues.String, cells[2].DataType.Value);
                // Numbers, and texts that read as numbers, go out as number cells.
                Assert.Null(cells[3].DataType);
                Assert.Null(cells[5].DataType);
                Assert.Equal("A1:B1", ws.Descendants<MergeCell>().Single().Reference.Value);
            }
            File.Delete(file);
        }

        [Fact]
        public void CellFormatWithoutNumberFormatLoads()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(file, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                doc.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                // AddCellFormat leaves the number format id off when no number format is asked for.
                doc.WorkbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(new CellFormat(), new CellFormat { FontId = 0 }));
                Cell styled = OpenXMLHandling.MakeTextCell("A2", "Ann");
                // Index 1 picks the second CellFormat, the one that has only a FontId.
                styled.StyleIndex = 1;
                WorksheetPart wp = doc.WorkbookPart.AddNewPart<WorksheetPart>();
                wp.Worksheet = new Worksheet(new SheetData(new Row(OpenXMLHandling.MakeTextCell("A1", "Name")) { RowIndex = 1 }, new Row(styled) { RowIndex = 2 }));
                doc.WorkbookPart.Workbook.Sheets.Append(new Sheet { Id = doc.WorkbookPart.GetIdOfPart(wp), SheetId = 1, Name = "Data" });
            }
            SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = file, ElLogSpread = new EntryLog() };
            OpenXMLHandling.LoadXLSXToDataSet(sfd);
            File.Delete(file);
            // The style with no number format must load without logging anything.
            Assert.False(sfd.ElLogSpread.HasContents);
            // Row 1 becomes the column names, so the single data row has "Ann" under "Name".
            Assert.Equal("Ann", sfd.DtInUse.Rows.Cast<DataRow>().Single()["Name"]);
        }

        [Fact]
        public void ColumnNamesGoBothWays()
        {
            // After Z (26) come two letters: 27 is AA, 52 is AZ (26 + 26), and 703 is AAA (676 +
            // 26 + 1).
            int[] cols = { 1, 26, 27, 52, 703 };
            string[] names = { "A", "Z", "AA", "AZ", "AAA" };
            Assert.Equal(names, cols.Select(ExcelCellNames.GetExcelColumnName));
            // The row digits "12" are dropped; only the letters give the column number.
            Assert.Equal(cols, names.Select(n => ExcelCellNames.ExcelExtractColumnNumber(n + "12")));
            // Column 2, row 4 is B4 and column 27, row 4 is AA4.
            Assert.Equal("B4:AA4", ExcelCellNames.GetExcelRangeName(2, 4, 27, 4));
        }
    }
}
