/*
 * Defines a CSLA read-only object that exposes the licensing state of the current host: license
 * kind, demo and subscription timing, product tier, redundancy, alarm and report permissions, and
 * violation text. Loading goes through the data portal: FetchAsync calls DataPortal.FetchAsync,
 * which runs the [Fetch] method. That method asks the derived class for a fresh license object
 * through GetLicenseObject and hands it to DoLoadFromDto. Every fetch path, whatever its id or
 * criteria, ends in that same parameterless load, so derived types supply only the license source.
 */
using System;
using System.Threading.Tasks;
using Csla;
using JetBrains.Annotations;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Licensing
{
   /// <summary>
   /// Base for the DynamicLicense properties of a loaded License
   /// </summary>
   [Serializable]
   public abstract class LicenseViewBase<T> : Win911ReadOnlyBase<T> where T : LicenseViewBase<T>
   {
      #region properties

      /// <summary>
      /// Each property is registered as a static CSLA PropertyInfo and is read and written through
      /// GetProperty and LoadProperty. The setters are private, so code outside this class cannot
      /// change these values after loading.
      /// </summary>
      public static Csla.PropertyInfo<bool> IsLicensedProperty { get; } = RegisterProperty<bool>(nameof(IsLicensed));

      public bool IsLicensed
      {
         get { return GetProperty(IsLicensedProperty); }
         private set { LoadProperty(IsLicensedProperty, value); }
      }

      public static Csla.PropertyInfo<bool> IsDemoProperty { get; } = RegisterProperty<bool>(nameof(IsDemo));
      public bool IsDemo
      {
         get { return GetProperty(IsDemoProperty); }
         private set { LoadProperty(IsDemoProperty, value); }
      }

      public static Csla.PropertyInfo<TimeSpan> DemoTimeRemainingProperty { get; } = RegisterProperty<TimeSpan>(nameof(DemoTimeRemaining));
      public TimeSpan DemoTimeRemaining
      {
         get { return GetProperty(DemoTimeRemainingProperty); }
         private set { LoadProperty(DemoTimeRemainingProperty, value); }
      }

      /// <summary>
      /// Computed on each read rather than stored: a remaining time of zero or below counts as
      /// expired, so 00:00:00 or minus one day gives true, while one second gives false.
      /// </summary>
      public bool IsDemoExpired => DemoTimeRemaining <= TimeSpan.Zero;


      public static Csla.PropertyInfo<bool> IsSubscriptionLicenseProperty { get; } = RegisterProperty<bool>(nameof(IsSubscriptionLicense));
      public bool IsSubscriptionLicense
      {
         get { return GetProperty(IsSubscriptionLicenseProperty); }
         private set { LoadProperty(IsSubscriptionLicenseProperty, value); }
      }

      public static Csla.PropertyInfo<DateTime> SubscriptionExpirationDateProperty { get; } = RegisterProperty<DateTime>(nameof(SubscriptionExpirationDate));
      public DateTime SubscriptionExpirationDate
      {
         get { return GetProperty(SubscriptionExpirationDateProperty); }
         private set { LoadProperty(SubscriptionExpirationDateProperty, value); }
      }


      public static Csla.PropertyInfo<TimeSpan> RemainingSubscriptionTimeProperty { get; } = RegisterProperty<TimeSpan>(nameof(RemainingSubscriptionTime));
      public TimeSpan RemainingSubscriptionTime
      {
         get { return GetProperty(RemainingSubscriptionTimeProperty); }
         private set { LoadProperty(RemainingSubscriptionTimeProperty, value); }
      }

      public static Csla.PropertyInfo<bool> ErrorLoadingSubscriptionInfoProperty { get; } = RegisterProperty<bool>(nameof(ErrorLoadingSubscriptionInfo));
      public bool ErrorLoadingSubscriptionInfo
      {
         get { return GetProperty(ErrorLoadingSubscriptionInfoProperty); }
         private set { LoadProperty(ErrorLoadingSubscriptionInfoProperty, value); }
      }


      public static Csla.PropertyInfo<bool> IsWin911LicenseTypeProperty { get; } = RegisterProperty<bool>(nameof(IsWin911LicenseType));
      public bool IsWin911LicenseType
      {
         get { return GetProperty(IsWin911LicenseTypeProperty); }
         private set { LoadProperty(IsWin911LicenseTypeProperty, value); }
      }

      public static Csla.PropertyInfo<bool> IsGELicenseTypeProperty { get; } = RegisterProperty<bool>(nameof(IsGELicenseType));
      public bool IsGELicenseType
      {
         get { return GetProperty(IsGELicenseTypeProperty); }
         private set { LoadProperty(IsGELicenseTypeProperty, value); }
      }

      public static Csla.PropertyInfo<bool> IsGalletoLicenseTypeProperty { get; } = RegisterProperty<bool>(nameof(IsGalletoLicenseType));
      public bool IsGalletoLicenseType
      {
         get { return GetProperty(IsGalletoLicenseTypeProperty); }
         private set { LoadProperty(IsGalletoLicenseTypeProperty, value); }
      }

      public static Csla.PropertyInfo<ProductTierType> ProductTierTypeProperty { get; } = RegisterProperty<ProductTierType>(nameof(ProductTierType));
      public ProductTierType ProductTierType
      {
         get { return GetProperty(ProductTierTypeProperty); }
         private set { LoadProperty(ProductTierTypeProperty, value); }
      }

      public static Csla.PropertyInfo<bool> IsRedundantProperty { get; } = RegisterProperty<bool>(nameof(IsRedundant));
      public bool IsRedundant
      {
         get { return GetProperty(IsRedundantProperty); }
         private set { LoadProperty(IsRedundantProperty, value); }
      }

      public static Csla.PropertyInfo<bool> CanAckAlarmsProperty { get; } = RegisterProperty<bool>(nameof(CanAckAlarms));
      public bool CanAckAlarms
      {
         get { return GetProperty(CanAckAlarmsProperty); }
         private set { LoadProperty(CanAckAlarmsProperty, value); }
      }

      public static Csla.PropertyInfo<bool> CanRequestAlarmsProperty { get; } = RegisterProperty<bool>(nameof(CanRequestAlarms));
      public bool CanRequestAlarms
      {
         get { return GetProperty(CanRequestAlarmsProperty); }
         private set { LoadProperty(CanRequestAlarmsProperty, value); }
      }

      public static Csla.PropertyInfo<bool> CanRequestReportsProperty { get; } = RegisterProperty<bool>(nameof(CanRequestReports));
      public bool CanRequestReports
      {
         get { return GetProperty(CanRequestReportsProperty); }
         private set { LoadProperty(CanRequestReportsProperty, value); }
      }

      /// <summary>
      /// Registered through a lambda instead of nameof, which yields the same property name. Unlike
      /// the other properties, this one has a public setter, so callers can replace the violation
      /// text after the fetch.
      /// </summary>
      public static Csla.PropertyInfo<string> ViolationMessagesProperty { get; } = RegisterProperty<string>(c => c.ViolationMessages);
      [CanBeNull]
      public string ViolationMessages
      {
         get { return GetProperty(ViolationMessagesProperty); }
         set { LoadProperty(ViolationMessagesProperty, value); }
      }

      /// <summary>
      /// Derived from the violation text rather than stored: null, empty or whitespace-only text
      /// such as "  " means no violation, and any other text means violated.
      /// </summary>
      public bool IsViolated => !string.IsNullOrWhiteSpace(ViolationMessages);

      #endregion

      #region abstract methods

      /// <summary>
      /// Gets a new instance of a license object containing up-to-date license information for the current host.
      /// </summary>
      /// <returns>an instance of a license object.</returns>
      protected abstract LicenseBase GetLicenseObject();

      #endregion


      /// <summary>
      /// The id and criteria overloads both delegate to the parameterless FetchAsync, so each
      /// returns the same current-host license view.
      /// </summary>
      private static async Task<GenericResult<T>> FetchAsync(Guid id)
      {
         return await FetchAsync();
      }

      private static async Task<GenericResult<T>> FetchAsync(SearchCriteria<T> criteria)
      {
         return await FetchAsync();
      }

      /// <summary>
      /// fetch data from source
      /// </summary>
      public static async Task<GenericResult<T>> FetchAsync()
      {
         // Passes the data portal fetch as a method group to Run.Safe, which returns the outcome
         // as a GenericResult<T>. With no criteria, the data portal runs the parameterless [Fetch]
         // method below.
         return await Run.Safe<T>(DataPortal.FetchAsync<T>);
      }


      #region fetch from client

      /// <summary>
      /// Entry point the data portal calls for a criteria-less fetch; it reuses PerformFetch, so
      /// the portal and override paths load identically.
      /// </summary>
      [Fetch]
      protected async Task DataPortalFetch()
      {
         await PerformFetch();
      }

      /// <summary>
      /// Load the License and build the object
      /// </summary>
      protected override async Task PerformFetch(Guid id)
      {
         // Both overrides route to the parameterless PerformFetch, so a fetch by id or by criteria
         // yields the same license data as a plain fetch.
         await PerformFetch();
      }

      /// <summary>
      /// Load the License and build the object
      /// </summary>
      protected override async Task PerformFetch(SearchCriteria<T> criteria)
      {
         await PerformFetch();
      }

      protected async Task PerformFetch()
      {
         // A new license object is requested on every fetch so the view reflects up-to-date
         // license state. It must exist before DoLoadFromDto can fill this object from it.
         var work = GetLicenseObject();
         await DoLoadFromDto(work);
      }

      #endregion


   }
}
