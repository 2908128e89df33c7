namespace Midafen.Framework.SyncServiceReference {
    using System.Data;
    using System.ServiceModel;
    using Microsoft.Synchronization.Data;

    /// <summary>
    /// The WCF contract of the sync service that <see cref="SyncClient"/> calls. The client
    /// endpoint is configured under the name "SyncServiceReference.ISync".
    /// </summary>
    [ServiceContract(ConfigurationName="SyncServiceReference.ISync")]
    public interface ISync {
        [OperationContract]
        string[] InitializeSyncers(string identificationCode);

        [OperationContract]
        void ReleaseSyncers(string identificationCode);

        [OperationContract]
        SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession);

        [OperationContract]
        SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession);

        [OperationContract]
        SyncSchema GetSchema(string[] tableNames, SyncSession syncSession);

        [OperationContract]
        SyncServerInfo GetServerInfo(SyncSession syncSession);
    }
}
