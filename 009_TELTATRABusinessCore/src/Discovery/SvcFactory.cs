/*
 * Host factory that stores the first base address in ServiceInformationHelper.MyAddress, which
 * web-hosted discovery strips to build service addresses.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;


namespace TELTATRA.BusinessCore.Discovery
{
    [Obsolete("Delete it")]
    public class SvcFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            // This is null when no base addresses are given.
            ServiceInformationHelper.MyAddress = baseAddresses.FirstOrDefault();
            return base.CreateServiceHost(constructorString, baseAddresses);
        }
    }
}
