using System;
using System.Collections.Generic;
using System.Drawing;
using Welsavex.PDF;

namespace ExtractTextFromPDF
{
    class ExtractTextFromPDF
    {
        static void Main(string[] args)
        {
            //Set your license key
            PDFToolkit.LicenseKey = $@"YOUR-LICENSE-KEY";

            //File name path used for this example
            string doc = @"..\documents\source\cookbook.pdf";
            string imgOutputFolder = @"..\documents\output\hocr_ouput";

            //This method returns the text extracted from the chosen page number
            string pageText = GetTextFromPage(doc, 1);
            Console.WriteLine(pageText);
            Console.WriteLine();

            //This method returns all the text extracted from the entire document
            string pdfText = GetTextFromPDFFile(doc);
            Console.WriteLine(pdfText);
            Console.WriteLine();

            //This is used by the following 2 methods which extracts text from specific area of a pdf
            Rectangle rect = new Rectangle()
            {
                Height = 200,
                Width = 200,
                X = 10,
                Y = 10
            };

            //This method uses the rectangle defined above to extract the text from that area
            string areaText = GetTextFromAreaByRect(doc, rect, 2);
            Console.WriteLine(areaText);
            Console.WriteLine();

            //alternatively this method use x, y, width, height to extract the text of the area
            string areaCordText = GetTextFromAreaByCordinates(doc, 10, 10, 200, 200, 2);
            Console.WriteLine(areaCordText);
            Console.WriteLine();

            //This method returns a list of pages each containing list of words
            var wordData = GetTextWithCordinatesAndFonts(doc);

            //This method saves text as hocr file(s) in the specified path later can be used in Optical Character Recognition.
            SaveTextAsHOCRFiles(doc, imgOutputFolder);
        }

        private static string GetTextFromPage(string doc, int pageNumber)
        {
            string pageText = string.Empty;

            try
            {
                PDFDocument pdf = new PDFDocument(doc);
                pageText = pdf.GetText(pageNumber);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return pageText;
        }

        private static string GetTextFromPDFFile(string doc)
        {
            string pdfText = string.Empty;

            try
            {
                PDFDocument pdf = new PDFDocument(doc);
                pdfText = pdf.GetText();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return pdfText;
        }

        private static string GetTextFromAreaByCordinates(string doc, double x, double y, double width, double height, int pageNumber)
        {
            string pdfAreaText = string.Empty;

            try
            {
                PDFDocument pdf = new PDFDocument(doc);

                pdfAreaText = pdf.GetTextByArea(x, y, width, height, pageNumber);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return pdfAreaText;
        }

        private static string GetTextFromAreaByRect(string doc, Rectangle rect, int pageNumber)
        {
            string pdfAreaText = string.Empty;

            try
            {
                PDFDocument pdf = new PDFDocument(doc);

                pdfAreaText = pdf.GetTextByArea(rect, pageNumber);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return pdfAreaText;
        }

        private static void SaveTextAsHOCRFiles(string doc, string output)
        {
            try
            {
                PDFDocument pdf = new PDFDocument(doc);
                pdf.GenerateHocrFromText(output, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        static List<HocrPageModel> GetTextWithCordinatesAndFonts(string doc)
        {
            try
            {
                PDFDocument pdf = new PDFDocument(doc);

                return pdf.GetDocumentWordData();

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
    }
}
