namespace TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="TELTATRA.Dispatcher.Runtime.Services", ConfigurationName="AlarmBroadcasterServiceReference.IAlarmBroadcaster", CallbackContract=typeof(IAlarmBroadcasterCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IAlarmBroadcaster
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/Subscribe", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/SubscribeResponse")]
        SubscribeResponse Subscribe(SubscribeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/Subscribe", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/SubscribeResponse")]
        System.Threading.Tasks.Task<SubscribeResponse> SubscribeAsync(SubscribeRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/IsSubscriptionAlive", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/IsSubscriptionAliveResp" +
            "onse")]
        IsSubscriptionAliveResponse IsSubscriptionAlive(IsSubscriptionAliveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/IsSubscriptionAlive", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/IsSubscriptionAliveResp" +
            "onse")]
        System.Threading.Tasks.Task<IsSubscriptionAliveResponse> IsSubscriptionAliveAsync(IsSubscriptionAliveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsTerminating=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/Unsubscribe")]
        void Unsubscribe(Unsubscribe request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, IsTerminating=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/Unsubscribe")]
        System.Threading.Tasks.Task UnsubscribeAsync(Unsubscribe request);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/TestConnection", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/TestConnectionResponse")]
        TestConnectionResponse TestConnection(TestConnectionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/TestConnection", ReplyAction="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/TestConnectionResponse")]
        System.Threading.Tasks.Task<TestConnectionResponse> TestConnectionAsync(TestConnectionRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IAlarmBroadcasterCallback
    {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/ProcessNotification")]
        void ProcessNotification(ProcessNotification request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/ExpireNotification")]
        void ExpireNotification(ExpireNotification request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/InvalidateNotification")]
        void InvalidateNotification(InvalidateNotification request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/InvalidateAll")]
        void InvalidateAll(InvalidateAll request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/InvalidateSource")]
        void InvalidateSource(InvalidateSource request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="TELTATRA.Dispatcher.Runtime.Services/IAlarmBroadcaster/NotifyStandbyMode")]
        void NotifyStandbyMode(NotifyStandbyMode request);
    }
}
