/*
 * Applies one of four edits to a single PDF and writes the result as a new file:
 * document-information metadata, security permissions and passwords, an XMP packet loaded from an
 * XML file, or viewer open settings. ProcessFile checks the extension and dispatches on the exact,
 * case-sensitive Operation string to one private handler. Each handler builds the output path from
 * the OutputFile template by replacing %filename with the input's base name under TargetFolder. It
 * then opens the document with Password when one is given, and closes it after saving. Each
 * handler writes its default template back into the shared arguments object, so later files
 * processed with the same object reuse it. Failures print the exception message and end the
 * process with exit code 1 unless OnErrorContinue is set.
 */
using System;
using System.Linq;
using Welsavex.PDF;
using System.IO;

namespace PDFToolkitCMD
{
    class SecurityMetadataHandler
    {
        public static void ProcessFile(string input, PDFToolkitArguements toolkitArgs)
        {
            // Any extension containing "pdf" in any case passes, so "report.PDF" is accepted. A
            // rejected input either stops the whole process or, with OnErrorContinue set, is
            // skipped right after the message.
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
            // Operation is matched exactly, so "addmetadata" or an unknown value falls through and
            // the file is left untouched without any message.
            switch (toolkitArgs.Operation)
            {
                case "AddMetadata":
                    DoMetadata(input, toolkitArgs);
                    break;
                case "AddPermission":
                    DoSecurity(input, toolkitArgs);
                    break;
                case "AddXMP":
                    DoXMP(input, toolkitArgs);
                    break;
                case "AddOpenSettings":
                    DoSettings(input, toolkitArgs);
                    break;

            }



        }

        private static void DoSecurity(string input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                // The default is stored in toolkitArgs rather than a local, so it persists for
                // every following file. It keeps the %filename token, so each input still gets its
                // own name; for example "invoice.pdf" becomes "invoice_permission.pdf" in
                // TargetFolder.
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_permission.pdf";
                }
                var outFile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                var pdfSecurity = new PDFSecurity();
                PDFDocument doc;
                // Every name found in Permissions switches that right off on a new PDFPermission,
                // and rights not named keep the PDFPermission defaults. When Permissions is null,
                // no permission object is assigned to pdfSecurity at all.
                if (toolkitArgs.Permissions != null)
                {
                    var permission = new PDFPermission();
                    if (toolkitArgs.Permissions.Contains("AllowAssembly"))
                    {
                        permission.AllowAssembly = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowDegradedPrinting"))
                    {
                        permission.AllowDegradedPrinting = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowExtractContents"))
                    {
                        permission.AllowExtractContents = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowExtractForAccessibility"))
                    {
                        permission.AllowExtractForAccessibility = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowFillInForm"))
                    {
                        permission.AllowFillInForm = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowModifyAnnotations"))
                    {
                        permission.AllowModifyAnnotations = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowModifyContents"))
                    {
                        permission.AllowModifyContents = false;
                    }
                    if (toolkitArgs.Permissions.Contains("AllowPrinting"))
                    {
                        permission.AllowPrinting = false;
                    }
                    pdfSecurity.Permission = permission;
                }
                // A null Password opens the file with the one-argument constructor; any other
                // value, including an empty string, goes to the password overload.
                if (toolkitArgs.Password == null)
                {
                    doc = new PDFDocument(input);
                }
                else
                {
                    doc = new PDFDocument(input, toolkitArgs.Password);
                }
                // Both passwords are copied as they are, even when null, before SecurePDF writes
                // the secured copy to outFile.
                pdfSecurity.OwnerPassword = toolkitArgs.OwnerPassword;
                pdfSecurity.UserPassword = toolkitArgs.UserPassword;
                pdfSecurity.SecurePDF(doc, outFile);
                doc.Close();
            }
            catch (Exception ex)
            {
                // Any exception from opening, securing or writing lands here. The message is
                // printed and the job stops with exit code 1, unless OnErrorContinue lets the
                // caller move on to the next file.
                Console.WriteLine(ex.Message);
                if (!toolkitArgs.OnErrorContinue)
                {
                    Console.WriteLine("Halting Job Because Continue On Error is set to false");
                    Environment.Exit(1);
                }
            }
        }

        private static void DoMetadata(string input,PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_metadata.pdf";
                }
                var outFile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));

                // With no Metadata text the method opens nothing and writes no output, although
                // the default OutputFile has already been stored.
                if (!string.IsNullOrEmpty(toolkitArgs.Metadata))
                {
                    var infoDic = new PDFDocumentInformation();
                    // Metadata is a semicolon-separated list of key:value pairs, for example
                    // "Author:Team A;Title:Quarterly Report;Keywords:a:b".
                    var metaArray = toolkitArgs.Metadata.Split(';');
                    foreach (var mdata in metaArray)
                    {
                        // Keys are recognised by a case-insensitive prefix of the trimmed entry.
                        // The value is everything after the first colon, untrimmed and including
                        // any later colons: "Keywords:a:b" gives "a:b", and " Title: Report" gives
                        // " Report". A known key with no colon makes index [1] throw, which aborts
                        // the whole file through the catch. Entries with other keys are ignored,
                        // and a repeated key keeps its last value.
                        if (mdata.ToLower().Trim().StartsWith("author"))
                        {
                            infoDic.Author = mdata.Split(new[] { ':' }, 2)[1];
                        }
                        if (mdata.ToLower().Trim().StartsWith("title"))
                        {
                            infoDic.Title = mdata.Split(new[] { ':' }, 2)[1];
                        }
                        if (mdata.ToLower().Trim().StartsWith("subject"))
                        {
                            infoDic.Subject = mdata.Split(new[] { ':' }, 2)[1];
                        }
                        if (mdata.ToLower().Trim().StartsWith("creator"))
                        {
                            infoDic.Creator = mdata.Split(new[] { ':' }, 2)[1];
                        }
                        if (mdata.ToLower().Trim().StartsWith("keywords"))
                        {
                            infoDic.Keywords = mdata.Split(new[] { ':' }, 2)[1];
                        }
                        if (mdata.ToLower().Trim().StartsWith("producer"))
                        {
                            infoDic.Producer = mdata.Split(new[] { ':' }, 2)[1];
                        }
                    }
                    // The information dictionary is fully built before the input is opened, so a
                    // parse failure never opens the document.
                    PDFDocument doc;
                    if (toolkitArgs.Password == null)
                    {
                        doc = new PDFDocument(input);
                    }
                    else
                    {
                        doc = new PDFDocument(input, toolkitArgs.Password);
                    }
                    doc.SetDocumentInformation(infoDic);
                    doc.Save(outFile);
                    doc.Close();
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

        private static void DoSettings(string input, PDFToolkitArguements toolkitArgs)
        {
            try
            {
                if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
                {
                    toolkitArgs.OutputFile = "%filename_setting.pdf";
                }
                var outFile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
                // Without OpenSettings the method returns without opening the input or writing
                // outFile.
                if (!string.IsNullOrEmpty(toolkitArgs.OpenSettings))
                {
                    PDFDocument doc;
                    if (toolkitArgs.Password == null)
                    {
                        doc = new PDFDocument(input);
                    }
                    else
                    {
                        doc = new PDFDocument(input, toolkitArgs.Password);
                    }
                    // Output is written through this settings object rather than doc.Save, and doc
                    // is closed only after SaveOpenSettings returns.
                    var settings = new PDFDocumentOpenSetting(doc);
                    // OpenSettings is a semicolon-separated list of flag names such as
                    // "PageLayoutOneColumn;HideToolbar;FitWindow". Each entry is lowercased and
                    // compared whole without trimming, so " HideToolbar" with a leading space
                    // matches nothing, and unknown names are ignored.
                    var settingsArray = toolkitArgs.OpenSettings.Split(';');
                    foreach (var setting in settingsArray)
                    {
                        // Later entries override earlier ones for the same property; for example
                        // "PageLayoutSinglePage;PageLayoutOneColumn" leaves ONE_COLUMN. The
                        // boolean flags can only be turned on here, and anything not listed keeps
                        // the PDFDocumentOpenSetting default.
                        if (setting.ToLower() == "pagelayoutsinglepage")
                        {
                            settings.PDFPageLayout = PageLayoutOptions.SINGLE_PAGE;
                        }
                        if (setting.ToLower() == "pagelayoutonecolumn")
                        {
                            settings.PDFPageLayout = PageLayoutOptions.ONE_COLUMN;
                        }
                        if (setting.ToLower() == "pagelayouttwocolumnleft")
                        {
                            settings.PDFPageLayout = PageLayoutOptions.TWO_COLUMN_LEFT;
                        }
                        if (setting.ToLower() == "pagelayouttwocolumnright")
                        {
                            settings.PDFPageLayout = PageLayoutOptions.TWO_COLUMN_RIGHT;
                        }
                        if (setting.ToLower() == "pagemodeusenone")
                        {
                            settings.PDFPageMode = PageModeOptions.USE_NONE;
                        }
                        if (setting.ToLower() == "pagemodeuseoutlines")
                        {
                            settings.PDFPageMode = PageModeOptions.USE_OUTLINES;
                        }
                        if (setting.ToLower() == "pagemodeusethumbs")
                        {
                            settings.PDFPageMode = PageModeOptions.USE_THUMBS;
                        }
                        if (setting.ToLower() == "pagemodefullscreen")
                        {
                            settings.PDFPageMode = PageModeOptions.FULL_SCREEN;
                        }
                        if (setting.ToLower() == "hidetoolbar")
                        {
                            settings.HideToolbar = true;
                        }
                        if (setting.ToLower() == "hidemenubar")
                        {
                            settings.HideMenubar = true;
                        }
                        if (setting.ToLower() == "hidewindowui")
                        {
                            settings.HideWindowUI = true;
                        }
                        if (setting.ToLower() == "fitwindow")
                        {
                            settings.FitWindow = true;
                        }
                        if (setting.ToLower() == "centerwindow")
                        {
                            settings.CenterWindow = true;
                        }
                        // These entries write NonFullScreenPageMode, a property separate from
                        // PDFPageMode, so one list can set both.
                        if (setting.ToLower() == "nonfullscreenpagemodeusenone")
                        {
                            settings.NonFullScreenPageMode = NonFullScreenModeOptions.UseNone;
                        }
                        if (setting.ToLower() == "nonfullscreenpagemodeuseoutlines")
                        {
                            settings.NonFullScreenPageMode = NonFullScreenModeOptions.UseOutlines;
                        }
                        if (setting.ToLower() == "nonfullscreenpagemodeusethumbs")
                        {
                            settings.NonFullScreenPageMode = NonFullScreenModeOptions.UseThumbs;
                        }
                    }
                    settings.SaveOpenSettings(outFile);
                    doc.Close();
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

        private static void DoXMP(string input,PDFToolkitArguements toolkitArgs)
        {
            string outFile;
            if (string.IsNullOrEmpty(toolkitArgs.OutputFile))
            {
                toolkitArgs.OutputFile = "%filename_xmp.pdf";
            }
            // The output path is resolved before the try block, so an exception from Path.Combine
            // here is not handled by the catch below.
            outFile = Path.Combine(toolkitArgs.TargetFolder, toolkitArgs.OutputFile.Replace("%filename", Path.GetFileNameWithoutExtension(input)));
            try
            {
                // A missing or nonexistent XmpFile ends the process with exit code 1 even when
                // OnErrorContinue is set, because Environment.Exit is called directly rather than
                // through the catch.
                if (string.IsNullOrEmpty(toolkitArgs.XmpFile))
                {
                    Console.WriteLine("Sorry, there was no XmpFile provided, exiting...");
                    Environment.Exit(1);
                }

                if (!File.Exists(toolkitArgs.XmpFile))
                {
                    Console.WriteLine("Sorry XmpFile {0}, does not exist, exiting...", toolkitArgs.XmpFile);
                    Environment.Exit(1);
                }

                // The XMP file must be well-formed XML. XmlDocument.Load throws otherwise, and the
                // catch reports it before any PDF is opened.
                var xdoc = new System.Xml.XmlDocument();
                xdoc.Load(toolkitArgs.XmpFile);
                PDFDocument doc;
                if (toolkitArgs.Password == null)
                {
                    doc = new PDFDocument(input);
                }
                else
                {
                    doc = new PDFDocument(input, toolkitArgs.Password);
                }
                doc.SetXMPMetadata(xdoc);
                doc.Save(outFile);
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
