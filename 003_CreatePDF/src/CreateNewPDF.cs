using System;
using Welsavex.PDF;
using Welsavex.PDF.Font;

namespace CreatePDF
{
    /// <summary>
    /// PDF Document Management Toolkit example command program to create a new PDF.
    /// </summary>
    /// <modified>09/08/2011</modified>
    internal class CreateNewPDF
    {
        /// <summary>
        /// Main entry point for the program, called to start program running.
        /// </summary>
        /// <param name="args">Not used.</param>
        private static void Main(string[] args)
        {
            // If you are not licenced then a full PDF Document Management Toolkit
            // will be enabled for 30 days for evaluation purposes.
            // If you have a license then please add it below.
            // Contact Welsavex with any questions regarding this.
            PDFToolkit.LicenseKey = "YOUR-LICENSE-KEY";

            // Create pdf document object.
            PDFDocument document = new PDFDocument();
            // Create a page, for our content - default size is A4.
            PDFPage pdfPage1 = new PDFPage();
            // Create a stream so we can write on the page.
            PDFPageContentStream contentStream = new PDFPageContentStream(document, pdfPage1);

            // Write some text on the page, using the Courier bold font.
            contentStream.BeginText();
            // A font has to be chosen inside the text block before any string is drawn. Courier
            // Bold is one of the standard PDF fonts, so it needs no embedded font file.
            contentStream.SetFont(PDFType1Font.COURIER_BOLD, 12);
            // PDF positions are in points measured from the bottom-left corner, so on A4 (595 x
            // 842 points) y = 700 sits about 142 points below the top edge.
            contentStream.MoveText(100, 700);
            contentStream.DrawString("Hello World!");
            // Every BeginText needs a matching EndText before the stream is closed.
            contentStream.EndText();

            // Close the stream.
            contentStream.Close();

            // Set metadata.
            PDFDocumentInformation metadata = new PDFDocumentInformation
            {
                Author = "Name Surname",
                Subject = "Test",
                Title = "New PDF",
                Keywords = "PDF, OCR, SDK",
                CreationDate = new DateTime(2013, 9, 9),
                Producer = "Welsavex",
            };
            // Custom entries sit beside the standard fields, keyed by name with a string value.
            metadata.SetCustomMetadataValue("WELSAVEX_PDF_TOOLKIT", "1.01");

            // Set metadata
            document.SetDocumentInformation(metadata);
            // Add the page we created to the document.
            document.AddPage(pdfPage1);

            // Save the document.
            // Currently you need to set the path to something that exists.
            document.Save(@"..\documents\output\pdf_out.pdf");
            // Close the document.
            document.Close();
        }
    }
}
