namespace Welsavex.PDF.Font
{
    /// <summary>
    /// The base type of the toolkit's fonts.
    /// </summary>
    public abstract class PDFFont
    {
        /// <summary>
        /// The font's name (the PostScript name of a standard font, the family of a TrueType font).
        /// </summary>
        public string Name { get; protected set; }
    }
}
