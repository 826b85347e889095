/*
 * Runs the command-line tool. Switches are read by reflection into a PDFToolkitArguements, an
 * optional licence key file sets PDFToolkit.LicenseKey, and the operation name picks a handler
 * from a table that ignores case. Operations mapped to null go once to
 * SplitMergePDFHandler.ProcessSource with the whole arguments. Every other operation calls its
 * handler once for each file of the source: either a single file, or a folder's files sorted by
 * ordinal name, with subfolders included when SourceType is tree. The licence key is set before
 * any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Welsavex.PDF;

namespace PDFToolkitCMD
{
    /// <summary>
    /// Starts the command-line tool: reads the switches, sets the licence key and hands each file of the
    /// source to the handler of its operation.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Keys are matched ignoring case, so two keys that differ only in case would throw when
        /// the class initialises. A null value marks an operation that works on the source as a
        /// whole. Several operations share one handler, which tells them apart by
        /// toolkitArgs.Operation.
        /// </summary>
        private static readonly Dictionary<string, Action<string, PDFToolkitArguements>> handlers = new Dictionary<string, Action<string, PDFToolkitArguements>>(StringComparer.OrdinalIgnoreCase)
        {
            { "insertattachment", BookmarksAttachments.ProcessFile },
            { "insertbookmarks", BookmarksAttachments.ProcessFile },
            { "csvtopdf", CSVPDFA.ProcessFile },
            { "pdftopdfa", CSVPDFA.ConvertToPDFA },
            { "extracttext", ExtractText.ProcessFile },
            { "extracttexthocr", ExtractText.ProcessFile },
            { "imagetopdf", ImageHandler.ProcessFile },
            { "extarctimages", ImageHandler.ProcessFile },
            { "officeword", OfficeConversions.ProcessFile },
            { "officeexcel", OfficeConversions.ProcessFile },
            { "officepub", OfficeConversions.ProcessFile },
            { "officepower", OfficeConversions.ProcessFile },
            { "overlay", Overlay.ProcessFile },
            { "AddMetadata", SecurityMetadataHandler.ProcessFile },
            { "AddPermission", SecurityMetadataHandler.ProcessFile },
            { "AddXMP", SecurityMetadataHandler.ProcessFile },
            { "AddOpenSettings", SecurityMetadataHandler.ProcessFile },
            { "SplitPageRange", SplitMergePDFHandler.ProcessFile },
            { "SplitBookmark", SplitMergePDFHandler.ProcessFile },
            { "SplitNormal", SplitMergePDFHandler.ProcessFile },
            { "StampPDFText", StampPDFHandler.ProcessFile },
            { "StampPDFImage", StampPDFHandler.ProcessFile },
            { "StampVariable", StampPDFHandler.ProcessFile },
            { "StampPageNumberBates", StampPDFHandler.ProcessFile },
            { "StampPageNumber", StampPDFHandler.ProcessFile },
            { "StampTextAsString", StampPDFHandler.ProcessFile },
            { "mergepdf", null },
            { "mergeimagestopdf", null },
        };

        static int Main(string[] args)
        {
            // Operation and Source stay null when their switches are missing, since ReadArguments
            // gives them no default.
            PDFToolkitArguements toolkitArgs = ReadArguments(new Arguments(args));
            if (toolkitArgs.Operation == null || toolkitArgs.Source == null)
            {
                Console.WriteLine("Usage: PDFToolkitCMD.exe -Operation=<operation> -Source=<file or folder> [-SourceType=file|folder|tree] [-TargetFolder=<folder>] [-Name=value ...]");
                return 1;
            }
            if (!string.IsNullOrEmpty(toolkitArgs.LicenseKeyLocation))
            {
                // The key is the file's whole text, trimmed of surrounding whitespace and line
                // breaks; a missing file throws, and nothing here catches it.
                PDFToolkit.LicenseKey = File.ReadAllText(toolkitArgs.LicenseKeyLocation).Trim();
            }
            Action<string, PDFToolkitArguements> handler;
            // Surrounding spaces are trimmed before the lookup, so " overlay " finds the same
            // handler as "OVERLAY".
            if (!handlers.TryGetValue(toolkitArgs.Operation.Trim(), out handler))
            {
                Console.WriteLine("Unknown operation {0}", toolkitArgs.Operation);
                return 1;
            }
            // Some handlers compare the operation by its exact name: hand on the name as written above.
            foreach (string name in handlers.Keys)
            {
                // For -Operation=addmetadata this rewrites Operation to "AddMetadata", the casing
                // of the table key.
                if (string.Equals(name, toolkitArgs.Operation.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    toolkitArgs.Operation = name;
                }
            }
            // mergepdf and mergeimagestopdf have null handlers, so their source is passed on
            // without the file or folder check below.
            if (handler == null)
            {
                SplitMergePDFHandler.ProcessSource(toolkitArgs);
                return 0;
            }
            string[] files;
            // A path that is a file is treated as a single file; anything that is neither a file
            // nor a folder is reported and exits with 1.
            if (File.Exists(toolkitArgs.Source))
            {
                files = new[] { toolkitArgs.Source };
            }
            else if (Directory.Exists(toolkitArgs.Source))
            {
                // Any other SourceType, or none, lists only the top folder.
                bool tree = string.Equals(toolkitArgs.SourceType, "tree", StringComparison.OrdinalIgnoreCase);
                files = Directory.GetFiles(toolkitArgs.Source, "*", tree ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                // An ordinal sort gives the same processing order on any culture, and uppercase
                // sorts first, so "B.pdf" comes before "a.pdf".
                Array.Sort(files, StringComparer.Ordinal);
            }
            else
            {
                Console.WriteLine("Sorry, we cannot find the input {0}", toolkitArgs.Source);
                return 1;
            }
            foreach (string file in files)
            {
                // Each file is handed on whatever its extension; an exception from one handler
                // ends the run, since none is caught here.
                handler(file, toolkitArgs);
            }
            return 0;
        }

        /// <summary>
        /// Each switch is named as its property: -Name=value, and a bare -Flag is true.
        /// </summary>
        private static PDFToolkitArguements ReadArguments(Arguments arguments)
        {
            // Defaults, overwritten by any switch of the same name: PageNumber and RepeatingRange
            // -1, TargetFolder the working folder, StampColor Black.
            PDFToolkitArguements toolkitArgs = new PDFToolkitArguements
            {
                PageNumber = -1,
                RepeatingRange = -1,
                TargetFolder = Directory.GetCurrentDirectory(),
                StampColor = "Black",
            };
            // Each public property is looked up by its own name, so a switch that names no
            // property is ignored.
            foreach (PropertyInfo property in typeof(PDFToolkitArguements).GetProperties())
            {
                string value = arguments[property.Name];
                if (value != null)
                {
                    // The invariant culture parses "1.5" the same on any machine; a value that
                    // cannot be converted, such as -PageNumber=abc, throws and ends the program.
                    property.SetValue(toolkitArgs, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            return toolkitArgs;
        }
    }
}
