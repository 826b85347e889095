using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Tokens;

namespace Welsavex.PDF
{
    /// <summary>
    /// Writes the images of a document to files.
    /// </summary>
    public class PDFImageExtractor
    {
        private readonly PDFDocument document;

        public PDFImageExtractor(PDFDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// Writes every image of the document into folder (created when missing), as JPEG where the image is
        /// stored as JPEG, else as PNG. With <paramref name="pageInName"/> each file is named prefix, page number,
        /// '_' and the image's number on that page (img2_1.png); without it, prefix and a number counted through
        /// the document (img1.png, img2.jpg).
        /// </summary>
        public void ExtractImages(string folder, string prefix, bool pageInName)
        {
            ExtractImages(folder, prefix, pageInName, 0);
        }

        /// <summary>
        /// As above, for the images of one page only (all pages when page is 0).
        /// </summary>
        public void ExtractImages(string folder, string prefix, bool pageInName, int page)
        {
            Directory.CreateDirectory(folder);
            using (UglyToad.PdfPig.PdfDocument reader = document.OpenForReading())
            {
                int count = 0;
                for (int number = page > 0 ? page : 1; number <= (page > 0 ? page : reader.NumberOfPages); number++)
                {
                    int onPage = 0;
                    foreach (IPdfImage image in PDFDocument.ReadPage(reader, number).GetImages())
                    {
                        string name = prefix + (pageInName ? number + "_" + (onPage + 1) : (count + 1).ToString());
                        IToken filter;
                        byte[] png;
                        if (image.ImageDictionary.TryGet(NameToken.Filter, out filter) && filter.ToString().Contains("DCTDecode"))
                        {
                            File.WriteAllBytes(Path.Combine(folder, name + ".jpg"), image.RawBytes.ToArray());
                        }
                        else if (image.TryGetPng(out png))
                        {
                            File.WriteAllBytes(Path.Combine(folder, name + ".png"), png);
                        }
                        else
                        {
                            continue;
                        }
                        count++;
                        onPage++;
                    }
                }
            }
        }
    }
}
