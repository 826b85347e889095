/*
 * Registers a license key with the toolkit, then merges three source PDFs into a single output
 * file through one PDFMerger call.
 */
using System;
using System.Collections.Generic;
using Welsavex.PDF;

namespace MergePDFs
{
    class Program
    {
        static void Main(string[] args)
        {
            String licenseKey = "YOUR-LICENSE-KEY";
            PDFToolkit.LicenseKey = licenseKey;

            var merger = new PDFMerger();
            var list = new List<string>();
            // These relative paths resolve against the process working directory, not the
            // executable's location, so launch from the expected folder.
            list.Add(@"..\documents\source\image_pdf.pdf");
            list.Add(@"..\documents\source\releasenotes.pdf");
            list.Add(@"..\documents\source\pdf_with_images.pdf");

            merger.MergePDFs(list, @"..\documents\output\merge.pdf");
        }
    }
}
