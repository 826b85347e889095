using System.IO;
using System.Text;
using UglyToad.PdfPig.Writer;

namespace Welsavex.PDF
{
    /// <summary>
    /// PDF/A levels: 1 to 7 are PDF/A-1b, 2a, 2b, 2u, 3a, 3b and 3u; AUTO takes 1b for a PDF 1.4 or older, else 2b.
    /// </summary>
    public enum WelsavexPDFAFlavour
    {
        pdfaAUTO,
        pdfaLevel1,
        pdfaLevel2,
        pdfaLevel3,
        pdfaLevel4,
        pdfaLevel5,
        pdfaLevel6,
        pdfaLevel7,
    }

    /// <summary>
    /// Writes a copy of a PDF as PDF/A, with PdfPig's PDF/A writing: the XMP identification of its level,
    /// an sRGB output intent, and no encryption.
    /// </summary>
    public class PDF2PDFaConverter
    {
        private readonly string input;

        private readonly string output;

        private readonly WelsavexPDFAFlavour flavour;

        public PDF2PDFaConverter(string input, string output, WelsavexPDFAFlavour flavour)
        {
            this.input = input;
            this.output = output;
            this.flavour = flavour;
        }

        public void ConvertToPDFA()
        {
            using (UglyToad.PdfPig.PdfDocument reader = new PDFDocument(input).OpenForReading())
            {
                WelsavexPDFAFlavour level = flavour;
                if (level == WelsavexPDFAFlavour.pdfaAUTO)
                {
                    level = reader.Version <= 1.4 ? WelsavexPDFAFlavour.pdfaLevel1 : WelsavexPDFAFlavour.pdfaLevel3;
                }
                PdfAStandard[] standards = { PdfAStandard.A1B, PdfAStandard.A1B, PdfAStandard.A2A, PdfAStandard.A2B, PdfAStandard.A2B, PdfAStandard.A3A, PdfAStandard.A3B, PdfAStandard.A3B };
                using (PdfDocumentBuilder builder = new PdfDocumentBuilder { ArchiveStandard = standards[(int)level] })
                {
                    for (int page = 1; page <= reader.NumberOfPages; page++)
                    {
                        builder.AddPage(reader, page);
                    }
                    byte[] pdf = builder.Build();
                    if (level == WelsavexPDFAFlavour.pdfaLevel4 || level == WelsavexPDFAFlavour.pdfaLevel7)
                    {
                        // PdfPig writes level b; u is b with Unicode text, marked in the XMP (same length, so offsets stay).
                        pdf = Encoding.GetEncoding(28591).GetBytes(Encoding.GetEncoding(28591).GetString(pdf).Replace("<pdfaid:conformance>B</pdfaid:conformance>", "<pdfaid:conformance>U</pdfaid:conformance>"));
                    }
                    File.WriteAllBytes(output, pdf);
                }
            }
        }
    }
}
