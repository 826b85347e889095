/*
 * Applies six kinds of stamp to one source PDF, each written to its own output file: text, an
 * image, Bates numbering, an image at coordinates, text rendered as an image, and a variable
 * token. Main sets the toolkit license key, makes sure the output folder exists, and then calls
 * each stamping helper in turn. Every helper opens its own PDFDocument from the unchanged input,
 * so the stamps never pile up in one file. Each helper catches its own exceptions, so one failed
 * stamp does not stop the ones after it.
 */
using System;
using Welsavex.PDF;
using System.IO;
using System.Drawing;

namespace StampPDF
{
    class StampPDF
    {
        static void Main(string[] args)
        {
            // The key is assigned before any PDFDocument or PDFStamper is created in Main.
            PDFToolkit.LicenseKey = "YOUR-LICENSE-KEY";

            // Relative paths resolve against the process's current working directory, not against
            // the executable's location.
            String inputPDF = @"..\documents\source\image_pdf.pdf";  //sample file
            // The trailing backslash is required because output paths are built by plain
            // concatenation; for example, adding "stampText.pdf" gives
            // ..\documents\output\stamp\stampText.pdf.
            String stampOutPutsFolder = @"..\documents\output\stamp\";   //stamp output folder
            String stampImage = @"..\documents\source\stampFile.png";

            //stamp out put folder
            if (!Directory.Exists(stampOutPutsFolder))
            {
                // Directory.CreateDirectory also creates any missing parent folders on the path.
                Directory.CreateDirectory(stampOutPutsFolder);
            }

            // Each call reads inputPDF again, so every output file holds exactly one stamp on top
            // of the original.
            StampPDFTextAsText(inputPDF, stampOutPutsFolder + "stampText.pdf", PDFStamperPositions.ctm, "PDF Toolkit Stamp");

            //stamp an image object on the pdf 
            StampPDFImage(inputPDF, stampOutPutsFolder + "stampimage.pdf", PDFStamperPositions.cbr, stampImage);

            //apply bates numberings
            StampPDFBates(inputPDF, stampOutPutsFolder + "stampbates.pdf", PDFStamperPositions.ctl, "aqua", "pdf");

            //stamp an image at coordinates
            StampPDFImageWithCoordinates(inputPDF, stampOutPutsFolder + "stampcoords.pdf", 20, 20, stampImage);

            //stamp text at a location converted into an image
            StampPDFTextAsImage(inputPDF, stampOutPutsFolder + "stampTextAsimage.pdf", PDFStamperPositions.cbl, "PDF Toolkit Stamp");

            //give a variable like %G which indicates the page number and stamp at the location
            StampVariable(inputPDF, stampOutPutsFolder + "stampvar.pdf", PDFStamperPositions.cmr, "%G", 2);
        }

        /// <summary>
        /// Stamps the image file at one of the preset positions, with opacity 20 and black as the
        /// stamp colour.
        /// </summary>
        public static void StampPDFImage(String input,String output, PDFStamperPositions position, String imagePath)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc,output);
                stamper.StampOpacity = 20;
                stamper.StampColor = Color.Black;
                stamper.StampPDFImage(imagePath, position);
            }
            catch (Exception ex)
            {
                // Only the message is printed. The caller never learns that the output file may
                // not have been written.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same setup as StampPDFTextAsText but with opacity 50, and passes the text to
        /// StampPDFTextAsImage.
        /// </summary>
        public static void StampPDFTextAsImage(String input, String output, PDFStamperPositions position, String text)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc, output);
                stamper.FontSize = 12;
                stamper.StampOpacity = 50;
                stamper.StampColor = Color.Black;
                stamper.StampPDFTextAsImage(text, position);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Uses opacity 100, the highest value set anywhere in this class.
        /// </summary>
        public static void StampPDFTextAsText(String input, String output, PDFStamperPositions position, String text)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc, output);
                stamper.FontSize = 12;
                stamper.StampOpacity = 100;
                stamper.StampColor = Color.Black;
                stamper.StampTextAsString(text, position);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// The page argument is forwarded unchanged; Main passes the token "%G" with page 2.
        /// </summary>
        public static void StampVariable(String input, String output, PDFStamperPositions position, String variable, int page)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc, output);
                stamper.FontSize = 12;
                stamper.StampOpacity = 40;
                stamper.StampColor = Color.Black;
                stamper.StampVariable(variable, position, page);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Main passes "aqua" as suffix and "pdf" as prefix, so the argument order here differs
        /// from that call site's reading order.
        /// </summary>
        public static void StampPDFBates(String input, String output, PDFStamperPositions position, String suffix, String prefix)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc, output);
                stamper.FontSize = 12;
                stamper.StampOpacity = 90;
                stamper.StampColor = Color.Black;
                // The literals 7, 1 and 1 are passed to the library exactly as written.
                stamper.StampPageNumberBates(7, suffix, prefix,1,1, position);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Bypasses the preset positions; x and y go straight to the image overload, and Main uses
        /// 20, 20.
        /// </summary>
        public static void StampPDFImageWithCoordinates(String input, String output, int x, int y, String imagePath)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFStamper stamper = new PDFStamper(doc, output);
                // FontSize is set here even though only an image is stamped.
                stamper.FontSize = 12;
                stamper.StampOpacity = 60;
                stamper.StampColor = Color.Black;
                stamper.StampPDFImage(imagePath, x, y);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
