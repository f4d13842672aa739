using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Health
{
    public class HealthManager : IHealthManager
    {		
        public HealthManager(ModuleInformation currentModule, ILicense license, IDatabaseTest databaseTest, IEndpointFactory endpointFactory)
		{
			CurrentModule = currentModule;			
			License = license;
			DatabaseTest = databaseTest;
            EndpointFactory = endpointFactory;
        }
		
		protected readonly ModuleInformation CurrentModule;
		protected readonly ILicense License;
		protected readonly IDatabaseTest DatabaseTest;
        protected readonly IEndpointFactory EndpointFactory;		
		protected readonly IConcurrent<IEndpoint> _endpoint = new Concurrent<IEndpoint>(null);
        protected ConcurrentDictionary<ErrorCode, ModuleHealthStatus> _currentErrors = new ConcurrentDictionary<ErrorCode, ModuleHealthStatus>();			

        /// <summary>
        /// Updates the health of the specific health check error code
        /// </summary>
        /// <param name="isHealthy">If the status indicates a healthy operational code item</param>
        /// <param name="errorCode">The specific error code that is being updated by status</param>
        /// <param name="message">custom message describing the error</param>
        public virtual void UpdateHealth(bool isHealthy, ErrorCode errorCode, string message = "", string value="")
        {
            try
            {
                if (isHealthy)
                {
                    _currentErrors.TryRemove(errorCode, out _);
                }
                else
                {
                    var status = GetModuleHealthStatus(message, errorCode, value);
                    _currentErrors.AddOrUpdate(errorCode, status, (_, _) => status);
                }
                
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, "Error updating health status");
            }

        }
		
        /// <summary>
        /// Gets the health status of the module from all health checkers implemented for the module overriden CheckModuleHealth()
        /// </summary>
        public virtual async ValueTask<ModuleStatus> GetHealthStatus()
        {
            await Task.WhenAll(CheckLicense(), TestSqlConnection(), TestHostingServer(), CheckModuleHealth());

            return _currentErrors.IsEmpty ? 
                new ModuleStatus(CurrentModule, StartupStatus.Started, string.Empty) : 
                new ModuleStatus(CurrentModule, StartupStatus.Unhealthy, _currentErrors.Values.ToList());
        }

        /// <summary>
        /// Returns the ModuleHealthStatus status using the information provided. Can be overriden to add additional properties in the inherited classes.
        /// </summary>
        protected virtual ModuleHealthStatus GetModuleHealthStatus(string message, ErrorCode errorCode, string value)
        {
            return new ModuleHealthStatus
            {
                LastUpdateTime = DateTime.Now,
                Details = message,
                ErrorCode = errorCode,
                Value = value
            };
        }

        /// <summary>
        /// Child classes can override this method, to add further health checkers related to the child module
        /// </summary>
        /// <returns></returns>
        protected virtual Task CheckModuleHealth()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Test the SQL connection of the module.
        /// </summary>
        protected virtual async Task<GenericResult> TestSqlConnection()
        {
            var result = await DatabaseTest.TestConnection();
            if (!result.Succeeded)
                UpdateHealth(false, ErrorCode.SqlUnresponsive, StringResources.Error_SqlUnresponsive);
            else
                UpdateHealth(true, ErrorCode.SqlUnresponsive);

            return result;
        }

        /// <summary>
        /// Checks the license validity.
        /// </summary>
        protected virtual async Task CheckLicense()
        {
            await License.CheckLicense(this);
        }

        /// <summary>
        /// Test if the gRPC hosting server can be contacted
        /// </summary>
        protected virtual async Task TestHostingServer()
        {
            // initiate the endpoint
            _endpoint.TryUpdate(current => current ?? EndpointFactory.CreateEndpoint(CurrentModule));

            // check that the comms are working to the remote location.
            var test = await _endpoint.Value.GetCallInvoker(false);
            if (!test.Succeeded)
            {                
                UpdateHealth(false, ErrorCode.HostingServerUnreachable, $"Unable to test hosting server, error creating the gRPC Communication Channel: {test.Error}");
                return;
            }

            try
            {
                using var cancelSource = new CancellationTokenSource(TimeSpan.FromSeconds(30));
                await _endpoint.Value.Channel.ConnectAsync(cancelSource.Token);
                UpdateHealth(true, ErrorCode.HostingServerUnreachable);
            }
            catch (TaskCanceledException)
            {
                UpdateHealth(false, ErrorCode.HostingServerUnreachable,
                    $"Error testing hosting server, server did not responded in a timely manner.");
            }			
            catch (Exception ex)
            {
                UpdateHealth(false, ErrorCode.HostingServerUnreachable,
                    $"Error testing hosting server, details: {ex.Message}");
            }
        }
    }
}
