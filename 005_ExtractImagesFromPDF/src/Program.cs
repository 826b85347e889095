using System;
using Welsavex.PDF;
using System.IO;

namespace ExtractImagesFromPDF
{
    class Program
    {
        static void Main(string[] args)
        {
            //License Validation
            PDFToolkit.LicenseKey = "PDF_LICENSE_KEY";

            //Path to the input and output documents
            string inFilePath = @"..\documents\source\pdf_with_images.pdf";
            string outFilePath = @"..\documents\output";

            try
            {
                //New directory with the same name as the input pdf file is created in the output folder
                string outputDirectory = Path.Combine(outFilePath, Path.GetFileNameWithoutExtension(inFilePath));

                //Open PDF document 
                PDFDocument doc = new PDFDocument(inFilePath);

                //Initialize PDFImageExtractor object
                PDFImageExtractor imgExtractor = new PDFImageExtractor(doc);

                //Extract all the images from the PDF
                imgExtractor.ExtractImages(outputDirectory, "img", false);
            }
            catch (Exception ex)
            {
                //Exception handling
                Console.WriteLine(ex.Message);
            }
        }
    }
}
