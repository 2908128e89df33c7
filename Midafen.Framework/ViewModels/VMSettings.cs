using System.Collections.ObjectModel;
using Midafen.Framework.Common;
using Midafen.Framework.Enums;
using Midafen.Languages;
using Midafen.MVVM;
using Midafen.MVVM.Enums;

namespace Midafen.Framework.ViewModels
{
    /// <summary>
    /// Edits the name and language of a copy of the signed-in user; <see cref="ChangedUser"/>
    /// holds the copy once the view is closed with Ok.
    /// </summary>
    public class VMSettings : ViewModelBase
    {
        private readonly CUser mUser;

        private readonly LanguageManager mLanguageManager;

        /// <summary>
        /// Observable property containing the name of the user
        /// </summary>
        public MVVMProp<string> Name { get; private set; }

        /// <summary>
        /// Observable list of the languages the user can choose from
        /// </summary>
        public ObservableCollection<string> Languages { get; private set; }

        /// <summary>
        /// Observable property containing the language of the user
        /// </summary>
        public MVVMProp<string> Language { get; private set; }

        /// <summary>
        /// Gets the edited copy of the user (null until the view is closed with Ok)
        /// </summary>
        public CUser ChangedUser { get; private set; }

        public ViewModelCommand Ok { get; set; }

        public ViewModelCommand Cancel { get; set; }

        public VMSettings(CUser user, LanguageManager languageManager)
        {
            mUser = user;
            mLanguageManager = languageManager;

            Name = new MVVMProp<string>(user.Name);
            Languages = new ObservableCollection<string>(languageManager.GetLanguages());
            Language = new MVVMProp<string>(user.Language);

            Ok = new ViewModelCommand(DoOk);
            Cancel = new ViewModelCommand(DoCancel);
        }

        public override void OnStartup()
        {
            InitializeLanguageManager(mLanguageManager);
        }

        private void DoOk(object notUsed)
        {
            ChangedUser = new CUser(mUser) { Name = Name.Value ?? string.Empty, Language = Language.Value ?? string.Empty };
            ViewService.Instance.Close(EEntityViews.Settings, ViewResult.Ok);
        }

        private void DoCancel(object notUsed)
        {
            ViewService.Instance.Close(EEntityViews.Settings, ViewResult.Cancel);
        }
    }
}
