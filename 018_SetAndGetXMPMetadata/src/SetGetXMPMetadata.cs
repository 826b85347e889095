/*
 * Loads an XML file, stores it as XMP metadata in a PDF saved under a new path, then reopens that
 * saved PDF and prints its XMP metadata. Both steps reuse the static doc field and print any
 * exception's message instead of rethrowing, so the read step still runs if the write step failed.
 */
using System;
using System.Xml;
using Welsavex.PDF;

namespace SetAndGetXMPMetadata
{
    class SetGetXMPMetadata
    {
        /// <summary>
        /// Each step overwrites this with a newly opened document.
        /// </summary>
        private static PDFDocument doc;
        static void Main(string[] args)
        {
            //Adding license - Usage required for evaluation purpose
            PDFToolkit.LicenseKey = "Adding your license key here";

            // These relative paths resolve against the process working directory.
            string inputFile = "..\\documents\\source\\releasenotes.pdf";
            string outputFile = "..\\documents\\output\\releasenotes_xmp.pdf";
            string xmpXML = "..\\documents\\source\\xmp.xml";

            //Set XMP
            SetXMP(inputFile, outputFile, xmpXML);

            //Get XMP
            GetXMP(outputFile);
        }

        private static void SetXMP(string input, string output, string xmlXmp)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Loading the XML first means malformed XML aborts the step before the PDF is
                // opened.
                xmlDoc.Load(xmlXmp);
                doc = new PDFDocument(input);
                doc.SetXMPMetadata(xmlDoc);
                doc.Save(output);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private static void GetXMP(string inputFile)
        {
            try
            {
                doc = new PDFDocument(inputFile);
                string xmp = doc.GetXMPMetadata();
                Console.WriteLine(xmp);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
