using System;
using System.Reflection;
using PdfSharp.Pdf.Security;

namespace Welsavex.PDF
{
    /// <summary>
    /// What a reader of an encrypted document may do; all allowed when new.
    /// </summary>
    public class PDFPermission
    {
        public bool AllowAssembly { get; set; } = true;

        public bool AllowDegradedPrinting { get; set; } = true;

        public bool AllowExtractContents { get; set; } = true;

        public bool AllowExtractForAccessibility { get; set; } = true;

        public bool AllowFillInForm { get; set; } = true;

        public bool AllowModifyAnnotations { get; set; } = true;

        public bool AllowModifyContents { get; set; } = true;

        public bool AllowPrinting { get; set; } = true;
    }

    /// <summary>
    /// Encrypts documents with passwords and permissions, and reads the permissions back.
    /// </summary>
    public class PDFSecurity
    {
        // The permission bits of the /P entry (PDF 32000-1, table 22).
        private const int Print = 1 << 2, Modify = 1 << 3, Extract = 1 << 4, Annotate = 1 << 5, FillIn = 1 << 8, Accessibility = 1 << 9, Assemble = 1 << 10, HighQualityPrint = 1 << 11;

        /// <summary>
        /// The permissions given; none means all allowed.
        /// </summary>
        public PDFPermission Permission { get; set; }

        public string OwnerPassword { get; set; }

        public string UserPassword { get; set; }

        /// <summary>
        /// Writes an encrypted copy of the document with the passwords and permissions.
        /// </summary>
        public void SecurePDF(PDFDocument document, string output)
        {
            PDFPermission permission = Permission ?? new PDFPermission();
            PdfSecuritySettings settings = document.Document.SecuritySettings;
            settings.UserPassword = UserPassword ?? string.Empty;
            settings.OwnerPassword = OwnerPassword ?? string.Empty;
            // Degraded printing is printing without the high-quality bit.
            settings.PermitPrint = permission.AllowPrinting || permission.AllowDegradedPrinting;
            settings.PermitFullQualityPrint = permission.AllowPrinting;
            settings.PermitModifyDocument = permission.AllowModifyContents;
            settings.PermitExtractContent = permission.AllowExtractContents;
            settings.PermitAnnotations = permission.AllowModifyAnnotations;
            settings.PermitFormsFill = permission.AllowFillInForm;
            settings.PermitAssembleDocument = permission.AllowAssembly;
            // PDFsharp has no setting for the accessibility bit: it is set on the handler's permissions.
            PropertyInfo permissions = typeof(PdfStandardSecurityHandler).GetProperty("Permissions", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            uint bits = Convert.ToUInt32(permissions.GetValue(document.Document.SecurityHandler));
            bits = permission.AllowExtractForAccessibility ? bits | Accessibility : bits & ~(uint)Accessibility;
            permissions.SetValue(document.Document.SecurityHandler, Enum.ToObject(permissions.PropertyType, bits));
            document.Save(output);
        }

        /// <summary>
        /// The permissions of an opened document: all allowed when it is not encrypted.
        /// </summary>
        public PDFPermission ReadPDFSecurity(PDFDocument document)
        {
            PdfStandardSecurityHandler handler = document.Document.SecurityHandler;
            if (handler == null || !handler.Elements.ContainsKey("/P"))
            {
                return new PDFPermission();
            }
            int bits = handler.Elements.GetInteger("/P");
            return new PDFPermission
            {
                AllowPrinting = (bits & Print) != 0 && (bits & HighQualityPrint) != 0,
                AllowDegradedPrinting = (bits & Print) != 0,
                AllowModifyContents = (bits & Modify) != 0,
                AllowExtractContents = (bits & Extract) != 0,
                AllowModifyAnnotations = (bits & Annotate) != 0,
                AllowFillInForm = (bits & FillIn) != 0,
                AllowExtractForAccessibility = (bits & Accessibility) != 0,
                AllowAssembly = (bits & Assemble) != 0,
            };
        }
    }
}
