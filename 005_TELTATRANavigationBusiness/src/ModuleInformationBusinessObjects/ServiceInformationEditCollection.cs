/*
 * A child list of ServiceInformationEdit items. ModuleInformationEdit creates it through the data
 * portal and loads it with FetchAsync. The class adds nothing to its base.
 */
using TELTATRA.BusinessCore.Business;

namespace TELTATRA.Navigation.Business.ModuleInformationBusinessObjects
{
  [System.Serializable]
  public class ServiceInformationEditCollection : Win911ChildObjectListBase<ServiceInformationEditCollection, ServiceInformationEdit>
  {
  }
}
