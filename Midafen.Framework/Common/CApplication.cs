/*
 * Holds an application's id, name and offline-day count; the copy constructor rebuilds the Id from
 * its string form and copies the Name into a new string.
 */
using System;

namespace Midafen.Framework.Common
{
    public class CApplication
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int OfflineDays { get; set; }

        public CApplication()
        {
            Id = new Guid();
            Name = string.Empty;
        }

        public CApplication(CApplication application)
            : this()
        {
            Id = new Guid(application.Id.ToString());
            Name = string.Copy(application.Name);
        }
    }
}
