using Welsavex.PDF;

namespace SplitPDF
{
    class Program
    {
        /// <summary>
        ///Takes a PDF and splits it by page ranges
        /// </summary>
        static void Main(string[] args)
        {
            // Key is set before any toolkit object is created.
            PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY";

            // Relative paths resolve against the current working directory, not the executable's
            // folder.
            PDFDocument pdfToSplit = new PDFDocument(@"..\documents\source\cookbook.pdf");

            PDFSplitter splitter = new PDFSplitter(pdfToSplit);

            splitter.OutputFileName = "split";
            splitter.OutputFilePath = @"..\documents\output\";

            splitter.SplitByPageRanges("1,2,4");
        }

    }

}
