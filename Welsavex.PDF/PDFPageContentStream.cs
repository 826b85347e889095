/*
 * Collects content operators for one page as text, with the Type 1 fonts that SetFont names, and
 * passes both to the page on Close; the page then adds the fonts to its resources and appends the
 * content, or holds it until the page joins a document. Nothing reaches the page until Close.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Welsavex.PDF.Font;

namespace Welsavex.PDF
{
    /// <summary>
    /// Writes PDF content operators onto a page. Positions are points from the page's bottom-left corner.
    /// </summary>
    public class PDFPageContentStream
    {
        private readonly PDFPage page;

        private readonly StringBuilder content = new StringBuilder();

        private readonly List<PDFType1Font> fonts = new List<PDFType1Font>();

        /// <summary>
        /// The document argument is not kept.
        /// </summary>
        public PDFPageContentStream(PDFDocument document, PDFPage page)
        {
            this.page = page;
        }

        public void BeginText()
        {
            content.Append("BT\n");
        }

        public void SetFont(PDFType1Font font, float fontSize)
        {
            // Each font is listed once however often it is set.
            if (!fonts.Contains(font))
            {
                fonts.Add(font);
            }
            content.Append(font.ResourceName).Append(' ').Append(Number(fontSize)).Append(" Tf\n");
        }

        public void MoveText(float x, float y)
        {
            // Td offsets from the start of the current text line.
            content.Append(Number(x)).Append(' ').Append(Number(y)).Append(" Td\n");
        }

        public void DrawString(string text)
        {
            content.Append(PDFType1Font.StringLiteral(text)).Append(" Tj\n");
        }

        public void EndText()
        {
            content.Append("ET\n");
        }

        /// <summary>
        /// Writes what was drawn onto the page.
        /// </summary>
        public void Close()
        {
            page.AppendContent(content.ToString(), fonts);
        }

        internal static string Number(double value)
        {
            // At most three decimals, with invariant culture so no comma appears: 12.5 gives
            // "12.5", 0.12345 gives "0.123", 10.0 gives "10".
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
