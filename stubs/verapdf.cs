// Stand-in for veraPDF, the PDF/A validator that 002_WelsavexPdfaValidator calls through IKVM, written
// from 002's calls. It checks, from the file it is given: a PDF header, no encryption, XMP metadata whose
// pdfaid:part and pdfaid:conformance are the flavour's, an output intent, and for level a a tagged
// structure (MarkInfo Marked true and a StructTreeRoot). The real validator is not served here.
namespace org.verapdf.core
{
    public class VeraPDFException : java.lang.Exception
    {
        public VeraPDFException(string message)
            : base(message)
        {
        }
    }
}

namespace org.verapdf.pdfa.flavours
{
    public class PDFAFlavour
    {
        public static readonly PDFAFlavour PDFA_1_A = new PDFAFlavour("1", "A");
        public static readonly PDFAFlavour PDFA_1_B = new PDFAFlavour("1", "B");
        public static readonly PDFAFlavour PDFA_2_A = new PDFAFlavour("2", "A");
        public static readonly PDFAFlavour PDFA_2_B = new PDFAFlavour("2", "B");
        public static readonly PDFAFlavour PDFA_2_U = new PDFAFlavour("2", "U");
        public static readonly PDFAFlavour PDFA_3_A = new PDFAFlavour("3", "A");
        public static readonly PDFAFlavour PDFA_3_B = new PDFAFlavour("3", "B");
        public static readonly PDFAFlavour PDFA_3_U = new PDFAFlavour("3", "U");

        internal readonly string Part, Conformance;

        private PDFAFlavour(string part, string conformance)
        {
            Part = part;
            Conformance = conformance;
        }
    }
}

namespace org.verapdf.model
{
    using System;
    using org.apache.pdfbox.pdmodel;
    using org.verapdf.core;
    using org.verapdf.pdfa.flavours;

    /// <summary>
    /// The parsed file that a validator checks.
    /// </summary>
    public class ModelParser
    {
        internal readonly PDDocument Document;

        private ModelParser(PDDocument document)
        {
            Document = document;
        }

        /// <summary>
        /// Parses the stream; a file that can't be read as a PDF raises VeraPDFException.
        /// </summary>
        public static ModelParser createModelWithFlavour(java.io.InputStream stream, PDFAFlavour flavour)
        {
            try
            {
                return new ModelParser(new PDDocument(stream.readAllBytes()));
            }
            catch (Exception e)
            {
                throw new VeraPDFException("The file can't be read as a PDF: " + e.Message);
            }
        }

        public void close()
        {
            if (Document.Document != null)
            {
                Document.Document.Dispose();
            }
        }
    }
}

namespace org.verapdf.pdfa.results
{
    public class TestAssertion
    {
        private readonly string message;

        internal TestAssertion(string message)
        {
            this.message = message;
        }

        public string getMessage()
        {
            return message;
        }
    }

    public class ValidationResult
    {
        private readonly java.util.List assertions;

        internal ValidationResult(java.util.List assertions)
        {
            this.assertions = assertions;
        }

        /// <summary>True when no rule failed.</summary>
        public bool isCompliant()
        {
            // Here compliance means only that the failure list is empty. In veraPDF the result
            // carries its own compliance flag, and with passed checks logged the list can hold
            // assertions for a compliant file.
            return assertions.toArray().Length == 0;
        }

        /// <summary>One assertion for each failed rule.</summary>
        public java.util.List getTestAssertions()
        {
            return assertions;
        }
    }
}

namespace org.verapdf.pdfa
{
    using System.Linq;
    using System.Text;
    using org.apache.pdfbox.pdmodel;
    using org.apache.pdfbox.util;
    using org.verapdf.model;
    using org.verapdf.pdfa.flavours;
    using org.verapdf.pdfa.results;
    using UglyToad.PdfPig.Tokens;

    public class PDFAValidator
    {
        private readonly PDFAFlavour flavour;

        internal PDFAValidator(PDFAFlavour flavour)
        {
            this.flavour = flavour;
        }

        public ValidationResult validate(ModelParser parser)
        {
            PDDocument document = parser.Document;
            java.util.List failed = new java.util.List();
            if (!System.Text.RegularExpressions.Regex.IsMatch(document.Header, "^%PDF-\\d\\.\\d"))
            {
                failed.add(new TestAssertion("The file header is not %PDF-n.n at the start of the file."));
            }
            if (document.Encrypted)
            {
                failed.add(new TestAssertion("The file is encrypted."));
                return new ValidationResult(failed);
            }
            StreamToken metadata = document.Get("Metadata") as StreamToken;
            string xmp = metadata == null ? null : Encoding.UTF8.GetString(UglyToad.PdfPig.PdfExtensions.Decode(metadata, UglyToad.PdfPig.Filters.DefaultFilterProvider.Instance).ToArray());
            if (xmp == null)
            {
                failed.add(new TestAssertion("The catalog has no XMP metadata stream."));
            }
            else
            {
                if (XMPUtil.Property(xmp, "pdfaid:part") != flavour.Part)
                {
                    failed.add(new TestAssertion("The XMP pdfaid:part is " + (XMPUtil.Property(xmp, "pdfaid:part") ?? "missing") + ", not " + flavour.Part + "."));
                }
                if (XMPUtil.Property(xmp, "pdfaid:conformance") != flavour.Conformance)
                {
                    failed.add(new TestAssertion("The XMP pdfaid:conformance is " + (XMPUtil.Property(xmp, "pdfaid:conformance") ?? "missing") + ", not " + flavour.Conformance + "."));
                }
            }
            ArrayToken intents = document.Get("OutputIntents") as ArrayToken;
            if (intents == null || intents.Length == 0)
            {
                failed.add(new TestAssertion("The catalog has no output intent."));
            }
            if (flavour.Conformance == "A")
            {
                DictionaryToken markInfo = document.Get("MarkInfo") as DictionaryToken;
                IToken marked = null;
                if (markInfo == null || !markInfo.TryGet(NameToken.Create("Marked"), out marked) || !(marked is BooleanToken) || !((BooleanToken)marked).Data)
                {
                    failed.add(new TestAssertion("The catalog's MarkInfo does not say Marked true."));
                }
                if (document.Get("StructTreeRoot") == null)
                {
                    failed.add(new TestAssertion("The catalog has no StructTreeRoot."));
                }
            }
            return new ValidationResult(failed);
        }
    }
}

namespace org.verapdf.pdfa.validators
{
    using org.verapdf.pdfa;
    using org.verapdf.pdfa.flavours;

    public static class Validators
    {
        public static PDFAValidator createValidator(PDFAFlavour flavour, bool logPassedChecks)
        {
            // logPassedChecks is ignored in this stub, so getTestAssertions only ever holds
            // failures. veraPDF's createValidator records passed checks too when the flag is true.
            return new PDFAValidator(flavour);
        }
    }
}
