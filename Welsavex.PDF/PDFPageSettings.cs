using Welsavex.PDF.Font;

namespace Welsavex.PDF
{
    /// <summary>
    /// The pages a converter writes: size, margins and font.
    /// </summary>
    public class PDFPageSettings
    {
        public PDFPageSettings()
        {
            Font = PDFType1Font.HELVETICA;
            FontSize = 10;
            Size = PageSize.A4;
        }

        public PDFFont Font { get; set; }

        public float FontSize { get; set; }

        internal float LeftMargin, RightMargin, TopMargin, BottomMargin;

        internal PageSize Size;

        public void SetMargin(float left, float right, float top, float bottom)
        {
            LeftMargin = left;
            RightMargin = right;
            TopMargin = top;
            BottomMargin = bottom;
        }

        public void SetSize(PageSize size)
        {
            Size = size;
        }
    }

    /// <summary>
    /// A page size in points.
    /// </summary>
    public class PageSize
    {
        public static readonly PageSize A4 = new PageSize(595, 842);

        internal readonly float Width, Height;

        private PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// The table a converter draws: its rows' height and the space between a cell's border and its text, in points.
    /// </summary>
    public class PDFTableSettings
    {
        public float CellMargin { get; set; }

        public float RowHeight { get; set; }
    }
}
