using System;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Welsavex.PDF
{
    /// <summary>
    /// Draws the pages of one document over the pages of another.
    /// </summary>
    public class PDFOverlay
    {
        private readonly PDFDocument baseDocument;

        private readonly PDFDocument overlay;

        public PDFOverlay(PDFDocument baseDocument, PDFDocument overlay)
        {
            this.baseDocument = baseDocument;
            this.overlay = overlay;
        }

        /// <summary>
        /// Draws page i of the overlay over page i of the base document wherever both exist, and saves the result to output.
        /// </summary>
        public void ApplyOverlay(string output)
        {
            XPdfForm form = XPdfForm.FromStream(new MemoryStream(overlay.CurrentBytes()));
            int pages = Math.Min(baseDocument.NumberOfPages, form.PageCount);
            for (int i = 0; i < pages; i++)
            {
                form.PageNumber = i + 1;
                PdfPage page = baseDocument.Document.Pages[i];
                using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                {
                    // Both pages meet at their bottom-left corners.
                    graphics.DrawImage(form, 0, page.Height.Point - form.PointHeight, form.PointWidth, form.PointHeight);
                }
            }
            baseDocument.Save(output);
        }
    }
}
