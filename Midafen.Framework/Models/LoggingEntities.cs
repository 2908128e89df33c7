namespace Midafen.Framework.Models
{
    using System.Data.Objects;
    using System.Data.EntityClient;

    /// <summary>
    /// Object context for the log table. Entities added through it are tracked only by this
    /// instance and are written only when this context saves.
    /// </summary>
    public class LoggingEntities : ObjectContext
    {
        #region Private Fields
        private ObjectSet<Logging> _Loggings;
        #endregion
    
        #region Constructors
    
        /// <summary>
        /// Initializes a new LoggingEntities object using the connection string found in the 'LoggingEntities' section of the application configuration file.
        /// </summary>
        public LoggingEntities() : base("name=LoggingEntities", "LoggingEntities")
        {
            // All three constructors enable lazy loading, so behaviour does not depend on which
            // one is used.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new LoggingEntities object.
        /// </summary>
        public LoggingEntities(string connectionString) : base(connectionString, "LoggingEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new LoggingEntities object.
        /// </summary>
        public LoggingEntities(EntityConnection connection) : base(connection, "LoggingEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion

        #region ObjectSet Properties
    
        /// <summary>
        /// Created on first access and then cached for the life of the context. "Loggings" must
        /// match the entity set name in the model, or creation fails at run time.
        /// </summary>
        public ObjectSet<Logging> Loggings
        {
            get
            {
                if ((_Loggings == null))
                {
                    _Loggings = base.CreateObjectSet<Logging>("Loggings");
                }
                return _Loggings;
            }
        }

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Loggings EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToLoggings(Logging logging)
        {
            // Marks the entry as Added. Nothing reaches the database until the context saves.
            base.AddObject("Loggings", logging);
        }

        #endregion
    }
}
