/*
 * Holds the default extensions and file-dialog filter strings for log, gas composition and report
 * files. Each extension is paired with the filter that lists its files.
 */
namespace Melmeno.Common.Constants
{
    /// <summary>
    /// Static class that stores that information of Filter File Extensions and Strings.
    /// </summary>
    public static class FilesInfo
    {
        public static readonly string LogFileExtension = ".log";
        /// <summary>
        /// Each filter alternates a display text and a wildcard pattern, separated by '|', which is
        /// the format file dialog Filter properties read. This one has three pairs, so .log comes
        /// first and .txt and .csv follow.
        /// </summary>
        public static readonly string LogFileFilter =
            "Uniform Log Files (*.log)|*.log|" +
            "Text Converted Uniform Log Files (*.txt)|*.txt|" +
            "Melmeno CSV File (*.csv)|*.csv";

        /// <summary>
        /// This is the same extension as ReportCSVFileExtension, so the extension alone cannot tell
        /// a gas composition file from a CSV report.
        /// </summary>
        public static readonly string GasCompositionFileExtension = ".csv";
        public static readonly string GasCompositionFileFilter =
            "Gas Composition File (*.csv)|*.csv";

        public static readonly string ReportCSVFileExtension = ".csv";
        public static readonly string ReportCSVFileFilter =
            "Healthcheck Report (Comma Seperated Values) (*.csv)|*.csv";

        public static readonly string ReportDatFileExtension = ".dat";
        public static readonly string ReportDatFileFilter =
            "Healthcheck Dat (Comma Seperated Values) (*.dat)|*.dat";

        public static readonly string ReportPDFFileExtension = ".pdf";
        public static readonly string ReportPDFFileFilter =
            "Acrobat PDF Format (*.pdf)|*.pdf";
    }
}
