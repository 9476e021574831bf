/*
 * Holds the drawing resources and per-page layout figures used to print text reports. A caller
 * builds it with a font, then in each PrintPage event calls GetPageInfo to capture that page's
 * Graphics and margin size and to derive line height and separator width. The text, measuring and
 * line methods then all draw through that captured Graphics, so they need a successful GetPageInfo
 * call first. The class stores the page counter but never advances it itself. Dispose releases the
 * formats, brushes, pen and cloned font.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Library
{
    //------------------------------------------------
    public class PrintProgressDetails : IDisposable
    {
        //---------------------------------------------
        private bool disposed = false;              //  keep track of dispose
        /// <summary>
        /// The two formats differ only in horizontal alignment: Near starts text at the rectangle's
        /// left edge, and Far pushes it against the right edge.
        /// </summary>
        private StringFormat sfLeft, sfRight;
        private SolidBrush brushPrint, brushLine;
        private Pen penLine;
        private Font fontPrint;
        /// <summary>
        /// Starts at 1 and only changes through the PageNext setter.
        /// </summary>
        private int pageNext = 1;                   //  next page number
        private float widthOfPage, widthOfSeparator;
        private float heightOfPage, heightOfLine;
        //---------------------------------------------
        private Graphics graphics;
        /// <summary>
        /// Used as the layout bound when measuring, so measured text wraps to the margin width.
        /// </summary>
        private SizeF sizeOfPage;           //  SizeF so can get heights
        //---------------------------------------------
        public PrintProgressDetails()
        { disposed = false; }
        /// <summary>
        /// The parameterless constructor leaves every resource null, so only this constructor gives
        /// an instance that can measure or draw.
        /// </summary>
        public PrintProgressDetails(Font font)
        {
            sfLeft = new StringFormat();
            sfLeft.Alignment = StringAlignment.Near;
            sfRight = new StringFormat();
            sfRight.Alignment = StringAlignment.Far;
            brushPrint = new SolidBrush(Color.Black);
            brushLine = new SolidBrush(Color.Gray);
            penLine = new Pen(brushLine, 1);
            // Cloning gives this instance its own font, so disposing it here leaves the caller's
            // font untouched.
            fontPrint = (Font)font.Clone();
            pageNext = 1;
        }
        //---------------------------------------------
        public void Dispose()
        {
            Dispose(true);
        }
        //---------------------------------------------
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (disposed)
                return;
            // Free managed objects //
            if (disposing)
            {
                if (sfLeft != null) sfLeft.Dispose();
                if (sfRight != null) sfRight.Dispose();
                // The brush and font setters can swap these objects, so Dispose releases whichever
                // object is current at that time.
                if (brushPrint != null) brushPrint.Dispose();
                if (brushLine != null) brushLine.Dispose();
                if (penLine != null) penLine.Dispose();
                if (fontPrint != null) fontPrint.Dispose();
            }
            disposed = true;
        }
        //---------------------------------------------
        public StringFormat Left { get { return sfLeft; } }
        //---------------------------------------------
        public StringFormat Right { get { return sfRight; } }
        //---------------------------------------------
        public float WidthOfPage { get { return widthOfPage; } }
        //---------------------------------------------
        public float HeightOfPage { get { return heightOfPage; } }
        //---------------------------------------------
        public float WidthOfSeparator
        {
            get { return widthOfSeparator; }
            set { widthOfSeparator = value; }
        }
        //---------------------------------------------
        public float HeightOfLine
        {
            get { return heightOfLine; }
            set { heightOfLine = value; }
        }
        //---------------------------------------------
        public float HeightOfHorizontal { get { return penLine.Width; } }
        //---------------------------------------------
        public SolidBrush BrushPrint
        {
            get { return brushPrint; }
            set { brushPrint = value; }
        }
        //---------------------------------------------
        public Font FontPrint
        {
            get { return fontPrint; }
            set { fontPrint = value; }
        }
        //---------------------------------------------
        public int PageNext
        {
            get { return pageNext; }
            set { pageNext = value; }
        }
        //---------------------------------------------
        public bool GetPageInfo(PrintPageEventArgs ePage)
        {
            try
            {
                graphics = ePage.Graphics;
                widthOfPage = ePage.MarginBounds.Width;
                heightOfPage = ePage.MarginBounds.Height;
                sizeOfPage = new SizeF(widthOfPage, heightOfPage);
                // Ten digits are measured and the width is divided by ten to get an average digit
                // width; a string 80 wide gives a separator of 8, and the height is one printed
                // line of the font.
                SizeF size = ePage.Graphics.MeasureString("0123456789", fontPrint, sizeOfPage);
                widthOfSeparator = size.Width / 10;
                heightOfLine = size.Height;
            }
            catch
            { return false; }
            return true;
        }
        //---------------------------------------------
        public float TextHeight(Font font, float width, string text)
        {
            // The width limits wrapping and the page height caps the result, so text that wraps
            // onto three lines returns about three line heights.
            SizeF size = new SizeF(width, heightOfPage);
            return graphics.MeasureString(text, font, size).Height;
        }
        //---------------------------------------------
        public void PrintTextLeft(float posAcross, float posDown, float width,
            float height, Font font, string sText)
        {
            RectangleF rect = new RectangleF(posAcross, posDown, width, height);
            graphics.DrawString(sText, font, brushPrint, rect, sfLeft);
        }
        //---------------------------------------------
        public void PrintTextRight(float posAcross, float posDown, float width,
            float height, Font font, string sText)
        {
            RectangleF rect = new RectangleF(posAcross, posDown, width, height);
            graphics.DrawString(sText, font, brushPrint, rect, sfRight);
        }
        //---------------------------------------------
        public void PrintHorizontalLine(float posDown)
        {
            // The rule starts at x = 0 and is as long as the captured margin width.
            graphics.DrawLine(penLine, 0, posDown, WidthOfPage, posDown);
        }
        //---------------------------------------------
    } //eoc
}  //eons
