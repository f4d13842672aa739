/*
 * WCF contract with one synchronous operation returning the MessageData LicenseInfo, named through
 * the namespace alias.
 */
using System.ServiceModel;
using MessageData = TELTATRA.BusinessCore.MessageData;
using TELTATRA.Licensing.OEM;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ILicenseInfo
    {
        [OperationContract]
        MessageData.LicenseInfo GetLicenseInfo();
    }
}
