using System;
using System.Linq;
using Melmeno.ModelInterface;
using System.Runtime.Serialization.Formatters.Soap;
using Melmeno.Common.SettingsData;
using System.IO;
using Melmeno.Common.Enums;
using Melmeno.Common.DebugLog;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

namespace Melmeno.SettingsFileModel {
    public class MSettingsFile : ISettings {
        /// <summary>
        /// Save settings to a file
        /// </summary>
        /// <param name="settings">Settings data</param>
        /// <param name="path">file path</param>
        public EProcessResult Save(Settings settings, string path) {
            try {
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // readers out until the write ends.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None)) {
                    SoapFormatter formatter = new SoapFormatter { TypeFormat = FormatterTypeStyle.XsdString };
                    formatter.Serialize(fs, settings);
                }
                return EProcessResult.Success;
            } catch (IOException ex) {
                Logger.WriteException(ex);
                // IO failures get their own result so callers can tell them apart from other
                // errors.
                return EProcessResult.IOExeption;
            } catch (Exception ex) {
                Logger.WriteException(ex);
                return EProcessResult.Exception;
            }
        }

        /// <summary>
        /// Load settings from file
        /// </summary>
        /// <param name="path">file path</param>
        public Settings Load(string path) {
            // Any failure, including a missing file or a refused type, yields null, so callers
            // must check for it.
            try {
                using (FileStream fs = new FileStream(path, FileMode.Open)) {
                    // TypeFormat matches Save so type names read back as they were written, and
                    // the binder stops the formatter from building anything but Settings.
                    SoapFormatter formatter = new SoapFormatter { TypeFormat = FormatterTypeStyle.XsdString, Binder = new SettingsBinder() };
                    return (Settings)formatter.Deserialize(fs);
                }
            } catch (IOException ex) {
                Logger.WriteException(ex);
                return null;
            } catch (Exception ex) {
                Logger.WriteException(ex);
                return null;
            }
        }

        /// <summary>
        /// Lets the formatter build the one type a settings file holds, Settings (its values are
        /// plain strings and numbers); a file that names any other type is refused.
        /// </summary>
        private class SettingsBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                // Only the full type name is compared and assemblyName is ignored, so a file
                // written by another build of the assembly still loads.
                if (typeName == typeof(Settings).FullName)
                    return typeof(Settings);
                throw new SerializationException("A settings file holds no " + typeName + ".");
            }
        }
    }
}
