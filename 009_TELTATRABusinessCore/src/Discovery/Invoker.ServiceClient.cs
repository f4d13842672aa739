using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Discovery
{
    /// <summary>
    ///     This is a temporary class to prevent the need to respecify the ModuleInformation in
    ///     the invoker. It may not be part of the code in the future.
    /// </summary>
    /// <typeparam name="TServiceContract"></typeparam>
    /// <typeparam name="TServiceClient"></typeparam>
    public class Invoker<TServiceContract, TServiceClient> : IInvoker<TServiceContract, TServiceClient>
        where TServiceContract : class
        where TServiceClient : ClientBase<TServiceContract>, TServiceContract, new()
    {
        private readonly ModuleInformation _moduleInfo;

        /// <summary>
        /// Attempts to invoke the specified service method at the one address.
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult return by the service</returns>
        /// <remarks>
        /// Tries to use channel that was used on prior calls then moves to a round-robin invocation on just one other address incase of errors
        /// </remarks>
        public static async Task<GenericResult> TryInvokePreferredAsync(Func<TServiceClient, Task> method,
                                                                        ModuleInformation moduleInfo)
        {
            return await TryInvokePreferredAsync(service => HandleVoidResult(service, method), moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method at the one address that has the largest value in TResult
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of TResult return by the service</returns>
        /// <remarks>
        /// Tries to use channel that was used on prior calls to the improted Identifier incase property is used for reporting
        /// then moves to a round-robin invocation on just one other address incase of errors
        /// </remarks>
        public static async Task<GenericResult<TResult>> TryInvokePreferredAsync<TResult>(Func<TServiceClient, Task<TResult>> method, 
                                                                                          ModuleInformation moduleInfo)
        {
            return await InvokeAtAddressAsync(method, previousAddress =>
                    ServiceEndpointCache.Singleton.GetPreferredAddress(typeof(TServiceContract), moduleInfo, previousAddress));
        }

        /// <summary>
        /// Attempts to invoke the specified service method at one address in round-robin order
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult return by the service</returns>
        /// <remarks>
        /// Moves to next address until address is found. If error occurs, moves to next address in list and tries until succesful
        /// </remarks>
        public static async Task<GenericResult> TryInvokeRoundRobinAsync(Func<TServiceClient, Task> method, ModuleInformation moduleInfo)
        {
            return await TryInvokeRoundRobinAsync(service => HandleVoidResult(service, method), moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method at one address in round-robin order
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of TResult return by the service</returns>
        /// <remarks>
        /// Moves to next address until address is found. If error occurs, moves to next address in list and tries until succesful
        /// </remarks>
        public static async Task<GenericResult<TResult>> TryInvokeRoundRobinAsync<TResult>(Func<TServiceClient, Task<TResult>> method, ModuleInformation moduleInfo)
        {
            return await InvokeAtAddressAsync(method, 
                                                previousAddress =>
                                                ServiceEndpointCache.Singleton.GetRoundRobinAddress(typeof(TServiceContract), moduleInfo));
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address regardless of module instance
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where information must be distributed to all modules in a system. An example of this is
        /// when the system.xml file of a windev command processor is changed, all windev line servers should be informed of
        /// any changes.
        /// </remarks>
        public static async Task<GenericResult> TryInvokeAllAsync(Func<TServiceClient, Task> method, ModuleInformation moduleInfo)
        {
            return await TryInvokeAllAsync(service => HandleVoidResult(service, method), moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        public static async Task<GenericResult<List<TResult>>> TryInvokeAllAsync<TResult>(Func<TServiceClient, Task<TResult>> method, ModuleInformation moduleInfo)
        {
            return await InvokeAtAddressAsync(method, ServiceEndpointCache.Singleton.GetAddresses(typeof(TServiceContract), moduleInfo, null));
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of each TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        public static async Task<GenericResult> TryInvokeAllPeersAsync(Func<TServiceClient, Task> method, ModuleInformation moduleInfo)
        {
            return await TryInvokeAllPeersAsync(service => HandleVoidResult(service, method), moduleInfo);
        }

        /// <summary>
        /// /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="moduleInfo">invocated module information</param>
        /// <returns>Task containing the GenericResult of TResult return by the service</returns>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        public static async Task<GenericResult<List<TResult>>> TryInvokeAllPeersAsync<TResult>(Func<TServiceClient, Task<TResult>> method, ModuleInformation moduleInfo)
        {
            return await InvokeAtAddressAsync(method, ServiceEndpointCache.Singleton.GetPeerAddresses(typeof(TServiceContract), moduleInfo));
        }

        /// <summary>
        /// Attempts to invoke the specified service method for at the specified address (with getAddressDelegate being how to get the "target"
        /// can be just what is passed, or based upon history of that address; and it is done with a fallback option)
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="getAddressDelegate">optionally manipulates the single address either round robin, or prefered</param>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        private static async Task<GenericResult<TResult>> InvokeAtAddressAsync<TResult>(Func<TServiceClient, Task<TResult>> method,
                                                                                        Func<EndpointAddress, EndpointAddress> getAddressDelegate)
        {
            var address = getAddressDelegate(null);
            if (address == null)
            {
                return new GenericResult<TResult>(false, "There are no endpoints found");
            }

            var result = await DynamicInvoke(method, address, LogType.Important);
            if (result.Succeeded)
            {
                return result;
            }

            Logger.Log(LogType.Warning, 1, (int)LogEvent.GENERALMESSAGE, "First use of service client failed, retrying...");

            address = getAddressDelegate(address);

            if (address == null)
            {
                return new GenericResult<TResult>(false, "There are no endpoints found");
            }

            //retry as warning and compile error information as error.
            result = await DynamicInvoke(method, address, LogType.Error);
            if (result.Succeeded)
            {
                return result;
            }

            var errorMessage = "Use of service client failed. Call aborted.";
            Logger.Log(LogType.Error, 1, (int)LogEvent.GENERALMESSAGE, errorMessage);
            return new GenericResult<TResult>(false, errorMessage);
        }

        /// <summary>
        /// Attempts to invoke the specified service method for all addresses passed.
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="uris">List of endpoints to call method at</param>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        private static async Task<GenericResult<List<TResult>>> InvokeAtAddressAsync<TResult>(Func<TServiceClient, Task<TResult>> method, 
                                                                                              List<EndpointAddress> uris)
        {
            if (uris.Count == 0)
            {
                return new GenericResult<List<TResult>>(false, "There are no endpoints found");
            }

            var results = await Task.WhenAll(uris.Select(uri => InvokeAtAddressAsync(method, uri)));

            var successes = results.Count(r => r.Succeeded);
            var allTrue = successes == uris.Count;

            var result = results.Where(r => r.Succeeded && r.Result != null).Select(r => r.Result).ToList();
            return new GenericResult<List<TResult>>(allTrue, 
                                                allTrue 
                                                    ? null 
                                                    : string.Format("Unable to invoke {0} of {1} endpoints.", uris.Count - successes, uris.Count))
                                                {
                                                    Result = result
                                                };
        }

        /// <summary>
        /// Attempts to invoke the specified service method at a specified address.
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="address">Destination address of method</param>
        private static async Task<GenericResult<TResult>> InvokeAtAddressAsync<TResult>(Func<TServiceClient, Task<TResult>> method, 
                                                                                        EndpointAddress address)
        {
            var result = await DynamicInvoke(method, address, LogType.Important);

            if (!result.Succeeded)
            {
                Logger.Log(LogType.Warning, 1, (int)LogEvent.GENERALMESSAGE, "Unable to contact all WCF Services for {0}. Retrying...", address);

                result = await DynamicInvoke(method, address, LogType.Error);
            }

            if (!result.Succeeded)
            {
                Logger.Log(LogType.Error, 1, (int)LogEvent.GENERALMESSAGE, "Unable to contact all WCF Services for {0}. Calls aborted.", address);
            }

            return result;
        }

        /// <summary>
        /// Attempts to invoke the specified service method at a specified address and will log errors based upon the passed logLevel
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <param name="address">Destination address of method</param>
        /// <param name="logLevel">Level to log request exceptions</param>
        private static async Task<GenericResult<TResult>> DynamicInvoke<TResult>(Func<TServiceClient, Task<TResult>> method, EndpointAddress address, LogType logLevel)
        {
            try
            {
                return new GenericResult<TResult>(await TryInvokeService(address, method));
            }
            catch (Exception exception)
            {
                var message = string.Format("Unable to contact WCF Service at address: {0} : " 
                                                + "{1}The following error was received: {2}", address, Environment.NewLine, exception);
                Logger.Log(logLevel, 1, (int)LogEvent.GENERALMESSAGE, message);

                return new GenericResult<TResult>(exception);
            }
        }

        /// <summary>
        /// Attempts to invoke the specified service method at a specified addres
        /// </summary>
        /// <typeparam name="TResult">type of return from the function delegate</typeparam>
        /// <param name="method">Method to invoke</param>
        /// <param name="address">Address to invoke the method at</param>
        /// <returns>Takes method returning TResult, address, then results TResult</returns>
        /// <remarks>
        /// Excepltions are with passed through allowing for handling of exceptions based upon contract of service 
        /// and how often calling it.</remarks>
        private static async Task<TResult> TryInvokeService<TResult>(EndpointAddress address, Func<TServiceClient, Task<TResult>> method)
        {
            Logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, string.Format("Address: {0}, Method: {1}", address, method?.Method?.Name));
            using (TServiceClient service = new TServiceClient())
            {
                service.Endpoint.Address = address;
                try
                {
                    return await method(service);
                }
                catch (Exception)//bad service destruction program if it abort isn't called on an exception
                {
                    service.Abort();
                    throw;
                }
            }
        }

        private static async Task<bool> HandleVoidResult(TServiceClient service, Func<TServiceClient, Task> method)
        {
            await method(service);
            return true;
        }

        /// <summary>
        ///     Constructor for this temporary Invoker.
        /// </summary>
        public Invoker(ModuleInformation moduleInfo)
        {
            _moduleInfo = moduleInfo;
        }

        /// <summary>
        /// Attempts to invoke the specified service method at the one address.
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult return by the service</returns>
        /// <remarks>
        /// Tries to use channel that was used on prior calls then moves to a round-robin invocation on just one other address incase of errors
        /// </remarks>
        public async Task<GenericResult> TryInvokePreferredAsync(Func<TServiceClient, Task> method)
        {
            return await TryInvokePreferredAsync(method, _moduleInfo);
        }

        /// <summary>
        /// /// Attempts to invoke the specified service method at the one address that has the largest value in TResult
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of TResult return by the service</returns>
        /// <remarks>
        /// Tries to use channel that was used on prior calls to the improted Identifier incase property is used for reporting
        /// then moves to a round-robin invocation on just one other address incase of errors
        /// </remarks>
        public async Task<GenericResult<TResult>> TryInvokePreferredAsync<TResult>(Func<TServiceClient, Task<TResult>> method)
        {
            return await TryInvokePreferredAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method at one address in round-robin order
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of each TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// Moves to next address until address is found. If error occurs, moves to next address in list and tries until succesful
        /// </remarks>
        public async Task<GenericResult> TryInvokeRoundRobinAsync(Func<TServiceClient, Task> method)
        {
            return await TryInvokeRoundRobinAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method at one address in round-robin order
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of TResult return by the service</returns>
        /// <remarks>
        /// Moves to next address until address is found. If error occurs, moves to next address in list and tries until succesful
        /// </remarks>
        public async Task<GenericResult<TResult>> TryInvokeRoundRobinAsync<TResult>(Func<TServiceClient, Task<TResult>> method)
        {
            return await TryInvokeRoundRobinAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address regardless of module instance
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where information must be distributed to all modules in a system. An example of this is
        /// when the system.xml file of a windev command processor is changed, all windev line servers should be informed of
        /// any changes.
        /// </remarks>
        public async Task<GenericResult> TryInvokeAllAsync(Func<TServiceClient, Task> method)
        {
            return await TryInvokeAllAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        public async Task<GenericResult<List<TResult>>> TryInvokeAllAsync<TResult>(Func<TServiceClient, Task<TResult>> method)
        {
            return await TryInvokeAllAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of each TResult return by the service for each call to an endpoint</returns>
        /// <remarks>
        /// This is useful for cases where maintaining consistency across all members of a gruop of modules is required 
        /// </remarks>
        public async Task<GenericResult> TryInvokeAllPeersAsync(Func<TServiceClient, Task> method)
        {
            return await TryInvokeAllPeersAsync(method, _moduleInfo);
        }

        /// <summary>
        /// Attempts to invoke the specified service method on all address of the same peer group
        /// </summary>
        /// <typeparam name="TResult">type the Task returns</typeparam>
        /// <param name="method">contracted service method</param>
        /// <returns>Task containing the GenericResult of TResult return by the service for each call to an endpoint</returns>
        public async Task<GenericResult<List<TResult>>> TryInvokeAllPeersAsync<TResult>(Func<TServiceClient, Task<TResult>> method)
        {
            return await TryInvokeAllPeersAsync(method, _moduleInfo);
        }
    }
}
