/*
 * Duplex contract for watching module states: each session must begin with GetModuleStates, which
 * returns the current list, and the service pushes later lists through UpdateModules on the
 * client's callback. StopSession is one-way and ends the session, so the caller gets no reply.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Navigation.Business.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.Navigation.Business.Interfaces", SessionMode = SessionMode.Required, CallbackContract = typeof(IModulesStateServiceCallback))]
    public interface IModulesStateService
    {
        [OperationContract(IsInitiating = true)]
        Task<List<ModuleStatus>> GetModuleStates(Guid clientId);

        [OperationContract]
        bool Ping();

        [OperationContract(IsTerminating = true, IsOneWay = true)]
        Task StopSession(Guid clientId);
    }

    [ServiceContract(Namespace = "TELTATRA.Navigation.Business.Interfaces")]
    public interface IModulesStateServiceCallback : ICommunicationObject
    {
        [OperationContract]
        Task UpdateModules(List<ModuleStatus> modules);
    }
}
