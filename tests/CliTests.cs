/*
 * Drives the 015_PDFToolkitCMD program through the Cli helper, one operation per call, and checks
 * exit codes, printed output and the files each operation writes. Output names are the source name
 * plus an operation suffix: for example, releasenotes.pdf with AddMetadata gives
 * releasenotes_metadata.pdf. Some tests chain operations by passing one output back in as the next
 * -Source.
 */
using System.IO;
using System.Linq;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class CliTests
    {
        /// <summary>
        /// Appends -TargetFolder set to the run's output root, so each operation writes where
        /// run.Out looks. Every other option is passed as a -Name=value string.
        /// </summary>
        private static Run Cli(Run run, params string[] args)
        {
            return run.Program("015_PDFToolkitCMD", "PDFToolkitCMD", args.Concat(new[] { "-TargetFolder=" + run.Out("") }).ToArray());
        }

        [Fact]
        public void StartsOnlyWithAKnownOperationAndASource()
        {
            Run run = new Run("releasenotes.pdf");
            // There is no -Source, so the program exits with 1 and its output begins with the
            // usage text.
            Assert.Equal(1, Cli(run, "-Operation=extracttext").ExitCode);
            Assert.StartsWith("Usage:", run.Output);
            // An unknown operation also exits with 1, even when the source is a valid file.
            Assert.Equal(1, Cli(run, "-Operation=nothing", "-Source=" + run.Source("releasenotes.pdf")).ExitCode);
            // Here -Source and its path are separate arguments. The test only requires that the
            // missing path shows up in the output.
            Assert.Contains(@"C:\missing.pdf", Cli(run, "-Operation=extracttext", "-Source", @"C:\missing.pdf").Output);
        }

        [Fact]
        public void BookmarksAndAttachments()
        {
            Run run = new Run("releasenotes.pdf", "csv_input.csv");
            // -Bookmarks takes title:page pairs separated by semicolons. They come back as
            // children of an "Example 1" header, with pages 1 and 3.
            Cli(run, "-Operation=insertbookmarks", "-Source=" + run.Source("releasenotes.pdf"), "-Bookmarks=Start:1;End:3");
            PDFBookmarkItem header = new PDFDocument(run.Out("releasenotes_bookmarks.pdf")).GetBookmarks().BookmarkItems.Single(b => b.BookmarkTitle == "Example 1");
            Assert.Equal(new[] { 1, 3 }, header.BookmarkItems.Select(b => b.BookmarkPageNumber));
            Cli(run, "-Operation=insertattachment", "-Source=" + run.Source("releasenotes.pdf"), "-Attachments=" + run.Source("csv_input.csv"));
            // Extracting into folder x must recreate the attachment under its original file name.
            new PDFDocument(run.Out("releasenotes_attachment.pdf")).ExtractAttachment(run.Out("x"));
            Assert.True(File.Exists(run.Out("x/csv_input.csv")));
        }

        [Fact]
        public void CsvToPdfAndPdfToPdfa()
        {
            Run run = new Run("csv_input.csv", "releasenotes.pdf");
            // The quoted cell holds a comma. If it were split at that comma, the text "Smith,
            // John" would not be found on the page.
            Cli(run, "-Operation=csvtopdf", "-Source=" + run.Source("csv_input.csv"), "-Font=Courier", "-FontSize=8", "-RowHeight=12", "-CellMargin=2");
            Assert.Contains("Smith, John", MergeSplitTests.Text(run.Out("csv_input_csv.pdf"), 1));
            // The same number given to -PDFAVersion is passed to ValidatePDFA to check the result.
            Cli(run, "-Operation=pdftopdfa", "-Source=" + run.Source("releasenotes.pdf"), "-PDFAVersion=6");
            Assert.True(Welsavex.Pdfa.Validator.WelsavexValidator.ValidatePDFA(6, run.Out("releasenotes_pdfa.pdf")).IsValid);
        }

        [Fact]
        public void ExtractTextAndHocr()
        {
            Run run = new Run("releasenotes.pdf");
            // With -PageNumber=3 only page 3 is extracted, so the text starts with that page's
            // heading.
            Cli(run, "-Operation=extracttext", "-Source=" + run.Source("releasenotes.pdf"), "-PageNumber=3");
            Assert.StartsWith("Known Limitations", File.ReadAllText(run.Out("releasenotes_extract.txt")));
            Cli(run, "-Operation=extracttexthocr", "-Source=" + run.Source("releasenotes.pdf"));
            // Counts the ocr_page markers by splitting on them. n markers give n+1 pieces, so 4
            // pieces minus 1 gives 3, one hOCR page for each page of the file.
            Assert.Equal(3, File.ReadAllText(run.Out("releasenotes_office.txt")).Split(new[] { "class=\"ocr_page\"" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void ImagesToAndFromPdf()
        {
            Run run = new Run("image.tif", "pdf_with_images.pdf");
            Cli(run, "-Operation=imagetopdf", "-Source=" + run.Source("image.tif"));
            Assert.Equal(2, MergeSplitTests.Pages(run.Out("image_image.pdf")));
            // The source is the whole source folder. -OnErrorContinue lets the run go on past a
            // file that does not fit the operation, and -PageNumber=2 limits extraction to page 2.
            Cli(run, "-Operation=extarctimages", "-Source=" + Path.GetDirectoryName(run.Source("x")), "-PageNumber=2", "-OnErrorContinue");
            // The exact file list proves that only page 2's single image was written, into a
            // folder named after the PDF.
            Assert.Equal(new[] { "pdf_with_images_img2_1.png" }, Directory.GetFiles(run.Out("pdf_with_images_img")).Select(Path.GetFileName));
        }

        [Fact]
        public void OfficeWord()
        {
            Run run = new Run("Skills.docx");
            // -Pdfa and -EmbedFont are bare switches with no value.
            Cli(run, "-Operation=officeword", "-Source=" + run.Source("Skills.docx"), "-Pdfa", "-EmbedFont");
            Assert.Contains("Skills", MergeSplitTests.Text(run.Out("Skills_office.pdf"), 1));
        }

        [Fact]
        public void OverlayLaysTheOverlayFileOverTheInput()
        {
            Run run = new Run("releasenotes.pdf", "pdf_with_images.pdf");
            Cli(run, "-Operation=overlay", "-Source=" + run.Source("releasenotes.pdf"), "-Overlay=" + run.Source("pdf_with_images.pdf"));
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(run.Out("releasenotes_overLay.pdf")))
            {
                // The output keeps the input's 3 pages, and page 2 carries exactly one image after
                // the overlay.
                Assert.Equal(3, pdf.NumberOfPages);
                Assert.Single(pdf.GetPage(2).GetImages());
            }
        }

        [Fact]
        public void MetadataPermissionsXmpAndOpenSettings()
        {
            Run run = new Run("releasenotes.pdf", "xmp.xml");
            string source = "-Source=" + run.Source("releasenotes.pdf");
            // The Title value itself contains a colon. The Title assertion below shows that only
            // the first colon separates key from value.
            Cli(run, "-Operation=AddMetadata", source, "-Metadata=Author:Jane;Title:Notes: draft");
            PDFDocumentInformation metadata = new PDFDocument(run.Out("releasenotes_metadata.pdf")).GetDocumentInformation();
            Assert.Equal("Jane", metadata.Author);
            Assert.Equal("Notes: draft", metadata.Title);
            Cli(run, "-Operation=AddPermission", source, "-Permissions=AllowModifyContents", "-OwnerPassword=o", "-UserPassword=u");
            Assert.False(new PDFSecurity().ReadPDFSecurity(new PDFDocument(run.Out("releasenotes_permission.pdf"), "u")).AllowModifyContents);
            // The password-protected output is fed back in as the source, with -Password=o. The
            // result is then opened with the same password o.
            Cli(run, "-Operation=AddXMP", "-Source=" + run.Out("releasenotes_permission.pdf"), "-XmpFile=" + run.Source("xmp.xml"), "-Password=o");
            Assert.Contains("Welsavex Release Notes", new PDFDocument(run.Out("releasenotes_permission_xmp.pdf"), "o").GetXMPMetadata());
            // The same operation on the unprotected source needs no -Password.
            Cli(run, "-Operation=AddXMP", source, "-XmpFile=" + run.Source("xmp.xml"));
            Assert.Contains("Welsavex Release Notes", new PDFDocument(run.Out("releasenotes_xmp.pdf")).GetXMPMetadata());
            // -OpenSettings is a list separated by semicolons. Only the page layout is checked
            // here.
            Cli(run, "-Operation=AddOpenSettings", source, "-OpenSettings=PageLayoutTwoColumnRight;FitWindow");
            Assert.Equal(PageLayoutOptions.TWO_COLUMN_RIGHT, new PDFDocumentOpenSetting(new PDFDocument(run.Out("releasenotes_setting.pdf"))).PDFPageLayout);
        }

        [Fact]
        public void SplitAndMerge()
        {
            Run run = new Run("cookbook.pdf", "releasenotes.pdf");
            // Pages 3 to 9 in chunks of 3 give 3-5, 6-8 and 9. That makes files _1, _2 and _3 with
            // 3, 3 and 1 pages.
            Cli(run, "-Operation=SplitNormal", "-Source=" + run.Source("cookbook.pdf"), "-StartPage=3", "-EndPage=9", "-RepeatingRange=3");
            Assert.Equal(new[] { 3, 3, 1 }, new[] { 1, 2, 3 }.Select(p => MergeSplitTests.Pages(run.Out("cookbook_" + p + ".pdf"))));
            // Parts are named after -OutputFile plus a number, and part 15 must start with the
            // "Brownies" text.
            Cli(run, "-Operation=SplitBookmark", "-Source=" + run.Source("cookbook.pdf"), "-OutputFile=chapter");
            Assert.StartsWith("Brownies", MergeSplitTests.Text(run.Out("chapter_15.pdf"), 1));
            // The merged file takes the folder's name, source.pdf. Its 18 pages cover both PDFs in
            // the source folder.
            Cli(run, "-Operation=mergepdf", "-Source=" + Path.GetDirectoryName(run.Source("cookbook.pdf")));
            Assert.Equal(18, MergeSplitTests.Pages(run.Out("source.pdf")));
        }

        [Fact]
        public void StampTextOnOnePage()
        {
            Run run = new Run("releasenotes.pdf");
            // The stamp goes on page 2 only. The two assertions check that page 2 has the text and
            // page 1 does not.
            Cli(run, "-Operation=StampTextAsString", "-Source=" + run.Source("releasenotes.pdf"), "-StampObject=CLI STAMP", "-XCoord=60", "-YCoord=60", "-PageNumber=2", "-StampColor=Red");
            Assert.Contains("CLI STAMP", MergeSplitTests.Text(run.Out("releasenotes_stamp.pdf"), 2));
            Assert.DoesNotContain("CLI STAMP", MergeSplitTests.Text(run.Out("releasenotes_stamp.pdf"), 1));
        }

        [Fact]
        public void FolderAndTreeSources()
        {
            Run run = new Run("releasenotes.pdf", "stampFile.png");
            // A sub folder makes a flat folder scan distinguishable from a tree scan.
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(run.Source("x")), "sub"));
            File.Copy(run.Source("releasenotes.pdf"), run.Source("sub/inner.pdf"));
            string folder = "-Source=" + Path.GetDirectoryName(run.Source("x"));
            // Without -SourceType=tree only the top folder is read, so inner.pdf gives no output.
            // -OnErrorContinue lets the run go past stampFile.png.
            Cli(run, "-Operation=extracttext", folder, "-OnErrorContinue");
            Assert.True(File.Exists(run.Out("releasenotes_extract.txt")));
            Assert.False(File.Exists(run.Out("inner_extract.txt")));
            Cli(run, "-Operation=extracttext", folder, "-SourceType=tree", "-OnErrorContinue");
            Assert.True(File.Exists(run.Out("inner_extract.txt")));
            // In tree mode stampFile.png is the only image under the folder, so the merged PDF has
            // one page.
            Cli(run, "-Operation=mergeimagestopdf", folder, "-SourceType=tree");
            Assert.Equal(1, MergeSplitTests.Pages(run.Out("source.pdf")));
        }

        [Fact]
        public void AWrongInputStopsUnlessOnErrorContinue()
        {
            Run run = new Run("csv_input.csv", "releasenotes.pdf");
            // Without -OnErrorContinue the CSV file stops the run with exit code 1 and the error
            // message. No extract is expected for releasenotes.pdf either.
            Cli(run, "-Operation=extracttext", "-Source=" + Path.GetDirectoryName(run.Source("x")));
            Assert.Equal(1, run.ExitCode);
            Assert.Contains("must be a pdf File", run.Output);
            Assert.False(File.Exists(run.Out("releasenotes_extract.txt")));
            // The same folder with -OnErrorContinue exits with 0 and does extract the PDF.
            Cli(run, "-Operation=extracttext", "-Source=" + Path.GetDirectoryName(run.Source("x")), "-OnErrorContinue");
            Assert.Equal(0, run.ExitCode);
            Assert.True(File.Exists(run.Out("releasenotes_extract.txt")));
        }
    }
}
