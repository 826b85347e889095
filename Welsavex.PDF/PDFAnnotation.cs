/*
 * Describes page annotations and writes them into a PDFsharp document. A PDFAnnotation holds a
 * type, a rectangle in points, its contents text and extras for some types; CreateDictionary turns
 * these into an annotation dictionary. PDFPage.AddAnnotation registers that dictionary as an
 * indirect object of the document and puts its reference in the page's /Annots array, creating the
 * array for the page's first annotation.
 */
using PdfSharp.Pdf;

namespace Welsavex.PDF
{
    public enum PDFAnnotationType
    {
        PDF_RUBBER_STAMP_ANNOTS,
        PDF_SQUIGGLY_ANNOTS,
        PDF_LINK_ANNOTS,
        PDF_LINE_ANNOTS,
    }

    /// <summary>
    /// The icons of a rubber stamp annotation.
    /// </summary>
    public enum PDFRubberStampImages
    {
        NotForPublicRelease,
        NotApproved,
    }

    public enum PDFAnnotationLineSubtypes
    {
        LINE,
        SQUARE,
    }

    /// <summary>
    /// A colour, as red, green and blue from 0 to 1.
    /// </summary>
    public class PDFColor
    {
        public static readonly PDFColor RED = new PDFColor(1, 0, 0);
        public static readonly PDFColor BLUE = new PDFColor(0, 0, 1);

        /// <summary>
        /// Written as a three-number /C array in red, green, blue order.
        /// </summary>
        internal readonly double[] Components;

        private PDFColor(double red, double green, double blue)
        {
            Components = new[] { red, green, blue };
        }
    }

    /// <summary>
    /// A rectangle in points, from its bottom-left corner.
    /// </summary>
    public class PDFRectangle
    {
        /// <summary>
        /// Y is the bottom edge, and the top-right corner is found by adding Width and Height:
        /// (100, 200, 50, 20) becomes /Rect [100 200 150 220].
        /// </summary>
        internal readonly double X, Y, Width, Height;

        public PDFRectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// An annotation: its text is the annotation's contents.
    /// </summary>
    public class PDFAnnotation
    {
        internal readonly PDFAnnotationType Type;

        internal readonly PDFRectangle Rectangle;

        internal readonly string Text;

        /// <summary>
        /// Used only for rubber stamps; the other constructors leave it at NotForPublicRelease, the
        /// enum's first value.
        /// </summary>
        internal readonly PDFRubberStampImages StampImage;

        /// <summary>
        /// Used only for PDF_LINE_ANNOTS; the other constructors leave it at LINE.
        /// </summary>
        internal readonly PDFAnnotationLineSubtypes LineSubtype;

        public PDFAnnotation(PDFAnnotationType type, PDFRectangle rectangle, string text)
        {
            Type = type;
            Rectangle = rectangle;
            Text = text;
        }

        public PDFAnnotation(PDFAnnotationType type, PDFRectangle rectangle, string text, PDFRubberStampImages stampImage)
            : this(type, rectangle, text)
        {
            StampImage = stampImage;
        }

        public PDFAnnotation(PDFAnnotationType type, PDFRectangle rectangle, string text, PDFAnnotationLineSubtypes lineSubtype)
            : this(type, rectangle, text)
        {
            LineSubtype = lineSubtype;
        }

        /// <summary>
        /// The URL a link annotation opens.
        /// </summary>
        public string LinkURL { get; set; }

        public PDFColor AnnotationColor { get; set; }

        /// <summary>
        /// Builds the dictionary and its arrays in document but does not register it as an object;
        /// AddAnnotation does that.
        /// </summary>
        internal PdfDictionary CreateDictionary(PdfDocument document)
        {
            PDFRectangle r = Rectangle;
            PdfDictionary annotation = new PdfDictionary(document);
            annotation.Elements.SetName("/Type", "/Annot");
            annotation.Elements["/Rect"] = new PdfArray(document, new PdfReal(r.X), new PdfReal(r.Y), new PdfReal(r.X + r.Width), new PdfReal(r.Y + r.Height));
            annotation.Elements.SetString("/Contents", Text);
            // Flag 4 is the Print flag, so the annotation is printed with the page.
            annotation.Elements.SetInteger("/F", 4);
            if (AnnotationColor != null)
            {
                // When no colour is set, /C is left out and the viewer's default colour applies.
                annotation.Elements["/C"] = new PdfArray(document, new PdfReal(AnnotationColor.Components[0]), new PdfReal(AnnotationColor.Components[1]), new PdfReal(AnnotationColor.Components[2]));
            }
            switch (Type)
            {
                case PDFAnnotationType.PDF_RUBBER_STAMP_ANNOTS:
                    annotation.Elements.SetName("/Subtype", "/Stamp");
                    // The enum member's name is written as the icon name, for example
                    // /NotApproved.
                    annotation.Elements.SetName("/Name", "/" + StampImage);
                    break;
                case PDFAnnotationType.PDF_SQUIGGLY_ANNOTS:
                    // The one quadrilateral is the rectangle itself: for (100, 200, 50, 20) the
                    // points are 100 220, 150 220, 100 200, 150 200.
                    annotation.Elements.SetName("/Subtype", "/Squiggly");
                    // Upper-left, upper-right, lower-left, lower-right.
                    annotation.Elements["/QuadPoints"] = new PdfArray(document, new PdfReal(r.X), new PdfReal(r.Y + r.Height), new PdfReal(r.X + r.Width), new PdfReal(r.Y + r.Height), new PdfReal(r.X), new PdfReal(r.Y), new PdfReal(r.X + r.Width), new PdfReal(r.Y));
                    break;
                case PDFAnnotationType.PDF_LINK_ANNOTS:
                    annotation.Elements.SetName("/Subtype", "/Link");
                    PdfDictionary action = new PdfDictionary(document);
                    action.Elements.SetName("/S", "/URI");
                    // The link opens LinkURL through a URI action; with no LinkURL set, the action
                    // carries an empty URI.
                    action.Elements.SetString("/URI", LinkURL ?? string.Empty);
                    annotation.Elements["/A"] = action;
                    break;
                case PDFAnnotationType.PDF_LINE_ANNOTS:
                    // SQUARE draws a square annotation over the rectangle and writes no /L.
                    if (LineSubtype == PDFAnnotationLineSubtypes.SQUARE)
                    {
                        annotation.Elements.SetName("/Subtype", "/Square");
                    }
                    else
                    {
                        annotation.Elements.SetName("/Subtype", "/Line");
                        // The line runs from the bottom-left to the top-right corner: (100, 200,
                        // 50, 20) gives /L [100 200 150 220].
                        annotation.Elements["/L"] = new PdfArray(document, new PdfReal(r.X), new PdfReal(r.Y), new PdfReal(r.X + r.Width), new PdfReal(r.Y + r.Height));
                    }
                    break;
            }
            return annotation;
        }
    }

    public partial class PDFPage
    {
        /// <summary>
        /// Adds the annotation to the page.
        /// </summary>
        public void AddAnnotation(PDFAnnotation annotation, PDFDocument document)
        {
            PdfDictionary dictionary = annotation.CreateDictionary(document.Document);
            // Making it an indirect object gives it the reference that the page lists below.
            document.Document.Internals.AddObject(dictionary);
            // An existing /Annots array is extended, so earlier annotations on the page are kept.
            PdfArray annotations = Page.Elements.GetArray("/Annots");
            if (annotations == null)
            {
                annotations = new PdfArray(document.Document);
                Page.Elements["/Annots"] = annotations;
            }
            // The page holds a reference rather than the dictionary itself, so the annotation is
            // written once as its own object.
            annotations.Elements.Add(dictionary.Reference);
        }
    }
}
