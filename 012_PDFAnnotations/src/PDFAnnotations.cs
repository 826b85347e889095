using System;
using System.Collections.Generic;
using Welsavex.PDF;

namespace PDFAnnotations
{
    internal class PDFAnnotations
    {
        //This function adds rubberstamp, squiggly, link and square annotations on a PDF

        static void Main(string[] args)
        {
            PDFToolkit.LicenseKey = "YOUR_LICENSE_KEY"; //Please Set your licence key here


            // Relative paths resolve against the current working directory, not the executable's
            // folder.
            string file = "..\\documents\\source\\image_pdf.pdf"; //Set an input file path
            string output = "..\\documents\\output\\pdfannotations.pdf"; //Set an output file path

            // This one rectangle is shared by all five annotations, so each sits at the same
            // coordinates on its own page.
            PDFRectangle pdfRectangle = new PDFRectangle(10, 10, 400, 50);


            //Creates a rubber stamp annotation
            PDFAnnotation pdfStampAnnotation = new PDFAnnotation(PDFAnnotationType.PDF_RUBBER_STAMP_ANNOTS, pdfRectangle, "PDF Tookit", PDFRubberStampImages.NotForPublicRelease);

            //Creates a second rubber stamp annotation
            PDFAnnotation pdfStampAnnotation1 = new PDFAnnotation(PDFAnnotationType.PDF_RUBBER_STAMP_ANNOTS, pdfRectangle, "PDF Tookit", PDFRubberStampImages.NotApproved);

            //Creates a squiggly line on the given coordinate
            PDFAnnotation pdfAnnotation = new PDFAnnotation(PDFAnnotationType.PDF_SQUIGGLY_ANNOTS, pdfRectangle, "PDF Tookit");

            //Creates a link annotation on the PDF
            PDFAnnotation pdflink = new PDFAnnotation(PDFAnnotationType.PDF_LINK_ANNOTS, pdfRectangle, "PDF Tookit");

            //Creates a square annotation on the document 
            PDFAnnotation pdfsquare = new PDFAnnotation(PDFAnnotationType.PDF_LINE_ANNOTS, pdfRectangle, "PDF Tookit", PDFAnnotationLineSubtypes.SQUARE);

            //Creates a dictionary of page number and annotations 

            Dictionary<int, PDFAnnotation> Annots = new Dictionary<int, PDFAnnotation>();


            //Sets the link url
            pdflink.LinkURL = "https://www.pdftools.example/en/pdftoolkit.asp";
            // Colours must be set before AddAnotations runs, because the file is saved inside that
            // call.
            pdflink.AnnotationColor = PDFColor.RED;
            pdfAnnotation.AnnotationColor = PDFColor.BLUE;


            //Adds annotations to the dictionary
            Annots.Add(1, pdfStampAnnotation);
            // The dictionary key is the page number, so each page gets at most one annotation.
            // Adding a second one under the same page number throws.
            Annots.Add(2, pdfStampAnnotation1);
            Annots.Add(3, pdfAnnotation);
            Annots.Add(5, pdflink);
            Annots.Add(6, pdfsquare);


            //Calls the utility function to add annotations to the given document
            AddAnotations(file, output, Annots);
        }

        //Add annotation and save the PDF document

        public static void AddAnotations(string file, string output, Dictionary<int, PDFAnnotation> annotaions)
        {
            // Any exception here, whether from opening, adding to a page or saving, is caught and its
            // message printed; a failed run may leave no output file. Close is skipped when an
            // earlier step throws.
            try
            {
                //Creates a new PDFDocument object 
                PDFDocument pdfDocument = new PDFDocument(file);

                //Gets the dictionary keys
                var pages =annotaions.Keys;

                //Enumerates the page numbers
                foreach (var page in pages) 
                {
                    //Adds the given annotation to the document
                    pdfDocument.GetPage(page).AddAnnotation(annotaions[page], pdfDocument);
                }

                //Saves to the document

                pdfDocument.Save(output);


                //Closes the document

                pdfDocument.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

    }
}
