namespace Welsavex.PDF
{
    /// <summary>
    /// Toolkit-wide settings.
    /// </summary>
    public static class PDFToolkit
    {
        /// <summary>
        /// The licence key, kept as it is set.
        /// </summary>
        public static string LicenseKey { get; set; }
    }
}
