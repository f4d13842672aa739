using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.OperatorWorkspace.NotificationSettingService;

namespace TELTATRA.OperatorWorkspace.Services
{
    public class ConnectionsManager : CollectionManager<GeneralConnection>
    {
        public static ConnectionsManager Default { get; } = new ConnectionsManager();

        protected override async Task<IEnumerable<GeneralConnection>> Fetch()
        {
            var connections = await Client.GetAsync(s => s.GetAllGeneralConnections());
            return connections.Select(dto => new GeneralConnection(dto));
        }

        public async Task<GenericResult> UpdateConnection(GeneralConnection connection)
        {
            var result = await Client.InvokeAsync(s => s.UpdateConnectionInfo(connection.ToDto()));
            return result.Succeeded ? result.Result : new GenericResult(result);
        }
    }
}
