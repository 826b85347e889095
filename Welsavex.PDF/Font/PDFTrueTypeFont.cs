using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Welsavex.PDF.Font
{
    /// <summary>
    /// A TrueType font loaded from a file; the glyphs a document uses are embedded in it.
    /// </summary>
    public class PDFTrueTypeFont : PDFFont
    {
        private static readonly FileFontResolver resolver = new FileFontResolver();

        private PDFTrueTypeFont(string name, string filePath)
        {
            Name = name;
            FilePath = filePath;
        }

        internal readonly string FilePath;

        /// <summary>
        /// Loads the font file at ttfPath for use in the document.
        /// </summary>
        public static PDFTrueTypeFont LoadTTF(PDFDocument document, string ttfPath)
        {
            string name = "Welsavex-" + Path.GetFileNameWithoutExtension(ttfPath);
            resolver.Fonts[name] = File.ReadAllBytes(ttfPath);
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = resolver;
            }
            return new PDFTrueTypeFont(name, ttfPath);
        }

        internal XFont ToXFont(double size)
        {
            return new XFont(Name, size);
        }

        /// <summary>
        /// Hands PDFsharp the font files that were loaded, by name.
        /// </summary>
        private class FileFontResolver : IFontResolver
        {
            internal readonly Dictionary<string, byte[]> Fonts = new Dictionary<string, byte[]>();

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return Fonts.ContainsKey(familyName) ? new FontResolverInfo(familyName) : null;
            }

            public byte[] GetFont(string faceName)
            {
                return Fonts[faceName];
            }
        }
    }
}
