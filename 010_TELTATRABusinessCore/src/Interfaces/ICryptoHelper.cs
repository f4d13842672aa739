/*
 * String encryption and decryption, each result wrapped in GenericResult<string>; the Get variants
 * take a DataProtectionScope, and GetResultOrErrorMessage turns a result into one string.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ICryptoHelper
    {
        GenericResult<string> DecryptString(string encryptedData);
        /// <summary>
        /// DataProtectionScope comes from the Windows data protection API; LocalMachine lets any
        /// user on the machine decrypt the data, while CurrentUser limits it to the same user.
        /// </summary>
        GenericResult<string> GetDecryptString(string encryptedData, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine);
        string GetResultOrErrorMessage(GenericResult<string> result);
        GenericResult<string> EncryptString(string input);
        GenericResult<string> GetEncryptString(string input, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine);
        GenericResult<string> UpdateEncryptionFromV4CoreToV5Core(string oldEncryptedData);
    }
}
