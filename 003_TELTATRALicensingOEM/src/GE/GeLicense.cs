/*
 * Loads a wrapper assembly from the application's base directory by reflection, creates its
 * CCFlicWrapper.CCFlic object and looks up its RetrieveProductLicense, RetrieveBool and
 * RetrieveInt methods. The constructor calls RetrieveProductLicense once. After that, GetBool
 * remaps product codes before forwarding them to RetrieveBool, and GetInt forwards to RetrieveInt.
 * A method that is not found leaves its field null, and the matching getter then returns false or
 * 0.
 */
using System;
using System.Configuration.Assemblies;
using System.IO;
using System.Reflection;
using TELTATRA.Licensing.OEM.Contracts;

namespace TELTATRA.Licensing.OEM.GE
{
    public class GeLicense : IOemLicense
    {
        protected object _ccFlic;
        private readonly MethodInfo _retrieveBoolMethodInfo;
        private readonly MethodInfo _retrieveIntMethodInfo;

       
        private byte[] H_BYTES64 = new byte[] { 107, 140, 140, 177, 93, 201, 147, 143, 132, 45, 28, 228, 192, 15, 122, 27 };
        private byte[] H_BYTES32 = new byte[] { 52, 133, 22, 181, 46, 241, 128, 251, 251, 209, 52, 184, 3, 59, 211, 25 };
        /// <summary>
        /// Static, so it is shared by all instances: only one constructor at a time loads the
        /// assembly and looks up its members.
        /// </summary>
        private static readonly object _token = new object();
        public GeLicense()
        {
            
            MethodInfo mi = null;

            lock (_token)
            {
                // GetDirectoryName drops the trailing separator of the base directory and gives
                // null for a root path. In that case no wrapper object is created, and both
                // getters return false or 0.
                string dllPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
                if (null == dllPath) return;
                string dll = Path.Combine(dllPath, "TELTATRA.CCFlicWrapper.dll");

                // The hash passed here depends on process bitness (64-bit or 32-bit), with MD5
                // given as the algorithm.
                Assembly asm = Assembly.LoadFrom(dll, 
                    Environment.Is64BitProcess ? H_BYTES64 : H_BYTES32, 
                    System.Configuration.Assemblies.AssemblyHashAlgorithm.MD5);

                var type = asm.GetType("CCFlicWrapper.CCFlic");

                _ccFlic = Activator.CreateInstance(type);
                mi = type.GetMethod("RetrieveProductLicense", BindingFlags.Instance | BindingFlags.Public);
                _retrieveBoolMethodInfo = type.GetMethod("RetrieveBool", BindingFlags.Instance | BindingFlags.Public);
                _retrieveIntMethodInfo = type.GetMethod("RetrieveInt", BindingFlags.Instance | BindingFlags.Public);

                if (null == mi || _ccFlic == null) return;
            }

            // This runs outside the lock, and only when both the wrapper object and
            // RetrieveProductLicense were found.
            mi?.Invoke(_ccFlic, null);
        }

        public bool GetBool(int productCode)
        {
            // Codes are remapped before the lookup: 20 becomes 17, 16 becomes 21, 17 becomes 1, 18
            // returns false without any call, and codes below 16 pass through unchanged.
            if (productCode >= 19)
            {
                productCode -= 3;
            }
            else if (productCode == 16)
            {
                productCode += 5;
            }
            else if (productCode == 17)
            {
                productCode = 1;
            }
            else if (productCode == 18)
            {
                return false;
            }

            if (null == _retrieveBoolMethodInfo) return false;


            return (bool)(_retrieveBoolMethodInfo?.Invoke(_ccFlic, new object[] { productCode }))!;
        }

        public int GetInt(int productCode, int offsetIndex)
        {
            if (null == _retrieveIntMethodInfo) return 0;

            
            return (int)(_retrieveIntMethodInfo?.Invoke(_ccFlic, new object[] { productCode }))!;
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
