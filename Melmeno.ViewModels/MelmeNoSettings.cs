using System.Configuration;
using Melmeno.Common.SettingsData;

namespace Melmeno.ViewModels
{
    /// <summary>
    /// User-scoped values kept between program starts (user.config, written by Save): the applied
    /// settings, gas composition and process conditions, and the last folder used in a file dialog.
    /// </summary>
    public sealed class MelmeNoSettings : ApplicationSettingsBase
    {
        private static readonly MelmeNoSettings defaultInstance = (MelmeNoSettings)Synchronized(new MelmeNoSettings());

        /// <summary>
        /// The one shared instance.
        /// </summary>
        public static MelmeNoSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The applied settings; null until they are first saved.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public Settings MelmenoSettings
        {
            get { return (Settings)this["MelmenoSettings"]; }
            set { this["MelmenoSettings"] = value; }
        }

        /// <summary>
        /// The applied gas composition as written by GasComposition.SerializedGasList.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MelmenoGases
        {
            get { return (string)this["MelmenoGases"]; }
            set { this["MelmenoGases"] = value; }
        }

        /// <summary>
        /// Base pressure; -999 marks it unset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-999")]
        public double BasePressure
        {
            get { return (double)this["BasePressure"]; }
            set { this["BasePressure"] = value; }
        }

        /// <summary>
        /// Base temperature; -999 marks it unset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-999")]
        public double BaseTemperature
        {
            get { return (double)this["BaseTemperature"]; }
            set { this["BaseTemperature"] = value; }
        }

        /// <summary>
        /// Combustion temperature; -999 marks it unset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-999")]
        public double CombTemperature
        {
            get { return (double)this["CombTemperature"]; }
            set { this["CombTemperature"] = value; }
        }

        /// <summary>
        /// Process pressure; -999 marks it unset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-999")]
        public double ProcessPressure
        {
            get { return (double)this["ProcessPressure"]; }
            set { this["ProcessPressure"] = value; }
        }

        /// <summary>
        /// Process temperature; -999 marks it unset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-999")]
        public double ProcessTemperature
        {
            get { return (double)this["ProcessTemperature"]; }
            set { this["ProcessTemperature"] = value; }
        }

        /// <summary>
        /// Name of the EMeasurementUnits member the process conditions were stored in.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProcessCondUnit
        {
            get { return (string)this["ProcessCondUnit"]; }
            set { this["ProcessCondUnit"] = value; }
        }

        /// <summary>
        /// The folder of the last file opened or saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastLocation
        {
            get { return (string)this["LastLocation"]; }
            set { this["LastLocation"] = value; }
        }
    }
}
