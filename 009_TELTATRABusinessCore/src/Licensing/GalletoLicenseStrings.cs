/*
 * Builds the user-facing license error and warning texts by filling localized resource templates
 * with module names, counts and times. Each method is a static formatter with no shared state, so
 * callers can use them in any order.
 */
using System;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Licensing;

public static class GalletoLicenseStrings
{
   #region TELTATRA checks - dont link to Module or its descendent names

   public static string SystemLicenseNotFound()
   {
      return StringResources.LicenseErrorMessage_SystemNotLicensed;
   }

   #endregion

   #region Module checks - these error can be for licensee
      
      /// <summary>
      /// Only the whole-day part of the remaining time is passed, and TimeSpan.Days truncates: 2
      /// days 23 hours shows as 2, and anything under a day shows as 0.
      /// </summary>
      public static string ModuleEvaluationExpiring(string module, TimeSpan evaluationTimeRemaining)
      {
         return string.Format(
            StringResources.LicenseWarningMessage_ModuleEvaluationExpiring, module,  
            evaluationTimeRemaining.Days);
      }

      public static string ModuleNotLicensed(string moduleName)
      {
         return string.Format(StringResources.LicenseErrorMessage_ModuleNotLicensed, moduleName);
      }

      public static string ModuleEvaluationExpired(string moduleName)
      {
         return string.Format(StringResources.LicenseErrorMessage_ModuleEvaluationExpired, moduleName);
      }
   
      public static string ModuleRedundancyViolation(string module, int currentCount, int licenseLimit)
      {
         return string.Format(StringResources.LicenseErrorMessage_ModuleRedundancyViolation, module, currentCount, licenseLimit);
      }

      public static string ModuleFeatureNotLicensed(string module, string feature, bool adviseReconfigure = false)
      {
         // The ". " separator is joined to the reconfigure fragment before formatting, and that
         // fragment is formatted with the module alone, so its {0} refers to the module. When
         // adviseReconfigure is false, nothing is appended.
         return string.Format(StringResources.LicenseErrorMessage_ModuleFeatureNotLicensed, module, feature) +
                (adviseReconfigure ? string.Format(". " + StringResources.LicenseMessagePart_ReconfigureModule, module) : string.Empty);
      }

      public static string ModuleObjectCardinalityError(uint objectLimit, string objectName)
      {
         return string.Format(StringResources.LicenseErrorMessage_ModuleObjectCardinality, objectLimit, objectName);
      }

      public static string ModuleLicenseInViolation(string module)
      {
         return string.Format(StringResources.LicenseErrorMessage_ModuleLicenseViolation, module);
      }
   #endregion
}
