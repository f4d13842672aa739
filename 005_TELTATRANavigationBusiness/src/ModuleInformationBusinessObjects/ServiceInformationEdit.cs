/*
 * A child object holding one service contract name for a module. ModuleInformationEdit sets its
 * ParentId before saving and can mark it new through MakeNew.
 */
using System;
using Csla;
using TELTATRA.BusinessCore.Business;

namespace TELTATRA.Navigation.Business.ModuleInformationBusinessObjects
{
  [Serializable]
  public class ServiceInformationEdit : Win911ChildObjectBase<ServiceInformationEdit>
  {
    public static PropertyInfo<string> ContractNameProperty { get; } = RegisterProperty<string>(o => o.ContractName);

    public string ContractName
    {
      get { return GetProperty(ContractNameProperty); }
      set { SetProperty(ContractNameProperty, value); }
    }
  }
}
