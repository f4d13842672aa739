using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Web.Configuration;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Win32;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Discovery
{
	/// <summary>
	/// Helper class for service discovery functionality
	/// </summary>
	public static class ServiceInformationHelper
	{
		/// <summary>
		/// Gets or sets my address.
		/// </summary>
		/// <value>
		/// My address.
		/// </value>
		public static Uri MyAddress { private get; set; }

		/// <summary>
		/// The _is web hosted
		/// </summary>
		private static bool _isWebHosted;

		/// <summary>
		/// The _is app server running as windows service
		/// </summary>
		private static bool _isAppServerRunningAsWindowsService;

		/// <summary>
		/// Gets the hosted service information.
		/// </summary>
		/// <param name="runtimeConfigFileName">Name of the runtime configuration file.</param>
		/// <param name="isWebHosted">if set to <c>true</c> [is web hosted].</param>
		/// <param name="isAppServerRunningAsWindowsService">if set to <c>true</c> [is app server running as windows service].</param>
		/// <returns>
		/// a collection of service information
		/// </returns>
		public static IEnumerable<ServiceInformation> GetHostedServiceInformation(
			string runtimeConfigFileName = "",
			bool isWebHosted = true,
			bool isAppServerRunningAsWindowsService = false)
		{
			_isAppServerRunningAsWindowsService = isAppServerRunningAsWindowsService;
			_isWebHosted = isWebHosted;
			var list = new List<ServiceInformation>();
			if (isWebHosted || isAppServerRunningAsWindowsService)
			{
				var section =
					(ServicesSection)ConfigurationManager.GetSection("system.serviceModel/services");
				list.AddRange(GetHostedServiceInformation(section));
			}

			if (string.IsNullOrEmpty(runtimeConfigFileName))
			{
				return list;
			}

			var runtimeData = GetRuntimeHostedServiceInformation(runtimeConfigFileName);
			return list.Union(runtimeData);
		}

		/// <summary>
		/// Gets the client section.
		/// </summary>
		/// <returns></returns>
		public static ClientSection GetClientSection()
		{
			return (ClientSection)WebConfigurationManager.GetSection("system.serviceModel/client");
		}

		/// <summary>
		/// Prunes from the cache items the services that are not used by the client.
		/// </summary>
		/// <param name="cacheItems">The cache items.</param>
		/// <param name="runtimeConfigFileName">Name of the runtime configuration file.</param>
		/// <returns></returns>
		public static IEnumerable<ServiceEndpointCacheItem> PruneItems(IEnumerable<ServiceEndpointCacheItem> cacheItems,
			string runtimeConfigFileName = "")
		{
			List<ServiceInformation> usedServices = GetClientServiceInformation().ToList();
			if (!string.IsNullOrEmpty(runtimeConfigFileName))
			{
				usedServices.AddRange(GetRuntimeClientServiceInformation(runtimeConfigFileName));
			}
			foreach (ServiceEndpointCacheItem item in cacheItems)
			{
				var cacheItem = new ServiceEndpointCacheItem(item.ModuleInfo, new List<ServiceInformation>());
				foreach
				(
					ServiceInformation serviceInfo in
						item.ServiceInfo.Where(
							service =>
								usedServices.Any(
									o =>
										ContractNameMatches(o.Contract, service.Contract))))
				{
					cacheItem.ServiceInfo.Add(serviceInfo);
				}

				if (cacheItem.ServiceInfo.Any())
				{
					yield return cacheItem;
				}
			}
		}

		#region Hosted services

		/// <summary>
		/// Gets the hosted service information.
		/// </summary>
		/// <param name="servicesSection">The services section.</param>
		/// <returns></returns>
		private static IEnumerable<ServiceInformation> GetHostedServiceInformation(ServicesSection servicesSection)
		{
			foreach (ServiceElement service in servicesSection.Services)
			{
				IEnumerable<ServiceEndpointElement> elements =
					service.Endpoints.Cast<ServiceEndpointElement>().Where(point => !string.IsNullOrEmpty(point.Contract));

				foreach (ServiceEndpointElement endpoint in elements)
				{
					yield return new ServiceInformation(endpoint.Contract, GetLocation(endpoint, service));
				}
			}
		}
		/// <summary>
		/// Gets the location.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <param name="service">The service.</param>
		/// <returns></returns>
		private static Uri GetLocation(ServiceEndpointElement endpoint, ServiceElement service)
		{
			return !string.IsNullOrEmpty(endpoint.Address.ToString()) ? endpoint.Address : GetBaseAddressForAppServers(service);
		}

		/// <summary>
		/// Gets the base address for application servers.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <returns></returns>
		private static Uri GetBaseAddressForAppServers(ServiceElement service)
		{
			if (_isWebHosted)
			{
				return
					new Uri(
						GetBaseAddress(),
						string.Format("{0}.svc", service.Name.Split('.').LastOrDefault()));
			}

			if (!_isAppServerRunningAsWindowsService || service.Host.BaseAddresses.Count <= 0) return null;
			string ab = service.Host.BaseAddresses[0].BaseAddress;

			if (string.IsNullOrEmpty(ab))
			{
				return null;
			}
			ab = ReplaceAsterisk(ab);

			return new Uri(ab);
		}

		/// <summary>
		/// Gets the base address.
		/// </summary>
		/// <returns></returns>
		private static Uri GetBaseAddress()
		{
			return new Uri(MyAddress.ToString().Replace("ModuleInformation.svc", ""), UriKind.Absolute);
		}

		#endregion

		#region Runtime hosted services

		/// <summary>
		/// Gets the runtime hosted service information.
		/// </summary>
		/// <param name="runtimeConfigFileName">Name of the configuration file.</param>
		/// <returns></returns>
		private static IEnumerable<ServiceInformation> GetRuntimeHostedServiceInformation(string runtimeConfigFileName)
		{
			XElement servicesSection;
			try
			{
				// Get the Galleto Runtime path
				string runtimePath = GetRuntimePath();
				if (string.IsNullOrEmpty(runtimePath))
				{
					yield break;
				}

				FileInfo runtimeConfig = GetRuntimeConfigFileInfo(runtimePath, runtimeConfigFileName);
				if (runtimeConfig == null)
				{
					yield break;
				}

				// Get the service model's services section
				servicesSection = GetContainerElement(runtimeConfig, "/configuration/system.serviceModel/services");
				if (servicesSection == null)
				{
					yield break;
				}
			}
			catch (Exception)
			{
				yield break;
			}

			// Iterate over all services in the services section
			foreach (XElement service in servicesSection.Elements())
			{
				// Grab the first endpoint that has a contract
				XElement endpoint = service.Elements().FirstOrDefault(o => o.Attribute("contract") != null);
				if (endpoint == null)
				{
					continue;
				}

				string contractName = GetContract(endpoint);
				if (string.IsNullOrEmpty(contractName))
				{
					continue;
				}

				string relativeAddress = GetRelativeAddress(endpoint);

				Uri address = BuildAddress(GetBaseAddress(service), relativeAddress);

				if (null == address)
				{
					continue;
				}

				yield return new ServiceInformation(contractName, address);
			}
		}
		/// <summary>
		/// Gets the generally known path of our runtime instance.
		/// </summary>
		/// <returns></returns>
		private static string GetRuntimePath()
		{
			return Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}", "INS", "") as string;
		}

		/// <summary>
		/// Gets the runtime configuration.
		/// </summary>
		/// <param name="runtimePath">The runtime path.</param>
		/// <param name="runtimeConfigFileName"></param>
		/// <returns></returns>
		private static FileInfo GetRuntimeConfigFileInfo(string runtimePath, string runtimeConfigFileName)
		{
			//Search the base directory and any sub-folders for the configuration files
			return
				Directory.CreateDirectory(runtimePath)
					.GetFiles(runtimeConfigFileName, SearchOption.AllDirectories)
					.FirstOrDefault();
		}

		private static XElement GetContainerElement(FileSystemInfo fileInfo, string elementPath)
		{
			return XDocument.Load(fileInfo.FullName).XPathSelectElement(elementPath);
		}
		
		/// <summary>
		/// Gets the contract.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <returns></returns>
		private static string GetContract(XElement endpoint)
		{
			XAttribute attribute = endpoint.Attribute("contract");
			return attribute != null ? attribute.Value : string.Empty;
		}
		/// <summary>
		/// Gets the relative address.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <returns></returns>
		private static string GetRelativeAddress(XElement endpoint)
		{
			XAttribute attribute = endpoint.Attribute("address");
			return attribute != null ? attribute.Value : string.Empty;
		}
		/// <summary>
		/// Gets the base address.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <returns></returns>
		private static string GetBaseAddress(XNode service)
		{
			XElement baseAddressElement = service.XPathSelectElement("host/baseAddresses/add");
			if (baseAddressElement == null)
			{
				return string.Empty;
			}

			XAttribute attribute = baseAddressElement.Attribute("baseAddress");
			return attribute != null ? attribute.Value : string.Empty;
		}
		/// <summary>
		/// Builds the address.
		/// </summary>
		/// <param name="baseAddress">The base address.</param>
		/// <param name="endpointSpecificAddress">The endpoint specific address.</param>
		/// <returns></returns>
		private static Uri BuildAddress(string baseAddress, string endpointSpecificAddress)
		{
			if (string.IsNullOrEmpty(baseAddress) && string.IsNullOrEmpty(endpointSpecificAddress))
			{
				return null;
			}

			baseAddress = ReplaceAsterisk(baseAddress);
			endpointSpecificAddress = ReplaceAsterisk(endpointSpecificAddress);

			return
				!string.IsNullOrEmpty(baseAddress)
					? (!string.IsNullOrEmpty(endpointSpecificAddress)
						? new Uri(new Uri(baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/", UriKind.Absolute), endpointSpecificAddress.TrimStart('/'))
						: new Uri(baseAddress, UriKind.Absolute))
					: new Uri(endpointSpecificAddress, UriKind.Absolute);
		}

		/// <summary>
		/// Replaces the asterisk.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <returns></returns>
		private static string ReplaceAsterisk(string address)
		{
			return address?.Replace("*", Environment.MachineName);
		}

		#endregion

		#region Client services

		/// <summary>
		/// Gets the client service information.
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<ServiceInformation> GetClientServiceInformation()
		{
			return GetClientServiceInformation(GetClientSection()).ToList();
		}

		/// <summary>
		/// Gets the client service information.
		/// </summary>
		/// <param name="runtimeConfigFileName">Name of the configuration file.</param>
		/// <returns></returns>
		public static IEnumerable<ServiceInformation> GetRuntimeClientServiceInformation(string runtimeConfigFileName)
		{
			// Get the Galleto Runtime path
			string runtimePath = GetRuntimePath();
			if (string.IsNullOrEmpty(runtimePath))
				yield break;


			// Get the first file with the given name in the base directory or any sub-folder
			FileInfo runtimeConfig = GetRuntimeConfigFileInfo(runtimePath, runtimeConfigFileName);
			if (runtimeConfig == null)
				yield break;


			// Get the service model's client
			XElement clientElement = GetContainerElement(runtimeConfig, "/configuration/system.serviceModel/client");
			if (clientElement == null)
				yield break;

			foreach (XElement element in clientElement.Elements())
			{
				XAttribute contractAttribute = element.Attribute("contract");

				if (contractAttribute != null)
				{
					yield return new ServiceInformation(contractAttribute.Value, null);
				}
			}
		}
		/// <summary>
		/// Gets the client service information.
		/// </summary>
		/// <param name="clientSection">The client section.</param>
		/// <returns></returns>
		private static IEnumerable<ServiceInformation> GetClientServiceInformation(ClientSection clientSection)
		{
			return clientSection.Endpoints.Cast<ChannelEndpointElement>()
				.Select(endpoint => new ServiceInformation(endpoint.Contract, null));

		}

		/// <summary>
		/// Compares the last dot-separated segments of two contract names.
		/// </summary>
		/// <param name="lhs">The first contract name.</param>
		/// <param name="rhs">The second contract name.</param>
		/// <returns></returns>
		private static bool ContractNameMatches(string lhs, string rhs)
		{
			return lhs.Split('.').LastOrDefault() == rhs.Split('.').LastOrDefault();
		}

		#endregion
	}
}
