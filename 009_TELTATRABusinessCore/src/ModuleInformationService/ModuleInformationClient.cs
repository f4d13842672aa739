using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;
namespace TELTATRA.BusinessCore.ModuleInformationService {
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class ModuleInformationClient : System.ServiceModel.ClientBase<TELTATRA.BusinessCore.ModuleInformationService.IModuleInformation>, TELTATRA.BusinessCore.ModuleInformationService.IModuleInformation, IDisposable {
        
        public ModuleInformationClient() {
        }
        
        public ModuleInformationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ModuleInformationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ModuleInformationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ModuleInformationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ModuleInformation GetModuleInfo() {
            return base.Channel.GetModuleInfo();
        }
        
        public System.Threading.Tasks.Task<ModuleInformation> GetModuleInfoAsync() {
            return base.Channel.GetModuleInfoAsync();
        }
        
        public ServiceInformation[] GetModuleServices() {
            return base.Channel.GetModuleServices();
        }
        
        public System.Threading.Tasks.Task<ServiceInformation[]> GetModuleServicesAsync() {
            return base.Channel.GetModuleServicesAsync();
        }
        
        public void SetModuleEntryPoints(ServiceEndpointCacheItem[] cacheItems) {
            base.Channel.SetModuleEntryPoints(cacheItems);
        }
        
        public System.Threading.Tasks.Task SetModuleEntryPointsAsync(ServiceEndpointCacheItem[] cacheItems) {
            return base.Channel.SetModuleEntryPointsAsync(cacheItems);
        }

		void IDisposable.Dispose() {
            if (base.State == CommunicationState.Faulted)
            {
	            Logger.Log(LogType.Warning, 0, (int)LogEvent.GENERALMESSAGE,
					StringResources.Message_FaultedStateDisposal, GetType().FullName);
                base.Abort();
            }
            else
            {
                try
                {
                    base.Close();
                }
                catch (Exception ex)
                {
	                Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
                    base.Abort();
                }
            }
        }
	}
}
