/*
 * Picks which license information provider to build from the license type and logs each choice; an
 * OEM provider also receives the OEM type string.
 */
using System;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;

public class LicenseInfoProviderFactory : ILicenseInfoProviderFactory
{
   #region methods

   public ILicenseInfoProvider CreateLicenseInfoProvider(LicenseType providerType, string oemType)
   {
      switch (providerType)
      {
         case LicenseType.Teltatra:
            Logger.Log(LogType.DetailedDebug, 0, 911, $"Creating TELTATRA WIBU license provider.");
            return new Win911LicenseInfoProvider();

         case LicenseType.OEM:
            Logger.Log(LogType.DetailedDebug, 0, 911, $"Creating TELTATRA oem license provider of type {oemType}.");
            return new OemLicenseInfoProvider(oemType);

         // Any other enum value, including one cast from an undefined number, is logged as a
         // warning and then rejected with an exception, so callers never receive a null provider.
         default:
            Logger.Log(LogType.DetailedWarning, 0, 911, "Unknown License Type TELTATRA doesn't recognize the license provider.");
            throw new ArgumentOutOfRangeException($"Unknown License Type {providerType}. TELTATRA doesn't recognize the license provider.");
      }
   }

   #endregion
}
