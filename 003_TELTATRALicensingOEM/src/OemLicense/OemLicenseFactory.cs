/*
 * Maps an OEM type name to the matching IOemLicense implementation.
 */
using System;
using TELTATRA.Licensing.OEM.Contracts;
using TELTATRA.Licensing.OEM.GE;
using TELTATRA.Licensing.OEM.Galleto;

namespace TELTATRA.Licensing.OEM.OemLicense
{
    public class OemLicenseFactory
    {
       
        public IOemLicense CreateLicenseStub(string oemType)
        {
            // Matching ignores case, so GE_Licensed also selects GeLicense; any unknown name
            // returns null.
            switch (oemType.ToLower())
            {
                case "ge_licensed":
                    return new GeLicense();
                case "ww_licensed":
                    return new GalletoLicense();
                default:
                    return null;
            }
        }
    }

}
