/*
 * Combines the input PDF with the PDF named by the Overlay argument through the library's overlay
 * class and saves the result as a new PDF. ProcessFile sets the default output template and checks
 * that both the input and the Overlay path have an extension containing "pdf". It then opens both
 * documents with the same optional password, applies the overlay to the output path and closes
 * both. Any exception is printed, and the process ends with exit code 1 unless OnErrorContinue is
 * set.
 */
using System;
using System.Linq;
using Welsavex.PDF;
using System.IO;

namespace PDFToolkitCMD
{
    internal class Overlay
    {
        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                // The default is stored before the extension checks, so it stays on the shared
                // arguments object even when this input is rejected.
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_overLay.pdf";
                }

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

                // The overlay file is checked again for every input, so with continue-on-error a
                // non-PDF overlay rejects each input in turn.
                if (!Path.GetExtension(toolkitArgs.Overlay).ToLower().Contains("pdf"))
                {
                    Console.WriteLine("Overlay File {0} must be a pdf File", toolkitArgs.Overlay);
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

                // Example: "page.pdf" with the default template gives "page_overLay.pdf" inside
                // TargetFolder.
                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Overlaying : " + Path.GetFullPath(input) + " \nwith " + Path.GetFullPath(toolkitArgs.Overlay));

                PDFDocument toOverlay; PDFDocument overlaySrc;
                // A single Password serves both files, so when one is set, the input and the
                // overlay are both opened with it.
                if (toolkitArgs.Password == null)
                {
                    toOverlay = new PDFDocument(input);
                    overlaySrc = new PDFDocument(toolkitArgs.Overlay);
                }
                else
                {
                    toOverlay = new PDFDocument(input, toolkitArgs.Password);
                    overlaySrc = new PDFDocument(toolkitArgs.Overlay, toolkitArgs.Password);
                }

                PDFOverlay pdfOverlay = new PDFOverlay(toOverlay, overlaySrc);
                pdfOverlay.ApplyOverlay(output);

                toOverlay.Close();
                overlaySrc.Close();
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
