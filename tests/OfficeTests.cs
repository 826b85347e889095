/*
 * Runs the Office conversion sample on Word, Excel, PowerPoint and Publisher sources and checks
 * first-page text in each PDF. For the Word output it also checks PDF/A part 1 in the XMP metadata
 * and a "Languages" bookmark. A second test converts a single slide by page range and checks that
 * an unreadable spreadsheet fails cleanly.
 */
using System;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Welsavex.Office.PDF;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class OfficeTests
    {
        [Fact]
        public void OfficeConversionWritesWordExcelAndPowerPoint()
        {
            Run run = new Run("Skills.docx", "excel.xlsx", "split.pptx", "publisher.pub").Program("011_OfficeToPDFConversion", "OfficeToPDFConversion");
            Assert.Contains("Programming", MergeSplitTests.Text(run.Out("word.pdf"), 1));
            Assert.Contains("Region", MergeSplitTests.Text(run.Out("excel.pdf"), 1));
            Assert.Contains("Split Presentation", MergeSplitTests.Text(run.Out("powerpoint.pdf"), 1));
            Assert.Contains("Format: Normal, bold, italic, underlined", MergeSplitTests.Text(run.Out("pub.pdf"), 1));
            using (PdfDocument pdf = PdfDocument.Open(run.Out("word.pdf")))
            {
                Assert.True(pdf.TryGetXmpMetadata(out var xmp));
                Assert.Contains("<pdfaid:part>1</pdfaid:part>", xmp.GetXDocument().ToString());
                Assert.True(pdf.TryGetBookmarks(out var bookmarks));
                Assert.Contains("Languages", bookmarks.GetNodes().Select(b => b.Title));
            }
        }

        [Fact]
        public void PageRangeAndASourceThatIsNotAnOfficeDocument()
        {
            Run run = new Run("split.pptx");
            // The content starts with the zip signature that Office Open XML packages begin with,
            // but the rest is plain text.
            File.WriteAllText(run.Source("broken.xlsx"), "PK\u0003\u0004 not an office document");
            // FromPage and ToPage are both 2, so only the second slide is converted.
            new PowerPointToPDF(run.Source("split.pptx")).ConvertToPDF(new DocumentSettings { FromPage = 2, ToPage = 2 }, run.Out("slide2.pdf"));
            Assert.Equal(1, MergeSplitTests.Pages(run.Out("slide2.pdf")));
            Assert.Contains("Second Slide", MergeSplitTests.Text(run.Out("slide2.pdf"), 1));
            // A failed conversion raises PDFException with the LibreOffice message, and the next
            // check confirms that no output file is left behind.
            Assert.Contains("LibreOffice could not convert", Assert.Throws<PDFException>(() => new ExcelToPDF(run.Source("broken.xlsx")).ConvertToPDF(new DocumentSettings(), run.Out("x.pdf"))).Message);
            Assert.False(File.Exists(run.Out("x.pdf")));
        }
    }
}
