/*
 * Checks document creation and metadata through the 003 and 016 example programs. Text placement
 * is read back with PdfPig and the info dictionary with PdfSharp. It also checks how PDFDocument
 * fails on a missing file or a wrong password.
 */
using System;
using System.Linq;
using PdfSharp.Pdf.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CreatePDFWritesHelloWorldAndInformation()
        {
            Run run = new Run().Program("003_CreatePDF", "CreatePDF");
            using (PdfDocument pdf = PdfDocument.Open(run.Out("pdf_out.pdf")))
            {
                Letter first = pdf.GetPage(1).Letters[0];
                Assert.Equal("Hello World!", pdf.GetPage(1).Text);
                Assert.Equal("Courier-Bold", first.FontName);
                // xUnit's precision argument rounds both values to one decimal place, so the first
                // letter must sit at 100 in PDF points.
                Assert.Equal(100, first.StartBaseLine.X, 1);
                Assert.Equal(700, first.StartBaseLine.Y, 1);
            }
            var info = PdfReader.Open(run.Out("pdf_out.pdf"), PdfDocumentOpenMode.Import).Info;
            Assert.Equal("Name Surname", info.Author);
            Assert.Equal("New PDF", info.Title);
            Assert.Equal("Test", info.Subject);
            Assert.Equal("PDF, OCR, SDK", info.Keywords);
            // The date is compared in UTC so that the test machine's time zone can't move the day.
            Assert.Equal(new DateTime(2013, 9, 9), info.CreationDate.ToUniversalTime().Date);
            Assert.Contains("Welsavex", info.Producer);
            // This is a custom info key that the program writes, read back as a plain string.
            Assert.Equal("1.01", info.Elements.GetString("/WELSAVEX_PDF_TOOLKIT"));
        }

        [Fact]
        public void SetAndGetMetadataPrintsWhatItWrote()
        {
            Run run = new Run("releasenotes.pdf").Program("016_SetAndGetPDFMetadata", "SetAndGetPDFMetadata");
            Assert.StartsWith("Author = Name Surname, CreationDate = ", run.Output);
            Assert.Contains("2013", run.Output);
            Assert.Contains("Creator = Writer", run.Output);
            Assert.Equal("New PDF", PdfReader.Open(run.Out("metadata.pdf"), PdfDocumentOpenMode.Import).Info.Title);
        }

        [Fact]
        public void OpeningAMissingFileOrWithAWrongPasswordThrows()
        {
            Assert.Throws<System.IO.FileNotFoundException>(() => new PDFDocument("no_such_file.pdf"));
            Run run = new Run("releasenotes.pdf");
            PDFDocument document = new PDFDocument(run.Source("releasenotes.pdf"));
            // Both passwords are set on the underlying PdfSharp document, so Save writes an
            // encrypted copy.
            document.Document.SecuritySettings.UserPassword = "right";
            document.Document.SecuritySettings.OwnerPassword = "right";
            document.Save(run.Out("locked.pdf"));
            // Opening with no password and with a wrong password both fail with this same message.
            // Only the right password opens the 3 pages.
            Assert.Equal("Cannot decrypt PDF, the password is incorrect", Assert.ThrowsAny<Exception>(() => new PDFDocument(run.Out("locked.pdf"))).Message);
            Assert.Equal("Cannot decrypt PDF, the password is incorrect", Assert.ThrowsAny<Exception>(() => new PDFDocument(run.Out("locked.pdf"), "wrong")).Message);
            Assert.Equal(3, new PDFDocument(run.Out("locked.pdf"), "right").NumberOfPages);
        }
    }
}
