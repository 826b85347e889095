using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Welsavex.PDF
{
    public partial class PDFDocument
    {
        /// <summary>XMP set by SetXMPMetadata, written when the document is saved.</summary>
        private byte[] xmp;

        /// <summary>
        /// The XML becomes the catalog's /Metadata stream.
        /// </summary>
        public void SetXMPMetadata(XmlDocument metadata)
        {
            xmp = Encoding.UTF8.GetBytes(metadata.OuterXml);
        }

        /// <summary>
        /// The text of the catalog's /Metadata stream, or null when there is none.
        /// </summary>
        public string GetXMPMetadata()
        {
            PdfDictionary metadata = Document.Internals.Catalog.Elements.GetDictionary("/Metadata");
            return metadata == null ? null : Encoding.UTF8.GetString(metadata.Stream.UnfilteredValue);
        }

        /// <summary>
        /// PDFsharp writes a /Metadata stream of its own into every file it saves, so the XMP that was set
        /// replaces that stream's object in an incremental update appended to the saved file.
        /// </summary>
        private void SaveWithXmp(string path)
        {
            MemoryStream saved = new MemoryStream();
            Document.Save(saved, false);
            string file = Encoding.ASCII.GetString(saved.ToArray());
            PdfReference metadata = Document.Internals.Catalog.Elements.GetReference("/Metadata");
            int start = file.IndexOf("<<", file.LastIndexOf("trailer"));
            string trailer = file.Substring(start, file.LastIndexOf(">>", file.LastIndexOf("startxref")) + 2 - start);
            string previous = Regex.Matches(file, @"startxref\s+(\d+)").Cast<Match>().Last().Groups[1].Value;
            saved.Seek(0, SeekOrigin.End);
            saved.Write(Encoding.ASCII.GetBytes("\n"), 0, 1);
            long offset = saved.Length;
            byte[] head = Encoding.ASCII.GetBytes(metadata.ObjectNumber + " 0 obj\n<</Type/Metadata/Subtype/XML/Length " + xmp.Length + ">>\nstream\n");
            saved.Write(head, 0, head.Length);
            saved.Write(xmp, 0, xmp.Length);
            long xref = saved.Length + "\nendstream\nendobj\n".Length;
            byte[] tail = Encoding.ASCII.GetBytes("\nendstream\nendobj\nxref\n" + metadata.ObjectNumber + " 1\n" + offset.ToString("0000000000") + " 00000 n \ntrailer\n"
                + trailer.Substring(0, trailer.Length - 2) + "/Prev " + previous + ">>\nstartxref\n" + xref + "\n%%EOF\n");
            saved.Write(tail, 0, tail.Length);
            File.WriteAllBytes(path, saved.ToArray());
        }
    }
}
