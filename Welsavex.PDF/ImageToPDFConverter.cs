using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Welsavex.PDF
{
    /// <summary>
    /// Turns images into PDF pages, each page the size of its image (a pixel to a point).
    /// </summary>
    public class ImageToPDFConverter
    {
        private static readonly string[] imageExtensions = { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };

        private readonly string input;

        private readonly string output;

        public ImageToPDFConverter(string input, string output)
        {
            this.input = input;
            this.output = output;
        }

        /// <summary>
        /// Writes one page for each frame of the input image (each page of a TIFF).
        /// </summary>
        public void ConvertImageToPDF()
        {
            PDFDocument document = new PDFDocument();
            AddImage(document, input);
            document.Save(output);
        }

        /// <summary>
        /// Input is a folder: every image file in it, in name order, becomes a page of one PDF.
        /// </summary>
        public void MergeFolderOfImagesToPDF()
        {
            PDFDocument document = new PDFDocument();
            foreach (string file in Directory.GetFiles(input).Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal))
            {
                AddImage(document, file);
            }
            document.Save(output);
        }

        private static void AddImage(PDFDocument document, string file)
        {
            byte[] jpeg;
            using (Bitmap bitmap = PDFImage.Load(file, out jpeg))
            {
                int frames = bitmap.GetFrameCount(FrameDimension.Page);
                for (int frame = 0; frame < frames; frame++)
                {
                    bitmap.SelectActiveFrame(FrameDimension.Page, frame);
                    PDFPage page = new PDFPage();
                    page.Page.Width = PdfSharp.Drawing.XUnit.FromPoint(bitmap.Width);
                    page.Page.Height = PdfSharp.Drawing.XUnit.FromPoint(bitmap.Height);
                    document.AddPage(page);
                    PDFImage.Draw(page, bitmap, frames == 1 ? jpeg : null, 0, 0, bitmap.Width, bitmap.Height, 1);
                }
            }
        }
    }
}
