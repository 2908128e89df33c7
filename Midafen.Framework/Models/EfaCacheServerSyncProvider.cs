/*
 * Server-side sync provider that registers seven table adapters and a command that reads the
 * database's current change-tracking version as the new anchor. Both constructors fill the adapter
 * fields and SyncAdapters together, then build the anchor command. Only the connection-string
 * constructor creates a SqlConnection, so with the parameterless one Connection must be assigned
 * before synchronizing. The public properties expose the same adapter instances that were added to
 * SyncAdapters at construction.
 */
namespace Midafen.Framework.Models
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    
    #endregion
    
    /// <summary>
    /// Provides synchronization <see cref="SyncAdapter">adapters</see> for the all tables on the server.
    /// </summary>
    public class EfaCacheServerSyncProvider : DbServerSyncProvider
    {
    	/// <summary>
    	/// Each adapter field points at the same instance that InitializeSyncAdapters adds to
    	/// SyncAdapters, so changing an adapter's commands through its property affects the
    	/// registered adapter.
    	/// </summary>
    	private ApplicationsSyncAdapter _applicationsSyncAdapter;
    	
    	private GroupsSyncAdapter _groupsSyncAdapter;
    	
    	private PermissionsSyncAdapter _permissionsSyncAdapter;
    	
    	private RolesSyncAdapter _rolesSyncAdapter;
    	
    	private StandardGroupsSyncAdapter _standardGroupsSyncAdapter;
    	
    	private StandardRolesSyncAdapter _standardRolesSyncAdapter;
    	
    	private UsersSyncAdapter _usersSyncAdapter;
    	#region Constructors
    	
    	/// <summary>
    	/// Connection stays unset here; the caller supplies it before the provider is used.
    	/// </summary>
    	public EfaCacheServerSyncProvider()
    	{
    		this.InitializeSyncAdapters();
    		this.InitializeNewAnchorCommand();
    	}
    	
    	public EfaCacheServerSyncProvider(global::System.String connectionString)
    	{
    		this.InitializeConnection(connectionString);
    		this.InitializeSyncAdapters();
    		this.InitializeNewAnchorCommand();
    	}
    	
    	#endregion
    	#region Properties
    	
    	[DebuggerNonUserCode()]
    	public ApplicationsSyncAdapter ApplicationsSyncAdapter
    	{
    		get
    		{
    			return this._applicationsSyncAdapter;
    		}
    		// This setter replaces only the field; the adapter already in SyncAdapters stays
    		// registered, so a new instance assigned here is not used for synchronization unless
    		// it is also added to SyncAdapters. The other adapter setters below behave the same
    		// way.
    		set
    		{
    			this._applicationsSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public GroupsSyncAdapter GroupsSyncAdapter
    	{
    		get
    		{
    			return this._groupsSyncAdapter;
    		}
    		set
    		{
    			this._groupsSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public PermissionsSyncAdapter PermissionsSyncAdapter
    	{
    		get
    		{
    			return this._permissionsSyncAdapter;
    		}
    		set
    		{
    			this._permissionsSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public RolesSyncAdapter RolesSyncAdapter
    	{
    		get
    		{
    			return this._rolesSyncAdapter;
    		}
    		set
    		{
    			this._rolesSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public StandardGroupsSyncAdapter StandardGroupsSyncAdapter
    	{
    		get
    		{
    			return this._standardGroupsSyncAdapter;
    		}
    		set
    		{
    			this._standardGroupsSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public StandardRolesSyncAdapter StandardRolesSyncAdapter
    	{
    		get
    		{
    			return this._standardRolesSyncAdapter;
    		}
    		set
    		{
    			this._standardRolesSyncAdapter = value;
    		}
    	}
    	
    	[DebuggerNonUserCode()]
    	public UsersSyncAdapter UsersSyncAdapter
    	{
    		get
    		{
    			return this._usersSyncAdapter;
    		}
    		set
    		{
    			this._usersSyncAdapter = value;
    		}
    	}
    	#endregion
    	
    	#region Initializer Methods
    	
    	[DebuggerNonUserCode()]
    	private void InitializeConnection(global::System.String connectionString)
    	{
    		this.Connection = new global::System.Data.SqlClient.SqlConnection(connectionString);
    	}
    	
    	[DebuggerNonUserCode()]
    	private void InitializeSyncAdapters()
    	{
    		// Each adapter is created and immediately added, so the SyncAdapters collection holds
    		// them in this order: applications, groups, permissions, roles, standard groups,
    		// standard roles, users.
    		this._applicationsSyncAdapter = new ApplicationsSyncAdapter();
    		this.SyncAdapters.Add(this._applicationsSyncAdapter);
    		this._groupsSyncAdapter = new GroupsSyncAdapter();
    		this.SyncAdapters.Add(this._groupsSyncAdapter);
    		this._permissionsSyncAdapter = new PermissionsSyncAdapter();
    		this.SyncAdapters.Add(this._permissionsSyncAdapter);
    		this._rolesSyncAdapter = new RolesSyncAdapter();
    		this.SyncAdapters.Add(this._rolesSyncAdapter);
    		this._standardGroupsSyncAdapter = new StandardGroupsSyncAdapter();
    		this.SyncAdapters.Add(this._standardGroupsSyncAdapter);
    		this._standardRolesSyncAdapter = new StandardRolesSyncAdapter();
    		this.SyncAdapters.Add(this._standardRolesSyncAdapter);
    		this._usersSyncAdapter = new UsersSyncAdapter();
    		this.SyncAdapters.Add(this._usersSyncAdapter);
    	}
    	
    	// Initializes the NewAnchorCommand and adds it to the SelectNewAnchorCommand property.
    	[DebuggerNonUserCode()]
    	private void InitializeNewAnchorCommand()
    	{
    		this.SelectNewAnchorCommand = new SqlCommand();
    		// CHANGE_TRACKING_CURRENT_VERSION returns the version of the last committed change in
    		// the database. The sync runtime stores this value as the client's new anchor and
    		// passes it back as the last received anchor on the next sync.
    		this.SelectNewAnchorCommand.CommandText = "Select @sync_new_received_anchor = CHANGE_TRACKING_CURRENT_VERSION()";
    		this.SelectNewAnchorCommand.CommandType = CommandType.Text;
    		SqlParameter parameter = new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt);
    		// The value comes back only through this output parameter; the command returns no
    		// result set, so the direction must stay Output.
    		parameter.Direction = ParameterDirection.Output;
    		this.SelectNewAnchorCommand.Parameters.Add(parameter);
    	}
    	#endregion
    }
}
