/*
 * Process-wide mutable settings holding a shared service provider and a server flag; client means
 * not server.
 */
using System;

namespace TELTATRA.BusinessCore.Helpers
{
    public static class ModuleSettings
    {
        public static IServiceProvider ServiceProvider { get; set; }
        public static bool IsServer { get; set; }
        public static bool IsClient => !IsServer;
    }
}
