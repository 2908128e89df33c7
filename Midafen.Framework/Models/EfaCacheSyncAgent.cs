/*
 * Assembles a sync session by pairing a server provider with a SQL Server Compact client provider
 * and registering seven table definitions in Configuration.SyncTables, each in its own sync group.
 * The constructor sets the providers and then the tables. The public properties then expose each
 * table, and assigning one swaps the old instance out of the configuration and the new one in.
 * Each nested SyncTable class fixes a table name and tells the runtime to reuse an existing client
 * table or create a missing one. The client provider is built with its parameterless constructor,
 * so no connection string is set here.
 */
using System.Diagnostics;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;

namespace Midafen.Framework.Models
{
    public class EfaCacheSyncAgent : SyncAgent
    {
        /// <summary>
        /// Each field holds the same instance that sits in Configuration.SyncTables, and the
        /// property setters keep the field and the configuration in step.
        /// </summary>
        private ApplicationsSyncTable _applicationsSyncTable;

        private GroupsSyncTable _groupsSyncTable;

        private PermissionsSyncTable _permissionsSyncTable;

        private RolesSyncTable _rolesSyncTable;

        private StandardGroupsSyncTable _standardGroupsSyncTable;

        private StandardRolesSyncTable _standardRolesSyncTable;

        private UsersSyncTable _usersSyncTable;
        #region Constructors
        /// <summary>
        /// Both steps take no arguments, so connection details are left for the caller to set on
        /// the providers afterwards.
        /// </summary>
        public EfaCacheSyncAgent()
        {
            this.InitializeSyncProviders();
            this.InitializeSyncTables();
        }
        #endregion

        #region Properties
        [DebuggerNonUserCode()]

        public ApplicationsSyncTable Applications
        {
            get
            {
                return this._applicationsSyncTable;
            }
            // The current instance is removed before the new one is stored and added, so a swap
            // leaves one Applications entry in the configuration rather than two. No SyncGroup is
            // assigned here, so the new table keeps whatever group the caller gave it, if any.
            set
            {
                this.Configuration.SyncTables.Remove(this._applicationsSyncTable);
                this._applicationsSyncTable = value;
                this.Configuration.SyncTables.Add(this._applicationsSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public GroupsSyncTable Groups
        {
            get
            {
                return this._groupsSyncTable;
            }
            // This setter does the same swap for Groups, with no SyncGroup assigned to the new
            // value.
            set
            {
                this.Configuration.SyncTables.Remove(this._groupsSyncTable);
                this._groupsSyncTable = value;
                this.Configuration.SyncTables.Add(this._groupsSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public PermissionsSyncTable Permissions
        {
            get
            {
                return this._permissionsSyncTable;
            }
            // This setter does the same swap for Permissions; the new value keeps its own
            // SyncGroup setting.
            set
            {
                this.Configuration.SyncTables.Remove(this._permissionsSyncTable);
                this._permissionsSyncTable = value;
                this.Configuration.SyncTables.Add(this._permissionsSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public RolesSyncTable Roles
        {
            get
            {
                return this._rolesSyncTable;
            }
            // This setter does the same swap for Roles.
            set
            {
                this.Configuration.SyncTables.Remove(this._rolesSyncTable);
                this._rolesSyncTable = value;
                this.Configuration.SyncTables.Add(this._rolesSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public StandardGroupsSyncTable StandardGroups
        {
            get
            {
                return this._standardGroupsSyncTable;
            }
            // This setter does the same swap for StandardGroups.
            set
            {
                this.Configuration.SyncTables.Remove(this._standardGroupsSyncTable);
                this._standardGroupsSyncTable = value;
                this.Configuration.SyncTables.Add(this._standardGroupsSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public StandardRolesSyncTable StandardRoles
        {
            get
            {
                return this._standardRolesSyncTable;
            }
            // This setter does the same swap for StandardRoles.
            set
            {
                this.Configuration.SyncTables.Remove(this._standardRolesSyncTable);
                this._standardRolesSyncTable = value;
                this.Configuration.SyncTables.Add(this._standardRolesSyncTable);
            }
        }

        [DebuggerNonUserCode()]

        public UsersSyncTable Users
        {
            get
            {
                return this._usersSyncTable;
            }
            // This setter does the same swap for Users, the last table registered.
            set
            {
                this.Configuration.SyncTables.Remove(this._usersSyncTable);
                this._usersSyncTable = value;
                this.Configuration.SyncTables.Add(this._usersSyncTable);
            }
        }
        #endregion

        #region Methods
        [DebuggerNonUserCode()]
        private void InitializeSyncProviders()
        {
            // RemoteProvider handles the server side of the session and LocalProvider the client
            // database.
            this.RemoteProvider = new EfaCacheServerSyncProvider();
            // The parameterless constructor leaves ConnectionString unset on the client provider.
            this.LocalProvider = new EfaCacheClientSyncProvider();
        }

        /// <summary>
        /// Registration order fixes the order of Configuration.SyncTables, with Applications first
        /// and Users last. Each table gets its own named SyncGroup, so each table's changes are
        /// applied as a separate unit rather than in one transaction across all seven tables.
        /// </summary>
        [DebuggerNonUserCode()]
        private void InitializeSyncTables()
        {
            this._applicationsSyncTable = new ApplicationsSyncTable();
            this._applicationsSyncTable.SyncGroup = new SyncGroup("ApplicationsSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._applicationsSyncTable);

            this._groupsSyncTable = new GroupsSyncTable();
            this._groupsSyncTable.SyncGroup = new SyncGroup("GroupsSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._groupsSyncTable);

            this._permissionsSyncTable = new PermissionsSyncTable();
            this._permissionsSyncTable.SyncGroup = new SyncGroup("PermissionsSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._permissionsSyncTable);

            this._rolesSyncTable = new RolesSyncTable();
            this._rolesSyncTable.SyncGroup = new SyncGroup("RolesSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._rolesSyncTable);

            this._standardGroupsSyncTable = new StandardGroupsSyncTable();
            this._standardGroupsSyncTable.SyncGroup = new SyncGroup("StandardGroupsSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._standardGroupsSyncTable);

            this._standardRolesSyncTable = new StandardRolesSyncTable();
            this._standardRolesSyncTable.SyncGroup = new SyncGroup("StandardRolesSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._standardRolesSyncTable);

            this._usersSyncTable = new UsersSyncTable();
            this._usersSyncTable.SyncGroup = new SyncGroup("UsersSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._usersSyncTable);
        }
        #endregion

        #region SyncTables
        /// <summary>
        /// This is the client-side definition of the Applications table, which
        /// ApplicationsSyncAdapter targets on the server under the same name.
        /// </summary>
        public class ApplicationsSyncTable : SyncTable
        {
            #region Constructors
            public ApplicationsSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                this.TableName = "Applications";
                // UploadExistingOrCreateNewTable keeps an existing client table and uploads its
                // rows, or creates the table from the server schema when it is missing.
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class GroupsSyncTable : SyncTable
        {
            #region Constructors
            public GroupsSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // This name is the link to the server-side table of the same name.
                this.TableName = "Groups";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class PermissionsSyncTable : SyncTable
        {
            #region Constructors
            public PermissionsSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // Permissions uses the same creation option as every table in this agent.
                this.TableName = "Permissions";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class RolesSyncTable : SyncTable
        {
            #region Constructors
            public RolesSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // The Roles table is defined the same way, with a name and a creation option only.
                this.TableName = "Roles";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class StandardGroupsSyncTable : SyncTable
        {
            #region Constructors
            public StandardGroupsSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // StandardGroups is named exactly as its server table.
                this.TableName = "StandardGroups";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class StandardRolesSyncTable : SyncTable
        {
            #region Constructors
            public StandardRolesSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // StandardRoles is named exactly as its server table.
                this.TableName = "StandardRoles";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }

        public class UsersSyncTable : SyncTable
        {
            #region Constructors
            public UsersSyncTable()
            {
                this.InitializeTableOptions();
            }
            #endregion

            #region Methods
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                // Users is the last table defined here, and it follows the same pattern as the
                // others.
                this.TableName = "Users";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
            #endregion

        }
        #endregion
    }
}
