/*
 * Runs the open-settings, XMP metadata and permissions sample programs, then reads their output
 * back with PdfSharp and PdfPig to check catalog entries, metadata and encryption. Other tests
 * cover a missing source file and the permissions of an unencrypted document.
 */
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void OpenSettingsAreWrittenAndReadBack()
        {
            Run run = new Run("releasenotes.pdf").Program("017_SetAndGetPDFOpensettings", "SetAndGetPDFOpensettings");
            // The whole printed line must match exactly, including the space before the final
            // period.
            Assert.Equal("PageLayout = ONE_COLUMN, PageMode = FULL_SCREEN, HideWindowUI = True .", run.Output.Trim());
            // Import mode is enough here, because the catalog is only read.
            PdfDictionary catalog = PdfReader.Open(run.Out("setoptions.pdf"), PdfDocumentOpenMode.Import).Internals.Catalog;
            Assert.Equal("/FullScreen", catalog.Elements.GetName("/PageMode"));
            PdfDictionary preferences = (PdfDictionary)catalog.Elements["/ViewerPreferences"];
            // NonFullScreenPageMode is the page mode a viewer uses after it leaves full screen.
            Assert.Equal("/UseThumbs", preferences.Elements.GetName("/NonFullScreenPageMode"));
            Assert.True(preferences.Elements.GetBoolean("/CenterWindow"));
        }

        [Fact]
        public void XMPMetadataIsWrittenAndPrinted()
        {
            Run run = new Run("releasenotes.pdf", "xmp.xml").Program("018_SetAndGetXMPMetadata", "SetAndGetXMPMetadata");
            Assert.Contains("<rdf:li>Welsavex Documentation Team</rdf:li>", run.Output);
            using (UglyToad.PdfPig.PdfDocument pdf = UglyToad.PdfPig.PdfDocument.Open(run.Out("releasenotes_xmp.pdf")))
            {
                Assert.Equal(3, pdf.NumberOfPages);
                Assert.True(pdf.TryGetXmpMetadata(out var xmp));
                Assert.Contains("Welsavex Release Notes", xmp.GetXDocument().ToString());
            }
        }

        [Fact]
        public void PermissionsAreSetAndReadWithThePassword()
        {
            Run run = new Run("releasenotes.pdf").Program("019_SetPDFPermissions", "SetPDFPermissions");
            // An exact comparison, so spacing and the repeated AllowModifyContents must stay as
            // printed.
            Assert.Equal("AllowAssembly = True, AllowModifyContents = False,AllowDegradedPrinting = True, AllowExtractContents = False,AllowExtractForAccessibility = True, AllowFillInForm = False,AllowModifyAnnotations = False, AllowModifyContents = False, AllowPrinting = True.", run.Output.Trim());
            // A wrong password makes the PDFDocument constructor throw with this message.
            Assert.Equal("Cannot decrypt PDF, the password is incorrect", Assert.ThrowsAny<Exception>(() => new Welsavex.PDF.PDFDocument(run.Out("security.pdf"), "notMyPassword")).Message);
            // The user password gives no owner rights.
            Assert.ThrowsAny<Exception>(() => PdfReader.Open(run.Out("security.pdf"), "myPassword", PdfDocumentOpenMode.Modify));
        }

        [Fact]
        public void PermissionsOfAFileThatCannotBeOpenedAreNotRead()
        {
            // No samples are copied, so the program finds no source file; it still exits with 0
            // and ends by printing "Cannot Open PDF".
            Run run = new Run().Program("019_SetPDFPermissions", "SetPDFPermissions");
            Assert.Equal(0, run.ExitCode);
            Assert.EndsWith("Cannot Open PDF", run.Output.Trim());
        }

        [Fact]
        public void AnUnencryptedDocumentAllowsEverything()
        {
            Run run = new Run("releasenotes.pdf");
            PDFPermission permission = new PDFSecurity().ReadPDFSecurity(new Welsavex.PDF.PDFDocument(run.Source("releasenotes.pdf")));
            // Reflection visits every PDFPermission property. The cast requires each one to be a
            // bool that is true, and the property name serves as the failure message.
            Assert.All(typeof(PDFPermission).GetProperties(), p => Assert.True((bool)p.GetValue(permission), p.Name));
        }
    }
}
