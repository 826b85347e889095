/*
 * Turns an image into a PDF, or pulls the images out of a PDF. ProcessFile routes on the
 * lower-cased, trimmed Operation, matching only "imagetopdf" and "extarctimages" exactly as
 * spelled, and does not check the input extension itself. Both workers build paths from
 * TargetFolder and the OutputFile template with %filename replaced. They print errors and then
 * exit or continue according to OnErrorContinue.
 */
using System;
using System.IO;
using Welsavex.PDF;

namespace PDFToolkitCMD
{
    internal class ImageHandler
    {
        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            switch (toolkitArgs.Operation.ToLower().Trim())
            {

                case "imagetopdf":
                    ConvertImageToPDF(input, toolkitArgs);
                    break;
                case "extarctimages":
                    ExtractImages(input, toolkitArgs);
                    break;
            }
        }

        private static void ExtractImages(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_img";
                }

                // For "scan.pdf" with the default template, this is TargetFolder joined with
                // "scan_img", which is passed as the extractor's first argument.
                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

                PDFDocument pdfDoc;
                // This applies the same substitution without TargetFolder, so in that example the
                // prefix is just "scan_img".
                string imagePrefix = toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input));

                if (toolkitArgs.Password == null)
                    pdfDoc = new PDFDocument(input);
                else
                    pdfDoc = new PDFDocument(input, toolkitArgs.Password);

                PDFImageExtractor extractor = new PDFImageExtractor(pdfDoc);

                // Only a positive PageNumber picks the single-page overload; 0 and -1 both use the
                // overload without a page.
                if (toolkitArgs.PageNumber > 0)
                {
                    extractor.ExtractImages(output, imagePrefix, true, toolkitArgs.PageNumber);
                }
                else
                {
                    extractor.ExtractImages(output, imagePrefix, true);
                }

                pdfDoc.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
            }

        }
        private static void ConvertImageToPDF(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    // Example: "photo.jpg" gives "photo_image.pdf" inside TargetFolder.
                    toolkitArgs.OutputFile = "%filename_image.pdf";
                }

                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

                ImageToPDFConverter converter = new ImageToPDFConverter(input, output);
                converter.ConvertImageToPDF();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
            }

        }
    }
}
