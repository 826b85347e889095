/*
 * Runs the image and text extraction sample programs on copied sample PDFs, then checks the files
 * they write and the text they print. PDFDocument and PDFImageExtractor are also called directly,
 * to compare an area read and to test a page past the end. Each test builds its own Run, so its
 * outputs land in a fresh temporary folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class ExtractTests
    {
        [Fact]
        public void ExtractImagesWritesEachImageAsAFile()
        {
            Run run = new Run("pdf_with_images.pdf").Program("005_ExtractImagesFromPDF", "ExtractImagesFromPDF");
            // Sorting the paths fixes the order, so img1.jpg is paired with width 300 and img2.png
            // with width 240.
            string[] files = Directory.GetFiles(run.Out("pdf_with_images")).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "img1.jpg", "img2.png" }, files.Select(Path.GetFileName));
            Assert.Equal(new[] { 300, 240 }, files.Select(f => new Bitmap(new MemoryStream(File.ReadAllBytes(f))).Width));
        }

        [Fact]
        public void ExtractTextPrintsTextAreasAndWritesHocr()
        {
            Run run = new Run("cookbook.pdf").Program("006_ExtractTextFromPDF", "ExtractTextFromPDF");
            Assert.StartsWith("Tomato Soup", run.Output);
            Assert.Contains("Brownies", run.Output);
            // Reads the same area of page 2 straight from the library, so the program's printed
            // areas can be compared with it.
            string area = new PDFDocument(run.Source("cookbook.pdf")).GetTextByArea(10, 10, 200, 200, 2);
            Assert.StartsWith("Garlic Bread", area);
            // Regex.Escape makes the area text match literally even if it holds characters such as
            // parentheses, and the count of 2 requires that text to appear exactly twice in the
            // output.
            Assert.Equal(2, Regex.Matches(run.Output, Regex.Escape(area)).Count);
            string[] hocr = Directory.GetFiles(run.Out("hocr_ouput"));
            // cookbook.pdf has 15 pages, as the page-16 checks below show, so one hOCR file per
            // page is expected.
            Assert.Equal(15, hocr.Length);
            // The page element must carry the full page box, and the word element on the next line
            // must carry its word box and a font size of 24.
            Assert.Matches("class=\"ocr_page\"[^>]*bbox 0 0 595 842.*\\n.*class=\"ocrx_word\"[^>]*title=\"bbox 57 46 122 63; x_font [^;]*; x_fsize 24\">Garlic<", File.ReadAllText(Path.Combine(run.Out("hocr_ouput"), "page_2.hocr")));
        }

        [Fact]
        public void EmptyAreaAndPagePastTheLast()
        {
            Run run = new Run("cookbook.pdf");
            PDFDocument document = new PDFDocument(run.Source("cookbook.pdf"));
            // A rectangle with no text on page 1 gives an empty string, not null and not an
            // exception.
            Assert.Equal(string.Empty, document.GetTextByArea(new Rectangle(0, 800, 50, 40), 1));
            // Page 16 is one past the last page, and all three calls reject it in the same way.
            Assert.Throws<ArgumentOutOfRangeException>(() => document.GetText(16));
            Assert.Throws<ArgumentOutOfRangeException>(() => document.GetTextByArea(10, 10, 200, 200, 16));
            Assert.Throws<ArgumentOutOfRangeException>(() => new PDFImageExtractor(document).ExtractImages(run.Out("img"), "i", true, 16));
        }
    }
}
