using System.Collections.Generic;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using Welsavex.PDF.Font;

namespace Welsavex.PDF
{
    /// <summary>
    /// A page of a document; a new page is A4.
    /// </summary>
    public partial class PDFPage
    {
        internal PdfPage Page;

        internal PDFDocument Document;

        /// <summary>Content written before the page joined a document.</summary>
        private readonly List<KeyValuePair<string, List<PDFType1Font>>> pending = new List<KeyValuePair<string, List<PDFType1Font>>>();

        public PDFPage()
        {
            Page = new PdfPage();
            Page.Size = PdfSharp.PageSize.A4;
        }

        internal PDFPage(PdfPage page, PDFDocument document, int number)
        {
            Page = page;
            Document = document;
            Number = number;
        }

        /// <summary>
        /// The page's number in its document, as GetPage gave it.
        /// </summary>
        internal int Number;

        internal double Width
        {
            get { return Page.Width.Point; }
        }

        internal double Height
        {
            get { return Page.Height.Point; }
        }

        /// <summary>
        /// Appends PDF content operators to the page, with the standard fonts they name in its resources.
        /// </summary>
        internal void AppendContent(string content, List<PDFType1Font> fonts)
        {
            pending.Add(new KeyValuePair<string, List<PDFType1Font>>(content, fonts));
            if (Document != null)
            {
                FlushPendingContent();
            }
        }

        internal void FlushPendingContent()
        {
            foreach (KeyValuePair<string, List<PDFType1Font>> item in pending)
            {
                foreach (PDFType1Font font in item.Value)
                {
                    AddResource("/Font", font.ResourceName, font.CreateDictionary());
                }
                if (Page.Contents.Elements.Count > 0)
                {
                    // Earlier content may leave the graphics state changed: keep it apart.
                    Page.Contents.PrependContent().CreateStream(Encoding.ASCII.GetBytes("q\n"));
                    Page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes("Q\n"));
                }
                Page.Contents.AppendContent().CreateStream(PDFType1Font.Encode(item.Key));
            }
            pending.Clear();
        }

        /// <summary>
        /// The operator that sets the opacity (0 to 1) of what is drawn next, with its graphics state in the resources; empty when opaque.
        /// </summary>
        internal string Opacity(double opacity)
        {
            if (opacity >= 1)
            {
                return string.Empty;
            }
            PdfDictionary state = new PdfDictionary(Document.Document);
            state.Elements.SetName("/Type", "/ExtGState");
            state.Elements.SetReal("/CA", opacity);
            state.Elements.SetReal("/ca", opacity);
            string name = "/WGs" + PDFPageContentStream.Number(opacity * 100);
            AddResource("/ExtGState", name, state);
            return name + " gs ";
        }

        /// <summary>
        /// Puts an object into the page's resources of the given kind (/Font, /XObject, /ExtGState) under name.
        /// </summary>
        internal void AddResource(string kind, string name, PdfItem item)
        {
            PdfDictionary table = Page.Resources.Elements.GetDictionary(kind);
            if (table == null)
            {
                table = new PdfDictionary(Document.Document);
                Page.Resources.Elements[kind] = table;
            }
            table.Elements[name] = item;
        }
    }
}
