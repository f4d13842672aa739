namespace TELTATRA.Navigation.Business.GuiHostService {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GuiHostClient : System.ServiceModel.ClientBase<IGuiHost>, IDisposable, IGuiHost {
        void IDisposable.Dispose()
        {
            if (State == System.ServiceModel.CommunicationState.Faulted)
            {
                TELTATRA.BusinessCore.Helpers.Logger.Log(LogType.Warning, 0, GetType().FullName + " is being disposed of in the faulted state");
                Abort();
            }
            else
            {
                try
                {
                    Close();
                }
                catch (Exception ex)
                {
                    TELTATRA.BusinessCore.Helpers.Logger.LogException(ex, 0);
                    Abort();
                }
            }
        }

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
    }
}
