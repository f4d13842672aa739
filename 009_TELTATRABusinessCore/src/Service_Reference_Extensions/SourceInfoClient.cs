/*
 * Acts as a WCF client proxy for ISourceInfoProvider. The constructors hand endpoint
 * configuration, or a binding and address, to ClientBase. GetSourceInfo forwards to the service
 * channel, and Dispose shuts the connection down so that disposing never throws.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore.Resources;


namespace TELTATRA.BusinessCore.Service_Reference_Extensions
{
    public sealed class SourceInfoClient : ClientBase<ISourceInfoProvider>, ISourceInfoProvider, IDisposable
    {
        public SourceInfoClient() { }
        public SourceInfoClient(string endpointConfigurationName) : base(endpointConfigurationName) { }
        public SourceInfoClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }
        public SourceInfoClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }
        public SourceInfoClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public Task<GenericResult<int>> GetSourceInfo()
        {
            // The channel's task is returned as is, without awaiting it here.
            return Channel.GetSourceInfo();
        }


        public void Dispose()
        {
            // Calling Close on a faulted channel throws, so a faulted client logs a warning and is
            // aborted straight away.
            if (State==CommunicationState.Faulted)
            {
                Logger.Log(LogType.Warning, (int)LogEvent.GENERALMESSAGE, (int)LogTask.GETPROPERTY, StringResources.Message_FaultedStateDisposal, this.GetType().FullName);
                Abort();
            }
            else
            {
                try
                {
                    Close();
                }
                catch(Exception ex)
                {
                    // Close can also fail on a timeout or communication error; Abort then releases
                    // the channel, and Dispose still completes without throwing.
                    Logger.LogException(ex, (int)LogEvent.GETSTRINGDATA, (int)LogTask.GETPROPERTY);
                    Abort();
                }
            }
        }
    }
}
