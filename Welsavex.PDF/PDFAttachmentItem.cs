/*
 * Embeds files into a document and writes the document's embedded files back out to disk.
 * Embedding reads each whole file into memory and stores it under its bare file name. Extraction
 * starts at the catalog's /Names /EmbeddedFiles name tree, walks it depth-first, and writes each
 * file specification's unfiltered stream into one folder.
 */
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;

namespace Welsavex.PDF
{
    /// <summary>
    /// A file to embed in a document.
    /// </summary>
    public class PDFAttachmentItem
    {
        internal readonly string FilePath;

        public PDFAttachmentItem(string path)
        {
            FilePath = path;
        }
    }

    public partial class PDFDocument
    {
        /// <summary>
        /// Embeds the file in the document's EmbeddedFiles name tree under its file name.
        /// </summary>
        public void EmbedPDFAttachment(PDFAttachmentItem attachment)
        {
            // Backslashes become slashes first, so Path.GetFileName strips Windows-style folders
            // on any platform: C:\docs\a.txt gives a.txt.
            Document.AddEmbeddedFile(Path.GetFileName(attachment.FilePath.Replace('\\', '/')), new MemoryStream(File.ReadAllBytes(attachment.FilePath)));
        }

        public void EmbedPDFAttachments(List<PDFAttachmentItem> attachments)
        {
            foreach (PDFAttachmentItem attachment in attachments)
            {
                EmbedPDFAttachment(attachment);
            }
        }

        /// <summary>
        /// Writes each embedded file under its name into folder, which is created when missing.
        /// </summary>
        public void ExtractAttachment(string folder)
        {
            Directory.CreateDirectory(folder);
            PdfDictionary names = Document.Internals.Catalog.Elements.GetDictionary("/Names");
            ExtractAttachments(names == null ? null : names.Elements.GetDictionary("/EmbeddedFiles"), folder);
        }

        private static void ExtractAttachments(PdfDictionary tree, string folder)
        {
            if (tree == null)
            {
                return;
            }
            PdfArray kids = tree.Elements.GetArray("/Kids");
            for (int i = 0; kids != null && i < kids.Elements.Count; i++)
            {
                ExtractAttachments(kids.Elements.GetDictionary(i), folder);
            }
            PdfArray names = tree.Elements.GetArray("/Names");
            // Leaf /Names arrays alternate a key and a file specification, so only the odd indexes
            // are read; the i + 1 < Count test skips a trailing key that has no pair.
            for (int i = 0; names != null && i + 1 < names.Elements.Count; i += 2)
            {
                PdfDictionary file = names.Elements.GetDictionary(i + 1);
                PdfDictionary stream = file.Elements.GetDictionary("/EF").Elements.GetDictionary("/F");
                // /UF holds the Unicode file name, and /F is the fallback when it is absent or
                // empty.
                string name = file.Elements.GetString("/UF");
                if (string.IsNullOrEmpty(name))
                {
                    name = file.Elements.GetString("/F");
                }
                // GetFileName drops any folders in the stored name; a name seen twice overwrites
                // the earlier file.
                File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(name)), stream.Stream.UnfilteredValue);
            }
        }
    }
}
