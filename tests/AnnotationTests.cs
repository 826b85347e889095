/*
 * Runs the annotation, attachment and bookmark example programs on sample files and checks the
 * files they write by opening them again. Annotation dictionaries are read raw with PdfSharp and
 * bookmarks through the toolkit's own PDFDocument. The last test uses PDFDocument directly, with a
 * page past the end of the file and with a file that has no bookmarks.
 */
using System;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class AnnotationTests
    {
        [Fact]
        public void PDFAnnotationsPutEachAnnotationOnItsPage()
        {
            Run run = new Run("image_pdf.pdf").Program("012_PDFAnnotations", "PDFAnnotations");
            PdfSharp.Pdf.PdfDocument pdf = PdfReader.Open(run.Out("pdfannotations.pdf"), PdfDocumentOpenMode.Import);
            // Takes a 1-based page number and reads the first entry of that page's /Annots array.
            // A page without /Annots gives null from GetArray and would fail inside this lambda,
            // so the page without annotations is checked on its own below.
            Func<int, PdfDictionary> annotation = page => pdf.Pages[page - 1].Elements.GetArray("/Annots").Elements.GetDictionary(0);
            Assert.Equal("/NotForPublicRelease", annotation(1).Elements.GetName("/Name"));
            Assert.Equal("/NotApproved", annotation(2).Elements.GetName("/Name"));
            Assert.Equal("/Squiggly", annotation(3).Elements.GetName("/Subtype"));
            Assert.Equal("https://www.pdftools.example/en/pdftoolkit.asp", annotation(5).Elements.GetDictionary("/A").Elements.GetString("/URI"));
            Assert.Equal("/Square", annotation(6).Elements.GetName("/Subtype"));
            Assert.Equal("PDF Tookit", annotation(6).Elements.GetString("/Contents"));
            // pdf.Pages is 0-based, so index 3 is page 4, the page that is expected to have no
            // /Annots array at all.
            Assert.Null(pdf.Pages[3].Elements.GetArray("/Annots"));
        }

        [Fact]
        public void PDFAttachmentsEmbedsAndExtractsTheFourFiles()
        {
            string[] files = { "cookbook.pdf", "csv_input.csv", "stampFile.png", "xmp.xml" };
            // image_pdf.pdf is the host document. Only the four other files are expected back,
            // byte for byte, under extract.
            Run run = new Run(files.Concat(new[] { "image_pdf.pdf" }).ToArray()).Program("013_PDFAttachments", "PDFAttachments");
            foreach (string file in files)
            {
                Assert.Equal(File.ReadAllBytes(run.Source(file)), File.ReadAllBytes(run.Out("extract/" + file)));
            }
            // The count shows that nothing beyond the four files was extracted.
            Assert.Equal(4, Directory.GetFiles(run.Out("extract")).Length);
        }

        [Fact]
        public void PDFBookmarksAddsNestedBookmarksAndPrintsThem()
        {
            Run run = new Run("cookbook.pdf").Program("014_PDFBookmarks", "PDFBookmarks");
            Assert.Contains("Tile = Garlic Bread , page number = 2", run.Output);
            Assert.Contains("Tile = Exampl , page number = 1", run.Output);
            PDFBookmarkItem header = new PDFDocument(run.Out("bookmark.pdf")).GetBookmarks().BookmarkItems.Last();
            // Titles are compared exactly, including the double space in "Page  1". The header's
            // second child has children of its own, on pages 4 and 14.
            Assert.Equal(new[] { "Page  1", "Page 2", "Page 14" }, header.BookmarkItems.Select(b => b.BookmarkTitle));
            Assert.Equal(new[] { 4, 14 }, header.BookmarkItems[1].BookmarkItems.Select(b => b.BookmarkPageNumber));
        }

        [Fact]
        public void AnnotationPastTheLastPageAndNoBookmarks()
        {
            Run run = new Run("pdf_with_images.pdf");
            Welsavex.PDF.PDFDocument document = new Welsavex.PDF.PDFDocument(run.Source("pdf_with_images.pdf"));
            // The lambda covers both GetPage(3) and AddAnnotation, so the test only requires that
            // one of them throws ArgumentOutOfRangeException for a page past the end of the file.
            Assert.Throws<ArgumentOutOfRangeException>(() => document.GetPage(3).AddAnnotation(new PDFAnnotation(PDFAnnotationType.PDF_SQUIGGLY_ANNOTS, new PDFRectangle(0, 0, 9, 9), "x"), document));
            Assert.Empty(document.GetBookmarks().BookmarkItems);
        }
    }
}
