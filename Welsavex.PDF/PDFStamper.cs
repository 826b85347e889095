using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using PdfSharp.Drawing;
using Welsavex.PDF.Font;

namespace Welsavex.PDF
{
    /// <summary>
    /// Where a stamp goes: c, then top, middle or bottom, then left, middle or right.
    /// </summary>
    public enum PDFStamperPositions
    {
        ctl,
        ctm,
        cmr,
        cbl,
        cbr,
    }

    /// <summary>
    /// Stamps text, images and numbers on a document's pages and saves the result to output. Positions are
    /// points from the page's bottom-left corner; a text's position is the start of its baseline.
    /// </summary>
    public class PDFStamper
    {
        private const double Margin = 20;

        private readonly PDFDocument document;

        private readonly string output;

        public PDFStamper(PDFDocument document, string output)
        {
            this.document = document;
            this.output = output;
            Font = PDFType1Font.HELVETICA;
            FontSize = 12;
            StampColor = Color.Black;
            StampOpacity = 100;
        }

        public PDFFont Font { get; set; }

        public int FontSize { get; set; }

        public Color StampColor { get; set; }

        /// <summary>
        /// The opacity of what is stamped, from 0 to 100.
        /// </summary>
        public int StampOpacity { get; set; }

        public void StampTextAsString(string text, PDFStamperPositions position)
        {
            Stamp(0, 1, page => DrawText(page, text, position, 0, 0));
        }

        public void StampTextAsString(string text, int x, int y)
        {
            StampTextAsString(text, x, y, 0);
        }

        public void StampTextAsString(string text, int x, int y, int page)
        {
            Stamp(page, 1, p => DrawText(p, text, null, x, y));
        }

        /// <summary>
        /// Draws the text into a bitmap, which is placed as an image.
        /// </summary>
        public void StampPDFTextAsImage(string text, PDFStamperPositions position)
        {
            Stamp(0, 1, page => DrawTextImage(page, text, position, 0, 0));
        }

        public void StampPDFTextAsImage(string text, int x, int y)
        {
            StampPDFTextAsImage(text, x, y, 0);
        }

        public void StampPDFTextAsImage(string text, int x, int y, int page)
        {
            Stamp(page, 1, p => DrawTextImage(p, text, null, x, y));
        }

        public void StampPDFImage(string imagePath, PDFStamperPositions position)
        {
            Stamp(0, 1, page => DrawImageFile(page, imagePath, position, 0, 0));
        }

        public void StampPDFImage(string imagePath, int x, int y)
        {
            StampPDFImage(imagePath, x, y, 0);
        }

        public void StampPDFImage(string imagePath, int x, int y, int page)
        {
            Stamp(page, 1, p => DrawImageFile(p, imagePath, null, x, y));
        }

        /// <summary>
        /// Stamps the variable on the page, with %G replaced by the page's number.
        /// </summary>
        public void StampVariable(string variable, PDFStamperPositions position, int page)
        {
            Stamp(page, 1, p => DrawText(p, Variable(variable, p), position, 0, 0));
        }

        public void StampVariable(string variable, int x, int y)
        {
            StampVariable(variable, x, y, 0);
        }

        public void StampVariable(string variable, int x, int y, int page)
        {
            Stamp(page, 1, p => DrawText(p, Variable(variable, p), null, x, y));
        }

        /// <summary>
        /// From startPage on: prefix, the number (counting from startNumber) padded with zeros to length, then suffix.
        /// </summary>
        public void StampPageNumberBates(int length, string suffix, string prefix, int startNumber, int startPage, PDFStamperPositions position)
        {
            Stamp(0, startPage, p => DrawText(p, Bates(length, suffix, prefix, startNumber + p.Number - startPage), position, 0, 0));
        }

        public void StampPageNumberBates(int length, string suffix, string prefix, int startNumber, int startPage, int x, int y)
        {
            Stamp(0, startPage, p => DrawText(p, Bates(length, suffix, prefix, startNumber + p.Number - startPage), null, x, y));
        }

        /// <summary>
        /// From startPage on, the page's number counting from startNumber.
        /// </summary>
        public void StampPageNumber(int startNumber, int x, int y, int startPage)
        {
            Stamp(0, startPage, p => DrawText(p, (startNumber + p.Number - startPage).ToString(), null, x, y));
        }

        internal static string Bates(int length, string suffix, string prefix, int number)
        {
            return prefix + number.ToString().PadLeft(length, '0') + suffix;
        }

        private static string Variable(string variable, PDFPage page)
        {
            return variable.Replace("%G", page.Number.ToString());
        }

        /// <summary>
        /// Draws on the given page only (every page from firstPage on when page is 0), then saves to output.
        /// </summary>
        private void Stamp(int page, int firstPage, Action<PDFPage> draw)
        {
            if (page > 0)
            {
                draw(document.GetPage(page));
            }
            else
            {
                for (int number = Math.Max(firstPage, 1); number <= document.NumberOfPages; number++)
                {
                    draw(document.GetPage(number));
                }
            }
            document.Save(output);
        }

        /// <summary>
        /// The bottom-left corner of a stamp of that size at the position, inside the page's margin; else (x, y).
        /// </summary>
        private static XPoint Place(PDFPage page, PDFStamperPositions? position, double width, double height, double x, double y)
        {
            if (position == null)
            {
                return new XPoint(x, y);
            }
            string name = position.ToString();
            double left = name[2] == 'l' ? Margin : name[2] == 'm' ? (page.Width - width) / 2 : page.Width - width - Margin;
            double bottom = name[1] == 't' ? page.Height - height - Margin : name[1] == 'm' ? (page.Height - height) / 2 : Margin;
            return new XPoint(left, bottom);
        }

        private void DrawText(PDFPage page, string text, PDFStamperPositions? position, double x, double y)
        {
            PDFTrueTypeFont trueType = Font as PDFTrueTypeFont;
            if (trueType != null)
            {
                using (XGraphics graphics = XGraphics.FromPdfPage(page.Page, XGraphicsPdfPageOptions.Append))
                {
                    XFont font = trueType.ToXFont(FontSize);
                    XPoint at = Place(page, position, graphics.MeasureString(text, font).Width, FontSize, x, y);
                    XColor color = XColor.FromArgb(StampOpacity * 255 / 100, StampColor.R, StampColor.G, StampColor.B);
                    graphics.DrawString(text, font, new XSolidBrush(color), at.X, page.Height - at.Y);
                }
                return;
            }
            PDFType1Font type1 = (PDFType1Font)Font;
            XPoint start = Place(page, position, type1.TextWidth(text, FontSize), FontSize * 0.7, x, y);
            page.AppendContent("q " + page.Opacity(StampOpacity / 100.0) + Number(StampColor.R / 255.0) + " " + Number(StampColor.G / 255.0) + " " + Number(StampColor.B / 255.0) + " rg BT "
                + type1.ResourceName + " " + FontSize + " Tf " + Number(start.X) + " " + Number(start.Y) + " Td " + PDFType1Font.StringLiteral(text) + " Tj ET Q\n", new List<PDFType1Font> { type1 });
        }

        /// <summary>
        /// Renders the text at four times the stamp's size into a transparent bitmap and places it as an image.
        /// </summary>
        private void DrawTextImage(PDFPage page, string text, PDFStamperPositions? position, double x, double y)
        {
            const int scale = 4;
            using (PrivateFontCollection fonts = new PrivateFontCollection())
            using (System.Drawing.Font font = new System.Drawing.Font(Family(fonts), FontSize * scale, GraphicsUnit.Pixel))
            {
                SizeF size;
                using (Bitmap measure = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(measure))
                {
                    size = graphics.MeasureString(text, font);
                }
                using (Bitmap bitmap = new Bitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height), PixelFormat.Format32bppArgb))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    using (Brush brush = new SolidBrush(StampColor))
                    {
                        graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                        graphics.DrawString(text, font, brush, 0, 0);
                    }
                    XPoint at = Place(page, position, bitmap.Width / (double)scale, bitmap.Height / (double)scale, x, y);
                    PDFImage.Draw(page, bitmap, null, at.X, at.Y, bitmap.Width / (double)scale, bitmap.Height / (double)scale, StampOpacity / 100.0);
                }
            }
        }

        /// <summary>
        /// The family to render the stamp font with: a TrueType font's own file, else the system's sans-serif,
        /// serif or monospace family for a standard font.
        /// </summary>
        private FontFamily Family(PrivateFontCollection fonts)
        {
            PDFTrueTypeFont trueType = Font as PDFTrueTypeFont;
            if (trueType != null)
            {
                fonts.AddFontFile(trueType.FilePath);
                return fonts.Families[0];
            }
            return Font.Name.StartsWith("Courier") ? FontFamily.GenericMonospace : Font.Name.StartsWith("Times") ? FontFamily.GenericSerif : FontFamily.GenericSansSerif;
        }

        private void DrawImageFile(PDFPage page, string imagePath, PDFStamperPositions? position, double x, double y)
        {
            byte[] jpeg;
            using (Bitmap bitmap = PDFImage.Load(imagePath, out jpeg))
            {
                XPoint at = Place(page, position, bitmap.Width, bitmap.Height, x, y);
                PDFImage.Draw(page, bitmap, jpeg, at.X, at.Y, bitmap.Width, bitmap.Height, StampOpacity / 100.0);
            }
        }

        private static string Number(double value)
        {
            return PDFPageContentStream.Number(value);
        }
    }
}
