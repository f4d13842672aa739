/*
 * Builds the default, localized license notification texts from string resources. Most methods
 * pass a formatted error and a contact clause through GetLicenseNotification, which appends the
 * shared sales contact line. ModuleNotLicensed and ModuleObjectCardinalityError return only the
 * formatted error, so those texts carry no contact details.
 */
using System;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Licensing
{
    public static class LicenseNotificationStrings
    {
        /// <summary>
        /// Formatted once when the type initializes, from resource values read at that moment.
        /// </summary>
        public static readonly string SalesContactLine = string.Format(
            StringResources.Info_SalesContactLine,
            StringResources.Info_SalesEmail,
            StringResources.Info_SalesLocalNumber,
            StringResources.Info_SalesTollFreeNumber,
            StringResources.Info_SalesWebPage);

        private static string GetLicenseNotification(string errorMessage, string contactMessage)
        {
            // Produces the error, a period, the contact clause, a colon and then the sales line.
            // The error passed in should therefore not end with its own period.
            return $"{errorMessage}. {contactMessage} : {SalesContactLine}";
        }

        public static string SystemLicenseNotFound()
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseErrorMessage_SystemNotLicensed),
                StringResources.LicenseMessagePart_ContactSalesForLicense);
        }

        public static string ModuleEvaluationExpiring(string module, TimeSpan evaluationTimeRemaining)
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseWarningMessage_ModuleEvaluationExpiring, module,
                    Math.Floor(evaluationTimeRemaining.TotalDays)),
                StringResources.LicenseMessagePart_ContactSalesForPermanentLicense);
        }

        public static string ModuleNotLicensed(string moduleName)
        {
            return string.Format(StringResources.LicenseErrorMessage_ModuleNotLicensed, moduleName);
        }

        public static string ModuleEvaluationExpired(string moduleName)
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseErrorMessage_ModuleEvaluationExpired, moduleName),
                StringResources.LicenseMessagePart_ContactSalesForLicense);
        }

        public static string ModuleRedundancyViolation(string module, int currentCount, int licenseLimit)
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseErrorMessage_ModuleRedundancyViolation, module, currentCount,
                    licenseLimit),
                string.Format(StringResources.LicenseMessagePart_ContactSalesOrRemoveRedundantModule, module));
        }

        public static string ModuleFeatureNotLicensed(string module, string feature,
            bool adviseReconfigure = false)
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseErrorMessage_ModuleFeatureNotLicensed, module, feature) +
                (adviseReconfigure
                    ? $". {string.Format(StringResources.LicenseMessagePart_ReconfigureModule, module)}"
                    : string.Empty),
                string.Format(StringResources.LicenseMessagePart_ContactSalesForModuleFeature, module, feature));
        }

        public static string ModuleObjectCardinalityError(uint objectLimit, string objectName)
        {
            // Returns no contact line; AddObjectInsertionLimitViolation stores this text inside
            // the violation list.
            return string.Format(StringResources.LicenseErrorMessage_ModuleObjectCardinality, objectLimit, objectName);
        }

        public static string ModuleLicenseInViolation(string module)
        {
            return GetLicenseNotification(
                string.Format(StringResources.LicenseErrorMessage_ModuleLicenseViolation, module),
                string.Format(StringResources.LicenseMessagePart_ContactSalesOrReconfigureModule, module));
        }
    }
}
