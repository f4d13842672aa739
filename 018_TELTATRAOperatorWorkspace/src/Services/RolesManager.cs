using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.OperatorWorkspace.NotificationSettingService;

namespace TELTATRA.OperatorWorkspace.Services
{
    public class RolesManager : CollectionManager<Role>
    {
        public static RolesManager Default { get; } = new RolesManager();

        protected override async Task<IEnumerable<Role>> Fetch()
        {
            var roles = await Client.GetAsync(s => s.GetAllRoles());
            return roles.Select(Role.FromRoleDto);
        }
    }
}
