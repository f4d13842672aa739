/*
 * Exposes a WCF ServiceEndpoint description for an implementing type.
 */
using System.ServiceModel.Description;
namespace TELTATRA.Announcer.Runtime.Interfaces
{
    public interface IServiceEndpoint
    {
        ServiceEndpoint Endpoint { get; }
    }
}
