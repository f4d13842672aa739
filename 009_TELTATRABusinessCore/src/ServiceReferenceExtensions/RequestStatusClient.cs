/*
 * A WCF client proxy for the IRequestStatus contract: each constructor hands its endpoint
 * configuration name, address or binding straight to ClientBase, each operation forwards to the
 * underlying channel, and Dispose shuts the connection down according to its communication state.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.ServiceReferenceExtensions
{
    /// <summary>
    /// Communication class
    /// </summary>
    public sealed class RequestStatusClient : ClientBase<IRequestStatus>, IRequestStatus, IDisposable
    {
        #region Constructors / Destructor

        public RequestStatusClient() { }

        public RequestStatusClient(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public RequestStatusClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) { }

        public RequestStatusClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) { }

        public RequestStatusClient(Binding binding, EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) { }

        #endregion Constructors / Destructor

        #region Public Methods

        public void Dispose()
        {
            // Calling Close on a faulted channel throws, so a faulted client is logged and aborted
            // instead.
            if (State == CommunicationState.Faulted)
            {
                Logger.Log(LogType.Warning, 1, (int)LogEvent.GENERALMESSAGE, StringResources.Message_FaultedStateDisposal, GetType().FullName);
                Abort();
            }
            else
            {
                try
                {
                    // Close waits for pending work to finish gracefully; if it fails, for example
                    // on timeout or a communication error, the exception is logged and Abort still
                    // releases the channel so Dispose never throws.
                    Close();
                }
                catch (Exception e)
                {
                    Logger.LogException(e, 0, (int)WIN911Exception.GeneralLogException);
                    Abort();
                }
            }
        }

        /// <summary>
        /// Returns the channel's task directly without awaiting it, so any faults surface to the
        /// caller when they await.
        /// </summary>
        public Task<ModuleStatus> GetModuleStatus()
        {
            return Channel.GetModuleStatus();
        }

        public Task UpdateModuleStatus(ModuleStatus status)
        {
            return Channel.UpdateModuleStatus(status);
        }

        public Task<ModuleStatus> GetModuleHealthStatus()
        {
            return Channel.GetModuleHealthStatus();
        }

        #endregion Public Methods

    }
}
