/*
 * Settings contract that adds the underlying IConfiguration to the IBaseSettings lookups.
 */
using Microsoft.Extensions.Configuration;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IAppSettings : IBaseSettings
    {
        IConfiguration Configuration { get; }
    }
}
