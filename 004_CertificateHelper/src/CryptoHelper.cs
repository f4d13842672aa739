/*
 * Wraps Windows DPAPI (ProtectedData) to turn a string into Base64 ciphertext and back. Text is
 * handled as UTF-16 bytes, and a fixed entropy value is mixed in. Any failure is logged and
 * returned as an unsuccessful result rather than thrown.
 */
using System.Security.Cryptography;
using System.Text;

namespace CertificateHelper;

public class CryptoHelper
{
	public GenericResult<string> DecryptString(string encryptedData, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
	{
		try
		{
			// Decryption succeeds only with the same entropy bytes and the same scope that were
			// used to encrypt, so this value must match the one in EncryptString.
			var additionalEntropy = Encoding.Unicode.GetBytes("TELTATRA Software Distinctifier");
			var unprotect = ProtectedData.Unprotect(Convert.FromBase64String(encryptedData), additionalEntropy, dataProtectionScope);
			return new GenericResult<string>(Encoding.Unicode.GetString(unprotect));
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Decryption Error {e}");
			return new GenericResult<string>(false, "Decryption Error");
		}
	}

	public GenericResult<string> EncryptString(string input, DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine)
	{
		try
		{
			var additionalEntropy = Encoding.Unicode.GetBytes("TELTATRA Software Distinctifier");
			var data = ProtectedData.Protect(Encoding.Unicode.GetBytes(input), additionalEntropy, dataProtectionScope);
			var convertedString = Convert.ToBase64String(data);
			// The ciphertext is already copied into the Base64 string, so the byte buffer can be
			// zeroed before returning.
			Array.Clear(data, 0, data.Length); 
			return new GenericResult<string>(convertedString);
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Encryption Error {e}");
			return new GenericResult<string>(false, "Encryption Error");
		}
	}
}
