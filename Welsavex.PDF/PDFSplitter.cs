using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using UglyToad.PdfPig.Outline;

namespace Welsavex.PDF
{
    /// <summary>
    /// Splits a document into parts, each written as its own file.
    /// </summary>
    public class PDFSplitter
    {
        private readonly PDFDocument document;

        public PDFSplitter(PDFDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// The name the parts are named from, with their part number; the source file's name when empty.
        /// </summary>
        public string OutputFileName { get; set; }

        /// <summary>
        /// The folder the parts are written into.
        /// </summary>
        public string OutputFilePath { get; set; }

        /// <summary>
        /// One part for each range. Ranges are separated by ',' or ';'; a range is a page or first-last, as "1;2-5;7".
        /// </summary>
        public void SplitByPageRanges(string ranges)
        {
            WriteParts(ParseRanges(ranges));
        }

        /// <summary>
        /// The ranges, applied again every <paramref name="every"/> pages until the document ends.
        /// </summary>
        public void SplitByRepeatingPageRanges(string ranges, int every)
        {
            if (every < 1)
            {
                throw new ArgumentException("The repeating range must be at least 1 page.");
            }
            List<int[]> ranged = ParseRanges(ranges);
            List<int[]> parts = new List<int[]>();
            for (int offset = 0; offset < document.NumberOfPages; offset += every)
            {
                foreach (int[] range in ranged.Where(r => r[0] + offset <= document.NumberOfPages))
                {
                    parts.Add(new[] { range[0] + offset, Math.Min(range[1] + offset, document.NumberOfPages) });
                }
            }
            WriteParts(parts);
        }

        /// <summary>
        /// One part for each top-level bookmark, from its page to the page before the next one.
        /// </summary>
        public void SplitByTopLevelBookmarks()
        {
            List<int> starts = document.ReadBookmarks().Roots.OfType<DocumentBookmarkNode>().Select(b => b.PageNumber).ToList();
            List<int[]> parts = new List<int[]>();
            for (int i = 0; i < starts.Count; i++)
            {
                int last = i + 1 < starts.Count ? starts[i + 1] - 1 : document.NumberOfPages;
                parts.Add(new[] { starts[i], Math.Max(starts[i], last) });
            }
            WriteParts(parts);
        }

        /// <summary>
        /// A part every <paramref name="every"/> pages from start to end.
        /// </summary>
        public void SplitByRepeatingNumber(int start, int end, int every)
        {
            if (every < 1 || start < 1 || end < start)
            {
                throw new ArgumentException("Cannot split pages " + start + " to " + end + " every " + every + " pages.");
            }
            List<int[]> parts = new List<int[]>();
            for (int first = start; first <= end; first += every)
            {
                parts.Add(new[] { first, Math.Min(first + every - 1, end) });
            }
            WriteParts(parts);
        }

        internal static List<int[]> ParseRanges(string ranges)
        {
            List<int[]> parsed = new List<int[]>();
            foreach (string range in (ranges ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = range.Split('-');
                int first, last = 0;
                if (ends.Length > 2 || !int.TryParse(ends[0].Trim(), out first) || (ends.Length == 2 && !int.TryParse(ends[1].Trim(), out last)))
                {
                    throw new ArgumentException("Invalid page range '" + range + "'.");
                }
                if (ends.Length == 1)
                {
                    last = first;
                }
                if (first < 1 || last < first)
                {
                    throw new ArgumentException("Invalid page range '" + range + "'.");
                }
                parsed.Add(new[] { first, last });
            }
            if (parsed.Count == 0)
            {
                throw new ArgumentException("No page range given.");
            }
            return parsed;
        }

        private void WriteParts(List<int[]> parts)
        {
            int[] outside = parts.FirstOrDefault(p => p[1] > document.NumberOfPages);
            if (outside != null)
            {
                throw new ArgumentOutOfRangeException("ranges", "Pages " + outside[0] + "-" + outside[1] + " go past the last page, " + document.NumberOfPages + ".");
            }
            string folder = OutputFilePath ?? string.Empty;
            if (folder.Length > 0)
            {
                Directory.CreateDirectory(folder);
            }
            string name = string.IsNullOrEmpty(OutputFileName) ? Path.GetFileNameWithoutExtension(document.SourcePath) : OutputFileName;
            PdfDocument source = document.Open(PdfDocumentOpenMode.Import);
            for (int part = 0; part < parts.Count; part++)
            {
                PdfDocument split = new PdfDocument();
                for (int page = parts[part][0]; page <= parts[part][1]; page++)
                {
                    split.AddPage(source.Pages[page - 1]);
                }
                split.Save(Path.Combine(folder, name + "_" + (part + 1) + ".pdf"));
            }
        }
    }
}
