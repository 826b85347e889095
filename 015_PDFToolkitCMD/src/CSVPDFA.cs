/*
 * Converts a CSV file into a PDF table and converts an existing PDF into a PDF/A file. Each entry
 * point checks the input extension and fills in a default OutputFile template on the shared
 * arguments. It then builds the output path from TargetFolder and the template with %filename
 * replaced, and hands the file to a converter. ProcessFile copies page and table settings from the
 * arguments; ConvertToPDFA maps the PDFAVersion text to a conformance level. Any exception is
 * printed and then either ends the process with exit code 1 or is passed over, depending on
 * OnErrorContinue.
 */
using System;
using Welsavex.PDF;
using System.IO;
using Welsavex.PDF.Font;

namespace PDFToolkitCMD
{
    internal class CSVPDFA
    {
        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                // Only an exact ".csv" extension, in any letter case, is accepted.
                // Environment.Exit ends the process directly, so the surrounding catch never sees
                // it.
                if (Path.GetExtension(input).ToLower() != ".csv")
                {
                    Console.WriteLine("Input File {0} must be a csv File", input);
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
                    toolkitArgs.OutputFile = "%filename_csv.pdf";
                }

                // Example: "sales.csv" with the default template gives "sales_csv.pdf" inside
                // TargetFolder.
                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Converting : " + Path.GetFullPath(input) + " to a pdf file.");

                CSVToPDFConverter csvCon = new CSVToPDFConverter(input);
                PDFPageSettings ps = new PDFPageSettings();

                // Margins are always applied, in left, right, top, bottom order, with whatever
                // values the arguments hold, including 0.
                ps.SetMargin(toolkitArgs.LeftMargin, toolkitArgs.RightMargin, toolkitArgs.TopMargin, toolkitArgs.BottomMargin);


                // The font is looked up by name among the standard fonts only when a name was
                // given; otherwise the page settings keep their own font.
                if (toolkitArgs.Font != null)
                {
                    ps.Font = PDFType1Font.GetStandardFont(toolkitArgs.Font);
                }

                // A size of 0 or less leaves the page settings' font size unchanged.
                if (toolkitArgs.FontSize > 0f)
                {
                    ps.FontSize = toolkitArgs.FontSize;
                }

                // A positive RowHeight selects the overload that takes table settings, and
                // CellMargin is copied along with it as given. When RowHeight is 0 or less,
                // CellMargin is not used at all.
                if (toolkitArgs.RowHeight > 0f)
                {
                    PDFTableSettings ts = new PDFTableSettings();
                    ts.CellMargin = toolkitArgs.CellMargin;
                    ts.RowHeight = toolkitArgs.RowHeight;

                    csvCon.ConvertToPDF(output, ps, ts);
                }
                else
                {
                    csvCon.ConvertToPDF(output, ps);
                }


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

        public static void ConvertToPDFA(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (Path.GetExtension(input).ToLower() != ".pdf")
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
                    toolkitArgs.OutputFile = "%filename_pdfa.pdf";
                }

                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Converting : " + Path.GetFullPath(input) + " to a pdfa file.");


                // Level 1 is the starting value, so any PDFAVersion not listed below, including
                // null, "8" or " 2", converts at level 1. "0" maps to the AUTO flavour, and "3"
                // gives level 3.
                WelsavexPDFAFlavour pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel1;

                switch (toolkitArgs.PDFAVersion)
                {
                    case "0":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaAUTO;
                        break;
                    case "1":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel1;
                        break;
                    case "2":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel2;
                        break;
                    case "3":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel3;
                        break;
                    case "4":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel4;
                        break;
                    case "5":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel5;
                        break;
                    case "6":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel6;
                        break;
                    case "7":
                        pdfaFlavour = WelsavexPDFAFlavour.pdfaLevel7;
                        break;
                }

                //convert 
                PDF2PDFaConverter pdFconverter = new PDF2PDFaConverter(input, output, pdfaFlavour);
                pdFconverter.ConvertToPDFA();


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
