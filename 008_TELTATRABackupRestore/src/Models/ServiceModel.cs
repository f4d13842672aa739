/*
 * Holds a Windows service's names and status; ToString gives "DisplayName (ServiceName) - Status".
 */
using System.ServiceProcess;

namespace TELTATRA.BackupRestore.Models
{
    public class ServiceModel
    {
        public string DisplayName { get; set; }

        public string ServiceName { get; set; }

        public ServiceControllerStatus Status { get; set; }

        public override string ToString() => $"{DisplayName} ({ServiceName}) - {Status}";
    }
}
