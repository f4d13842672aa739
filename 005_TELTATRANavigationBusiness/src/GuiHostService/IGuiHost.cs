namespace TELTATRA.Navigation.Business.GuiHostService {
    
    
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
}
