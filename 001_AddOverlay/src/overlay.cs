using Welsavex.PDF;
namespace AddOverlay
{
	class Overlay
	{
		static void Main(string[] args)
		{
			// Set License Key
			PDFToolkit.LicenseKey = "licensekey";

			// Create PDFDocument object to load base document 
			PDFDocument doc1 = new PDFDocument("..\\documents\\source\\releasenotes.pdf");

			// Create PDFDocument object to load overlay document 
			PDFDocument doc2 = new PDFDocument("..\\documents\\source\\image_pdf.pdf");

			// Create PDFOverlay object using both documents. doc2 is applied as an overlay to doc1
			PDFOverlay overlay = new PDFOverlay(doc1, doc2);

			// Apply overlay and save the new document 
			overlay.ApplyOverlay(@"..\documents\output\overlay_output.pdf");
		}
	}
}
