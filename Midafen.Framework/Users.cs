/*
 * Shows the settings view for a user and returns the edited user. It returns null when either
 * argument is null or when the view closes with Cancel.
 */
using Midafen.Framework.Common;

namespace Midafen.Framework
{
    public static class Users {
        /// <summary>
        /// Shows user settings and returns updated user data.
        /// </summary>
        /// <returns>Updated CUser data.</returns>
        public static CUser Settings(CUser user, Midafen.Languages.LanguageManager languageManager) {
            if (user == null || languageManager == null) {
                return null;
            }

            ViewModels.VMSettings vmSettings = new ViewModels.VMSettings(user, languageManager);

            // The view is registered on every call just before ShowView, which looks it up by the
            // same key.
            Midafen.MVVM.ViewService.Instance.AddView(Enums.EEntityViews.Settings, typeof(Views.VSettings));
            if (Midafen.MVVM.ViewService.Instance.ShowView(Enums.EEntityViews.Settings, vmSettings, true, null) == Midafen.MVVM.Enums.ViewResult.Cancel) {
                return null;
            }

            return vmSettings.ChangedUser;
        }
    }
}
