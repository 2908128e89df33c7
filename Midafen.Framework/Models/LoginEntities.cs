namespace Midafen.Framework.Models
{
    using System.Data.Objects;
    using System.Data.EntityClient;

    /// <summary>
    /// Object context for the login cache: one row per account, found by the hash of login name
    /// and password.
    /// </summary>
    public class LoginEntities : ObjectContext
    {
        #region Private Fields
        private ObjectSet<Login> _Logins;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new LoginEntities object using the connection string found in the 'LoginEntities' section of the application configuration file.
        /// </summary>
        public LoginEntities() : base("name=LoginEntities", "LoginEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new LoginEntities object.
        /// </summary>
        public LoginEntities(string connectionString) : base(connectionString, "LoginEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new LoginEntities object.
        /// </summary>
        public LoginEntities(EntityConnection connection) : base(connection, "LoginEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// Created on first access and then cached for the life of the context.
        /// </summary>
        public ObjectSet<Login> Logins
        {
            get
            {
                if ((_Logins == null))
                {
                    _Logins = base.CreateObjectSet<Login>("Logins");
                }
                return _Logins;
            }
        }

        #endregion
    }
}
