using System;
using System.Data.EntityClient;

using Midafen.Framework.Models;

namespace Midafen.Framework
{
    /// <summary>
    /// Provides logging capabilities
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// The names of these values are stored as text in the Type column.
        /// </summary>
        private enum EType { Info, Debug, Error, Exception };

        #region Properties
        
        /// <summary>
        /// Gets or sets the Sql-connection to use to save the log
        /// </summary>
        public static MidafenSqlConnection Connection
        {
            // The getter is private, so only this class reads the connection. Until it is set,
            // every log call is dropped.
            private get;
            set;
        }

        #endregion

        #region Public logging methods

        public static void LogInfo(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                // Empty messages are ignored and never written.
                return; // invalid
            }

            Log(EType.Info, message);
        }

        public static void LogDebug(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return; // invalid
            }

            Log(EType.Debug, message);
        }

        public static void LogError(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return; // invalid
            }

            Log(EType.Error, message);
        }
        
        public static void LogException(Exception exception)
        {
            if (exception == null)
            {
                return; // invalid
            }

            // Only the message and the stack trace are stored; inner exceptions are not written.
            Log(EType.Exception, string.Format("Message: {0};\nStacktrace: {1}", exception.Message, exception.StackTrace));
        }

        #endregion

        #region Logging methods
        
        /// <summary>
        /// Logs the string to a Sql-server
        /// </summary>
        /// <param name="message">The message to save</param>
        private static void Log(EType type, string message)
        {   
            // Any failure while logging is swallowed, so logging can never break the caller, for
            // example during a login.
            try // hides exceptions from code (so it doesn't exit the system)
            {
                if (Connection == null)
                {
                    return; // cannot store message
                }

                var appName = MidafenSqlConnection.GetApplicationName();
                // Entries are tagged with the application name and are not written without one.
                if (string.IsNullOrEmpty(appName))
                {
                    return;
                }

                // A new context is created for each call, and every entry is saved with its own
                // SaveChanges round trip. Disposing the context does not dispose the connection it
                // was given.
                using (var entities = new LoggingEntities(Connection.EntityConnection))
                {
                    var logging = entities.Loggings.CreateObject();

                    logging.Id = Guid.NewGuid();
                    logging.Application = appName;
                    logging.DateTime = DateTime.Now;
                    logging.Type = type.ToString();
                    logging.Message = message;

                    entities.Loggings.AddObject(logging);
                    entities.SaveChanges();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
