using System.Collections.Generic;
using PdfSharp.Pdf;
using UglyToad.PdfPig.Outline;

namespace Welsavex.PDF
{
    /// <summary>
    /// A collection of bookmarks under a header.
    /// </summary>
    public class PDFBookmark
    {
        public PDFBookmark()
        {
            BookmarkItems = new List<PDFBookmarkItem>();
        }

        public string BookmarkHeader { get; set; }

        public List<PDFBookmarkItem> BookmarkItems { get; set; }
    }

    /// <summary>
    /// A bookmark that opens a page, with the bookmarks nested under it.
    /// </summary>
    public class PDFBookmarkItem
    {
        public PDFBookmarkItem(int page, string title)
        {
            BookmarkPageNumber = page;
            BookmarkTitle = title;
            BookmarkItems = new List<PDFBookmarkItem>();
        }

        public string BookmarkTitle { get; set; }

        public int BookmarkPageNumber { get; set; }

        public List<PDFBookmarkItem> BookmarkItems { get; set; }
    }

    public partial class PDFDocument
    {
        /// <summary>
        /// Adds an outline entry titled with the header (opening the first item's page), holding the items nested as given.
        /// </summary>
        public void AddBookmarks(PDFBookmark bookmark)
        {
            int first = bookmark.BookmarkItems.Count > 0 ? bookmark.BookmarkItems[0].BookmarkPageNumber : 1;
            PdfOutline header = Document.Outlines.Add(bookmark.BookmarkHeader, GetPage(first).Page, true);
            AddBookmarkItems(header.Outlines, bookmark.BookmarkItems);
        }

        private void AddBookmarkItems(PdfOutlineCollection outlines, List<PDFBookmarkItem> items)
        {
            foreach (PDFBookmarkItem item in items)
            {
                AddBookmarkItems(outlines.Add(item.BookmarkTitle, GetPage(item.BookmarkPageNumber).Page, true).Outlines, item.BookmarkItems);
            }
        }

        /// <summary>
        /// The document's outline: its top-level entries in BookmarkItems, nested entries below them.
        /// </summary>
        public PDFBookmark GetBookmarks()
        {
            PDFBookmark bookmark = new PDFBookmark();
            bookmark.BookmarkItems.AddRange(ToItems(ReadBookmarks().Roots));
            return bookmark;
        }

        private static IEnumerable<PDFBookmarkItem> ToItems(IEnumerable<BookmarkNode> nodes)
        {
            foreach (BookmarkNode node in nodes)
            {
                DocumentBookmarkNode inDocument = node as DocumentBookmarkNode;
                PDFBookmarkItem item = new PDFBookmarkItem(inDocument == null ? 0 : inDocument.PageNumber, node.Title);
                item.BookmarkItems.AddRange(ToItems(node.Children));
                yield return item;
            }
        }
    }
}
