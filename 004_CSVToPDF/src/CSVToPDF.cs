using Welsavex.PDF;
using Welsavex.PDF.Font;


namespace CSVToPDF
{
    class CSVToPDF
    {
        static void Main(string[] args)
        {
            //Set License Key
            PDFToolkit.LicenseKey = @"YOUR_LICENSE_KEY";

            string csvFilePath = @"..\documents\source\csv_input.csv";
            string pdfFilePath = @"..\documents\output\csv_output.pdf";

            //Define PDF PageSettings, specify a font with which to render the table
            //ie Normal or Bold, TypeOne or TrueTypeUnicode, Helvetica etc
            PDFPageSettings pageSettings = new PDFPageSettings();
            pageSettings.Font = PDFType1Font.HELVETICA;
            pageSettings.FontSize = 12;
            pageSettings.SetMargin(50, 50, 50, 50);
            pageSettings.SetSize(PageSize.A4);

            /*********************TABLE SETTINGS*********************/
            // Apply PDF table settings
            PDFTableSettings tableSettings = new PDFTableSettings()
            {
                CellMargin = 5,
                RowHeight = 20                
            };            

            //Call the ConvertCSVToPDF Function.
            ConvertCSVToPDF(csvFilePath, pdfFilePath, pageSettings, tableSettings);            
        }

        public static void ConvertCSVToPDF(string input, string output, PDFPageSettings pageSettings, PDFTableSettings tableSettings)
        {

            CSVToPDFConverter converter = new CSVToPDFConverter(input);
            converter.ConvertToPDF(output, pageSettings, tableSettings);
        }
    }
}
