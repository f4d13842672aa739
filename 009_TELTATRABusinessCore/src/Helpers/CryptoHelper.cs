/*
 * Encrypts and decrypts strings with Windows DPAPI through ProtectedData, using UTF-16 text, a
 * fixed entropy string and Base64 for the stored form. No method here throws on failure; each one
 * returns a fixed error text from StringResources instead. Callers detect failure by comparing the
 * result with that text, as UpdateEncryptionFromV4CoreToV5Core does. The one-argument wrappers use
 * LocalMachine scope, and the migration method decrypts with CurrentUser scope before encrypting
 * again with LocalMachine.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Resources;


namespace TELTATRA.BusinessCore.Helpers
{
    public static class CryptoHelper
    {


        /// <summary>
        /// VERSION 5 COMPLIANT
        /// </summary>
        /// <param name="encryptedData"></param>
        public static string DecryptString(string encryptedData)
        {
            return GetDecryptString(encryptedData);
        }


        /// <summary>
        /// VERSION 5 COMPLIANT
        /// </summary>
        /// <param name="encryptedData"></param>
        /// <param name="dataProtectionScope"></param>
        public static string GetDecryptString(string encryptedData, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
        {
            try
            {
                // The entropy bytes must match those used in GetEncryptString exactly, or
                // Unprotect throws and the error text is returned.
                var    entropy = System.Text.Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");
                // Null or non-Base64 input throws here and also ends in the error text.
                var    input = Convert.FromBase64String(encryptedData);
                // CurrentUser-scoped data can only be unprotected by the same Windows user;
                // LocalMachine-scoped data by any process on the same machine.
                var    output = ProtectedData.Unprotect(input, entropy, dataProtectionScope);
                return System.Text.Encoding.Unicode.GetString(output);
            }
            catch 
            {
                // Every exception is swallowed, so the caller receives this resource text rather
                // than null or an exception.
                return StringResources.Error_Decryption_Error;
            }
        }
        /// <summary>
        /// VERSION 5 COMPLIANT
        /// </summary>
        /// <param name="input"></param>
        public static string EncryptString(string input)
        {
            return GetEncryptString(input);
        }


        /// <summary>
        /// VERSION 5 COMPLIANT
        /// </summary>
        /// <param name="input"></param>
        /// <param name="dataProtectionScope"></param>
        public static string GetEncryptString(string input, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
        {
            try
            {
                var entropy = System.Text.Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");
                // A null input makes GetBytes throw, which also yields the error text.
                var    output = ProtectedData.Protect(System.Text.Encoding.Unicode.GetBytes(input), entropy, dataProtectionScope);


                // store the encrypted data
                string returnValue = Convert.ToBase64String(output);


                // clear the encrypted data from memory
                Array.Clear(output, 0, output.Length);


                return returnValue;
            }
            catch
            {
                return StringResources.Error_Encyrption_Error;
            }
        }

        /// <summary>
        /// Moves a value from CurrentUser to LocalMachine protection by decrypting it with
        /// CurrentUser scope and then encrypting it through EncryptString's LocalMachine default.
        /// On a failed step, Succeeded is false and Result holds that step's error text.
        /// </summary>
        public static GenericResult<string> UpdateEncryptionFromV4CoreToV5Core(string oldEncryptedData)
        {
            // Check for empty input
            if (string.IsNullOrEmpty(oldEncryptedData))
            {
                return new GenericResult<string>(false, "Provided encrypted data is empty.");
            }

            // Decrypt the data using CurrentUser scope
            var decryptedData = GetDecryptString(oldEncryptedData, DataProtectionScope.CurrentUser);
            // The comparison ignores case because GetDecryptString signals failure with this text
            // instead of an exception.
            if (string.Equals(decryptedData, StringResources.Error_Decryption_Error, StringComparison.OrdinalIgnoreCase))
            {
                return new GenericResult<string>()
                {
                    Succeeded = false,
                    Result = StringResources.Error_Decryption_Error
                };
            }

            // Encrypt the data using LocalMachine scope
            var encryptedData = EncryptString(decryptedData);
            if (string.Equals(encryptedData, StringResources.Error_Encyrption_Error, StringComparison.OrdinalIgnoreCase))
            {
                return new GenericResult<string>
                {
                    Succeeded = false,
                    Result = StringResources.Error_Encyrption_Error
                };
            }

            // Return the newly encrypted data
            return new GenericResult<string>(encryptedData);
        }
    }
}
