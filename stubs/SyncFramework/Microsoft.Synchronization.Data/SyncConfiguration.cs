// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.Data.dll): the configuration of
// an agent, its tables and its parameters.
namespace Microsoft.Synchronization.Data
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// The tables and parameters of one agent.
    /// </summary>
    public class SyncConfiguration
    {
        private readonly SyncTableCollection mSyncTables = new SyncTableCollection();
        private readonly SyncParameterCollection mSyncParameters = new SyncParameterCollection();

        /// <summary>
        /// Gets the synced tables.
        /// </summary>
        public SyncTableCollection SyncTables
        {
            get { return this.mSyncTables; }
        }

        /// <summary>
        /// Gets the parameters sent to the server with every request of the sync.
        /// </summary>
        public SyncParameterCollection SyncParameters
        {
            get { return this.mSyncParameters; }
        }
    }

    /// <summary>
    /// The synced tables of an agent.
    /// </summary>
    public class SyncTableCollection : Collection<SyncTable>
    {
    }

    /// <summary>
    /// One table to sync.
    /// </summary>
    public class SyncTable
    {
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets how the local table is created at the first sync.
        /// </summary>
        public TableCreationOption CreationOption { get; set; }

        /// <summary>
        /// Gets or sets the group whose tables are synced together.
        /// </summary>
        public SyncGroup SyncGroup { get; set; }

        /// <summary>
        /// Gets or sets the direction the changes of this table travel.
        /// </summary>
        public SyncDirection SyncDirection { get; set; }
    }

    /// <summary>
    /// Tables synced in one transaction.
    /// </summary>
    public class SyncGroup
    {
        /// <summary>
        /// Initializes a new group with its name.
        /// </summary>
        public SyncGroup(string groupName)
        {
            this.GroupName = groupName;
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string GroupName { get; private set; }
    }

    /// <summary>
    /// How the local table is created at the first sync.
    /// </summary>
    public enum TableCreationOption
    {
        DropExistingOrCreateNewTable,
        UploadExistingOrCreateNewTable,
    }

    /// <summary>
    /// The direction the changes of a table travel.
    /// </summary>
    public enum SyncDirection
    {
        DownloadOnly,
    }

    /// <summary>
    /// A named value sent to the server with a sync.
    /// </summary>
    [DataContract]
    public class SyncParameter
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }

    /// <summary>
    /// The parameters of a sync, looked up by name.
    /// </summary>
    [CollectionDataContract]
    public class SyncParameterCollection : Collection<SyncParameter>
    {
        /// <summary>
        /// Tells whether a parameter of this name is present.
        /// </summary>
        public bool Contains(string name)
        {
            return this.Any(parameter => parameter.Name == name);
        }

        /// <summary>
        /// Adds a parameter with its name and value.
        /// </summary>
        public void Add(string name, object value)
        {
            this.Add(new SyncParameter { Name = name, Value = value });
        }
    }
}
