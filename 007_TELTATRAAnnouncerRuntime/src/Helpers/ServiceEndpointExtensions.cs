/*
 * Repoints WCF client endpoints at a configured host. UpdateAddress swaps only the host and keeps
 * the endpoint's identity and headers, while UpdateClient also takes the identity and binding from
 * a DispatcherItem. Both rebuild the address from the current endpoint's scheme, port and path,
 * and both throw when the combined string is not a valid Uri. GetEndpointBindingFromConfig picks a
 * named binding from the executable's configuration by its name pattern.
 */
namespace TELTATRA.Announcer.Runtime.Helpers
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Configuration;
    using System.Configuration;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Announcer.Runtime.Interfaces;
    using TELTATRA.Core.WPF.Helpers;

    /// <summary>
    /// Extensions to handle common operations for service endpoints.
    /// </summary>
    public static class ServiceEndpointExtensions
    {
        /// <summary>
        /// Update the host address for the given service endpoint.
        /// </summary>
        /// <param name="client">Client to update.</param>
        /// <param name="host">Host to assign to service endpoint client.</param>
        public static void UpdateAddress(this IServiceEndpoint client, string host)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                // A null, empty or blank host falls back to the local machine.
                host = "localhost";
            }

            Uri endpointUri = client.Endpoint.Address.Uri;

            string newAddress = $@"{endpointUri.Scheme}://{host}:{endpointUri.Port}{endpointUri.AbsolutePath}";
            var isValid = Uri.TryCreate(
                newAddress,
                UriKind.RelativeOrAbsolute,
                out Uri newUri);
            if (!isValid)
            {
                // The old address stays in place when this throws, and the message shows the host
                // that could not form a Uri.
                throw new Exception($"Can not create new Uri with string '{newAddress}', invalid value: {host}");
            }

            var endpointAddress = new EndpointAddress(
                newUri, 
                client.Endpoint.Address.Identity, 
                client.Endpoint.Address.Headers);

            client.Endpoint.Address = endpointAddress;
        }

        /// <summary>
        /// Update the host address, identity and binding for the given service endpoint.
        /// </summary>
        /// <param name="client">Client to update.</param>
        /// <param name="dispatcherItem">Dispatcher whose settings are assigned to the service endpoint client.</param>
        public static void UpdateClient(this IServiceEndpoint client, DispatcherItem dispatcherItem)
        {
            var host = dispatcherItem.DispatcherHostAddress;
            if (string.IsNullOrWhiteSpace(host))
            {
                host = "localhost";
            }

            Uri endpointUri = client.Endpoint.Address.Uri;

            string newAddress = $@"{endpointUri.Scheme}://{host}:{endpointUri.Port}{endpointUri.AbsolutePath}";
            var isValid = Uri.TryCreate(
                newAddress,
                UriKind.RelativeOrAbsolute,
                out Uri newUri);
            if (!isValid)
            {
                throw new Exception($"Can not create new Uri with string '{newAddress}', invalid value: {host}");
            }

            var endpointAddress = new EndpointAddress(
                newUri, 
                EndpointIdentity.CreateUpnIdentity(dispatcherItem.DomainUser), 
                client.Endpoint.Address.Headers);

            // The binding is chosen from configuration by the dispatcher's IsSecure flag and the
            // endpoint's name, so the same client can be switched between secure and non-secure
            // setups.
            client.Endpoint.Binding = GetEndpointBindingFromConfig(dispatcherItem.IsSecure, client.Endpoint.Name);
            client.Endpoint.Address = endpointAddress;
        }


        private static Binding GetEndpointBindingFromConfig(bool isSecure, string endpointName)
        {
            try
            {
                var searchParam = string.Empty;
                // Endpoint names containing wsdualhttpbinding search the dual binding entries, and
                // all other names search wshttpbinding_ entries, matched case-insensitively.
                if (endpointName.ToLowerInvariant().Contains("wsdualhttpbinding"))
                {
                    searchParam = "wsdualhttpbinding_";
                }
                else
                {
                    searchParam = "wshttpbinding_";
                }

                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                ServiceModelSectionGroup serviceModelSectionGroup = ServiceModelSectionGroup.GetSectionGroup(config);

                foreach (BindingCollectionElement bindingCollectionElement in serviceModelSectionGroup.Bindings.BindingCollections)
                {
                    if (bindingCollectionElement.ConfiguredBindings.Count > 0)
                    {
                        foreach (IBindingConfigurationElement element in bindingCollectionElement.ConfiguredBindings)
                        {
                            if (element.Name.ToLowerInvariant().Contains(searchParam))
                            {
                                // && binds tighter than ||, so this reads as (non-secure wanted
                                // and the name has _nonsecure) or (secure wanted and the name has
                                // _secure); _nonsecure does not contain _secure, so the two never
                                // overlap. Example: IsSecure true with an endpoint named
                                // WSDualHttpBinding_Foo picks the first binding whose name
                                // contains both wsdualhttpbinding_ and _secure.
                                if (!isSecure && element.Name.ToLowerInvariant().Contains("_nonsecure") ||
                                    isSecure && element.Name.ToLowerInvariant().Contains("_secure"))
                                {

                                    IBindingConfigurationElement bindingConfigurationElement = element;
                                    // Creates an instance of the collection's binding type and
                                    // applies the configured element to it, so the returned
                                    // binding carries all the settings of that entry.
                                    Binding binding = (Binding)Activator.CreateInstance(bindingCollectionElement.BindingType);
                                    binding.Name = bindingConfigurationElement.Name;
                                    bindingConfigurationElement.ApplyConfiguration(binding);

                                    return binding;
                                }
                            }
                        }
                    }
                }

                // With no matching entry, the WSHttpBinding configuration named
                // WsHttpBinding_Secure is used, the same as after an exception below.
                return new WSHttpBinding("WsHttpBinding_Secure");
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, $"Can not create binding where security is {isSecure}");

                return new WSHttpBinding("WsHttpBinding_Secure");
            }
        }
    }
}
