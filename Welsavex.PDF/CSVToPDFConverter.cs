/*
 * Reads a CSV file, splits each non-empty line into fields and writes the rows as a grid of
 * equal-width bordered cells into a new PDFDocument saved at the output path. Each page's content
 * is built as raw PDF operators in a StringBuilder. Finish attaches that content to its page,
 * together with the single Type1 font it uses, when the page fills or the rows run out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Welsavex.PDF.Font;

namespace Welsavex.PDF
{
    /// <summary>
    /// Draws a CSV file as a table.
    /// </summary>
    public class CSVToPDFConverter
    {
        private readonly string csvPath;

        public CSVToPDFConverter(string csvPath)
        {
            this.csvPath = csvPath;
        }

        /// <summary>
        /// Converts with a row height and cell margin that fit the font size.
        /// </summary>
        public void ConvertToPDF(string output, PDFPageSettings pageSettings)
        {
            // With FontSize 10, rows are 18 points high and text starts 4 points in from the
            // cell's left edge.
            ConvertToPDF(output, pageSettings, new PDFTableSettings { RowHeight = pageSettings.FontSize * 1.8f, CellMargin = pageSettings.FontSize * 0.4f });
        }

        /// <summary>
        /// Draws the rows, header first, as a table with cell borders inside the page margins, going on to a new page when one is full.
        /// </summary>
        public void ConvertToPDF(string output, PDFPageSettings pageSettings, PDFTableSettings tableSettings)
        {
            // Empty lines are dropped before parsing; a file with no non-empty line leaves rows
            // empty, and rows.Max below then throws InvalidOperationException.
            List<List<string>> rows = File.ReadAllLines(csvPath).Where(l => l.Length > 0).Select(ParseLine).ToList();
            // The cast throws InvalidCastException when the settings hold another font, such as a
            // PDFTrueTypeFont.
            PDFType1Font font = (PDFType1Font)pageSettings.Font;
            float left = pageSettings.LeftMargin, top = pageSettings.Size.Height - pageSettings.TopMargin;
            // The widest row sets one width for every column. On a 612-point page with 72-point
            // side margins and at most 4 fields per row, each cell is 117 points wide, and shorter
            // rows leave their right-hand cells out.
            float columnWidth = (pageSettings.Size.Width - pageSettings.LeftMargin - pageSettings.RightMargin) / rows.Max(r => r.Count);
            float rowHeight = tableSettings.RowHeight, margin = tableSettings.CellMargin;
            PDFDocument document = new PDFDocument();
            StringBuilder content = null;
            PDFPage page = null;
            float y = 0;
            foreach (List<string> row in rows)
            {
                // A page starts before the first row and whenever the next row's bottom would fall
                // below the bottom margin; the previous page, if any, is finished first.
                if (content == null || y - rowHeight < pageSettings.BottomMargin)
                {
                    Finish(page, content, font);
                    page = new PDFPage();
                    page.Page.Width = PdfSharp.Drawing.XUnit.FromPoint(pageSettings.Size.Width);
                    page.Page.Height = PdfSharp.Drawing.XUnit.FromPoint(pageSettings.Size.Height);
                    document.AddPage(page);
                    // 0.5 w sets a half-point line width for all borders on the page.
                    content = new StringBuilder("0.5 w\n");
                    y = top;
                }
                // y becomes the row's bottom edge: it starts at the top margin line and drops one
                // row height per row.
                y -= rowHeight;
                for (int column = 0; column < row.Count; column++)
                {
                    string x = PDFPageContentStream.Number(left + column * columnWidth), bottom = PDFPageContentStream.Number(y);
                    // The text baseline is centred on the assumption that glyphs are 0.7 em tall,
                    // so with an 18-point row and a 10-point font it sits 5.5 points above the
                    // cell bottom; q and Q confine the clip to this one cell.
                    string box = x + " " + bottom + " " + PDFPageContentStream.Number(columnWidth) + " " + PDFPageContentStream.Number(rowHeight) + " re";
                    // The border, then the text clipped to its cell.
                    content.Append(box).Append(" S\nq ").Append(box).Append(" W n BT ").Append(font.ResourceName).Append(' ')
                        .Append(PDFPageContentStream.Number(pageSettings.FontSize)).Append(" Tf ")
                        .Append(PDFPageContentStream.Number(left + column * columnWidth + margin)).Append(' ')
                        .Append(PDFPageContentStream.Number(y + (rowHeight - pageSettings.FontSize * 0.7f) / 2)).Append(" Td ")
                        .Append(PDFType1Font.StringLiteral(row[column])).Append(" Tj ET Q\n");
                }
            }
            // The last page is still open after the loop, so it is finished here before saving.
            Finish(page, content, font);
            document.Save(output);
        }

        /// <summary>
        /// Skips the null page that exists before the first row; otherwise it appends the page's
        /// content with font as its only font resource.
        /// </summary>
        private static void Finish(PDFPage page, StringBuilder content, PDFType1Font font)
        {
            if (page != null)
            {
                page.AppendContent(content.ToString(), new List<PDFType1Font> { font });
            }
        }

        /// <summary>
        /// Splits a line on commas; a double-quoted field is kept whole, with "" standing for a quote.
        /// </summary>
        internal static List<string> ParseLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            // A quote toggles quoted mode wherever it appears in a field, so a"b,c" reads as the
            // single field ab,c.
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                // Inside quotes, a doubled quote adds one quote and skips the second, so "say
                // ""hi""" gives say "hi".
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            // The last field is added after the loop, so a trailing comma gives an empty last
            // field and an empty line gives one empty field.
            fields.Add(field.ToString());
            return fields;
        }
    }
}
