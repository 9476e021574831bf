/*
 * Holds the shared mutable state for building an Excel workbook with the Open XML SDK. It keeps
 * the spreadsheet document, stylesheet and shared string table, plus worksheet parts and
 * hyperlinks for a table sheet and a contents sheet. It also holds logo image data, title and
 * header text, row and column counters, and cached shared-string indices. The constructor creates
 * only the helper collections and a 96 DPI drawing surface. Everything else is null or zero until
 * it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Spreadsheet;
using Drawing = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.Excel;
using DocumentFormat.OpenXml.Vml.Spreadsheet;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// This class hold sume general properties for the Excel Worksheet part.
    /// </summary>
    public class ExcelTableInfo
    {

        public TableOptionsSettings Tos { get; set; }

        public SpreadsheetDocument XlDocument { get; set; }

        public Stylesheet XlStyleSheet { get; set; }

        public TableStyleIndices Tsi { get; set; }

        public SharedStringTable Sst { get; set; }

       /// <summary>
       /// The Graphics object is tied to the bitmap it was created from. Replacing BitmapMeasure
       /// alone leaves GraphicsMeasure drawing on the old 1x1 image.
       /// </summary>
       public Bitmap BitmapMeasure { get; set; }
       public Graphics GraphicsMeasure { get; set; }

       /// <summary>
       /// Starts empty, and its default comparer is case-sensitive. Calling Add with an existing
       /// key throws, so a repeated string needs a lookup first.
       /// </summary>
       public Dictionary<string, int> SharedStrings { get; set; }

       public List<Row> ListOfRows { get; set; }

       public CellBorderCollection Cbc { get; set; }

       public WorksheetPart XlSheetPartSingle { get; set; }
       public WorksheetPart XlSheetPart { get; set; }
       public Worksheet XlWorksheet { get; set; }
       public SheetData XlSheetData { get; set; }
       public Hyperlinks XlHyperlinks { get; set; }

       public WorksheetPart XlContentsSheetPart { get; set; }
       public Worksheet XlContentsWorksheet { get; set; }
       public SheetData XlContentsSheetData { get; set; }
       public Hyperlinks XlContentsHyperlinks { get; set; }

       public ImagePart ImagePartLogo { get; set; }
       public Double LogoHeight { get; set; }
       public Double LogoWidth { get; set; }

       /// <summary>
       /// This is a public field rather than a property, and the constructor never sets it. It
       /// stays null until assigned, and RightMostBorder starts at 0.
       /// </summary>
       public List<int> RightBorders;
       public int RightMostBorder;
       public string StrLogoImage { get; set; }
       public string StrLogoDrawingID { get; set; }
       public string StrHeader { get; set; }
       public string StrFooter { get; set; }

       public string StrTableName { get; set; }
       public string StrSheetName { get; set; }
       public string StrRowTitle { get; set; }
       public string StrColTitle { get; set; }
       public string StrBaseTitle { get; set; }
       public string StrExtraTitle { get; set; }

       public string StrContentsSheetName { get; set; }

       public int SheetNumberContents { get; set; }
       public int SheetNumberTable { get; set; }

       public int ViewsSoFar { get; set; }
       public int FormatRLW { get; set; }
       public int FormatCLW { get; set; }
       public int RowsSoFar { get; set; }
       public int RowsToFreeze { get; set; }

       public int ContentsRowsSoFar { get; set; }
       public int ContentsHeaderRow { get; set; }

       public int ColumnsInTable { get; set; }
       public int ColumnsTotal { get; set; }

       public int PixelsExtra { get; set; }

       public bool SingleSheetCreated { get; set; }
       public bool HasContents { get; set; }

       /// <summary>
       /// All of these indices start at 0, which is also the index of the first shared string. A
       /// value of 0 cannot tell an unset index from a real one.
       /// </summary>
       public int SharedStringJH { get; set; }
       public int SharedStringJF { get; set; }
       public int SharedStringTB { get; set; }
       public int SharedStringTE { get; set; }
       public int SharedStringIT { get; set; }
       public int SharedStringVT { get; set; }
       public int SharedStringHT { get; set; }
       public int SharedStringBT { get; set; }
       public int SharedStringFT { get; set; }
       public int SharedStringCF { get; set; }
       public int SharedStringCJ { get; set; }
       public int SharedStringCI { get; set; }
       public int SharedStringCH { get; set; }
       public int SharedStringCL { get; set; }
       public int SharedStringCT { get; set; }
       public int SharedStringCM { get; set; }
       public int SharedStringRI { get; set; }
       public int SharedStringRH { get; set; }
       public int SharedStringRU { get; set; }
       public int SharedStringRE { get; set; }
       public int SharedStringRT { get; set; }
       public int SharedStringRW { get; set; }
       public int SharedStringRS { get; set; }
       public int SharedStringPV { get; set; }
       public int SharedStringPH { get; set; }
       public int SharedStringMK { get; set; }
       public int SharedStringBL { get; set; }
       public int SharedStringIN { get; set; }

       public ExcelTableInfo()
        {

            Tos = new TableOptionsSettings();

            // Starts at 5 pixels. No other member here uses it.
            PixelsExtra = 5;

            // Only this title gets a non-null default. Every other string property stays null
            // until assigned.
            StrTableName = "???";
            Tsi = new VeldaTro.Britenix.Library.TableStyleIndices();
            Cbc = new CellBorderCollection();
            // Only the contents sheet's hyperlink collection is created here. XlHyperlinks, the
            // document and all parts stay null.
            XlContentsHyperlinks = new Hyperlinks();
            SharedStrings = new Dictionary<string, int>();
            ListOfRows = new List<Row>();
            BitmapMeasure = new System.Drawing.Bitmap(1, 1);
            // Fixing the image at 96 DPI keeps sizes independent of the screen. A 12 point font
            // then measures 12 × 96 / 72 = 16 pixels.
            BitmapMeasure.SetResolution(96.0F, 96.0F);
            // Called after SetResolution so the Graphics is created against the 96 DPI image.
            GraphicsMeasure = Graphics.FromImage(BitmapMeasure);

        }

    }
}
