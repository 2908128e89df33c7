using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace Melmeno.Common.DebugLog
{
    /// <summary>
    /// Appends one line per call to a daily file under the roaming application data folder.
    /// </summary>
    public class Logger
    {
        private static void WriteLog(string errMsg)
        {
            string strYear = DateTime.Now.Year.ToString();
            string strMonth = DateTime.Now.Month.ToString("00");
            string strDay = DateTime.Now.Day.ToString("00");

            string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            //Check if folder Melmeno exists
            if (!Directory.Exists(strAppData + @"\Melmeno"))
            {
                Directory.CreateDirectory(strAppData + @"\Melmeno");
            }
            // The month and day are zero-padded and the name has no file extension. For example,
            // 2024-01-05 gives "Log 20240105".
            string fileName = string.Concat(strAppData, @"\Melmeno\Log ", strYear, strMonth, strDay);

            // Open Stack Trace
            StackTrace stackTrace = new StackTrace();
            // Frame 0 is this method and frame 1 is the public Write* wrapper, so frame 2 is the
            // caller's method. Any direct call, or any extra wrapper layer, would report the wrong
            // method.
            MethodBase originalMethod = stackTrace.GetFrame(2).GetMethod();

            string logMessage = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " ==> ";

            // Opening with append set to true adds to an existing file or creates a new one. An
            // I/O failure here is thrown back to whichever Write* method was called.
            StreamWriter writer = new StreamWriter(fileName, true);
            writer.WriteLine(string.Concat(logMessage, errMsg, "; Called by: ", originalMethod.Name, "; Type: ", originalMethod.ReflectedType.FullName, "; Module: ", originalMethod.ReflectedType.Module.Name));
            writer.Flush();
            writer.Close();
        }
        /// <summary>
        /// Write exception log to debugging file.
        /// <example>
        /// <para>Logger.WriteException(ex);</para>
        /// </example>
        /// </summary>
        /// <param name="exception"></param>
        public static void WriteException(Exception exception)
        {
            WriteLog(exception.ToString());
        }
        /// <summary>
        /// Write exception with message log to debugging file
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        public static void WriteException(Exception exception, string message)
        {
            // This overload logs only the exception type and the given message, not the
            // exception's own message or stack trace.
            WriteLog(exception.GetType() + "; Message: " + message);
        }
        /// <summary>
        /// Write message log to debugging file.
        /// </summary>
        /// <param name="message"></param>
        public static void WriteMessage(string message)
        {
            WriteLog("Message: " + message);
        }
        /// <summary>
        /// Write information log to debugging file
        /// </summary>
        /// <param name="message"></param>
        public static void WriteInfo(string message)
        {
            WriteLog("Info: " + message);
        }
        /// <summary>
        /// Write debug log to debugging file.
        /// </summary>
        /// <param name="message"></param>
        public static void WriteDebug(string message)
        {
            WriteLog("Debug: " + message);
        }
    }
}
