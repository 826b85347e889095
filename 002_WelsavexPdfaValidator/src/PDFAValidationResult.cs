/*
 * Carries the outcome of one PDF/A check: whether the file is compliant, plus the message text of
 * each test assertion the validator reported.
 */
namespace Welsavex.Pdfa.Validator
{
    using System.Collections.Generic;
    using java.io;
    using org.verapdf.core;
    using org.verapdf.model;
    using org.verapdf.pdfa;
    using org.verapdf.pdfa.flavours;
    using org.verapdf.pdfa.results;
    using org.verapdf.pdfa.validators;

    public class PDFAValidationResult
    {
        public PDFAValidationResult()
        {
            ValidationResult = new List<string>();
        }

        public bool IsValid { get; internal set; }

        public List<string> ValidationResult { get; set; }
    }
}
