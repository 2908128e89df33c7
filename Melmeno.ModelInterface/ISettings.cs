using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;

namespace Melmeno.ModelInterface
{
    /// <summary>
    /// Stores and reads settings files.
    /// </summary>
    public interface ISettings
    {
        EProcessResult Save(Settings settings, string path);

        /// <summary>
        /// Returns the settings read from the file, or null when it holds none.
        /// </summary>
        Settings Load(string path);
    }
}
