/*
 * Embeds files into a PDF and then extracts the embedded files to a folder. Main builds attachment
 * items from source files, then saves the input PDF with one attachment and again with a list of
 * four, both to the same output path. Extraction runs last and reads that output path, so it
 * depends on the saves finishing first.
 */
using System.Collections.Generic;
using Welsavex.PDF;
namespace PDFAttachments
{
    class PDFAttachments
    {
        static void Main(string[] args)
        {
            // Intialize the license key - Please ensure you use and use actual license key 
            PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY";  

            string fileInput = @"..\documents\source\image_pdf.pdf";
            string folderOutput =  @"..\documents\output\extract\\";
            string fileOutput = @"..\documents\output\attachment.pdf";
            
            
            //Add Attachment
            PDFAttachmentItem att1 = new PDFAttachmentItem(@"..\documents\source\cookbook.pdf");
            PDFAttachmentItem att2 = new PDFAttachmentItem(@"..\documents\source\csv_input.csv");
            PDFAttachmentItem att3 = new PDFAttachmentItem(@"..\documents\source\stampFile.png");
            PDFAttachmentItem att4 = new PDFAttachmentItem(@"..\documents\source\xmp.xml");

            AddPDFAttchment(att1, fileInput,fileOutput);

            List<PDFAttachmentItem> attachments = new List<PDFAttachmentItem>();
            attachments.Add(att1);
            attachments.Add(att2);
            attachments.Add(att3);
            attachments.Add(att4);

            // This call reopens the original input, not the first result, so att1 is included in
            // the list for it to appear in this later save.
            AddPDFAttchment(attachments, fileInput,fileOutput);

            //Get Attachment
            GetPDFAttchment(folderOutput,fileOutput); 
          
        }


        public static void AddPDFAttchment(List<PDFAttachmentItem> attachments, string inputFile,string ouptut)
        {
            PDFDocument doc = new PDFDocument(inputFile);

            doc.EmbedPDFAttachments(attachments);
            doc.Save(ouptut);

        }
        public static void AddPDFAttchment(PDFAttachmentItem attachments, string inputFile, string ouptut)
        {
            PDFDocument doc = new PDFDocument(inputFile);

            doc.EmbedPDFAttachment(attachments);
            doc.Save(ouptut);

        }

        public static void GetPDFAttchment(string outputFolder, string inputfile)
        {
            PDFDocument doc = new PDFDocument(inputfile);
            // Reads from the path the saves wrote to, so it sees what the later save produced.
            doc.ExtractAttachment(outputFolder);
        }
    }
}
