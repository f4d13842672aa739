/*
 * A read-only license view that adds the serial number as a registered property. GetLicenseObject
 * gives the base class the ILicense service resolved from module settings, cast to LicenseBase.
 */
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using System;
using Csla;

using ApplicationContext = Csla.ApplicationContext;

namespace TELTATRA.Navigation.Business.Licensing
{
  [Serializable]
  public class LicenseView : LicenseViewBase<LicenseView>
  {
    public static PropertyInfo<uint> SerialNumberProperty { get; } = RegisterProperty<uint>(c => c.SerialNumber);

    public uint SerialNumber
    {
      get { return GetProperty(SerialNumberProperty); }
      // The private setter uses LoadProperty, which stores the value without running business
      // rules.
      private set { LoadProperty(SerialNumberProperty, value); }
    }

    protected override LicenseBase GetLicenseObject()
    {
      return (LicenseBase)ModuleSettings.ServiceProvider.GetService(typeof(ILicense));
    }
  }
}
