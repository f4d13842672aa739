namespace TELTATRA.Navigation.UI.WPF.ModulesStateServiceReference {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="TELTATRA.Navigation.Business.Interfaces", ConfigurationName="ModulesStateServiceReference.IModulesStateService", CallbackContract=typeof(IModulesStateServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IModulesStateService {
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/GetModuleStates", ReplyAction="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/GetModuleStatesResponse" +
            "")]
        System.Collections.Generic.List<TELTATRA.BusinessCore.MessageData.ModuleStatus> GetModuleStates(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/GetModuleStates", ReplyAction="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/GetModuleStatesResponse" +
            "")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<TELTATRA.BusinessCore.MessageData.ModuleStatus>> GetModuleStatesAsync(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/Ping", ReplyAction="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/PingResponse")]
        bool Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/Ping", ReplyAction="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/PingResponse")]
        System.Threading.Tasks.Task<bool> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsTerminating=true, Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/StopSession")]
        void StopSession(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsTerminating=true, Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/StopSession")]
        System.Threading.Tasks.Task StopSessionAsync(System.Guid clientId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IModulesStateServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/UpdateModules", ReplyAction="TELTATRA.Navigation.Business.Interfaces/IModulesStateService/UpdateModulesResponse" +
            "")]
        void UpdateModules(System.Collections.Generic.List<TELTATRA.BusinessCore.MessageData.ModuleStatus> modules);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IModulesStateServiceChannel : IModulesStateService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ModulesStateServiceClient : System.ServiceModel.DuplexClientBase<IModulesStateService>, IModulesStateService, System.IDisposable {
        
        public ModulesStateServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public ModulesStateServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public ModulesStateServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public ModulesStateServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public ModulesStateServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public System.Collections.Generic.List<TELTATRA.BusinessCore.MessageData.ModuleStatus> GetModuleStates(System.Guid clientId) {
            return base.Channel.GetModuleStates(clientId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<TELTATRA.BusinessCore.MessageData.ModuleStatus>> GetModuleStatesAsync(System.Guid clientId) {
            return base.Channel.GetModuleStatesAsync(clientId);
        }
        
        public bool Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<bool> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public void StopSession(System.Guid clientId) {
            base.Channel.StopSession(clientId);
        }
        
        public System.Threading.Tasks.Task StopSessionAsync(System.Guid clientId) {
            return base.Channel.StopSessionAsync(clientId);
        }
        
        void System.IDisposable.Dispose() {
            Dispose();
        }
        public void Dispose() {
            if ((this.State == System.ServiceModel.CommunicationState.Opened)) {
                try {
                    this.Close();
                    return;
                }
                catch (Exception ex) {
                    TELTATRA.BusinessCore.Helpers.Logger.LogException(ex);
                }
            }
            this.Abort();
        }
    }
}
