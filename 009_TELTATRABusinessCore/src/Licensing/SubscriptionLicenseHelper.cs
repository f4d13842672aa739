using System;
using TELTATRA.ContractsCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Licensing;

public static class SubscriptionLicenseHelper
{
   /// <summary>
   /// Determines the appropriate subscription license violation message based on the remaining subscription time.
   /// </summary>
   /// <param name="isSubscriptionLicense">
   /// A boolean value indicating if the license is a subscription license.
   /// <remarks>If not, returns string.Empty. </remarks>
   /// </param>
   /// <remarks>
   /// <para>
   /// Subscription licenses have 3 possible violation messages.
   /// </para>
   /// </remarks>
   /// <param name="remainingTime">
   /// A TimeSpan representing the time remaining in the subscription.
   /// </param>
   /// <returns>A string containing the corresponding subscription violation message.</returns>
   public static string GetSubscriptionViolationMessages(bool isSubscriptionLicense, TimeSpan remainingTime)
   {
      // We need to determine whether we should show a warning or an error     
      // The system will not be in violation unless the grace period has ended.

      if (!isSubscriptionLicense)
         return string.Empty;

      var daysRemaining = remainingTime.TotalDays;

      // nothing to report
      if (daysRemaining is >= 31)
      {
         return string.Empty;
      }

      // warning case: within 30 days of expiring.
      if (daysRemaining >= 0)
      {
         return string.Format(StringResources.Subscription_ExpiringWithin30Days, remainingTime.Days);
      }

      // within grace period.
      if (daysRemaining > -15)
      {
         return string.Format(StringResources.Subscription_WithinGracePeriod, remainingTime.Days + 14);
      }

      return StringResources.Subscription_GracePeriodEnded;
   }

   public static SystemMessageType GetLicenseMessageType(bool isSubscriptionLicense, TimeSpan remainingTime)
   {
      // We need to determine whether we should show a warning or an error

      if (!isSubscriptionLicense)
         return SystemMessageType.None;

      var daysRemaining = remainingTime.TotalDays;

      // nothing to report
      if (daysRemaining is >= 31)
      {
         return SystemMessageType.None;
      }

      // warning case: within 30 days of expiring.
      if (daysRemaining >= 0)
      {
         return SystemMessageType.Notify;
      }

      // within grace period.
      if (daysRemaining > -15)
      {
         return SystemMessageType.Warning;
      }

      return SystemMessageType.Warning;
   }
}
