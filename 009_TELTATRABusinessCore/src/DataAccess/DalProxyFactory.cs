/*
 * Turns a type name into a live IDataLayerProxy. An explicit name wins; otherwise the
 * DalFactoryType app setting is reused, with every "DalFactory" replaced by "DataLayerProxy". A
 * missing name or an unloadable type raises an exception instead of returning null.
 */
using System;
using System.Configuration;
using System.Reflection;
using TELTATRA.BusinessCore.DataAccess;
namespace TELTATRA.BusinessCore.DataAccess
{
	public static class DalProxyFactory
	{
		public static IDataLayerProxy GetProxy(string proxyTypeName = null)
		{
			// For example, a setting of "App.SqlDalFactory, App.Data" yields
			// "App.SqlDataLayerProxy, App.Data".
			if (string.IsNullOrEmpty(proxyTypeName))
			{
				// Make our best guess, we assume we're operating in a service application and take our value from the config file.
				proxyTypeName = ConfigurationManager.AppSettings["DalFactoryType"]?.Replace("DalFactory", "DataLayerProxy");
			}


			if (string.IsNullOrEmpty(proxyTypeName))
			{
				throw new ConfigurationErrorsException("Could not load valid [DalFactoryType] entry from the Application Settings configuration file.");
			}


			IDataLayerProxy rValue = GetProxyInstance(proxyTypeName);

			if (null == rValue)
			{
				throw new TargetException("Could not obtain DataLayerProxy. Check config file for correct [DalFactoryType] entry syntax");
			}

			return rValue;
		}

		private static IDataLayerProxy GetProxyInstance(string proxyTypeName)
		{
			if (string.IsNullOrEmpty(proxyTypeName))
			{
				throw new ArgumentNullException("proxyTypeName");
			}

			Type proxyType = Type.GetType(proxyTypeName);

			if (null == proxyType)
			{
				throw new TypeLoadException("Could not load the DAL Proxy Name specified: [" + proxyTypeName + "]");
			}

			// The type needs a public parameterless constructor, and a type that does not
			// implement IDataLayerProxy fails at this cast.
			return (IDataLayerProxy)Activator.CreateInstance(proxyType);
		}
	}
}
