/*
 * Converts an office file to PDF by running LibreOffice's soffice headless on a copy of the file
 * in a fresh temporary folder, which also holds a throwaway user profile and the output folder.
 * Each subclass fixes the export filter for its kind of document and may add entries to Options.
 * ConvertToPDF merges these with the settings into a JSON filter string on the command line, then
 * copies the produced PDF to the output path. The temporary folder is deleted whether the
 * conversion succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Welsavex.PDF;

namespace Welsavex.Office.PDF
{
    /// <summary>
    /// Converts an office document with LibreOffice, run headless on a copy of the source in a temporary
    /// folder with its own user profile; LibreOffice stands where Microsoft Office stands on Windows.
    /// </summary>
    public abstract class OfficeConverter
    {
        private readonly string path;

        private readonly string exportFilter;

        protected OfficeConverter(string path, string exportFilter)
        {
            this.path = path;
            this.exportFilter = exportFilter;
        }

        /// <summary>
        /// The converter's own options, as LibreOffice's PDF export names them.
        /// </summary>
        internal readonly Dictionary<string, object> Options = new Dictionary<string, object>();

        public void ConvertToPDF(DocumentSettings settings, string output)
        {
            // A copy, so options taken from the settings do not stay in Options for later
            // conversions by the same converter.
            Dictionary<string, object> options = new Dictionary<string, object>(Options);
            if (settings.FromPage > 0 || settings.ToPage > 0)
            {
                // FromPage 0 counts as 1 and ToPage 0 leaves the range open: FromPage 3 with
                // ToPage 0 gives "3-", and FromPage 0 with ToPage 5 gives "1-5".
                options["PageRange"] = Math.Max(settings.FromPage, 1) + "-" + (settings.ToPage > 0 ? settings.ToPage.ToString() : string.Empty);
            }
            if (settings.PDFA1a)
            {
                // These overwrite the same keys from Options, such as UseTaggedPDF set by
                // PowerPointToPDF.DocStructureTags.
                options["SelectPdfVersion"] = 1;
                options["UseTaggedPDF"] = true;
            }
            // Always written: either BookmarkOption value exports bookmarks, and null turns them
            // off.
            options["ExportBookmarks"] = settings.BookmarkOption != null;
            if (settings.OptimizeFor == WelsavexPDFOptimizeFor.Print)
            {
                options["UseLosslessCompression"] = true;
                options["ReduceImageResolution"] = false;
            }
            // A new GUID on each call keeps simultaneous conversions from sharing a folder or a
            // LibreOffice profile.
            string folder = Path.Combine(Path.GetTempPath(), "welsavex_office_" + Guid.NewGuid().ToString("N"));
            try
            {
                // Backslashes become slashes first, so GetFileName finds the name of a
                // Windows-style path even where the separator is a slash.
                string source = Path.Combine(folder, Path.GetFileName(path.Replace('\\', '/')));
                Directory.CreateDirectory(folder);
                // The copy keeps the source's file name, which sets the output name read below.
                File.Copy(path, source);
                // An option PageRange "2-" becomes "PageRange":{"type":"string","value":"2-"}
                // inside the braces after pdf:writer_pdf_Export: for a Word file.
                string filter = "pdf:" + exportFilter + ":{" + string.Join(",", options.Select(o => "\"" + o.Key + "\":" + Json(o.Value))) + "}";
                // The filter is wrapped in single quotes, with any single quote removed from it;
                // the profile folder is given as a file URL for -env:UserInstallation, so
                // LibreOffice keeps its settings in that folder.
                ProcessStartInfo start = new ProcessStartInfo("soffice", "\"-env:UserInstallation=file://" + folder + "/profile\" --headless --convert-to '" + filter.Replace("'", "") + "' --outdir \"" + folder + "/out\" \"" + source + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                string said;
                using (Process process = Process.Start(start))
                {
                    // Standard error is read in the background while standard output is read to
                    // its end, so neither pipe can fill up and stall the process.
                    var error = process.StandardError.ReadToEndAsync();
                    said = process.StandardOutput.ReadToEnd() + error.Result;
                    process.WaitForExit();
                }
                // LibreOffice names its output after the input, so report.docx becomes
                // out/report.pdf.
                string pdf = Path.Combine(folder, "out", Path.GetFileNameWithoutExtension(source) + ".pdf");
                if (!File.Exists(pdf))
                {
                    // A missing PDF is the only failure checked; the message carries whatever
                    // soffice printed on either stream.
                    throw new PDFException("LibreOffice could not convert " + path + ": " + said.Trim());
                }
                // An existing output file is overwritten.
                File.Copy(pdf, output, true);
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        private static string Json(object value)
        {
            // bool and int get their own JSON type names; any other value, including a float or an
            // enum, is written as a string.
            string type = value is bool ? "boolean" : value is int ? "long" : "string";
            // The value is lower-cased, so true is written as "true", 1 stays "1", and string
            // values such as page ranges are lower-cased too.
            return "{\"type\":\"" + type + "\",\"value\":\"" + value.ToString().ToLowerInvariant() + "\"}";
        }
    }

    public class WordToPDF : OfficeConverter
    {
        public WordToPDF(string path)
            : base(path, "writer_pdf_Export")
        {
        }

        /// <summary>
        /// All also embeds the standard fonts (LibreOffice always embeds the others).
        /// </summary>
        public WelsavexFontEmbedding EmbedFonts
        {
            // There is only a setter: None writes false, All writes true, and nothing is sent if
            // it is never set.
            set { Options["EmbedStandardFonts"] = value == WelsavexFontEmbedding.All; }
        }
    }

    public class ExcelToPDF : OfficeConverter
    {
        public ExcelToPDF(string path)
            : base(path, "calc_pdf_Export")
        {
        }
    }

    /// <summary>
    /// LibreOffice has no option for FrameSlides or PowerPointHandoutOrder: slides are written as they are.
    /// </summary>
    public class PowerPointToPDF : OfficeConverter
    {
        public PowerPointToPDF(string path)
            : base(path, "impress_pdf_Export")
        {
        }

        /// <summary>
        /// Writes a tagged PDF.
        /// </summary>
        public bool DocStructureTags
        {
            // When the settings' PDFA1a is set, ConvertToPDF overwrites this value with true.
            set { Options["UseTaggedPDF"] = value; }
        }

        public bool FrameSlides { get; set; }

        public WelsavexPrintHandoutOrder PowerPointHandoutOrder { get; set; }
    }

    /// <summary>
    /// Publisher files open in LibreOffice Draw.
    /// </summary>
    public class PublisherToPDF : OfficeConverter
    {
        public PublisherToPDF(string path)
            : base(path, "draw_pdf_Export")
        {
        }
    }
}
