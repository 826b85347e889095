using System;
using System.Linq;
using Welsavex.PDF;

namespace PDFBookmarks
{
    class PDFBookmarks
    {
        /// <summary>
        /// Bookmarks are added to a copy saved at Output_Path, and are read back from it, so the
        /// console shows the bookmarks added here.
        /// </summary>
        static void Main(string[] args)
        {
            // Set license key to activate the SDK
            Welsavex.PDF.PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY";

            // Input path for source file
            string Input_Path = "..\\documents\\source\\cookbook.pdf";

            // Output path for saving output file
            string Output_Path = "..\\documents\\output\\bookmark.pdf";

            // creates first bookmark
            PDFBookmarkItem bm1 = new PDFBookmarkItem
                (1,"Page  1");

            // creates second bookmark
            PDFBookmarkItem bm2 = new PDFBookmarkItem
                ( 4, "Page 2");

            // creates third bookmark
            PDFBookmarkItem bm3 = new PDFBookmarkItem
                (14, "Page 14");

            // creates fourth bookmark
            PDFBookmarkItem bm4 = new PDFBookmarkItem
                (4, "Page 2");

            // creates fifth bookmark
            PDFBookmarkItem bm5 = new PDFBookmarkItem
            (14, "Page 14 second");

            // creates a bookmark collection
            PDFBookmark bookmark = new PDFBookmark();

            // set the bookmark header for collection
            bookmark.BookmarkHeader = "Exampl";

            // adding bm4 and bm5 in childs of bm1 and bm2
            bm1.BookmarkItems.Add(bm4);
            // The same bm4 and bm5 instances go under bm1 here and under bm2 below, so one object
            // appears as a child of two parents.
            bm1.BookmarkItems.Add(bm5);

            bm2.BookmarkItems.Add(bm4);
            bm2.BookmarkItems.Add(bm5);

            // adding bm1, bm2 and bm3 in collection
            bookmark.BookmarkItems.Add(bm1);

            bookmark.BookmarkItems.Add(bm2);

            bookmark.BookmarkItems.Add(bm3);

            // this function add the collection in given source file and save at given destination
            AddBookmarks(Input_Path, Output_Path, bookmark);

            // this function will return a collection of bookmarks available in the document
            PDFBookmark readBookmark = GetBookmarks(Output_Path);

            // checks if collection have any bookmark or not
            if (readBookmark.BookmarkItems.Count > 0)
            {
                // iterate all over parent bookmarks
                foreach (PDFBookmarkItem sItem in readBookmark.BookmarkItems)
                {
                    // Only top-level entries are printed; nested children such as bm4 and bm5 are
                    // not visited.
                    Console.WriteLine("Tile = " + sItem.BookmarkTitle + " , page number = "+ sItem.BookmarkPageNumber);
                }
            }
		}
		
		#region Add Bookmark

        /// <summary>
        /// This method will add bookmark
        /// </summary>
        /// <param name="input">source file path</param>
        /// <param name="output">destination file path</param>
        /// <param name="bookmark">bookmark collection</param>

        public static void AddBookmarks(string input, string output, PDFBookmark bookmark)
        {
            // Any exception from opening, adding or saving is caught and its message printed, so a
            // failure here does not stop Main, and GetBookmarks still reads the output path.
            try
            {
                // Open source file
                PDFDocument doc = new PDFDocument(input);

                // add bookmark
                doc.AddBookmarks(bookmark);

                // save at destination
                doc.Save(output);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
		
		#endregion

		#region Get Bookmark

        /// <summary>
        /// This method will extract bookmarks from given source
        /// </summary>
        /// <param name="input">source file</param>
        /// <returns>will output collection of bookmarks</returns>

        public static PDFBookmark GetBookmarks(string input)
        {
            // opens the input file
            PDFDocument doc = new PDFDocument(input);

            // get bookmarks
            return doc.GetBookmarks();
        }
		#endregion
		

    }
}
