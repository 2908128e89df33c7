/*
 * Holds string keys for message box headings and texts.
 */
namespace Melmeno.Common.Constants
{
    /// <summary>
    /// Constants for Info messages boxes.
    /// </summary>
    public static class Messages
    {
        //Messages
        public static readonly string HeadingMelmeno = "HeadingMelmeNo";

        public static readonly string MsgRecordNotEnough = "MsgRecordNotEnough";
        public static readonly string MsgLogLoaded = "MsgLogLoaded";

        public static readonly string MsgIOError = "MsgIOError";
        public static readonly string MsgUnknownError = "MsgUnknownError";

        /// <summary>
        /// Headers and bodies come in pairs: this header with MsgReportNotSaved, and the Exit
        /// header below with MsgReportNotSavedExit.
        /// </summary>
        public static readonly string MsgReportNotSavedHeader = "MsgReportNotSavedHeader";
        public static readonly string MsgReportNotSaved = "MsgReportNotSaved";

        public static readonly string MsgReportNotSavedExitHeader = "MsgReportNotSavedExitHeader";
        public static readonly string MsgReportNotSavedExit = "MsgReportNotSavedExit";
    }
}
