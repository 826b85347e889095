/*
 * Reads and writes viewer settings straight into the catalog of the PDFsharp document that a
 * PDFDocument wraps. Nothing is held here, so each setter takes effect on the next save. Page mode
 * and page layout go through PDFsharp's own properties by casting the enums. The other settings
 * live in the /ViewerPreferences dictionary, which the Preferences getter finds or creates on
 * every access.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Welsavex.PDF
{
    public enum PageModeOptions
    {
        USE_NONE,
        USE_OUTLINES,
        USE_THUMBS,
        FULL_SCREEN,
    }

    public enum NonFullScreenModeOptions
    {
        UseNone,
        UseOutlines,
        UseThumbs,
    }

    public enum PageLayoutOptions
    {
        SINGLE_PAGE,
        ONE_COLUMN,
        TWO_COLUMN_LEFT,
        TWO_COLUMN_RIGHT,
    }

    /// <summary>
    /// How a viewer opens the document: read from and written to its catalog (/PageMode, /PageLayout, /ViewerPreferences).
    /// </summary>
    public class PDFDocumentOpenSetting
    {
        private readonly PDFDocument document;

        public PDFDocumentOpenSetting(PDFDocument document)
        {
            this.document = document;
        }

        private PdfDocument Pdf
        {
            // This is read on each use, so settings go to whatever document the wrapper holds at
            // that moment.
            get { return document.Document; }
        }

        /// <summary>
        /// The catalog's /ViewerPreferences, made when missing (PDFsharp's own accessor fails to make it under Mono).
        /// </summary>
        private PdfDictionary Preferences
        {
            get
            {
                PdfItem item = Pdf.Internals.Catalog.Elements["/ViewerPreferences"];
                // The entry may be an indirect reference to the dictionary or the dictionary
                // itself; anything else counts as missing.
                PdfDictionary preferences = item is PdfReference ? ((PdfReference)item).Value as PdfDictionary : item as PdfDictionary;
                if (preferences == null)
                {
                    // Even a read creates an empty /ViewerPreferences when none exists, and the
                    // new one is stored as a direct object in the catalog.
                    preferences = new PdfDictionary(Pdf);
                    Pdf.Internals.Catalog.Elements["/ViewerPreferences"] = preferences;
                }
                return preferences;
            }
        }

        /// <summary>
        /// The page mode; the enum's values are in the order of PDFsharp's.
        /// </summary>
        public PageModeOptions PDFPageMode
        {
            get { return (PageModeOptions)Pdf.PageMode; }
            set { Pdf.PageMode = (PdfPageMode)value; }
        }

        /// <summary>
        /// The page mode a viewer takes when it leaves full-screen mode.
        /// </summary>
        public NonFullScreenModeOptions NonFullScreenPageMode
        {
            get
            {
                string name = Preferences.Elements.GetName("/NonFullScreenPageMode");
                // A missing or unrecognised name reads as UseNone.
                return name == "/UseOutlines" ? NonFullScreenModeOptions.UseOutlines : name == "/UseThumbs" ? NonFullScreenModeOptions.UseThumbs : NonFullScreenModeOptions.UseNone;
            }
            // The enum names match the PDF names, so UseThumbs is written as /UseThumbs.
            set { Preferences.Elements.SetName("/NonFullScreenPageMode", "/" + value); }
        }

        public PageLayoutOptions PDFPageLayout
        {
            // The cast relies on these four values matching PDFsharp's first four layouts, in the
            // same order.
            get { return (PageLayoutOptions)Pdf.PageLayout; }
            set { Pdf.PageLayout = (PdfPageLayout)value; }
        }

        public bool HideToolbar
        {
            // A missing entry reads as false.
            get { return Preferences.Elements.GetBoolean("/HideToolbar"); }
            set { Preferences.Elements.SetBoolean("/HideToolbar", value); }
        }

        public bool HideMenubar
        {
            get { return Preferences.Elements.GetBoolean("/HideMenubar"); }
            set { Preferences.Elements.SetBoolean("/HideMenubar", value); }
        }

        public bool HideWindowUI
        {
            get { return Preferences.Elements.GetBoolean("/HideWindowUI"); }
            set { Preferences.Elements.SetBoolean("/HideWindowUI", value); }
        }

        public bool FitWindow
        {
            get { return Preferences.Elements.GetBoolean("/FitWindow"); }
            set { Preferences.Elements.SetBoolean("/FitWindow", value); }
        }

        public bool CenterWindow
        {
            get { return Preferences.Elements.GetBoolean("/CenterWindow"); }
            set { Preferences.Elements.SetBoolean("/CenterWindow", value); }
        }

        /// <summary>
        /// Saves the document with these settings.
        /// </summary>
        public void SaveOpenSettings(string output)
        {
            // The setters already wrote into the catalog, so this is an ordinary save, and it
            // includes XMP when that was set.
            document.Save(output);
        }
    }
}
