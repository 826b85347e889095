using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Outline;

namespace Welsavex.PDF
{
    public partial class PDFDocument
    {
        /// <summary>
        /// The document as PdfPig reads it, for text, images and bookmarks.
        /// </summary>
        internal UglyToad.PdfPig.PdfDocument OpenForReading()
        {
            return UglyToad.PdfPig.PdfDocument.Open(CurrentBytes(), new ParsingOptions { Password = Password ?? string.Empty });
        }

        internal Bookmarks ReadBookmarks()
        {
            using (UglyToad.PdfPig.PdfDocument reader = OpenForReading())
            {
                Bookmarks bookmarks;
                return reader.TryGetBookmarks(out bookmarks) ? bookmarks : new Bookmarks(new BookmarkNode[0]);
            }
        }

        internal static Page ReadPage(UglyToad.PdfPig.PdfDocument reader, int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > reader.NumberOfPages)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Page " + pageNumber + " is not in the document, which has " + reader.NumberOfPages + " pages.");
            }
            return reader.GetPage(pageNumber);
        }

        /// <summary>
        /// The text of the whole document, page after page.
        /// </summary>
        public string GetText()
        {
            using (UglyToad.PdfPig.PdfDocument reader = OpenForReading())
            {
                return string.Join(Environment.NewLine, reader.GetPages().Select(p => ContentOrderTextExtractor.GetText(p)));
            }
        }

        /// <summary>
        /// The text of one page.
        /// </summary>
        public string GetText(int page)
        {
            using (UglyToad.PdfPig.PdfDocument reader = OpenForReading())
            {
                return ContentOrderTextExtractor.GetText(ReadPage(reader, page));
            }
        }

        /// <summary>
        /// The text whose letters lie inside the area; x and y are points from the page's top-left corner, y downward.
        /// </summary>
        public string GetTextByArea(double x, double y, double width, double height, int page)
        {
            using (UglyToad.PdfPig.PdfDocument reader = OpenForReading())
            {
                Page pdfPage = ReadPage(reader, page);
                StringBuilder text = new StringBuilder();
                double lastBaseline = double.NaN;
                foreach (Word word in pdfPage.GetWords())
                {
                    // A letter is inside when its centre is, measured from the top-left corner.
                    string inside = new string(word.Letters.Where(l =>
                    {
                        double left = l.GlyphRectangle.Centroid.X, top = pdfPage.Height - l.GlyphRectangle.Centroid.Y;
                        return left >= x && left <= x + width && top >= y && top <= y + height;
                    }).SelectMany(l => l.Value).ToArray());
                    if (inside.Length == 0)
                    {
                        continue;
                    }
                    double baseline = word.Letters[0].StartBaseLine.Y;
                    if (!double.IsNaN(lastBaseline))
                    {
                        text.Append(Math.Abs(baseline - lastBaseline) > word.Letters[0].PointSize / 2 ? Environment.NewLine : " ");
                    }
                    text.Append(inside);
                    lastBaseline = baseline;
                }
                return text.ToString();
            }
        }

        public string GetTextByArea(Rectangle rectangle, int page)
        {
            return GetTextByArea(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, page);
        }

        /// <summary>
        /// For each page, its number and size and its words with their boxes (from the top-left corner) and fonts.
        /// </summary>
        public List<HocrPageModel> GetDocumentWordData()
        {
            using (UglyToad.PdfPig.PdfDocument reader = OpenForReading())
            {
                return reader.GetPages().Select(page => new HocrPageModel
                {
                    PageNumber = page.Number,
                    Width = page.Width,
                    Height = page.Height,
                    Words = page.GetWords().Select(word => new HocrWordModel
                    {
                        Text = word.Text,
                        BoundingBox = RectangleF.FromLTRB((float)word.BoundingBox.Left, (float)(page.Height - word.BoundingBox.Top), (float)word.BoundingBox.Right, (float)(page.Height - word.BoundingBox.Bottom)),
                        FontName = word.FontName,
                        FontSize = word.Letters[0].PointSize,
                    }).ToList(),
                }).ToList();
            }
        }

        /// <summary>
        /// Writes the document's words as hOCR: with singleFile, all pages into the file output; without it,
        /// one file for each page (page_1.hocr, …) into the folder output, which is created when missing.
        /// </summary>
        public void GenerateHocrFromText(string output, bool singleFile)
        {
            List<HocrPageModel> pages = GetDocumentWordData();
            if (singleFile)
            {
                File.WriteAllText(output, Hocr(pages));
                return;
            }
            Directory.CreateDirectory(output);
            foreach (HocrPageModel page in pages)
            {
                File.WriteAllText(Path.Combine(output, "page_" + page.PageNumber + ".hocr"), Hocr(new List<HocrPageModel> { page }));
            }
        }

        private static string Hocr(List<HocrPageModel> pages)
        {
            StringBuilder html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"/><meta name=\"ocr-system\" content=\"Welsavex PDF Toolkit\"/><meta name=\"ocr-capabilities\" content=\"ocr_page ocrx_word\"/></head><body>");
            foreach (HocrPageModel page in pages)
            {
                html.AppendFormat("<div class=\"ocr_page\" id=\"page_{0}\" title=\"bbox 0 0 {1:0} {2:0}; ppageno {3}\">", page.PageNumber, page.Width, page.Height, page.PageNumber - 1).AppendLine();
                int number = 0;
                foreach (HocrWordModel word in page.Words)
                {
                    RectangleF box = word.BoundingBox;
                    html.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<span class=\"ocrx_word\" id=\"word_{0}_{1}\" title=\"bbox {2:0} {3:0} {4:0} {5:0}; x_font {6}; x_fsize {7:0.#}\">{8}</span>",
                        page.PageNumber, ++number, box.Left, box.Top, box.Right, box.Bottom, word.FontName, word.FontSize, WebUtility.HtmlEncode(word.Text)).AppendLine();
                }
                html.AppendLine("</div>");
            }
            html.AppendLine("</body></html>");
            return html.ToString();
        }
    }

    /// <summary>
    /// A page's words, as hOCR describes them.
    /// </summary>
    public class HocrPageModel
    {
        public int PageNumber { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public List<HocrWordModel> Words { get; set; }
    }

    /// <summary>
    /// A word with its box in points from the page's top-left corner, and its font.
    /// </summary>
    public class HocrWordModel
    {
        public string Text { get; set; }

        public RectangleF BoundingBox { get; set; }

        public string FontName { get; set; }

        public double FontSize { get; set; }
    }
}
