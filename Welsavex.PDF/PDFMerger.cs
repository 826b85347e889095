using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Welsavex.PDF
{
    /// <summary>
    /// Joins PDF files into one.
    /// </summary>
    public class PDFMerger
    {
        /// <summary>
        /// Writes every page of every file, in list order, into output.
        /// </summary>
        public void MergePDFs(List<string> files, string output)
        {
            PdfDocument merged = new PdfDocument();
            foreach (string file in files)
            {
                PdfDocument source = new PDFDocument(file).Open(PdfDocumentOpenMode.Import);
                foreach (PdfPage page in source.Pages)
                {
                    merged.AddPage(page);
                }
            }
            merged.Save(output);
        }
    }
}
