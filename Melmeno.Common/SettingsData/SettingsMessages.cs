/*
 * Holds the settings-file extension and the file-dialog filter, where the text before the bar is
 * the shown label and the text after it is the pattern. It also holds message keys for the
 * settings heading and for save, load and value-acceptance outcomes.
 */
namespace Melmeno.Common.SettingsData
{
    public static class SettingsMessages
    {
        public static readonly string MelmenoSettingsFile = ".txt";

        public static readonly string MelmenoSettingsFilter = "MelmeNo Settings File (*.txt)|*.txt";

        public static readonly string HeadingMelmenoSettings = "HeadingMelmenoSettings";
        
        public static readonly string SuccessSaveSettings = "SuccessSaveSettings";

        public static readonly string SuccessLoadSettings = "SuccessLoadSettings";

        public static readonly string ErrorAcceptValue = "ErrorAcceptValue";

        public static readonly string ErrIOSaveSettings = "ErrIOSaveSettings";

        public static readonly string ErrUnknownSaveSettings = "ErrUnknownSaveSettings";

        public static readonly string ErrLoadSettings = "ErrLoadSettings";
    }
}
