/*
 * Runs a module as a Windows service by handing service start and stop to the
 * `ModuleInitialization` object that the derived class supplies, and disposing that object with
 * the service. The constructor reads `ModuleInitialization.LocalServiceName`, so the derived
 * property must already return an instance while the base constructor runs, before any derived
 * constructor body.
 */
using System.ComponentModel;
using System.ServiceProcess;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.ServiceBases
{
    public abstract class ModuleServiceBase : ServiceBase
    {
        protected abstract ModuleInitialization ModuleInitialization { get; set; }

        private IContainer components;
        protected System.Diagnostics.EventLog log;

        #region Service operations

        protected sealed override void OnStart(string[] args)
        {
            // The service's own `Stop` is passed in so the module can stop the service itself.
            ModuleInitialization.Start(Stop);
        }

        /// <summary>
        /// Sealed, like `OnStart`, so derived services cannot bypass the module.
        /// </summary>
        protected sealed override void OnStop()
        {
            ModuleInitialization.Stop();
        }

        #endregion


        protected ModuleServiceBase()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            Logger.LogTrace(0, (int)LogEvent.GENERALMESSAGE);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                ModuleInitialization?.Dispose();
                ModuleInitialization = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.log = new System.Diagnostics.EventLog();
            ((System.ComponentModel.ISupportInitialize)(this.log)).BeginInit();

            this.ServiceName = ModuleInitialization.LocalServiceName;
            ((System.ComponentModel.ISupportInitialize)(this.log)).EndInit();
        }
    }
}
