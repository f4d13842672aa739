namespace TELTATRA.Navigation.UI.WPF.GuiHostService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="TELTATRA.BusinessCore.Interfaces", ConfigurationName="GuiHostService.IGuiHost")]
    public interface IGuiHost {
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZip", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipResponse")]
        TELTATRA.BusinessCore.DTOs.ModuleUiComponentDto GetZip();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZip", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipResponse")]
        System.Threading.Tasks.Task<TELTATRA.BusinessCore.DTOs.ModuleUiComponentDto> GetZipAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipFile", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipFileResponse")]
        TELTATRA.BusinessCore.MessageData.GenericResult<byte[]> GetZipFile();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipFile", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/GetZipFileResponse")]
        System.Threading.Tasks.Task<TELTATRA.BusinessCore.MessageData.GenericResult<byte[]>> GetZipFileAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/CultureCodeUpdated", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/CultureCodeUpdatedResponse")]
        bool CultureCodeUpdated(string cultureCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.BusinessCore.Interfaces/IGuiHost/CultureCodeUpdated", ReplyAction="TELTATRA.BusinessCore.Interfaces/IGuiHost/CultureCodeUpdatedResponse")]
        System.Threading.Tasks.Task<bool> CultureCodeUpdatedAsync(string cultureCode);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IGuiHostChannel : IGuiHost, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GuiHostClient : System.ServiceModel.ClientBase<IGuiHost>, IGuiHost, System.IDisposable {
        
        public GuiHostClient() {
        }
        
        public GuiHostClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GuiHostClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GuiHostClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GuiHostClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public TELTATRA.BusinessCore.DTOs.ModuleUiComponentDto GetZip() {
            return base.Channel.GetZip();
        }
        
        public System.Threading.Tasks.Task<TELTATRA.BusinessCore.DTOs.ModuleUiComponentDto> GetZipAsync() {
            return base.Channel.GetZipAsync();
        }
        
        public TELTATRA.BusinessCore.MessageData.GenericResult<byte[]> GetZipFile() {
            return base.Channel.GetZipFile();
        }
        
        public System.Threading.Tasks.Task<TELTATRA.BusinessCore.MessageData.GenericResult<byte[]>> GetZipFileAsync() {
            return base.Channel.GetZipFileAsync();
        }
        
        public bool CultureCodeUpdated(string cultureCode) {
            return base.Channel.CultureCodeUpdated(cultureCode);
        }
        
        public System.Threading.Tasks.Task<bool> CultureCodeUpdatedAsync(string cultureCode) {
            return base.Channel.CultureCodeUpdatedAsync(cultureCode);
        }
        
        void System.IDisposable.Dispose() {
            if ((this.State == System.ServiceModel.CommunicationState.Faulted)) {
                TELTATRA.BusinessCore.Helpers.Logger.Log(TELTATRA.PresentationCore.Helpers.LogType.Error, 0, (this.GetType().FullName + " is being disposed of in the faulted state"));
            }
            else {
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
