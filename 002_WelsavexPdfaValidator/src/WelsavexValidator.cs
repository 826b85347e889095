/*
 * Checks one file against a chosen PDF/A flavour with the veraPDF library. ValidatePDFA maps a
 * numeric profile id to a flavour, opens the file, builds a parsed model for that flavour and runs
 * a validator over it. Compliance and assertion messages go into a PDFAValidationResult,
 * exceptions are rewrapped as WelsavexValidationException, and the stream and parser are closed on
 * both paths.
 */
namespace Welsavex.Pdfa.Validator
{
    using System;
    using java.io;
    using java.lang;
    using org.apache.pdfbox.util;
    using org.verapdf.core;
    using org.verapdf.model;
    using org.verapdf.pdfa;
    using org.verapdf.pdfa.flavours;
    using org.verapdf.pdfa.results;
    using org.verapdf.pdfa.validators;

    public class WelsavexValidator
    {
        public static PDFAValidationResult ValidatePDFA(int profileId, string inputfile)
        {
            // default is PDF/A-1B
            PDFAFlavour pdfaFlavour = PDFAFlavour.PDFA_1_B;

            // Ids 0 to 7 map in order to 1A, 1B, 2A, 2B, 2U, 3A, 3B and 3U; any other id, such as
            // -1 or 8, keeps the 1B default.
            switch (profileId)
            {
                case 0:
                    pdfaFlavour = PDFAFlavour.PDFA_1_A;
                    break;
                case 1:
                    pdfaFlavour = PDFAFlavour.PDFA_1_B;
                    break;
                case 2:
                    pdfaFlavour = PDFAFlavour.PDFA_2_A;
                    break;
                case 3:
                    pdfaFlavour = PDFAFlavour.PDFA_2_B;
                    break;
                case 4:
                    pdfaFlavour = PDFAFlavour.PDFA_2_U;
                    break;
                case 5:
                    pdfaFlavour = PDFAFlavour.PDFA_3_A;
                    break;
                case 6:
                    pdfaFlavour = PDFAFlavour.PDFA_3_B;
                    break;
                case 7:
                    pdfaFlavour = PDFAFlavour.PDFA_3_U;
                    break;
            }

            PDFAValidationResult result = new PDFAValidationResult();
            result.IsValid = false;

            // Both start null so the finally block can tell which of them was created before a
            // failure.
            InputStream inputstream = null;
            ModelParser pdfpaser = null;

            try
            {
                inputstream = new FileInputStream(inputfile);

                pdfpaser = ModelParser.createModelWithFlavour(inputstream, pdfaFlavour);
                var validator = Validators.createValidator(pdfaFlavour, false);
                var validationResult = validator.validate(pdfpaser);

                result.IsValid = validationResult.isCompliant();
                // The Java collection is turned into an object array, so each element is cast back
                // to TestAssertion to read its message.
                foreach(var assertion in validationResult.getTestAssertions().toArray())
                {
                    result.ValidationResult.Add(((TestAssertion)assertion).getMessage());
                }

                return result;
            }
            catch (VeraPDFException e)
            {
                throw new WelsavexValidationException(e.getMessage(), e);
            }
            catch (System.Exception e)
            {
                throw new WelsavexValidationException(e.Message, e);
            }
            finally
            {
                // The stream is closed before the parser; if the file could not be opened, both
                // are still null and neither is closed.
                if (inputstream != null)
                {
                    inputstream.close();
                }

                if (pdfpaser != null)
                {
                    pdfpaser.close();
                }
            }
        }
    }
}
