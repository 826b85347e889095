// Stand-in for the PDFBox namespaces that 002_WelsavexPdfaValidator imports: the parsed document that the
// validator reads, loaded with PdfPig. The real library is not served here.
namespace org.apache.pdfbox.pdmodel
{
    using System.Linq;
    using UglyToad.PdfPig;
    using UglyToad.PdfPig.Tokens;

    /// <summary>
    /// A PDF file as the validator sees it: its header, whether it is encrypted, and its catalog.
    /// </summary>
    internal class PDDocument
    {
        internal readonly string Header;

        internal readonly bool Encrypted;

        internal readonly DictionaryToken Catalog;

        internal readonly PdfDocument Document;

        internal PDDocument(byte[] bytes)
        {
            Header = new string(bytes.Take(8).Select(b => (char)b).ToArray());
            try
            {
                Document = PdfDocument.Open(bytes);
                Catalog = Document.Structure.Catalog.CatalogDictionary;
            }
            catch (UglyToad.PdfPig.Exceptions.PdfDocumentEncryptedException)
            {
                Encrypted = true;
            }
        }

        /// <summary>
        /// The catalog's entry under key, with references followed; null when absent.
        /// </summary>
        internal IToken Get(string key)
        {
            IToken token;
            if (Catalog == null || !Catalog.TryGet(NameToken.Create(key), out token))
            {
                return null;
            }
            IndirectReferenceToken reference = token as IndirectReferenceToken;
            return reference == null ? token : Document.Structure.GetObject(reference.Data).Data;
        }
    }
}

namespace org.apache.pdfbox.pdmodel.font
{
    /// <summary>
    /// Keeps the namespace that 002 imports; no font rule is checked.
    /// </summary>
    internal static class PDFontNamespace
    {
    }
}

namespace org.apache.pdfbox.util
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Reads a property of an XMP packet, written as an element or as an attribute.
    /// </summary>
    internal static class XMPUtil
    {
        internal static string Property(string xmp, string name)
        {
            Match match = Regex.Match(xmp, "<" + name + ">\\s*([^<]*?)\\s*</" + name + ">|" + name + "=\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value + match.Groups[2].Value : null;
        }
    }
}
