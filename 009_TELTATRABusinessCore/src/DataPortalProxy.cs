/*
 * Subclasses the CSLA gRPC data portal proxy with only a parameterless constructor.
 */
namespace TELTATRA.BusinessCore;
public class DataPortalProxy : Csla.Channels.Grpc.GrpcProxy
{
    public DataPortalProxy() { }
}
