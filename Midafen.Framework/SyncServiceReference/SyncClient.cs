namespace Midafen.Framework.SyncServiceReference {
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Microsoft.Synchronization.Data;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class SyncClient : ClientBase<ISync>, ISync {
        public SyncClient() {
        }
        
        public SyncClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SyncClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SyncClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SyncClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public string[] InitializeSyncers(string identificationCode) {
            return Channel.InitializeSyncers(identificationCode);
        }
        
        public void ReleaseSyncers(string identificationCode) {
            Channel.ReleaseSyncers(identificationCode);
        }
        
        public SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession) {
            return Channel.ApplyChanges(groupMetadata, dataSet, syncSession);
        }
        
        public SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession) {
            return Channel.GetChanges(groupMetadata, syncSession);
        }
        
        public SyncSchema GetSchema(string[] tableNames, SyncSession syncSession) {
            return Channel.GetSchema(tableNames, syncSession);
        }

        public SyncServerInfo GetServerInfo(SyncSession syncSession) {
            return Channel.GetServerInfo(syncSession);
        }
    }
}
