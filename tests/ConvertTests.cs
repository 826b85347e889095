/*
 * Checks the CSV and image converters both through their example programs and by calling
 * CSVToPDFConverter and ImageToPDFConverter directly. Results are read back with PdfPig and with
 * the page and text helpers of MergeSplitTests.
 */
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Welsavex.PDF;
using Xunit;

namespace Welsavex.Tests
{
    public class ConvertTests
    {
        [Fact]
        public void CSVToPDFHoldsEveryCellInRowOrder()
        {
            Run run = new Run("csv_input.csv").Program("004_CSVToPDF", "CSVToPDF");
            string text = MergeSplitTests.Text(run.Out("csv_output.pdf"), 1);
            int at = 0;
            // Each cell from ParseLine must appear after the previous one, so IndexOf starts at
            // the last hit. A missing or reordered cell leaves at at -1, and the assertion fails
            // with the cell as its message.
            foreach (string cell in File.ReadAllLines(run.Source("csv_input.csv")).SelectMany(CSVToPDFConverter.ParseLine))
            {
                at = text.IndexOf(cell, at);
                Assert.True(at >= 0, cell);
            }
        }

        [Fact]
        public void ImageToPDFGivesAPageForEachTiffPage()
        {
            Run run = new Run("image.tif").Program("009_ImageToPDF", "ImageToPDF");
            using (PdfDocument pdf = PdfDocument.Open(run.Out("output.pdf")))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                Assert.Equal(400, pdf.GetPage(2).Width);
                Assert.Single(pdf.GetPage(2).GetImages());
            }
        }

        [Fact]
        public void CsvRulesAndLongTables()
        {
            // The quoted field keeps its comma, doubled quotes become one quote, and the trailing
            // comma adds an empty last cell, which makes three cells.
            Assert.Equal(new[] { "Smith, John", "say \"hi\"", "" }, CSVToPDFConverter.ParseLine("\"Smith, John\",\"say \"\"hi\"\"\","));
            Run run = new Run();
            // A header plus 60 rows with default page settings runs onto a second page. Page 2
            // starts with a row and ends with "row60 60".
            File.WriteAllLines(run.Source("long.csv"), new[] { "Row,Value" }.Concat(Enumerable.Range(1, 60).Select(i => "row" + i + "," + i)));
            new CSVToPDFConverter(run.Source("long.csv")).ConvertToPDF(run.Out("long.pdf"), new PDFPageSettings());
            Assert.Equal(2, MergeSplitTests.Pages(run.Out("long.pdf")));
            Assert.StartsWith("row", MergeSplitTests.Text(run.Out("long.pdf"), 2));
            Assert.EndsWith("row60 60", MergeSplitTests.Text(run.Out("long.pdf"), 2));
        }

        [Fact]
        public void FolderOfImagesBecomesOnePDF()
        {
            Run run = new Run("image.tif", "stampFile.png", "csv_input.csv");
            new ImageToPDFConverter(Path.Combine(run.Folder, "documents", "source"), run.Out("folder.pdf")).MergeFolderOfImagesToPDF();
            using (PdfDocument pdf = PdfDocument.Open(run.Out("folder.pdf")))
            {
                // The two TIFF pages are 400 wide and the PNG page is 200 wide. The CSV file in
                // the folder adds no page.
                Assert.Equal(new[] { 400.0, 400, 200 }, pdf.GetPages().Select(p => p.Width));
            }
        }
    }
}
