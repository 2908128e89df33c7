using System;
using System.Collections.Generic;
using Midafen.Framework;
using Midafen.Framework.Common;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;
using Midafen.Framework.Views;
using Midafen.MVVM;
using Midafen.MVVM.Enums;

// ReSharper disable once CheckNamespace
namespace Midafen.Framework.ViewModels {
    /// <summary>
    /// Base class for ViewModels that are directly connected to views without any overlayed views
    /// </summary>
    public class VMMainBase : ViewModelBase {
        #region Private members

        private readonly Enum mMainView;
        /// <summary>
        /// Shared by the login view model and the close-time synchronization.
        /// </summary>
        private readonly MFramework mModel = null;
        private readonly List<DatabaseParameters> mDbParameters;

        #endregion

        #region Protected members
        
        protected MidafenSqlConnection LocalConnection { get; set; }
        /// <summary>
        /// Stays null until login succeeds.
        /// </summary>
        protected CUser LoggedOnUser { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public VMMainBase(Enum mainView, List<DatabaseParameters> parameters) {
            mMainView = mainView;
            mModel = new MFramework();
            LoggedOnUser = null;
            // The caller's list is kept, not copied. Later changes to it reach login and
            // synchronization.
            mDbParameters = parameters;
        }
        #endregion
        #region Public methods

        public override void OnStartup() {
            try {
                VMLogin vmLogin = new VMLogin(mModel, mDbParameters, LanguageManager);
                ViewService.Instance.AddView(EEntityViews.Login, typeof(VLogin));
                ViewResult result = ViewService.Instance.ShowView(EEntityViews.Login, vmLogin, true, null);
                // Only a sign-in that passed every check ends with Ok; anything else (escaped, or a
                // refused user closing the window) closes the main view and skips OnLoginCompleted.
                if (result != ViewResult.Ok) {
                    ViewService.Instance.Close(mMainView, ViewResult.None);
                    return;
                }
                LoggedOnUser = vmLogin.LoggedOnUser;
                // Exceptions from overrides are caught and logged below. A failure here leaves the
                // user logged on.
                OnLoginCompleted();
            }
            catch(Exception exc) {
                Logging.LogException(exc);
            }
        }

        public override bool OnClose(ViewResult result) {
            try {
                // A sync failure is logged and does not block closing.
                Synchronization.SynchronizeDatabases(mModel, mDbParameters, true);
            }
            catch (Exception exc) {
                Logging.LogException(exc);
            }
            return true;
        }

        protected virtual void OnLoginCompleted() {
        }

        #endregion
    }
}
