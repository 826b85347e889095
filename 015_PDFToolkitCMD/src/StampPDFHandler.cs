/*
 * Stamps text, images, variables or page numbers onto one PDF and writes the result to a new file.
 * ProcessFile checks the extension and builds the output path by replacing %filename with the
 * input's base name. It then opens the document, using Password if set, and configures a
 * PDFStamper with font, size, color and opacity. Finally it dispatches on the exact Operation
 * string. Errors print the message and stop the process with exit code 1 unless OnErrorContinue is
 * set.
 */
using System;
using System.Linq;
using System.IO;
using Welsavex.PDF;
using Welsavex.PDF.Font;
using System.Drawing;

namespace PDFToolkitCMD
{
    class StampPDFHandler
    {
        public static void ProcessFile(string input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
               
                // Any extension containing "pdf" in any case passes. With OnErrorContinue set, the
                // return skips the file after the message.
                if (!Path.GetExtension(input).ToLower().Contains("pdf"))
                {
                    Console.WriteLine("Input File {0} must be a pdf File", input);
                    if (!toolkitArgs.OnErrorContinue)
                    {
                        Console.WriteLine("Halting Job Because Continue On Error is set to false");
                        Environment.Exit(1);
                    }
                    else
                    {
                        return;
                    }
                }
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    // The default is stored back in toolkitArgs with %filename intact, so every
                    // later file reuses it; for example "map.pdf" becomes "map_stamp.pdf".
                    toolkitArgs.OutputFile = "%filename_stamp.pdf";
                }
                PDFDocument doc;
                var outFile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Stamping : " + Path.GetFullPath(input));
                if (toolkitArgs.Password == null)
                {
                    doc = new PDFDocument(input);
                }
                else
                {
                    doc = new PDFDocument(input, toolkitArgs.Password);
                }
                // The stamper receives the output path at construction, and no separate save call
                // follows before doc.Close.
                var stamper = new PDFStamper(doc, outFile);
                if (toolkitArgs.Font != null)
                {
                    // The ".ttf" test is case-sensitive, so "FONT.TTF" is treated as a standard
                    // font name rather than loaded from disk. A null Font keeps the stamper's own
                    // font.
                    if (toolkitArgs.Font.EndsWith(".ttf")) //embed ttf font from file system
                        stamper.Font = PDFTrueTypeFont.LoadTTF(doc, toolkitArgs.Font);
                    else
                        stamper.Font = PDFType1Font.GetStandardFont(toolkitArgs.Font); //Use a standard Font            
                }
                if (toolkitArgs.FontSize > 0)
                {
                    // The cast truncates toward zero, so 11.8 becomes 11. A size of zero or less
                    // keeps the stamper's default.
                    stamper.FontSize = (int)toolkitArgs.FontSize;
                }
                // Color.FromName does not throw for a name it does not recognise; it returns a
                // color that is not a known color.
                stamper.StampColor = Color.FromName(toolkitArgs.StampColor);
                stamper.StampOpacity = toolkitArgs.Opacity;

                // Unknown Operation values stamp nothing, and coordinates are truncated to int for
                // every call. A PageNumber of -1 selects the overload without a page argument; any
                // other value is passed as the page to stamp.
                switch (toolkitArgs.Operation)
                {
                    case "StampPDFText":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampPDFTextAsImage(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.PageNumber);
                            break;
                        }
                        stamper.StampPDFTextAsImage(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                        break;
                    case "StampPDFImage":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampPDFImage(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.PageNumber);
                            break;
                        }
                        stamper.StampPDFImage(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                        break;
                    case "StampVariable":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampVariable(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.PageNumber);
                            break;
                        }
                        stamper.StampVariable(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                        break;
                    // Bates stamping takes BateLength, StampSuffix, StampPrefix, StartNumber and
                    // StartPage in that order, plus the coordinates; PageNumber is not passed.
                    case "StampPageNumberBates":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampPageNumberBates(toolkitArgs.BateLength, toolkitArgs.StampSuffix, toolkitArgs.StampPrefix, toolkitArgs.StartNumber, toolkitArgs.StartPage, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                            break;
                        }
                        stamper.StampPageNumberBates(toolkitArgs.BateLength, toolkitArgs.StampSuffix, toolkitArgs.StampPrefix, toolkitArgs.StartNumber, toolkitArgs.StartPage, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                        break;
                    // Page numbering passes StartNumber, the coordinates and StartPage; PageNumber
                    // is not passed.
                    case "StampPageNumber":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampPageNumber(toolkitArgs.StartNumber, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.StartPage);
                            break;
                        }
                        stamper.StampPageNumber(toolkitArgs.StartNumber, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.StartPage);
                        break;
                    case "StampTextAsString":
                        if (toolkitArgs.PageNumber != -1)
                        {
                            stamper.StampTextAsString(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord, toolkitArgs.PageNumber);
                            break;
                        }
                        stamper.StampTextAsString(toolkitArgs.StampObject, (int)toolkitArgs.XCoord, (int)toolkitArgs.YCoord);
                        break;
                }
                doc.Close();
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
