using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Welsavex.PDF
{
    /// <summary>
    /// A PDF document, new or opened from a file. Pages are numbered from 1.
    /// </summary>
    public partial class PDFDocument
    {
        internal const string WrongPassword = "Cannot decrypt PDF, the password is incorrect";

        internal PdfDocument Document;

        /// <summary>The file as it was opened, for reading text and importing pages; null for a new document.</summary>
        internal byte[] SourceBytes;

        internal string SourcePath;

        internal string Password;

        public PDFDocument()
        {
            Document = new PdfDocument();
        }

        public PDFDocument(string path)
            : this(path, null)
        {
        }

        public PDFDocument(string path, string password)
        {
            SourcePath = path;
            Password = password;
            SourceBytes = File.ReadAllBytes(path);
            Document = Open(PdfDocumentOpenMode.Modify);
        }

        public int NumberOfPages
        {
            get { return Document.PageCount; }
        }

        /// <summary>
        /// Opens the file as it was read, again; Import mode gives pages that another document can take.
        /// </summary>
        internal PdfDocument Open(PdfDocumentOpenMode mode)
        {
            try
            {
                return PdfReader.Open(new MemoryStream(SourceBytes), Password, mode);
            }
            catch (PdfReaderException ex) when (mode == PdfDocumentOpenMode.Modify && ex.Message.Contains("owner password is required"))
            {
                // The user password opens the document for reading only.
                return Open(PdfDocumentOpenMode.Import);
            }
            catch (PdfReaderException ex) when (ex.Message.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                throw new PDFException(WrongPassword, ex);
            }
        }

        /// <summary>
        /// The file as it was opened (readers take its password), or a new document as it stands now.
        /// </summary>
        internal byte[] CurrentBytes()
        {
            if (SourceBytes != null)
            {
                return SourceBytes;
            }
            MemoryStream stream = new MemoryStream();
            Document.Save(stream, false);
            return stream.ToArray();
        }

        public void AddPage(PDFPage page)
        {
            Document.AddPage(page.Page);
            page.Document = this;
            page.FlushPendingContent();
        }

        public PDFPage GetPage(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > NumberOfPages)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Page " + pageNumber + " is not in the document, which has " + NumberOfPages + " pages.");
            }
            return new PDFPage(Document.Pages[pageNumber - 1], this, pageNumber);
        }

        public void SetDocumentInformation(PDFDocumentInformation information)
        {
            information.WriteTo(Document);
        }

        public PDFDocumentInformation GetDocumentInformation()
        {
            return PDFDocumentInformation.ReadFrom(Document);
        }

        /// <summary>
        /// Saves the document. The folder of path must exist.
        /// </summary>
        public void Save(string path)
        {
            if (xmp != null)
            {
                SaveWithXmp(path);
                return;
            }
            Document.Save(path);
        }

        public void Close()
        {
            Document.Close();
        }
    }

    /// <summary>
    /// An error raised by the toolkit.
    /// </summary>
    public class PDFException : Exception
    {
        public PDFException(string message)
            : base(message)
        {
        }

        public PDFException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
