namespace Welsavex.Office.PDF
{
    public enum WelsavexPDFBookmarks
    {
        BookmarkAll,
        Heading1,
    }

    public enum WelsavexPDFOptimizeFor
    {
        Screen,
        Print,
    }

    public enum WelsavexPrintHandoutOrder
    {
        Originaltype,
    }

    public enum WelsavexFontEmbedding
    {
        None,
        All,
    }

    /// <summary>
    /// How an office document is converted. LibreOffice's PDF export has no option for
    /// IncludeDocumentProperty (the properties are always written), PageWidth and PageHeight (the
    /// document's own page size is kept), or for the Heading1 bookmark level (every heading is a bookmark).
    /// </summary>
    public class DocumentSettings
    {
        /// <summary>
        /// Which headings become bookmarks; none when not set.
        /// </summary>
        public WelsavexPDFBookmarks? BookmarkOption { get; set; }

        /// <summary>
        /// Writes PDF/A (LibreOffice's PDF/A-1 export, tagged).
        /// </summary>
        public bool PDFA1a { get; set; }

        public WelsavexPDFOptimizeFor OptimizeFor { get; set; }

        public bool IncludeDocumentProperty { get; set; }

        public int FromPage { get; set; }

        public int ToPage { get; set; }

        public float PageWidth { get; set; }

        public float PageHeight { get; set; }
    }
}
