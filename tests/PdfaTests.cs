/*
 * Converts the release notes to PDF/A at several levels and checks them with WelsavexValidator, on
 * passing files and on exact failure messages. It also checks that a non-PDF file raises the
 * validator's exception and is closed afterwards.
 */
using System;
using System.IO;
using Welsavex.Pdfa.Validator;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class PdfaTests
    {
        [Fact]
        public void ValidatorPassesConvertedFileAndFailsTheOriginal()
        {
            Run run = new Run("releasenotes.pdf");
            new PDF2PDFaConverter(run.Source("releasenotes.pdf"), run.Out("a1b.pdf"), WelsavexPDFAFlavour.pdfaLevel1).ConvertToPDFA();
            PDFAValidationResult converted = WelsavexValidator.ValidatePDFA(1, run.Out("a1b.pdf"));
            Assert.True(converted.IsValid);
            // A valid result also carries an empty message list.
            Assert.Empty(converted.ValidationResult);
            PDFAValidationResult original = WelsavexValidator.ValidatePDFA(1, run.Source("releasenotes.pdf"));
            Assert.False(original.IsValid);
            // The unconverted source lacks both the XMP stream and the output intent, and the
            // messages come in that order.
            Assert.Equal(new[] { "The catalog has no XMP metadata stream.", "The catalog has no output intent." }, original.ValidationResult);
            // The validator compares the XMP part number with the requested level, so a part-1
            // file fails at level 2.
            Assert.Contains("The XMP pdfaid:part is 1, not 2.", WelsavexValidator.ValidatePDFA(2, run.Out("a1b.pdf")).ValidationResult);
        }

        [Fact]
        public void ConverterWritesTheIdentificationOfItsLevel()
        {
            Run run = new Run("releasenotes.pdf");
            new PDF2PDFaConverter(run.Source("releasenotes.pdf"), run.Out("a2u.pdf"), WelsavexPDFAFlavour.pdfaLevel4).ConvertToPDFA();
            Assert.True(WelsavexValidator.ValidatePDFA(4, run.Out("a2u.pdf")).IsValid);
            // With AUTO, this source gives a file that is valid at level 3.
            new PDF2PDFaConverter(run.Source("releasenotes.pdf"), run.Out("auto.pdf"), WelsavexPDFAFlavour.pdfaAUTO).ConvertToPDFA();
            Assert.True(WelsavexValidator.ValidatePDFA(3, run.Out("auto.pdf")).IsValid);
            byte[] old = File.ReadAllBytes(run.Out("auto.pdf"));
            // Index 7 is the minor digit of the "%PDF-1.x" header, so the copy now claims version
            // 1.4.
            old[7] = (byte)'4';
            File.WriteAllBytes(run.Out("pdf14.pdf"), old);
            new PDF2PDFaConverter(run.Out("pdf14.pdf"), run.Out("auto14.pdf"), WelsavexPDFAFlavour.pdfaAUTO).ConvertToPDFA();
            // With AUTO, the 1.4 copy gives a file that is valid at level 1 instead.
            Assert.True(WelsavexValidator.ValidatePDFA(1, run.Out("auto14.pdf")).IsValid);
        }

        [Fact]
        public void AFileThatIsNotAPDFRaisesTheValidationException()
        {
            Run run = new Run("csv_input.csv");
            Exception error = Assert.ThrowsAny<Exception>(() => WelsavexValidator.ValidatePDFA(1, run.Source("csv_input.csv")));
            // The exception type is checked by its name only.
            Assert.Equal("WelsavexValidationException", error.GetType().Name);
            Assert.StartsWith("The file can't be read as a PDF", error.Message);
            // The file was closed: Mono refuses a second opening that shares nothing while it is open.
            File.Open(run.Source("csv_input.csv"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
    }
}
