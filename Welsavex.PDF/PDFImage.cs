/*
 * Turns a System.Drawing bitmap into a PDF image XObject and draws it on a page. Draw wraps JPEG
 * bytes as DCT data, or else flattens the pixels through Pixels into Flate-compressed RGB plus an
 * optional gray soft mask. It then registers the objects with the document, names the image in the
 * page's /XObject resources and appends content that places it. Load returns the bitmap, together
 * with its bytes when they are a JPEG.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Filters;

namespace Welsavex.PDF
{
    /// <summary>
    /// Places bitmaps on pages as image XObjects.
    /// </summary>
    internal static class PDFImage
    {
        /// <summary>
        /// This counter is shared by every page and document in the process, giving the names
        /// /WIm1, /WIm2 and so on in call order.
        /// </summary>
        private static int counter;

        /// <summary>
        /// Draws the image with its bottom-left corner at (x, y), width by height points, at an opacity from 0 to 1.
        /// A JPEG file's bytes (jpeg) are kept as they are; other images are stored losslessly, with their alpha as a soft mask.
        /// </summary>
        internal static void Draw(PDFPage page, Bitmap bitmap, byte[] jpeg, double x, double y, double width, double height, double opacity)
        {
            PdfDocument document = page.Document.Document;
            PdfDictionary image = new PdfDictionary(document);
            if (jpeg != null)
            {
                // The gray-or-RGB choice comes from the bitmap's flags; the JPEG data is stored
                // undecoded.
                SetImage(image, bitmap.Width, bitmap.Height, (bitmap.Flags & (int)ImageFlags.ColorSpaceGray) != 0 ? "/DeviceGray" : "/DeviceRGB", "/DCTDecode", jpeg);
            }
            else
            {
                byte[] rgb, alpha;
                bool transparent = Pixels(bitmap, out rgb, out alpha);
                SetImage(image, bitmap.Width, bitmap.Height, "/DeviceRGB", "/FlateDecode", new FlateDecode().Encode(rgb, PdfFlateEncodeMode.Default));
                if (transparent)
                {
                    PdfDictionary mask = new PdfDictionary(document);
                    SetImage(mask, bitmap.Width, bitmap.Height, "/DeviceGray", "/FlateDecode", new FlateDecode().Encode(alpha, PdfFlateEncodeMode.Default));
                    // AddObject gives the mask its reference, which /SMask then points to; the
                    // image is added the same way further down.
                    document.Internals.AddObject(mask);
                    image.Elements["/SMask"] = mask.Reference;
                }
            }
            document.Internals.AddObject(image);
            string name = "/WIm" + (++counter);
            page.AddResource("/XObject", name, image.Reference);
            string state = page.Opacity(opacity);
            // The cm matrix stretches the image's unit square to width by height at (x, y): width
            // 100 and height 50 at (10, 20) give 100 0 0 50 10 20 cm. The q and Q operators keep
            // that matrix and the opacity state from reaching later content.
            page.AppendContent("q " + state + Number(width) + " 0 0 " + Number(height) + " " + Number(x) + " " + Number(y) + " cm " + name + " Do Q\n", new System.Collections.Generic.List<Font.PDFType1Font>());
        }

        private static string Number(double value)
        {
            return PDFPageContentStream.Number(value);
        }

        private static void SetImage(PdfDictionary image, int width, int height, string colorSpace, string filter, byte[] data)
        {
            image.Elements.SetName("/Type", "/XObject");
            image.Elements.SetName("/Subtype", "/Image");
            image.Elements.SetInteger("/Width", width);
            image.Elements.SetInteger("/Height", height);
            image.Elements.SetName("/ColorSpace", colorSpace);
            image.Elements.SetInteger("/BitsPerComponent", 8);
            image.Elements.SetName("/Filter", filter);
            image.CreateStream(data);
        }

        /// <summary>
        /// The bitmap's RGB samples and alpha samples, top row first; true when any pixel is not opaque.
        /// </summary>
        private static bool Pixels(Bitmap bitmap, out byte[] rgb, out byte[] alpha)
        {
            using (Bitmap argb = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(argb))
                {
                    // Redrawing into 32bpp ARGB turns any source format, including indexed and
                    // 24-bit, into one byte layout.
                    graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                }
                BitmapData data = argb.LockBits(new Rectangle(0, 0, argb.Width, argb.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] bgra = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bgra, 0, bgra.Length);
                argb.UnlockBits(data);
                rgb = new byte[argb.Width * argb.Height * 3];
                alpha = new byte[argb.Width * argb.Height];
                bool transparent = false;
                for (int row = 0; row < argb.Height; row++)
                {
                    for (int column = 0; column < argb.Width; column++)
                    {
                        // Rows are Stride bytes apart and may be padded, while the output is
                        // packed. In an image 10 pixels wide with stride 40, row 1 column 2 reads
                        // from 48 and writes RGB at 36. Memory order is blue, green, red, alpha.
                        int source = row * data.Stride + column * 4, pixel = row * argb.Width + column;
                        rgb[pixel * 3] = bgra[source + 2];
                        rgb[pixel * 3 + 1] = bgra[source + 1];
                        rgb[pixel * 3 + 2] = bgra[source];
                        alpha[pixel] = bgra[source + 3];
                        transparent |= alpha[pixel] != 255;
                    }
                }
                return transparent;
            }
        }

        /// <summary>
        /// Loads an image from a file through a stream, as Image.FromFile doesn't take Windows paths under Mono.
        /// </summary>
        internal static Bitmap Load(string path, out byte[] jpeg)
        {
            byte[] bytes = File.ReadAllBytes(path);
            // The check looks only at the first two bytes, the JPEG start-of-image marker.
            jpeg = bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? bytes : null;
            // The stream is left open because the bitmap reads from it for as long as the bitmap
            // lives.
            return new Bitmap(new MemoryStream(bytes));
        }
    }
}
