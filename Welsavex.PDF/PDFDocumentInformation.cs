/*
 * Holds Info dictionary values apart from any document, copying them into a PDFsharp document's
 * Info on WriteTo and out of one on ReadFrom. Only the values that were set are written, so unset
 * properties leave the document's existing entries as they are.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace Welsavex.PDF
{
    /// <summary>
    /// The document's Info dictionary: the standard entries and custom ones.
    /// </summary>
    public class PDFDocumentInformation
    {
        /// <summary>
        /// Custom entries are keyed without the leading slash, which WriteTo adds, so the key
        /// Department writes /Department.
        /// </summary>
        private readonly Dictionary<string, string> custom = new Dictionary<string, string>();

        public string Author { get; set; }

        public string Title { get; set; }

        public string Subject { get; set; }

        public string Keywords { get; set; }

        public string Creator { get; set; }

        public string Producer { get; set; }

        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Sets a custom entry of the Info dictionary, keyed by name.
        /// </summary>
        public void SetCustomMetadataValue(string key, string value)
        {
            // Setting a key again replaces its value.
            custom[key] = value;
        }

        internal void WriteTo(PdfDocument document)
        {
            PdfDocumentInformation info = document.Info;
            if (Author != null) info.Author = Author;
            if (Title != null) info.Title = Title;
            if (Subject != null) info.Subject = Subject;
            if (Keywords != null) info.Keywords = Keywords;
            if (Creator != null) info.Creator = Creator;
            if (Producer != null) info.Elements.SetString("/Producer", Producer);
            // DateTime.MinValue is the default when CreationDate was never set, and it leaves the
            // date alone.
            if (CreationDate != DateTime.MinValue) info.CreationDate = CreationDate;
            foreach (KeyValuePair<string, string> entry in custom)
            {
                // Custom entries go in after the standard ones, so a key such as Title replaces
                // the value written above.
                info.Elements.SetString("/" + entry.Key, entry.Value);
            }
        }

        internal static PDFDocumentInformation ReadFrom(PdfDocument document)
        {
            PdfDocumentInformation info = document.Info;
            return new PDFDocumentInformation
            {
                Author = info.Author,
                Title = info.Title,
                Subject = info.Subject,
                Keywords = info.Keywords,
                Creator = info.Creator,
                Producer = info.Producer,
                CreationDate = info.CreationDate,
            };
        }
    }
}
