/*
 * Copies a source PDF with viewer open settings applied, then reopens the copy and prints some of
 * those settings to the console. Main runs the writer first because the reader opens the file the
 * writer saves.
 */
using System;
using Welsavex.PDF;

namespace SetAndGetPDFOpensettings
{
    internal class Opensettings
    {
        static void Main(string[] args)
        {
            PDFToolkit.LicenseKey = "YOUR-LICENSE-KEY";
            // Relative paths resolve against the process working directory.
            string sSourceFilePath = @"..\documents\source\releasenotes.pdf";
            string sDestinationFilePath = @"..\documents\output\setoptions.pdf";
            SetOpenOptions(sSourceFilePath, sDestinationFilePath);
            // Reads the destination file, not the source, so it reports what was saved.
            ReadOpenOptions(sDestinationFilePath);
        }

        public static void SetOpenOptions(string input, string output)
        {
            try
            {
                PDFDocument doc = new PDFDocument(input);
                PDFDocumentOpenSetting openSetting = new PDFDocumentOpenSetting(doc);

                openSetting.PDFPageMode = PageModeOptions.FULL_SCREEN;
                openSetting.NonFullScreenPageMode = NonFullScreenModeOptions.UseThumbs;
                openSetting.HideWindowUI = true;
                openSetting.CenterWindow = true;
                openSetting.PDFPageLayout = PageLayoutOptions.ONE_COLUMN;
                openSetting.HideToolbar = true;
                openSetting.HideMenubar = true;
                // The settings go to the output path; the document is closed only after saving.
                openSetting.SaveOpenSettings(output);
                doc.Close();
            }
            catch (Exception ex)
            {
                // Only the message is printed, so Main still goes on to ReadOpenOptions.
                Console.WriteLine(ex.Message);
            }
        }

        public static void ReadOpenOptions(string input)
        {
            PDFDocument doc = new PDFDocument(input);
            PDFDocumentOpenSetting openSetting = new PDFDocumentOpenSetting(doc);

            // Only three of the seven written settings are printed.
            Console.WriteLine("PageLayout = {0}, PageMode = {1}, HideWindowUI = {2} .", openSetting.PDFPageLayout, openSetting.PDFPageMode, openSetting.HideWindowUI);

            doc.Close();
        }
    }
}
