/*
 * Adds file attachments or a list of bookmarks to an existing PDF and saves the result as a new
 * file. ProcessFile checks the input extension, then routes on the lower-cased, trimmed Operation
 * to DoAttachment or DoBookmarks; any other operation name does nothing. Both workers build the
 * output path the same way, from TargetFolder and an OutputFile template whose %filename is
 * replaced by the input name without extension. Each reads its list from a semicolon-separated
 * argument string. Failures print a message and then either end the process with exit code 1 or
 * return, depending on OnErrorContinue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welsavex.PDF;
using System.IO;

namespace PDFToolkitCMD
{
    internal class BookmarksAttachments
    {
        public static void ProcessFile(String input, PDFToolkitArguements toolkitArgs)
        {
            // The extension only has to contain "pdf" after lower-casing, so "a.PDF" passes and
            // "a.txt" is rejected.
            if (!Path.GetExtension(input).ToLower().Contains("pdf"))
            {
                Console.WriteLine("Input File {0} must be a pdf File", input);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
                else
                {
                    return;
                }
            }

            switch (toolkitArgs.Operation.ToLower().Trim())
            {

                case "insertattachment":
                    DoAttachment(input, toolkitArgs);
                    break;

                case "insertbookmarks":
                    DoBookmarks(input, toolkitArgs);
                    break;
            }
        }

        private static void DoAttachment(String input, PDFToolkitArguements toolkitArgs)
        {
            // The default is written back into the shared arguments object, so later calls with
            // the same object see this template instead of an empty value.
            if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
            {
                toolkitArgs.OutputFile = "%filename_attachment.pdf";
            }

            // Example: input "C:\in\report.pdf" with the default template gives
            // "report_attachment.pdf" inside TargetFolder. This line runs before the try, so an
            // exception here reaches the caller instead of the OnErrorContinue handling.
            String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

            try
            {

                if (!string.IsNullOrEmpty(toolkitArgs.Attachments))
                {
                    List<PDFAttachmentItem> AttachmentItems = new List<PDFAttachmentItem>();

                    // "notes.txt;data.csv" yields two names, and Path.GetFullPath resolves
                    // relative names against the current working directory.
                    String[] files = toolkitArgs.Attachments.Split(';');
                    string FullFIlePath = string.Empty;
                    foreach (String file in files)
                    {
                        FullFIlePath = Path.GetFullPath(file);
                        if (File.Exists(FullFIlePath))
                        {
                            AttachmentItems.Add(new PDFAttachmentItem(FullFIlePath));
                        }
                        else
                        {
                            // A missing file is only reported and the others are still attached.
                            // If none exist, the document is still opened and saved with an empty
                            // list.
                            Console.WriteLine("{0} does not exist, skipping file..", file);
                        }
                    }

                    PDFDocument PdfD = new PDFDocument(input);
                    PdfD.EmbedPDFAttachments(AttachmentItems);
                    PdfD.Save(output);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
            }

        }
        private static void DoBookmarks(String input, PDFToolkitArguements toolkitArgs)
        {
            if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
            {
                toolkitArgs.OutputFile = "%filename_bookmarks.pdf";
            }

            String output = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

            try
            {
                if (!string.IsNullOrEmpty(toolkitArgs.Bookmarks))
                {
                    List<PDFBookmarkItem> BookmarkItems = new List<PDFBookmarkItem>();
                    // Each entry has the form Title:PageNumber, so "Intro:1;Results:4" becomes two
                    // items: page 1 titled "Intro" and page 4 titled "Results".
                    int pageNum = 0;
                    String[] entries = toolkitArgs.Bookmarks.Split(';');
                    PDFDocument PdfD = new PDFDocument(input);

                    
          
                    foreach (String entry in entries)
                    {
                        String[] parts = entry.Split(':');
                        // An entry without a colon fails on parts[1], and a non-numeric page fails
                        // in Convert.ToInt32; both land in this catch. When continuing, that entry
                        // is skipped; otherwise the process exits with code 1 without the halting
                        // message. Text after a second colon is ignored, so "A:2:9" uses page 2.
                        try
                        {
                           
                            pageNum = Convert.ToInt32(parts[1]);
                            BookmarkItems.Add(new PDFBookmarkItem(pageNum, parts[0]));

                        }
                        catch (Exception)
                        {
                            Console.WriteLine("Sorry we cannot convert one of your bookmark Page numbers to an integer.");
                            if (!toolkitArgs.OnErrorContinue)
                            {
                                Environment.Exit(1);
                            }
                        }
                    }

                    // All parsed items go under one bookmark object with a fixed header, which is
                    // added before the save.
                    PDFBookmark bookmark = new PDFBookmark();
                    bookmark.BookmarkHeader = "Example 1";
                    bookmark.BookmarkItems.AddRange(BookmarkItems);

                    PdfD.AddBookmarks(bookmark);


                    
                    PdfD.Save(output);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
            }

        }

    }
}
