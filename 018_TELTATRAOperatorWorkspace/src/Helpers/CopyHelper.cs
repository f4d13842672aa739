using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.OperatorWorkspace.NotificationSettingService;

namespace TELTATRA.OperatorWorkspace.Helpers
{
    /// <summary>
    /// Copies the managers' cached connections, so a screen edits its own copies.
    /// </summary>
    public class CopyHelper
    {
        public Task<IEnumerable<GeneralConnection>> CopyAsync(IEnumerable<GeneralConnection> connections)
        {
            return Task.Run(() => (IEnumerable<GeneralConnection>)connections.Select(c => new GeneralConnection(c.ToDto())).ToList());
        }
    }
}
