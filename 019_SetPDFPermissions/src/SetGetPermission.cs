/*
 * Builds a set of permission flags and two passwords, writes a secured copy of a source PDF, then
 * opens that copy and prints the permissions read from it. Main must call SetSecurity before
 * ReadPDFSecurity, because the read opens the output file that SetSecurity writes. One PDFSecurity
 * object carries both the flags and the passwords into SecurePDF.
 */
using System;

using Welsavex.PDF;

namespace SetPDFPermissions
{
    class SetGetPermission
    {
        static void Main(string[] args)
        {
            //LicenseKey
            PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY";

            string inputPdfFilePath = @"..\documents\source\releasenotes.pdf";
            string outputPdfFilePath = @"..\documents\output\security.pdf";

            // Extraction, content and annotation changes and form filling are set to false here,
            // while assembly, printing, degraded printing and extraction for accessibility are set
            // to true.
            PDFPermission permissions = new PDFPermission();
            permissions.AllowExtractContents = false;
            permissions.AllowModifyContents = false;
            permissions.AllowAssembly = true;
            permissions.AllowDegradedPrinting = true;
            permissions.AllowExtractForAccessibility = true;
            permissions.AllowFillInForm = false;
            permissions.AllowModifyAnnotations = false;
            permissions.AllowPrinting = true;

            // The owner and user passwords differ, and only the user password is later handed to
            // ReadPDFSecurity.
            PDFSecurity security = new PDFSecurity();
            security.Permission = permissions;
            security.OwnerPassword = "myOwnerPassword";
            security.UserPassword = "myPassword";

            SetSecurity(inputPdfFilePath, outputPdfFilePath, security);
            // Reads back the file just written, using the user password set above.
            ReadPDFSecurity(outputPdfFilePath, "myPassword");
        }

        public static void ReadPDFSecurity(string input, string password)
        {
            PDFDocument doc = null;
            // The first attempt opens the file with no password, so a file that needs none is read
            // without a retry.
            try
            {
                doc = new PDFDocument(input);
            }
            catch (Exception ex)
            {
                // Only this exact message leads to a retry with the password; any other failure
                // ends the read here.
                if (ex.Message == "Cannot decrypt PDF, the password is incorrect")
                {
                    doc = new PDFDocument(input, password);
                }
                else
                {
                    Console.WriteLine("Cannot Open PDF");
                    return;
                }
            }

            // This fresh PDFSecurity is used only to call ReadPDFSecurity, which is given the
            // opened document.
            PDFSecurity secure = new PDFSecurity();

            PDFPermission permisson = secure.ReadPDFSecurity(doc);

            // Placeholders {0} to {8} take the nine arguments in the order they are listed.
            Console.WriteLine("AllowAssembly = {0}, AllowModifyContents = {1},AllowDegradedPrinting = {2}, AllowExtractContents = {3},AllowExtractForAccessibility = {4}, AllowFillInForm = {5},AllowModifyAnnotations = {6}, AllowModifyContents = {7}, AllowPrinting = {8}.", permisson.AllowAssembly, permisson.AllowModifyContents, permisson.AllowDegradedPrinting, permisson.AllowExtractContents, permisson.AllowExtractForAccessibility, permisson.AllowFillInForm, permisson.AllowModifyAnnotations, permisson.AllowModifyContents, permisson.AllowPrinting);
        }

        public static void SetSecurity(string input, string output, PDFSecurity security)
        {
            // Any exception from opening or securing is caught and its message printed, so the
            // caller goes on to the read.
            try
            {
                // The source is opened without a password before SecurePDF writes the secured copy
                // to the output path.
                PDFDocument doc = new PDFDocument(input);

                security.SecurePDF(doc, output);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
