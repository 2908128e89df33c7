/*
 * Log entry with an id, timestamp, type text, owning CApplication and message; the copy
 * constructor builds fresh objects for each part of another entry.
 */
namespace Midafen.Framework.Common
{
    using System;

    using Midafen.Framework.Models;

    public class CLogging
    {
        #region Properties

        public Guid Id { get; set; }

        public DateTime DateTime { get; set; }

        public string Type { get; set; }

        public CApplication Application { get; set; }

        public string Message { get; set; }

        #endregion

        public CLogging()
        {
            this.Id = new Guid();
            this.DateTime = DateTime.Now;
            this.Type = string.Empty;
            this.Application = new CApplication();
            this.Message = string.Empty;
        }

        public CLogging(CLogging logging) : this()
        {
            // The id round-trips through its string form; the timestamp keeps its ticks but gets
            // Kind Unspecified.
            this.Id = new Guid(logging.Id.ToString());
            this.DateTime = new DateTime(logging.DateTime.Ticks);
            // string.Copy throws on null, so the source Type and Message must be set.
            this.Type = string.Copy(logging.Type);
            this.Application = new CApplication(logging.Application);
            this.Message = string.Copy(logging.Message);
        }
    }
}
