/*
 * Checks the overlay, merge and split sample programs and the range rules of PDFSplitter, then
 * reads the resulting files back with PdfPig. Text and Pages are shared helpers that OfficeTests
 * and StampTests also call.
 */
using System;
using System.Linq;
using UglyToad.PdfPig;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class MergeSplitTests
    {
        /// <summary>
        /// Joins the words of a 1-based page with single spaces, so assertions can match phrases
        /// whatever the layout; the using block closes the file before the test goes on.
        /// </summary>
        internal static string Text(string path, int page)
        {
            using (PdfDocument pdf = PdfDocument.Open(path))
            {
                return string.Join(" ", pdf.GetPage(page).GetWords().Select(w => w.Text));
            }
        }

        internal static int Pages(string path)
        {
            using (PdfDocument pdf = PdfDocument.Open(path))
            {
                return pdf.NumberOfPages;
            }
        }

        [Fact]
        public void AddOverlayDrawsImagePagesOverReleaseNotes()
        {
            Run run = new Run("releasenotes.pdf", "image_pdf.pdf").Program("001_AddOverlay", "AddOverlay");
            // The overlay keeps the release notes' 3 pages and draws the image pages' text onto
            // them.
            Assert.Equal(3, Pages(run.Out("overlay_output.pdf")));
            Assert.Contains("Release Notes", Text(run.Out("overlay_output.pdf"), 1));
            Assert.Contains("Picture page 1", Text(run.Out("overlay_output.pdf"), 1));
            Assert.Contains("Picture page 3", Text(run.Out("overlay_output.pdf"), 3));
        }

        [Fact]
        public void MergePDFsJoinsAllPagesInOrder()
        {
            Run run = new Run("image_pdf.pdf", "releasenotes.pdf", "pdf_with_images.pdf").Program("007_MergePDFs", "MergePDFs");
            // 11 pages in all, and "Release Notes" on page 7 puts that file right after the six
            // pages before it.
            Assert.Equal(11, Pages(run.Out("merge.pdf")));
            Assert.Contains("Picture page 1", Text(run.Out("merge.pdf"), 1));
            Assert.Contains("Release Notes", Text(run.Out("merge.pdf"), 7));
        }

        [Fact]
        public void SplitPDFWritesPagesOneTwoAndFour()
        {
            Run run = new Run("cookbook.pdf").Program("008_SplitPDF", "SplitPDF");
            // The headings of pages one, two and four, in the order split_1 to split_3 should
            // begin with them.
            string[] titles = { "Tomato Soup", "Garlic Bread", "Roast Chicken" };
            for (int part = 1; part <= 3; part++)
            {
                Assert.Equal(1, Pages(run.Out("split_" + part + ".pdf")));
                Assert.StartsWith(titles[part - 1], Text(run.Out("split_" + part + ".pdf"), 1));
            }
        }

        [Fact]
        public void SplitterRangeRules()
        {
            // "1;2-5,7" gives the pairs [1,1], [2,5] and [7,7]. Both ';' and ',' separate ranges,
            // a single page becomes a range from that page to itself, and SelectMany flattens the
            // pairs for comparison.
            Assert.Equal(new[] { 1, 1, 2, 5, 7, 7 }, PDFSplitter.ParseRanges("1;2-5,7").SelectMany(r => r));
            // Letters, a reversed range, page zero, a range with three parts and the empty string
            // are all rejected.
            foreach (string bad in new[] { "x", "3-1", "0", "1-2-3", "" })
            {
                Assert.Throws<ArgumentException>(() => PDFSplitter.ParseRanges(bad));
            }
            Run run = new Run("cookbook.pdf");
            PDFSplitter splitter = new PDFSplitter(new PDFDocument(run.Source("cookbook.pdf"))) { OutputFilePath = run.Out("parts") };
            // 14-16 runs past page 15, the last page of the cookbook.
            Assert.Throws<ArgumentOutOfRangeException>(() => splitter.SplitByPageRanges("14-16"));
            // Repeating the two-page range gives three files of two pages each, named after the
            // source with a running number.
            splitter.SplitByRepeatingPageRanges("1-2", 6);
            Assert.Equal(new[] { 2, 2, 2 }, new[] { 1, 2, 3 }.Select(p => Pages(run.Out("parts/cookbook_" + p + ".pdf"))));
            Assert.StartsWith("Omelette", Text(run.Out("parts/cookbook_2.pdf"), 1));
        }
    }
}
