/*
 * Defines an internal exception for validation failures, with the usual empty, message-only and
 * message-with-cause constructors.
 */
namespace Welsavex.Pdfa.Validator
{
    using org.apache.pdfbox.pdmodel;
    using org.apache.pdfbox.pdmodel.font;
    using java.util;

    internal class WelsavexValidationException: System.Exception
    {
        public WelsavexValidationException()
        {
        }

        public WelsavexValidationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passing inner to the base constructor keeps the underlying exception reachable through
        /// InnerException.
        /// </summary>
        public WelsavexValidationException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
