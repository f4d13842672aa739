/*
 * An editable list of ModuleInformationEdit objects; all of its behavior comes from the generic
 * base list class.
 */
using System;
using TELTATRA.BusinessCore.Business;

namespace TELTATRA.Navigation.Business.ModuleInformationBusinessObjects
{
  [Serializable]
  public class ModuleInformationEditCollection : Win911BusinessListBase<ModuleInformationEditCollection, ModuleInformationEdit>
  {
  }
}
