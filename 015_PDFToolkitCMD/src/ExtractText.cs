/*
 * Writes the text of a PDF, or an hOCR rendering of it, to a .txt file. ProcessFile rejects inputs
 * whose extension is not ".pdf" and routes on the lower-cased, trimmed Operation; names other than
 * "extracttext" and "extracttexthocr" do nothing. Both workers derive the output path from
 * TargetFolder and the OutputFile template, force its extension to ".txt", and open the document
 * with Password when one is set. Errors are printed and then either end the process or are passed
 * over, following OnErrorContinue.
 */
using System;
using System.Linq;
using Welsavex.PDF;
using System.IO;

namespace PDFToolkitCMD
{
    internal class ExtractText
    {
        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            // The comparison is exact after lower-casing, so ".PDF" passes but ".pdfx" does not.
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

            switch (toolkitArgs.Operation.ToLower().Trim())
            {

                case "extracttext":
                    ExtractTextNormal(input, toolkitArgs);
                    break;

                case "extracttexthocr":
                    EtractTextHocr(input, toolkitArgs);
                    break;
            }
        }

        private static void ExtractTextNormal(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_extract.txt";
                }

                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Extracting text from : " + Path.GetFullPath(input));
                // Whatever extension the template carries is replaced, so "%filename_out.pdf" on
                // "book.pdf" becomes "book_out.txt". The default template already ends in .txt and
                // is left unchanged.
                output = Path.Combine(Path.GetDirectoryName(output), Path.GetFileNameWithoutExtension(output) + ".txt");
                PDFDocument pdfDoc;

                // Only a null Password uses the one-argument constructor; an empty string still
                // goes to the password overload.
                if (toolkitArgs.Password == null)
                {
                    pdfDoc = new PDFDocument(input);
                }
                else
                {
                    pdfDoc = new PDFDocument(input, toolkitArgs.Password);
                }

                // A value of -1 selects the whole document; any other value, including 0, is
                // passed on as a page number.
                if (toolkitArgs.PageNumber == -1)
                {
                    File.WriteAllText(output, pdfDoc.GetText());
                }
                else
                {
                    File.WriteAllText(output, pdfDoc.GetText(toolkitArgs.PageNumber));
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

        private static void EtractTextHocr(String input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    // This default has no extension; the step after it appends ".txt", so
                    // "scan.pdf" gives "scan_office.txt".
                    toolkitArgs.OutputFile = "%filename_office";
                }

                String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                Console.WriteLine("Extracting text from : " + Path.GetFullPath(input));
                output = Path.Combine(Path.GetDirectoryName(output), Path.GetFileNameWithoutExtension(output) + ".txt");
                PDFDocument pdfDoc;

                if (toolkitArgs.Password == null)
                {
                    pdfDoc = new PDFDocument(input);
                }
                else
                {
                    pdfDoc = new PDFDocument(input, toolkitArgs.Password);
                }

                pdfDoc.GenerateHocrFromText(output, true);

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
    }
}
