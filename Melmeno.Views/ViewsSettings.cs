using System.Configuration;

namespace Melmeno.Views
{
    /// <summary>
    /// The user settings of the views: the folder the last report was saved to.
    /// </summary>
    public sealed class ViewsSettings : ApplicationSettingsBase
    {
        private static readonly ViewsSettings defaultInstance = (ViewsSettings)Synchronized(new ViewsSettings());

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static ViewsSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gets or sets the folder of the last saved report; empty until a report is saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ReportLastLocation
        {
            get { return (string)this["ReportLastLocation"]; }
            set { this["ReportLastLocation"] = value; }
        }
    }
}
