/*
 * Server-side provider for the Logging table. It holds one LoggingSyncAdapter and a command that
 * reads the database's current change-tracking version as the new anchor. The connection-string
 * constructor also creates a SqlConnection; the parameterless one leaves Connection for the caller
 * to set.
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
    public class LoggingCacheServerSyncProvider : DbServerSyncProvider
    {
    	private LoggingSyncAdapter _loggingSyncAdapter;
    	#region Constructors
    	
    	public LoggingCacheServerSyncProvider()
    	{
    		this.InitializeSyncAdapters();
    		this.InitializeNewAnchorCommand();
    	}
    	
    	public LoggingCacheServerSyncProvider(global::System.String connectionString)
    	{
    		this.InitializeConnection(connectionString);
    		this.InitializeSyncAdapters();
    		this.InitializeNewAnchorCommand();
    	}
    	#endregion
    	
    	#region Properties
    	
    	[DebuggerNonUserCode()]
    	public LoggingSyncAdapter LoggingSyncAdapter
    	{
    		get
    		{
    			return this._loggingSyncAdapter;
    		}
    		// Assigning here changes only the field; the adapter registered in SyncAdapters during
    		// construction stays the one in use.
    		set
    		{
    			this._loggingSyncAdapter = value;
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
    		this._loggingSyncAdapter = new LoggingSyncAdapter();
    		this.SyncAdapters.Add(this._loggingSyncAdapter);
    	}
    	
    	// Initializes the NewAnchorCommand and adds it to the SelectNewAnchorCommand property.
    	[DebuggerNonUserCode()]
    	private void InitializeNewAnchorCommand()
    	{
    		this.SelectNewAnchorCommand = new SqlCommand();
    		// LoggingSyncAdapter's incremental selects read only changes at or below
    		// @sync_new_received_anchor, so a change committed after this read waits for the next
    		// sync.
    		this.SelectNewAnchorCommand.CommandText = "Select @sync_new_received_anchor = CHANGE_TRACKING_CURRENT_VERSION()";
    		this.SelectNewAnchorCommand.CommandType = CommandType.Text;
    		SqlParameter parameter = new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt);
    		parameter.Direction = ParameterDirection.Output;
    		this.SelectNewAnchorCommand.Parameters.Add(parameter);
    	}
    	#endregion
    }
}
