using System;
using System.IO;
using Welsavex.Office.PDF;
using Welsavex.PDF;

namespace OfficeToPDFConversion
{
    /// <summary>
    /// Converts each sample document in turn. Every converter catches its own errors, so one failed
    /// file does not stop the others.
    /// </summary>
    class OfficeConversion
    {
        static void Main(string[] args)
        {
            PDFToolkit.LicenseKey = "YOUR-LICENSE-KEY";
            // Path.GetFullPath resolves these relative paths against the current working
            // directory, not the executable's folder.
            string sourcePath = "..\\documents\\source\\Skills.docx";
            string excelPath = "..\\documents\\source\\excel.xlsx";
            string pptPath = "..\\documents\\source\\split.pptx";
            string publisherPath = "..\\documents\\source\\publisher.pub";

            string wordPDF = "..\\documents\\output\\word.pdf";
            string excelPDF = "..\\documents\\output\\excel.pdf";
            string pptPDF = "..\\documents\\output\\powerpoint.pdf";
            string publisherPDF = "..\\documents\\output\\pub.pdf";

            // The settings object allows you to set many parameters to change the structure and contents of a created PDF file.
            DocumentSettings pdfSettings = new DocumentSettings
            {
                BookmarkOption = WelsavexPDFBookmarks.BookmarkAll,
                PDFA1a = true,
            };

            // Order matters because all four calls share one settings object.
            // ConvertPowerPointToPDF sets OptimizeFor to Print on it, so Word and Excel run
            // without that option while PowerPoint and Publisher run with it.
            ConvertWordToPDF(sourcePath, wordPDF, pdfSettings);
            ConvertExcelToPDF(excelPath, excelPDF, pdfSettings);
            ConvertPowerPointToPDF(pptPath, pptPDF, pdfSettings);
            ConvertPublisherToPDF(publisherPath, publisherPDF, pdfSettings);
        }

        /**<summary>
       * @desc Converts Microsoft Word document
       * @param input : path to source file
       *        output : the location for the created PDF file.
       *        settings : conversion parameters for the created PDF.
       */
        public static void ConvertWordToPDF(string input, string output, DocumentSettings settings)
        {
            // Any exception, whether from an invalid path or a failed conversion, is caught and its
            // message printed, and the method returns normally either way.
            try
            {
                WordToPDF word = new WordToPDF(Path.GetFullPath(input));
                word.ConvertToPDF(settings, Path.GetFullPath(output));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /**<summary>
         * This method converts Excel Documents to PDF 
         * @param input : path to source file
         *        output : the location for the created PDF file.
         *        settings : conversion parameters for the created PDF.
         */
        public static void ConvertExcelToPDF(string input, string output, DocumentSettings settings)
        {
            try
            {
                ExcelToPDF excel = new ExcelToPDF(Path.GetFullPath(input));
                excel.ConvertToPDF(settings, Path.GetFullPath(output));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /**<summary>
        * To Converts Power Point Document to PDF
        * @param Input : Path to a powerpoint file to be converted.
        *       Output: Path where the PDF file will get created
        *       Settings : Parameters which need to be set for a converted PDF.
        */
        public static void ConvertPowerPointToPDF(String input, String output, DocumentSettings settings)
        {
            try
            {
                PowerPointToPDF ppt = new PowerPointToPDF(Path.GetFullPath(input));
                // This writes to the caller's shared settings object, so the Print option stays
                // set for every later conversion that uses it.
                settings.OptimizeFor = WelsavexPDFOptimizeFor.Print;
                ppt.DocStructureTags = true;
                //Whether to add a border/frame around each slide
                ppt.FrameSlides = true;
                // Order for PowerPoint handout conversion (one side of the page), (1,2,3,4,5,6), (1,2,3), (1,3,5), (1,4,2,5,3,6)
                ppt.PowerPointHandoutOrder = WelsavexPrintHandoutOrder.Originaltype;
                ppt.ConvertToPDF(settings, Path.GetFullPath(output));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /**<summary>
        * This method converts Microsoft publisher documents to PDF.
        */
        public static void ConvertPublisherToPDF(string input, string output, DocumentSettings settings)
        {
            try
            {
                PublisherToPDF publisher = new PublisherToPDF(Path.GetFullPath(input));
                publisher.ConvertToPDF(settings, Path.GetFullPath(output));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
