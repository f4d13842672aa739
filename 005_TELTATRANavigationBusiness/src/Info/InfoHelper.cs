using System;
using System.Globalization;

namespace TELTATRA.Navigation.Business.Info
{
  public static class InfoHelper
  {
    /// <summary>
    /// The expiry date a customer care code carries in its last eight characters (yyyyMMdd); null when it carries none.
    /// </summary>
    public static DateTime? GetCustomerCareCodeExpireDate(string customerCareCode)
    {
      if (string.IsNullOrWhiteSpace(customerCareCode) || customerCareCode.Length < 8)
        return null;

      return DateTime.TryParseExact(customerCareCode.Substring(customerCareCode.Length - 8), "yyyyMMdd",
        CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;
    }
  }
}
