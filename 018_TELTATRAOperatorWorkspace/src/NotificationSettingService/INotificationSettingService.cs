namespace TELTATRA.OperatorWorkspace.NotificationSettingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="TELTATRA.Dispatcher.AppServer", ConfigurationName="NotificationSettingService.INotificationSettingService")]
    public interface INotificationSettingService {
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllBasicTactics", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllBasicTacticsResponse")]
        System.Collections.ObjectModel.ObservableCollection<BasicTacticDto> GetAllBasicTactics();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllBasicTactics", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllBasicTacticsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<BasicTacticDto>> GetAllBasicTacticsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticNames", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticNamesResponse")]
        System.Collections.ObjectModel.ObservableCollection<KeyName> GetBasicTacticNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticNames", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticNamesResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<KeyName>> GetBasicTacticNamesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticResponse")]
        BasicTacticDto GetBasicTactic(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetBasicTacticResponse")]
        System.Threading.Tasks.Task<BasicTacticDto> GetBasicTacticAsync(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllGeneralConnections", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllGeneralConnectionsRe" +
            "sponse")]
        System.Collections.ObjectModel.ObservableCollection<GeneralConnectionDto> GetAllGeneralConnections();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllGeneralConnections", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllGeneralConnectionsRe" +
            "sponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<GeneralConnectionDto>> GetAllGeneralConnectionsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllRoles", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllRolesResponse")]
        System.Collections.ObjectModel.ObservableCollection<RoleDto> GetAllRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllRoles", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllRolesResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<RoleDto>> GetAllRolesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllSchedule", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllScheduleResponse")]
        System.Collections.ObjectModel.ObservableCollection<ScheduleDto> GetAllSchedule();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllSchedule", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/GetAllScheduleResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<ScheduleDto>> GetAllScheduleAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateBasicTacticResponse")]
        GenericResult UpdateBasicTactic(BasicTacticDto basicTactic);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateBasicTacticResponse")]
        System.Threading.Tasks.Task<GenericResult> UpdateBasicTacticAsync(BasicTacticDto basicTactic);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateConnectionInfoRespo" +
            "nse")]
        GenericResult UpdateConnectionInfo(GeneralConnectionDto connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/UpdateConnectionInfoRespo" +
            "nse")]
        System.Threading.Tasks.Task<GenericResult> UpdateConnectionInfoAsync(GeneralConnectionDto connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddBasicTacticResponse")]
        GenericResult AddBasicTactic(BasicTacticDto basicTactic);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddBasicTacticResponse")]
        System.Threading.Tasks.Task<GenericResult> AddBasicTacticAsync(BasicTacticDto basicTactic);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveBasicTacticResponse")]
        GenericResult RemoveBasicTactic(System.Guid basicTacticId);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveBasicTactic", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveBasicTacticResponse")]
        System.Threading.Tasks.Task<GenericResult> RemoveBasicTacticAsync(System.Guid basicTacticId);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddConnectionInfoResponse")]
        GenericResult AddConnectionInfo(GeneralConnectionDto connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/AddConnectionInfoResponse")]
        System.Threading.Tasks.Task<GenericResult> AddConnectionInfoAsync(GeneralConnectionDto connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveConnectionInfoRespons" +
            "e")]
        GenericResult RemoveConnectionInfo(System.Guid connectionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveConnectionInfo", ReplyAction="TELTATRA.Dispatcher.AppServer/INotificationSettingService/RemoveConnectionInfoRespons" +
            "e")]
        System.Threading.Tasks.Task<GenericResult> RemoveConnectionInfoAsync(System.Guid connectionId);
    }
}
