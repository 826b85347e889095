/*
 * Runs the folder-merge and single-file split operations. ProcessSource chooses which directories
 * to handle from SourceType and passes each one to RunMergeCommand, which dispatches on the
 * lowercased, trimmed Operation. The merge produces one file per folder, built from either a
 * folder of images or a folder of PDFs. ProcessFile splits a single PDF by page ranges, a fixed
 * page count or top-level bookmarks. All methods share the mutable arguments object, and defaults
 * such as OutputFile, MergeWildCards and a clamped RepeatingRange are written back to it and
 * persist for later calls.
 */
using System;
using System.Linq;
using System.IO;
using Welsavex.PDF;

namespace PDFToolkitCMD
{
    class SplitMergePDFHandler
    {
        public static void ProcessSource(PDFToolkitArguements toolkitArgs)
        {

            // A null SourceType counts as "folder", and any value other than folder or tree does
            // nothing. A missing Source directory exits with code 1 regardless of OnErrorContinue.
            if (toolkitArgs.SourceType == null || (toolkitArgs.SourceType.ToLower() == "folder"))
            {
                if (Directory.Exists(toolkitArgs.Source))
                {
                    RunMergeCommand(toolkitArgs.Source, toolkitArgs);
                }
                else
                {
                    Console.WriteLine("Sorry, we cannot find the input Directoy {0}", toolkitArgs.Source);
                    Environment.Exit(1);
                }
            }
            else if (toolkitArgs.SourceType.ToLower() == "tree")
            {
                if (Directory.Exists(toolkitArgs.Source))
                {
                    // The root is merged first and then every subdirectory at any depth. Each
                    // folder is passed separately and produces its own output.
                    var folders = Directory.GetDirectories(toolkitArgs.Source, "*.*", SearchOption.AllDirectories);
                    RunMergeCommand(toolkitArgs.Source, toolkitArgs);
                    foreach (var folder in folders)
                    {
                        RunMergeCommand(folder, toolkitArgs);
                    }

                }
                else
                {
                    Console.WriteLine("Sorry, we cannot find the input Directoy {0}", toolkitArgs.Source);
                    Environment.Exit(1);
                }
            }
        }

       internal static void RunMergeCommand(string input, PDFToolkitArguements toolkitArgs)
        {
            // Only the two merge operations are recognised here; any other Operation leaves the
            // folder untouched.
            switch (toolkitArgs.Operation.ToLower().Trim())
            {
                case "mergeimagestopdf":
                    MergeImageToPDF(toolkitArgs, input);
                    break;
                case "mergepdf":
                    MergePDFToPDF(toolkitArgs, input);
                    break;
            }

        }

        public static void MergeImageToPDF(PDFToolkitArguements toolkitArgs, string input)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    // The stored template keeps %dirname, so in tree mode each folder still gets
                    // its own file; for example folder "scans/batchA" writes "batchA.pdf" in
                    // TargetFolder. A template without %dirname resolves to the same path for
                    // every folder.
                    toolkitArgs.OutputFile = "%dirname.pdf";

                }
                var outputfile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%dirname", new DirectoryInfo(input).Name));
                var immToPdf = new ImageToPDFConverter(input, outputfile);
                Console.WriteLine("Merging : " + Path.GetFullPath(input));
                // The output folder is created when missing, since OutputFile may name a relative
                // subfolder beneath TargetFolder.
                if (!Directory.Exists(Path.GetDirectoryName(outputfile)))  
                    Directory.CreateDirectory(Path.GetDirectoryName(outputfile));
                immToPdf.MergeFolderOfImagesToPDF();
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

        public static void MergePDFToPDF(PDFToolkitArguements toolkitArgs, string input)
        {
            try
            {

                if (string.IsNullOrEmpty(toolkitArgs.MergeWildCards))
                {
                    toolkitArgs.MergeWildCards = "*.pdf";
                }

                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%dirname.pdf";
                }
                var outputfile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%dirname", new DirectoryInfo(input).Name));
                // Only the folder's top level is searched with the wildcard, which defaults to
                // "*.pdf". The list goes to MergePDFs in the order Directory.GetFiles returns,
                // with no sorting applied.
                var pdfFiles = Directory.GetFiles(input, toolkitArgs.MergeWildCards, SearchOption.TopDirectoryOnly).ToList();
                Console.WriteLine("Merging : " + Path.GetFullPath(input));
                var pdfMerge = new PDFMerger();
                if (!Directory.Exists(Path.GetDirectoryName(outputfile)))  
                    Directory.CreateDirectory(Path.GetDirectoryName(outputfile));
                pdfMerge.MergePDFs(pdfFiles, outputfile);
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

        public static void ProcessFile(string input, PDFToolkitArguements toolkitArgs)
        {
            // The message is printed before the extension check, so rejected files are announced
            // too.
            Console.WriteLine("Splitting : " + input);
            try
            {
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
                PDFDocument doc;
                if (toolkitArgs.Password == null)
                    doc = new PDFDocument(input);
                else
                    doc = new PDFDocument(input, toolkitArgs.Password);
                var splitter = new PDFSplitter(doc);
                // Only the bare file name of OutputFile is used: there is no %filename
                // substitution, and the extension is dropped. The parts are written to
                // TargetFolder.
                splitter.OutputFileName = Path.GetFileNameWithoutExtension(toolkitArgs.OutputFile);
                splitter.OutputFilePath = toolkitArgs.TargetFolder;
                // Start and end default to the whole document, for example 1 to 10 for a 10-page
                // file, and values of zero or below keep these defaults. Only SplitNormal uses
                // this range.
                int startPage = 1;
                int endPage = doc.NumberOfPages;
                if (toolkitArgs.EndPage > 0)
                {
                    endPage = toolkitArgs.EndPage;
                }
                if (toolkitArgs.StartPage > 0)
                {
                    startPage = toolkitArgs.StartPage;
                }



                switch (toolkitArgs.Operation)
                {
                    case "SplitPageRange":
                        // A RepeatingRange of -1 applies SplitRange once; any other value passes
                        // it along to the repeating variant.
                        if (toolkitArgs.RepeatingRange == -1)
                        {
                            splitter.SplitByPageRanges(toolkitArgs.SplitRange);
                        }
                        else
                        {
                            splitter.SplitByRepeatingPageRanges(toolkitArgs.SplitRange, toolkitArgs.RepeatingRange);
                        }
                        break;

                    case "SplitBookmark":
                        splitter.SplitByTopLevelBookmarks();
                        break;
                    case "SplitNormal":
                        // Values below 1 are raised to 1 and written back into toolkitArgs, so
                        // later files see 1 too. For example, 0 becomes 1 before
                        // SplitByRepeatingNumber(startPage, endPage, 1).
                        if (toolkitArgs.RepeatingRange < 1)
                        {
                            toolkitArgs.RepeatingRange = 1;
                        }
                        splitter.SplitByRepeatingNumber(startPage, endPage, toolkitArgs.RepeatingRange);
                        break;
                }

                // An unrecognised Operation still opens and closes the document without writing
                // anything.
                doc.Close();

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
