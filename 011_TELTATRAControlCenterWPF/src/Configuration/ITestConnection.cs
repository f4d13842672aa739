using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.DTOs;

namespace TELTATRA.ControlCenter.WPF.Configuration
{
    /// <summary>
    /// Tests Navigation, Dispatcher and log database for a system and shows the result.
    /// </summary>
    public interface ITestConnection
    {
        Task TestConfiguration(TestConnectionDto testConnectionDto);
    }
}
