using System;
using System.Collections.Generic;
using System.Linq;

namespace PDFToolkitCMD
{
    internal class PDFToolkitArguements
    {
        /// <summary>
        /// Source string Value
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Semicolon separated list of files to attach
        /// </summary>
        public string Attachments { get; set; }

        /// <summary>
        /// Semicolon separated list of Bookmarks Title:PageNumber
        /// </summary>
        public string Bookmarks { get; set; }

        /// <summary>
        /// Source Type, string, filesystem 
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// Operation
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        /// Stamp Text
        /// </summary>
        public string StampText { get; set; }

        /// <summary>
        /// Stamp Preifx
        /// </summary>
        public string StampPrefix { get; set; }

        /// <summary>
        /// Stamp Color in Web Format
        /// </summary>
        public string StampColor { get; set; }

        /// <summary>
        /// Stamp Suffix 
        /// </summary>
        public string StampSuffix { get; set; }

        /// <summary>
        /// String specifying what permissions to set.
        /// </summary>
        public string Permissions { get; set; }

        /// <summary>
        /// List of Metedata Key=Value
        /// </summary>
        public string Metadata { get; set; }

        /// <summary>
        /// List of Instructions for modifying the pages that show when opening.
        /// </summary>
        public string OpenSettings { get; set; }

        /// <summary>
        /// Split Range :=pgNumber or a list of Semicolon serperated pg ranges i.e. 1;2-5;7;10-11
        /// </summary>
        public string SplitRange { get; set; }

        /// <summary>
        /// a Repeating range for split ops i.e. split every 1 pages.
        /// </summary>
        public int RepeatingRange { get; set; }

        /// <summary>
        /// Stamp Image OR Stamp PDF file
        /// </summary>
        public string StampObject { get; set; }

        /// <summary>
        /// Target Folder
        /// </summary>
        public string TargetFolder { get; set; }

        /// <summary>
        /// Output File
        /// </summary>
        public string OutputFile { get; set; }

        /// <summary>
        /// Full Path to XMP File
        /// </summary>
        public string XmpFile { get; set; }

        /// <summary>
        /// User/owner Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// User PAssword
        /// </summary>
        public string UserPassword { get; set; }

        /// <summary>
        /// Owner Password
        /// </summary>
        public string OwnerPassword { get; set; }

        /// <summary>
        /// Start Page
        /// </summary>
        public int StartPage { get; set; }

        /// <summary>
        /// Single page Int
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// End Page
        /// </summary>
        public int EndPage { get; set; }

        /// <summary>
        ///  Opacity between 0 And 100
        /// </summary>
        public int Opacity { get; set; }

        /// <summary>
        /// Stamp Font size
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// Position of the stamp Right margin
        /// </summary>
        public float RightMargin { get; set; }

        /// <summary>
        /// Position of the stamp Top margin
        /// </summary>
        public float TopMargin { get; set; }

        /// <summary>
        /// Position of the stamp left margin
        /// </summary>
        public float LeftMargin { get; set; }

        /// <summary>
        /// Height 
        /// </summary>
        public float PageHeight { get; set; }


        /// <summary>
        /// Width 
        /// </summary>
        public float PageWidth { get; set; }


        /// <summary>
        /// Position of the stamp bottom margin
        /// </summary>
        public float BottomMargin { get; set; }

        /// <summary>
        /// PDF table row height
        /// </summary>
        public float RowHeight { get; set; }

        /// <summary>
        /// PDF table cell margin
        /// </summary>
        public float CellMargin { get; set; }

        /// <summary>
        /// Absolute X co of Image or Text
        /// </summary>
        public float XCoord { get; set; }

        /// <summary>
        /// Absolute Y coord of the image or text
        /// </summary>
        public float YCoord { get; set; }

        /// <summary>
        /// Length in Points for Image, Text, Ellipse or Rectangle if 0 text width is calcualted.
        /// </summary>
        public float Length { get; set; }

        /// <summary>
        /// Width in Points for Image,Ellipse or Rectangle
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Any fillers when the bates are generated
        /// </summary>
        public int BateLength { get; set; }

        /// <summary>
        /// start nubmer to use for bates numbering
        /// </summary>
        public int StartNumber { get; set; }

        /// <summary>
        /// PDF file to overlay onto the input
        /// </summary>
        public string Overlay { get; set; }

        /// <summary>
        /// Supported Standard Fonts
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// For Merges of file with multiple types i.e. pdf;gif;text
        /// </summary>
        public string MergeWildCards { get; set; }

        /// <summary>
        /// Continue Job On Error Stop or continue true|false wehen one of the pdfs is rotten we can log and conitnue
        /// </summary>
        public bool OnErrorContinue { get; set; }

        /// <summary>
        /// Produce PDF/A output when converting office documents
        /// </summary>
        public bool Pdfa { get; set; }

        /// <summary>
        /// Include the document properties when converting office documents
        /// </summary>
        public bool IncludeProperty { get; set; }

        /// <summary>
        /// Convert headings into bookmarks when converting office documents
        /// </summary>
        public bool ConvertBookmark { get; set; }

        /// <summary>
        /// For fonts existing in the input files are they embedded?
        /// </summary>
        public bool EmbedFont { get; set; }

        /// <summary>
        ///  Create AutoSplit from a folder
        /// </summary>
        public bool CreateFolders { get; set; }

        /// <summary>
        /// If the destination file exists overWRite it
        /// </summary>
        public bool Overwrite { get; set; }

        /// <summary>
        /// The version of the PDF/A standard to convert a pdf into.
        /// </summary>
        public string PDFAVersion { get; set; }

        /// <summary>
        /// Location of licence
        /// </summary>
        public string LicenseKeyLocation { get; set; }
    }
}
