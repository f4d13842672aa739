/*
 * Encrypts and decrypts strings with the Windows Data Protection API, using UTF-16 text, a fixed
 * entropy phrase and a protection scope. The Base64 ciphertext or a localized error message comes
 * back in a GenericResult. The public entry points default to machine scope. The conversion method
 * reads data protected for the current user and protects it again for the machine.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Helpers
{
    public class CryptoHelper : ICryptoHelper
    {
        public GenericResult<string> DecryptString(string encryptedData)
        {
            return GetDecryptString(encryptedData, DataProtectionScope.LocalMachine);
        }

        public GenericResult<string> GetDecryptString(string encryptedData, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
        {
            try
            {
                // This entropy must stay byte-for-byte equal to the one in GetEncryptString, or
                // previously stored data will no longer decrypt.
                var additionalEntropy = Encoding.Unicode.GetBytes("TELTATRA Software Distinctifier");

                var clearData = ProtectedData.Unprotect(Convert.FromBase64String(encryptedData), additionalEntropy, dataProtectionScope);

                return new GenericResult<string>(Encoding.Unicode.GetString(clearData));
            }
            catch
            {
                // Any failure, such as malformed Base64, a different scope or a null input,
                // becomes the same resource error, and the exception itself is not kept.
                return new GenericResult<string>(false, StringResources.Error_Decryption_Error);
            }
        }

        /// <summary>
        /// Returns the error text on failure, so the string alone does not show which of the two
        /// cases occurred.
        /// </summary>
        public string GetResultOrErrorMessage(GenericResult<string> result)
        {
            if (!result.Succeeded)
            {
                return result.Error;
            }

            return result.Result;
        }

        public GenericResult<string> EncryptString(string input)
        {
            return GetEncryptString(input, DataProtectionScope.LocalMachine);
        }

        public GenericResult<string> GetEncryptString(string input, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
        {
            try
            {
                var additionalEntropy = Encoding.Unicode.GetBytes(@"TELTATRA Software Distinctifier");

                var data = ProtectedData.Protect(Encoding.Unicode.GetBytes(input), additionalEntropy, dataProtectionScope);
                var encryptedString = Convert.ToBase64String(data);

                // Clears the protected byte buffer once its Base64 copy has been made.
                Array.Clear(data, 0, data.Length);
                return new GenericResult<string>(encryptedString);
            }
            catch
            {
                return new GenericResult<string>(false, StringResources.Error_Encyrption_Error);
            }
        }

        public GenericResult<string> UpdateEncryptionFromV4CoreToV5Core(string oldEncryptedData)
        {
            if (string.IsNullOrEmpty(oldEncryptedData))
            {
                return new GenericResult<string>(false, "Provided encrypted data is empty.");
            }

            // The old data is read with CurrentUser scope, so this must run as the user who
            // encrypted it. EncryptString then protects it again for the local machine.
            var decryptedResult = GetDecryptString(oldEncryptedData, DataProtectionScope.CurrentUser);

            if (!decryptedResult.Succeeded)
            {
                return decryptedResult;
            }

            return EncryptString(decryptedResult.Result);
        }
    }
}
