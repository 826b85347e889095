/*
 * Validates the file named by the first argument against the PDF/A profile numbered by the second,
 * then prints IsValid and each result message. It exits with 1 on too few arguments or on any
 * exception, else 0, whether or not the file is valid.
 */
using System;
using Welsavex.Pdfa.Validator;

namespace ValidatePDFA
{
    /// <summary>
    /// Validates a file against a PDF/A profile: ValidatePDFA.exe file profileId (0 to 7, 1 is PDF/A-1b).
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: ValidatePDFA.exe file profileId");
                return 1;
            }
            try
            {
                // int.Parse throws on a profile id that is not a number, and the catch below
                // prints that message.
                PDFAValidationResult result = WelsavexValidator.ValidatePDFA(int.Parse(args[1]), args[0]);
                Console.WriteLine("IsValid = " + result.IsValid);
                foreach (string message in result.ValidationResult)
                {
                    Console.WriteLine(message);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
