/*
 * Builds a metadata record with standard fields and one custom property, writes it into a copy of
 * a source PDF, then reopens the saved copy and prints three of its fields to the console.
 * SetPDFMetadata must run before ReadDocumentInformation, because the reader opens the output path
 * that the writer creates. Each helper prints any exception's message to the console instead of
 * rethrowing it.
 */
using System;
using Welsavex.PDF;

namespace SetAndGetPDFMetadata
{
    class SetGetMetadata
    {
        static void Main(string[] args)
        {
 
            // The toolkit's license key is assigned before any PDF document is opened.
            Welsavex.PDF.PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY";
            String input = "..\\documents\\source\\releasenotes.pdf";
            String output = "..\\documents\\output\\metadata.pdf";

            PDFDocumentInformation metadata = new PDFDocumentInformation
            {
                Author = "Name Surname",
                Subject = "Test",
                Title = "New PDF",
                Keywords = "PDF, OCR, SDK",
                CreationDate = new DateTime(2013, 9, 9),
                Producer = "Welsavex"
            };
            //set a custom property
            metadata.SetCustomMetadataValue("WELSAVEX_PDF_TOOLKIT", "1.01");

            SetPDFMetadata(input, output, metadata);
            ReadDocumentInformation(output);

        }

        public static void ReadDocumentInformation(String input)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFDocumentInformation pdfvalue = doc.GetDocumentInformation();

                // Creator is not set in the metadata built in Main, so whatever value prints here
                // comes from the saved file.
                Console.WriteLine("Author = {0}, CreationDate = {1}, Creator = {2} .", pdfvalue.Author, pdfvalue.CreationDate, pdfvalue.Creator);

                doc.Close();
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }
        
        public static void SetPDFMetadata(string input, string output, PDFDocumentInformation metadata)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                
                doc.SetDocumentInformation(metadata);
                doc.Save(output);
                doc.Close();
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }
    }
}
