/*
 * Signs users in against a local, synchronised login database and then opens the
 * password-protected Efa and Logging Compact databases. The constructor creates only the login
 * connection. GetUser creates the other two after it decrypts the database key stored for the
 * user, keeps that key in Synchronization and hands the logging connection to Logging. UpdateUser,
 * GetPermission, UpdatePermission and Synchronize all read the Efa connection, so each needs a
 * successful GetUser first. Before that, the null connection ends in a logged exception or a false
 * sync result.
 */
using System;
using System.Data.SqlServerCe;
using System.Linq;
using Midafen.Crypto;
using Midafen.Framework.Common;
using Midafen.Framework.Enums;

namespace Midafen.Framework.Models
{
    public class MFramework
    {
        private const string LOGIN_DB_NAME = "Login";
        private const string EFA_DB_NAME = "Efa";
        private const string LOGGING_DB_NAME = "Logging";

        /// <summary>
        /// Sync scope ids sent to the server as the ServerSyncId parameter, one per local database.
        /// </summary>
        private const string LOGIN_ID	= "01234567-0123-0123-0123-0123456789A0";
        private const string EFA_ID		= "01234567-0123-0123-0123-0123456789A1";
        private const string LOGGING_ID	= "01234567-0123-0123-0123-0123456789A2";

        private readonly MidafenSqlConnection mLoginConnection;
        /// <summary>
        /// Set by each successful GetUser and null until then.
        /// </summary>
        private MidafenSqlConnection mEfaConnection;
        private MidafenSqlConnection mLoggingConnection;

        public MFramework()
        {
            mLoginConnection = new MidafenSqlConnection(typeof(LoginEntities), ESqlVersion.Ce35, LOGIN_DB_NAME, string.Empty, string.Empty);
        }

        /// <summary>
        /// Try to login user granting that a user is available in the database
        /// and that user hashcode is equal with the supplied hashcode
        /// </summary>
        public CUser GetUser(string username, string password, ref bool synchronized)
        {
            try
            {
                // Returns before synchronized is assigned, so with an empty credential the
                // caller's flag keeps its previous value.
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                    return null;

                // The hash input is the username and password joined with no separator: user "ab"
                // with password "cd" hashes "abcd".
                var userHash = Hash.ComputeHash(username + password);
                if (string.IsNullOrEmpty(userHash))
                    return null;

                // The login database is synced first, so logins changed on the server are present
                // locally before the lookup.
                synchronized = Synchronization.Synchronize(new LoginCacheSyncAgent(), mLoginConnection, LOGIN_ID);

                var loginEntities = new LoginEntities(mLoginConnection.EntityConnection);
                var userLogin = loginEntities.Logins.Where(login => login.HashCode == userHash).FirstOrDefault();
                if(userLogin == null)
                    return null;

                // DbKey was encrypted with this same username+password text, so only matching
                // credentials recover the key that opens the other two databases.
                var decryptor = new Rijndael(username + password, null);
                var decryptedDbKey = decryptor.Decrypt(userLogin.DbKey);
                // Kept so that UpdateUser can re-encrypt it under new credentials.
                Synchronization.SaveLocalPassword(decryptedDbKey);

                mEfaConnection = new MidafenSqlConnection(typeof(EfaEntities), ESqlVersion.Ce35, EFA_DB_NAME, string.Empty, decryptedDbKey);
                mLoggingConnection = new MidafenSqlConnection(typeof(LoggingEntities), ESqlVersion.Ce35, LOGGING_DB_NAME, string.Empty, decryptedDbKey);
                // From here on, Logging writes into this logging database.
                Midafen.Framework.Logging.Connection = mLoggingConnection;

                // synchronized ends true only if all three syncs succeed.
                synchronized &= Synchronization.Synchronize(new EfaCacheSyncAgent(), mEfaConnection, EFA_ID);
                synchronized &= Synchronization.Synchronize(new LoggingCacheSyncAgent(), mLoggingConnection, LOGGING_ID);

                var efaEntities = new EfaEntities(mEfaConnection.EntityConnection);
                // The login row and the Efa user row share the same Id.
                var user = efaEntities.Users.Where(userEntry => userEntry.Id == userLogin.Id).FirstOrDefault();
                if (user == null)
                    return null;

                return new CUser
                           {
                               Id = user.Id,
                               LoginName = username,
                               Name = user.Name,
                               SuperUser = user.Superuser,
                               Language = user.Language,
                           };
            }
            catch (Exception ex)
            {
                Midafen.Framework.Logging.LogException(ex);
            }
            // Any exception is logged and the caller gets null.
            return null;
        }

        /// <summary>
        /// Update a user in the database with the supplied updated user. Nothing happens when this user does not exist within the database
        /// </summary>
        public bool UpdateUser(CUser updatedUser, string password)
        {
            try
            {
                if (updatedUser == null || updatedUser.Id == Guid.Empty || string.IsNullOrEmpty(password))
                    return false;
                                
                var loginEntities = new LoginEntities(mLoginConnection.EntityConnection);
                var userLogin = loginEntities.Logins.Where(login => login.Id == updatedUser.Id).FirstOrDefault();

                var efaEntities = new EfaEntities(mEfaConnection.EntityConnection);
                var user = efaEntities.Users.Where(userEntry => userEntry.Id == updatedUser.Id).FirstOrDefault();
                if (userLogin == null || user == null)
                    return false;

                // Hash and key use the new name+password, which matches what GetUser computes at
                // the next sign-in.
                userLogin.HashCode = Hash.ComputeHash(updatedUser.LoginName + password);
                var encryptor = new Rijndael(updatedUser.LoginName + password, null);
                // Re-encrypts the key saved by the last GetUser, so the Efa and Logging files keep
                // their current password.
                userLogin.DbKey = encryptor.Encrypt(Synchronization.GetLocalPassword());

                user.Name = updatedUser.Name;

                loginEntities.Logins.ApplyCurrentValues(userLogin);
                // The login database is saved before the Efa one, so if the second save throws the
                // first change is already stored.
                loginEntities.SaveChanges();

                efaEntities.Users.ApplyCurrentValues(user);
                efaEntities.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                Midafen.Framework.Logging.LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the first of the user's permissions whose application name matches exactly. Only
        /// Id, Developer and LoginDate come from the database; Application, User and both role
        /// groups are new empty objects. Returns null when nothing matches or on error.
        /// </summary>
        public CPermission GetPermission(CUser user, string application)
        {
            try
            {
                if (user == null || string.IsNullOrEmpty(application))
                    return null;

                var efaEntities = new EfaEntities(mEfaConnection.EntityConnection);
                var efaUser = efaEntities.Users.Where(userEntry => userEntry.Id == user.Id).FirstOrDefault();
                if (efaUser == null)
                    return null;

                foreach (var permission in efaUser.Permissions)
                {
                    if (permission.Application.Name != application)
                        continue;

                    return new CPermission
                               {
                                   Id = permission.Id,
                                   Application = new CApplication(),
                                   User = new CUser(),
                                   StdRole = new CStandardRoleGroup(),
                                   StdGroup = new CStandardRoleGroup(),
                                   Developer = permission.Developer,
                                   LoginDate = permission.LoginDate,
                               };
                }
            }
            catch (Exception ex)
            {
                Midafen.Framework.Logging.LogException(ex);
            }

            return null;
        }

        public void UpdatePermission(CPermission permission)
        {
            try
            {
                if (permission == null)
                    return;

                var efaEntities = new EfaEntities(mEfaConnection.EntityConnection);
                // Only permission.Id is read from the passed object to find the row.
                var dbPermission = efaEntities.Permissions.Where(permissionEntry => permissionEntry.Id == permission.Id).FirstOrDefault();
                if (dbPermission == null)
                    return;

                // The stored login date is always set to the current time; the value passed in is
                // ignored, then replaced by the stored one once it is saved.
                dbPermission.LoginDate = DateTime.Now;

                efaEntities.Permissions.ApplyCurrentValues(dbPermission);
                efaEntities.SaveChanges();
                permission.LoginDate = dbPermission.LoginDate;
            }
            catch (Exception ex)
            {
                Midafen.Framework.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Syncs all three databases and ignores each result; the Efa and Logging syncs return
        /// false until GetUser has created their connections.
        /// </summary>
        public void Synchronize()
        {
            Synchronization.Synchronize(new LoginCacheSyncAgent(), mLoginConnection, LOGIN_ID);
            Synchronization.Synchronize(new EfaCacheSyncAgent(), mEfaConnection, EFA_ID);
            Synchronization.Synchronize(new LoggingCacheSyncAgent(), mLoggingConnection, LOGGING_ID);
        }
    }
}
