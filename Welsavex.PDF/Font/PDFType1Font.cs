using System;
using System.Linq;
using System.Text;
using PdfSharp.Pdf;

namespace Welsavex.PDF.Font
{
    /// <summary>
    /// One of the 14 standard PDF fonts: a Type1 font that every viewer has, so no font file is embedded.
    /// </summary>
    public class PDFType1Font : PDFFont
    {
        public static readonly PDFType1Font TIMES_ROMAN = new PDFType1Font("Times-Roman");
        public static readonly PDFType1Font TIMES_BOLD = new PDFType1Font("Times-Bold");
        public static readonly PDFType1Font TIMES_ITALIC = new PDFType1Font("Times-Italic");
        public static readonly PDFType1Font TIMES_BOLD_ITALIC = new PDFType1Font("Times-BoldItalic");
        public static readonly PDFType1Font HELVETICA = new PDFType1Font("Helvetica");
        public static readonly PDFType1Font HELVETICA_BOLD = new PDFType1Font("Helvetica-Bold");
        public static readonly PDFType1Font HELVETICA_OBLIQUE = new PDFType1Font("Helvetica-Oblique");
        public static readonly PDFType1Font HELVETICA_BOLD_OBLIQUE = new PDFType1Font("Helvetica-BoldOblique");
        public static readonly PDFType1Font COURIER = new PDFType1Font("Courier");
        public static readonly PDFType1Font COURIER_BOLD = new PDFType1Font("Courier-Bold");
        public static readonly PDFType1Font COURIER_OBLIQUE = new PDFType1Font("Courier-Oblique");
        public static readonly PDFType1Font COURIER_BOLD_OBLIQUE = new PDFType1Font("Courier-BoldOblique");
        public static readonly PDFType1Font SYMBOL = new PDFType1Font("Symbol");
        public static readonly PDFType1Font ZAPF_DINGBATS = new PDFType1Font("ZapfDingbats");

        private static readonly PDFType1Font[] standardFonts =
        {
            TIMES_ROMAN, TIMES_BOLD, TIMES_ITALIC, TIMES_BOLD_ITALIC, HELVETICA, HELVETICA_BOLD, HELVETICA_OBLIQUE,
            HELVETICA_BOLD_OBLIQUE, COURIER, COURIER_BOLD, COURIER_OBLIQUE, COURIER_BOLD_OBLIQUE, SYMBOL, ZAPF_DINGBATS,
        };

        private PDFType1Font(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The standard font of that name, as "Courier-Bold" or "COURIER_BOLD" (case and separators are ignored).
        /// </summary>
        public static PDFType1Font GetStandardFont(string name)
        {
            string key = Simplify(name);
            PDFType1Font font = standardFonts.FirstOrDefault(f => Simplify(f.Name) == key);
            if (font == null)
            {
                throw new ArgumentException("Font " + name + " is not one of the standard PDF fonts.");
            }
            return font;
        }

        private static string Simplify(string name)
        {
            return new string(name.Where(char.IsLetter).ToArray()).ToLowerInvariant().Replace("roman", "");
        }

        internal string ResourceName
        {
            get { return "/W" + Name; }
        }

        internal PdfDictionary CreateDictionary()
        {
            PdfDictionary font = new PdfDictionary();
            font.Elements.SetName("/Type", "/Font");
            font.Elements.SetName("/Subtype", "/Type1");
            font.Elements.SetName("/BaseFont", "/" + Name);
            if (this != SYMBOL && this != ZAPF_DINGBATS)
            {
                font.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            }
            return font;
        }

        /// <summary>
        /// An approximate width of text in points: Courier's glyphs are 0.6 em wide, the others about 0.55 em on average.
        /// </summary>
        internal double TextWidth(string text, double fontSize)
        {
            return text.Length * fontSize * (Name.StartsWith("Courier") ? 0.6 : 0.55);
        }

        /// <summary>
        /// A PDF string literal of text in WinAnsiEncoding.
        /// </summary>
        internal static string StringLiteral(string text)
        {
            return "(" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ")";
        }

        /// <summary>
        /// Content text as bytes: WinAnsiEncoding (code page 1252), as the fonts are declared.
        /// </summary>
        internal static byte[] Encode(string content)
        {
            return Encoding.GetEncoding(1252).GetBytes(content);
        }
    }
}
