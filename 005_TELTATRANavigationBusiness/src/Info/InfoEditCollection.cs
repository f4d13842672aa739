/*
 * An editable list of InfoEdit objects that adds nothing to its base list class.
 */
using System;
using TELTATRA.BusinessCore.Business;

namespace TELTATRA.Navigation.Business.Info
{
  [Serializable]
  public class InfoEditCollection : Win911BusinessListBase<InfoEditCollection, InfoEdit>
  {
  }
}
