using System;
using Welsavex.PDF;

namespace ImageToPDF
{
    class Program
    {
        static void Main(string[] args)
        {
            //Reference license key
            PDFToolkit.LicenseKey = @"YOUR-LICENSE-KEY";

            //Set source and destination paths
            String inpath = @"..\documents\source\image.tif";
            // Like inpath, this relative path resolves against the current working directory, not
            // the executable's folder.
            String outpath = @"..\documents\output\output.pdf";

            //Instance the ImageToPDF COnverter
            ImageToPDFConverter converter = new ImageToPDFConverter(inpath, outpath);

            //Convert and save
            converter.ConvertImageToPDF();
        }
    }
}
