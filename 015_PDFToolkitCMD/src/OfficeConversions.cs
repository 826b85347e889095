/*
 * Converts Word, Excel, Publisher and PowerPoint files to PDF. GetSettingsFromArgs copies the
 * requested options into a DocumentSettings object. ProcessFile picks the converter from the
 * lower-cased Operation and passes it those settings along with the output path built from
 * TargetFolder and the OutputFile template. Conversion errors are printed and then either end the
 * process or are passed over, per OnErrorContinue.
 */
using System;
using Welsavex.Office.PDF;
using System.IO;

namespace PDFToolkitCMD
{
    internal class OfficeConversions
    {

        /// <summary>
        /// Each option is set only when its flag is true or its value is positive, so false or 0
        /// leaves the DocumentSettings default. For example, StartPage 3 with EndPage 0 sets only
        /// FromPage.
        /// </summary>
        static DocumentSettings GetSettingsFromArgs(PDFToolkitArguements toolkitArgs)
        {
            DocumentSettings Settings = new DocumentSettings();

            if (toolkitArgs.Pdfa)
            {
                Settings.PDFA1a = true;
            }

            if (toolkitArgs.IncludeProperty)
            {
                Settings.IncludeDocumentProperty = true;
            }

            if (toolkitArgs.StartPage > 0)
            {

                Settings.FromPage = toolkitArgs.StartPage;
            }

            if (toolkitArgs.EndPage > 0)
            {
                Settings.ToPage = toolkitArgs.EndPage;
            }

            if (toolkitArgs.PageWidth > 0.0f)
            {
                Settings.PageWidth = toolkitArgs.PageWidth;
            }

            if (toolkitArgs.PageHeight > 0.0f)
            {
                Settings.PageHeight = toolkitArgs.PageHeight;
            }

            if (toolkitArgs.ConvertBookmark)
            {
                Settings.BookmarkOption = WelsavexPDFBookmarks.Heading1;
            }

            return Settings;
        }

        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
            {
                toolkitArgs.OutputFile = "%filename_office.pdf";
            }

            DocumentSettings Settings = GetSettingsFromArgs(toolkitArgs);

            // This runs before the try, so an exception while building the path reaches the caller
            // instead of the OnErrorContinue handling.
            String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

            try
            {
                // Operation is lower-cased but not trimmed, so a value with surrounding spaces
                // matches no case and nothing is converted.
                switch (toolkitArgs.Operation.ToLower())
                {
                    case "officeword":
                        WordToPDF Wrdconv = new WordToPDF(input);

                        // Only the Word converter is given the EmbedFont choice; the other three
                        // converters are built with their defaults.
                        if (toolkitArgs.EmbedFont)
                        {
                            Wrdconv.EmbedFonts = WelsavexFontEmbedding.All;
                        }

                        Wrdconv.ConvertToPDF(Settings, output);
                        break;

                    case "officeexcel":
                        ExcelToPDF ExlConv = new ExcelToPDF(input);
                        ExlConv.ConvertToPDF(Settings, output);
                        break;

                    case "officepub":
                        PublisherToPDF pubConv = new PublisherToPDF(input);
                        pubConv.ConvertToPDF(Settings, output);
                        break;
                    case "officepower":
                        PowerPointToPDF ppntConv = new PowerPointToPDF(input);
                        ppntConv.ConvertToPDF(Settings, output);
                        break;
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
    }
}
