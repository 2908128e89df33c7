using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Midafen.Framework.Common;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;
using Midafen.Languages;
using Midafen.MVVM;
using Midafen.MVVM.Enums;

using Microsoft.Win32;

namespace Midafen.Framework.ViewModels
{
    /// <summary>
    /// Represents the login-screen view model
    /// </summary>
    public class VMLogin : ViewModelBase
    {
        #region Registry values

        /// <summary>
        /// The default language is stored per Windows user under this key; OnStartup reads it and
        /// SaveLanguage writes it back.
        /// </summary>
        private const string REGISTRY_KEY = @"Software\Midafen\MidafenUsers";
        private const string REGISTRY_VALUE = "DefaultLanguage";

        #endregion

        #region Interval values

        /// <summary>
        /// Shows after this amount of days a warning that the user has to synchronize
        /// </summary>
        private const int WARNING_DAYS = 10;
        /// <summary>
        /// Shows after this amount of days an error in eld that the user has to synchronize
        /// and will not be able to make use of this application anymore
        /// </summary>
        private const int ERROR_DAYS = 14;

        #endregion

        #region Members and fields

        private readonly LanguageManager mLanguageManager;

        private readonly MFramework mModel;

        private readonly List<DatabaseParameters> mDbParameters;

        private bool mSynchronized;
        
        #endregion

        #region ViewModel properties

        /// <summary>
        /// Observable property containing the application name to display on the login-screen (application-wide)
        /// </summary>
        public MVVMProp<string> ApplicationName { get; private set; }

        /// <summary>
        /// Observable list of available languages to select before login-screen
        /// </summary>
        public ObservableCollection<string> Languages { get; private set; }
        /// <summary>
        /// Observable property containing the currently selected language to display strings in
        /// </summary>
        public MVVMProp<string> SelectedLanguage { get; private set; }

        /// <summary>
        /// Observable property containing the login-name typed in the login-screen
        /// </summary>
        public MVVMProp<string> Loginname { get; private set; }
        /// <summary>
        /// Observable property containing the password typed in the login-screen
        /// </summary>
        public MVVMProp<string> Password { get; private set; }
        /// <summary>
        /// Observable property containing the status displayed in the login-screen
        /// </summary>
        public MVVMProp<string> Status { get; private set; }
        /// <summary>
        /// Observable property containing whether the login-form can take input or not
        /// </summary>
        public MVVMProp<bool> InputAllowed { get; private set; }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the user that has logged on (null when logon failed)
        /// </summary>
        public CUser LoggedOnUser
        {
            get;
            private set;
        }

        #endregion

        #region ViewModel commands

        /// <summary>
        /// Gets or sets the verify command to use when user wants to login
        /// </summary>
        public ViewModelCommand Verify
        {
            get;
            set;
        }

        #endregion

        #region Constructor and dispose

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public VMLogin(MFramework model, List<DatabaseParameters> parameters, LanguageManager languageManager)
            : base()
        {
            mModel = model;

            mDbParameters = parameters;

            mLanguageManager = languageManager;

            ApplicationName = new MVVMProp<string>(MidafenSqlConnection.GetApplicationName());

            Languages = new ObservableCollection<string>(mLanguageManager.GetLanguages());
            // This is only the initial selection; OnStartup replaces it with the stored language
            // when that language is in Languages.
            SelectedLanguage = new MVVMProp<string>("English");

            Loginname = new MVVMProp<string>(string.Empty, CheckInput);
            // The login name starts empty, so it is flagged as an error up front, before
            // CheckInput has run even once.
            Loginname.HasError = true;
            Loginname.Message = "Please fill in a login name!";

            Password = new MVVMProp<string>(string.Empty, CheckInput);
            Status = new MVVMProp<string>(string.Empty);

            InputAllowed = new MVVMProp<bool>(true);

            Verify = new ViewModelCommand(DoVerify);
            // Verify stays disabled until CheckInput accepts both fields.
            Verify.ExecuteEnable = false;
        }

        #endregion

        #region Command methods

        private void DoVerify(object notUsed)
        {
            // Input and the command are disabled for the whole check so a second verification
            // cannot start while one is still running.
            InputAllowed.Value = false;
            Verify.ExecuteEnable = false;

            var verify = new BackgroundWorker();
            verify.DoWork += VerifyLogin;
            verify.RunWorkerCompleted += VerifyComplete;
            verify.RunWorkerAsync();
        }

        #endregion

        #region Input check methods

        private void CheckInput()
        {
            // Verify is disabled first, so every early return below leaves it off. Only input that
            // passes every check enables it again.
            Verify.ExecuteEnable = false;

            if (String.IsNullOrEmpty(Loginname.Value))
            {
                return;
            }

            if (String.IsNullOrEmpty(Password.Value))
            {
                return;
            }

            // The combined length is checked, not each field on its own. For example, "anna" plus
            // "pw12" gives 8 and passes, while "bob" plus "pw1" gives 6 and fails.
            if ((Loginname.Value + Password.Value).Length < 8)
            {
                Password.HasError = true;
                Password.Message = LanguageManager.GetText("ErrorInvalidInput");
                return;
            }

            Password.HasError = false;
            Password.Message = null;
            Verify.ExecuteEnable = true;
        }

        #endregion

        #region Verification methods

        /// <summary>
        /// Verifies the contents of the login and the password
        /// </summary>
        private void VerifyLogin(object sender, DoWorkEventArgs e)
        {
            // A second worker animates the status text while GetUser blocks this worker's thread.
            // It stops when CancelAsync sets CancellationPending.
            var showVerifying = new BackgroundWorker();
            showVerifying.DoWork += ShowVerifying;
            showVerifying.WorkerSupportsCancellation = true;
            showVerifying.RunWorkerAsync();

            // GetUser also reports through mSynchronized whether a synchronization took place.
            // VerifyComplete then uses that flag to decide whether to store the permission.
            LoggedOnUser = mModel.GetUser(Loginname.Value, Password.Value, ref mSynchronized);

            // The completed handler reads this boolean. A null user means the login failed.
            e.Result = LoggedOnUser != null;

            showVerifying.CancelAsync();
        }
        /// <summary>
        /// Raised when verification is complete, either with a result or a panic
        /// </summary>
        private void VerifyComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // enable input again
            InputAllowed.Value = true;
            // Input is re-enabled before the result is examined, so each failure path below leaves
            // the form usable for another try.
            Verify.ExecuteEnable = true;

            // check result
            if (!((bool)e.Result))
            {
                VMMessage.Show("User not found!", "Login error");
                return;
            }

            // superuser verified
            if (LoggedOnUser.SuperUser)
            {
                // Superusers skip the permission and synchronization-age checks completely, but
                // get the database connections and their synchronization like every user.
                foreach (var dbParameters in mDbParameters)
                {
                    dbParameters.CreateConnection();
                }

                Synchronization.SynchronizeDatabases(mModel, mDbParameters, false);

                Midafen.MVVM.ViewService.Instance.Close(EEntityViews.Login, ViewResult.Ok);
                Logging.LogInfo(string.Format("Superuser {0} successfully logged on", this.Loginname.Value));

                return;
            }

            // Both limits are cut to midnight. With WARNING_DAYS = 10 on the 20th, any LoginDate
            // before the 10th at 00:00 triggers the warning.
            var warningDate = DateTime.Now.AddDays(-WARNING_DAYS).Date;
            var errorDate = DateTime.Now.AddDays(-ERROR_DAYS).Date;

            // check whether the user has a valid permission for this application
            var permission = mModel.GetPermission(LoggedOnUser, MidafenSqlConnection.GetApplicationName());
            // A user with no permission for this application is refused, even though the
            // credentials matched.
            if (permission == null)
            {
                VMMessage.Show("Access not permitted<br>You have not the rights to use this application!", "Error");
                Logging.LogInfo(string.Format("User {0} tried to logon, but has no sufficient rights", this.Loginname.Value));

                return;
            }

            if (mSynchronized)
            {
                // The permission is updated only after a synchronization: UpdatePermission stores
                // now as LoginDate and hands it back, so the age checks below measure from this
                // synchronized login.
                mModel.UpdatePermission(permission);
            }

            // The error check comes before the warning check, because every date older than
            // errorDate is also older than warningDate.
            if (permission.LoginDate < errorDate)
            {
                var span = DateTime.Now - permission.LoginDate;
                var days = span.Days;

                var message = string.Format("Access not permitted<br>You cannot use the application because you haven't synchronized your application with the server within the last {0} days. Please start this application with a valid Internet connection to synchronize!", days);
                VMMessage.Show(message, "Error");
                
                Logging.LogInfo(string.Format("User {0} tried to logon, but its account has expired due to no synchronization", this.Loginname.Value));

                return;
            }
            else if (permission.LoginDate < warningDate)
            {
                // This is the number of days left before the lockout. For example, a LoginDate 11
                // full days ago gives 14 - 11 = 3.
                var days = ERROR_DAYS - (DateTime.Now - permission.LoginDate).Days;

                var message = string.Format("Synchronization required<br>In order to keep on working with this application, you have to synchronize the local databases with the server within {0} days. Make sure to loggon using a valid Internet connection within the next {0} days", days);
                VMMessage.Show(message, "Information");
            }

            Logging.LogInfo(string.Format("User {0} successfully logged on", this.Loginname.Value));

            // create the database connections
            foreach (var dbParameters in mDbParameters)
            {
                // Connections are created only after every check has passed, so refused logins
                // never open the databases.
                dbParameters.CreateConnection();
            }

            // synchronize the databases in background (don't wait for results)
            Synchronization.SynchronizeDatabases(mModel, mDbParameters, false);
        
            Midafen.MVVM.ViewService.Instance.Close(EEntityViews.Login, ViewResult.Ok);
        }

        private void ShowVerifying(object sender, DoWorkEventArgs e)
        {
            // The worker is taken from sender, so the loop can poll that worker's own cancellation
            // flag.
            var verifying = sender as BackgroundWorker;
            if (verifying == null)
            {
                return;
            }

            var message = "Verifying user";
            if (LanguageManager != null)
            {
                message = LanguageManager.GetText("StatusVerifying");
            }

            Status.Value = message;

            var dotCount = 0;
            while (!verifying.CancellationPending)
            {
                // The dots reset after 10 of them, or about 2 seconds
                // at 200 ms each.
                if (dotCount >= 10)
                {
                    Status.Value = message;
                    dotCount = 0;
                }

                Status.Value += ".";
                dotCount++;

                System.Threading.Thread.Sleep(200);
            }

            // The status is cleared once the worker is cancelled, so no leftover text remains
            // after verification.
            Status.Value = String.Empty;
        }

        #endregion

        #region Startup methods (save and retrieve selected default language)

        public override void OnStartup()
        {
            try
            {
                // The language manager has to be initialized before LanguageManager is used below.
                InitializeLanguageManager(mLanguageManager);

                var registry = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY);
                if (registry != null)
                {
                    var language = registry.GetValue(REGISTRY_VALUE) as string;
                    if (!String.IsNullOrEmpty(language))
                    {
                        // A stored language is applied only if it is still among the available
                        // languages. Anything else keeps the default.
                        if (Languages.Contains(language))
                        {
                            LanguageManager.Language = language;
                            SelectedLanguage.Value = LanguageManager.Language;
                        }
                    }
                    registry.Close();
                }

                // The handler is attached after the stored language is applied, so restoring it at
                // startup does not write it straight back.
                LanguageManager.LanguageChanged += SaveLanguage;
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        private void SaveLanguage(object sender, EventArgs e)
        {
            try
            {
                // CreateSubKey opens the key, or creates it if it does not exist, with write
                // access.
                var registry = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY);
                if (registry != null)
                {
                    registry.SetValue(REGISTRY_VALUE, LanguageManager.Language, RegistryValueKind.String);
                    registry.Close();
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        #endregion
    }
}
