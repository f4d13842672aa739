/*
 * Event arguments for a change of a module's port. Both ports are nullable, so either one may be
 * absent, and all three values are read-only.
 */
using System;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ContractsCore.EventArguments
{
    public class PortEventArgs : EventArgs
    {
        public ModuleInformation Module { get; }
        public int? OldPort { get; }
        public int? NewPort { get; }

        public PortEventArgs(ModuleInformation module, int? oldPort, int? newPort)
        {
            this.Module = module;
            OldPort = oldPort;
            NewPort = newPort;
        }
    }
}
