/*
 * Reads and writes named values under a single machine-wide CLSID registry key, logging and
 * swallowing any registry exception so that callers never receive one.
 */
using Microsoft.Win32;
using System;

namespace TELTATRA.BusinessCore.Helpers
{
	public static class RegistryHelper
	{
		/// <summary>
		/// The key is chosen once at type load: on a 64-bit OS the Wow6432Node view is used,
		/// otherwise the plain Classes path.
		/// </summary>
		private static readonly string Win911KeyName = Environment.Is64BitOperatingSystem ? "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Classes\\CLSID\\{28348216-4658-427C-AD63-EBADD20F1ED2}" : "HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\CLSID\\{28348216-4658-427C-AD63-EBADD20F1ED2}";
		private const string RegistryPath32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\CLSID\\{28348216-4658-427C-AD63-EBADD20F1ED2}";
		private const string RegistryPath64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Classes\\CLSID\\{28348216-4658-427C-AD63-EBADD20F1ED2}";

		public static object GetValueFromRegistry(string valueName, object defaultValue)
		{
			try
			{
				// If the value name is absent, Registry.GetValue returns defaultValue, but if the
				// key itself is missing it returns null, so callers must handle both.
				return Registry.GetValue(Win911KeyName, valueName, defaultValue);
			}
			catch (Exception ex)
			{
				// Something went wrong with the registry
				Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
				// Exceptions such as access denied also fall back to defaultValue after logging.
				return defaultValue;
			}
		}

		public static void SetValueToRegistry(string valueName, object value)
		{
			try
			{
				// Registry.SetValue creates the key if it does not yet exist; a failed write is
				// only logged, so the caller gets no signal.
				Registry.SetValue(Win911KeyName, valueName, value);
			}
			catch (Exception ex)
			{
				// Something went wrong with the registry
				Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
			}
		}
	}
}
