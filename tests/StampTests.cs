/*
 * Runs the StampPDF sample on image_pdf.pdf and a PNG and checks its six stamped outputs. Bates
 * numbering and a stamp in a TrueType font are then tested directly through PDFStamper, with
 * PdfPig reading the results back.
 */
using System.Drawing;
using System.Linq;
using UglyToad.PdfPig;
using Welsavex.PDF;
using Welsavex.PDF.Font;
using Xunit;

namespace Welsavex.Tests
{
    public class StampTests
    {
        [Fact]
        public void StampPDFWritesItsSixStamps()
        {
            Run run = new Run("image_pdf.pdf", "stampFile.png").Program("020_StampPDF", "StampPDF");
            Assert.Contains("PDF Toolkit Stamp", MergeSplitTests.Text(run.Out("stamp/stampText.pdf"), 4));
            foreach (string file in new[] { "stampimage", "stampcoords", "stampTextAsimage" })
            {
                using (PdfDocument pdf = PdfDocument.Open(run.Out("stamp/" + file + ".pdf")))
                {
                    // Every page of the three image-stamped outputs must hold exactly two images.
                    Assert.All(pdf.GetPages(), page => Assert.Equal(2, page.GetImages().Count()));
                }
            }
            Assert.StartsWith("pdf0000001aqua", MergeSplitTests.Text(run.Out("stamp/stampbates.pdf"), 1));
            Assert.EndsWith(" 2", MergeSplitTests.Text(run.Out("stamp/stampvar.pdf"), 2));
            // The variable stamp changes page 2, and page 3 must keep the same text as the source.
            Assert.Equal(MergeSplitTests.Text(run.Source("image_pdf.pdf"), 3), MergeSplitTests.Text(run.Out("stamp/stampvar.pdf"), 3));
        }

        [Fact]
        public void BatesNumbersArePaddedFromTheStartPage()
        {
            Run run = new Run("releasenotes.pdf");
            // Traced by the checks below: page 1 has no stamp, page 2 gets P-0007-S and page 3
            // gets P-0008-S. So the number starts at 7 on page 2, is padded to four digits, and
            // sits between the prefix and the suffix.
            new PDFStamper(new PDFDocument(run.Source("releasenotes.pdf")), run.Out("bates.pdf")).StampPageNumberBates(4, "-S", "P-", 7, 2, 300, 400);
            Assert.DoesNotContain("P-", MergeSplitTests.Text(run.Out("bates.pdf"), 1));
            Assert.Contains("P-0007-S", MergeSplitTests.Text(run.Out("bates.pdf"), 2));
            Assert.Contains("P-0008-S", MergeSplitTests.Text(run.Out("bates.pdf"), 3));
        }

        [Fact]
        public void StampWithATrueTypeFont()
        {
            Run run = new Run("releasenotes.pdf");
            PDFDocument document = new PDFDocument(run.Source("releasenotes.pdf"));
            PDFStamper stamper = new PDFStamper(document, run.Out("ttf.pdf")) { StampColor = Color.Blue };
            // The font is loaded from a fixed system path, so this test needs DejaVuSans.ttf
            // installed there.
            stamper.Font = PDFTrueTypeFont.LoadTTF(document, "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
            // The "ö" lies outside ASCII, so the text must come back whole through the TrueType
            // font.
            stamper.StampTextAsString("Zwölf Stamp", 100, 120, 1);
            using (PdfDocument pdf = PdfDocument.Open(run.Out("ttf.pdf")))
            {
                var letter = pdf.GetPage(1).Letters.First(l => l.Value == "Z");
                Assert.Contains("DejaVu", letter.FontName);
                // The x and y passed to StampTextAsString must be the baseline start of the first
                // letter, matched to one decimal place.
                Assert.Equal(100, letter.StartBaseLine.X, 1);
                Assert.Equal(120, letter.StartBaseLine.Y, 1);
                Assert.Contains("Zwölf Stamp", MergeSplitTests.Text(run.Out("ttf.pdf"), 1));
            }
        }
    }
}
