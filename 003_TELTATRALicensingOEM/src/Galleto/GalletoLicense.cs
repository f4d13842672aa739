/*
 * Loads a wrapper assembly by reflection, creates its GalletoWrapper.WwWrapper object and looks up
 * its RetrieveProductLicense, RetrieveBool and RetrieveInt methods. The constructor calls
 * RetrieveProductLicense once. After that, GetBool and GetInt pass the product code unchanged to
 * the other two methods. A method that is not found leaves its field null, and the matching getter
 * then returns false or 0.
 */
using System;
using System.Configuration.Assemblies;
using System.IO;
using System.Linq;
using System.Reflection;
using TELTATRA.Licensing.OEM.Contracts;

namespace TELTATRA.Licensing.OEM.Galleto
{
    public class GalletoLicense : IOemLicense
    {
        protected object _wwWrapper;
        private readonly MethodInfo _retrieveLicenseMethodInfo;
        private readonly MethodInfo _retrieveBoolMethodInfo;
        private readonly MethodInfo _retrieveIntMethodInfo;

        /// <summary>
        /// This hash is passed to LoadFrom when the process is 64-bit; H_BYTES32 is used otherwise.
        /// </summary>
        private static byte[] H_BYTES64 = new byte[] { 15, 48, 186, 231, 75, 184, 23, 39, 59, 142, 210, 15, 201, 64, 183, 91 };
        private static byte[] H_BYTES32 = new byte[] { 193, 167, 133, 170, 195, 160, 72, 246, 248, 112, 150, 169, 216, 0, 162, 195 };

        public GalletoLicense()
        {
            string? dllPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
            if (null == dllPath) return;
           
            string dll;
            // The substring match is case-sensitive. A base directory ending in wwwroot loads the
            // DLL from its bin subfolder, while any other directory loads it directly from itself.
            if (dllPath.Contains("wwwroot") || dllPath.Contains("AppServer"))
            {
                dll = Path.Combine(dllPath, "bin", "TELTATRA.GalletoWrapper.dll");
            }
            else
            {
                dll = Path.Combine(dllPath, "TELTATRA.GalletoWrapper.dll");
            }


            Assembly asm = Assembly.LoadFrom(dll, Environment.Is64BitProcess? H_BYTES64 : H_BYTES32, System.Configuration.Assemblies.AssemblyHashAlgorithm.MD5);
            var type = asm.GetType("GalletoWrapper.WwWrapper");

            _wwWrapper = Activator.CreateInstance(type);
            _retrieveLicenseMethodInfo = type.GetMethod("RetrieveProductLicense", BindingFlags.Instance | BindingFlags.Public);
            _retrieveBoolMethodInfo = type.GetMethod("RetrieveBool", BindingFlags.Instance | BindingFlags.Public);
            _retrieveIntMethodInfo = type.GetMethod("RetrieveInt", BindingFlags.Instance | BindingFlags.Public);
           
            // RetrieveProductLicense runs only when both the wrapper object and that method were
            // found. Unlike GeLicense, loading here is not wrapped in a lock.
            if (null == _retrieveLicenseMethodInfo
               || _wwWrapper == null)
                return;

            _retrieveLicenseMethodInfo?.Invoke(_wwWrapper, null);
        }

        public bool GetBool(int productCode)
        {
            if (null == _retrieveBoolMethodInfo) return false;

          
            // Unlike GeLicense.GetBool, no product-code remapping is applied before forwarding.
            return (bool)(_retrieveBoolMethodInfo?.Invoke(_wwWrapper, new object[] { productCode }))!;
        }

        public int GetInt(int productCode, int offsetIndex)
        {
            if (null == _retrieveIntMethodInfo) return 0;

           
            return (int)(_retrieveIntMethodInfo?.Invoke(_wwWrapper, new object[] { productCode }))!;
        }

        #region IDisposable Support  

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
          
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }
}
