/*
 * Creates a self-signed ECDSA machine certificate and keeps a DPAPI-encrypted JSON list of trusted
 * certificates beside it. CreateCertificate reads the existing remote entries, deletes the old PFX
 * and secret, builds a new certificate and appends its local entry. SaveCertificateFiles then
 * writes the encrypted list, an encrypted random password, the PFX protected by that password, and
 * encrypted PEM exports. TrustCertificates loads the full list, replaces entries by thumbprint,
 * rewrites the file and removes matching untrusted marker files. All locations derive from the
 * static paths under common application data.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using CertificateHelper.Resources;
using CertificateManager;
using CertificateManager.Models;
using Microsoft.Extensions.DependencyInjection;

namespace CertificateHelper;

public class MachineCertificateManager
{
	/// <summary>
	/// Every other path is built by plain concatenation onto this folder, so it must keep its
	/// trailing separator.
	/// </summary>
	public static readonly string CertificatePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TELTATRA Software\Modules Certificate\";
	/// <summary>
	/// Holds one "&lt;thumbprint&gt;.txt" file per pending certificate; DeleteUntrustedCertificates
	/// removes these.
	/// </summary>
	public static readonly string UntrustedCertificatePath = CertificatePath + @"Untrusted\";
	public static readonly string CertificateFilePath = CertificatePath + "TELTATRA Modules Certificate.pfx";
	public static readonly string CertificateSecreteFilePath = CertificatePath + "TELTATRA Modules Certificate.sec";
	public static readonly string CertificatePemFilePath = CertificatePath + "TELTATRA Modules Certificate.pem";
	public static readonly string CertificatePemKeyFilePath = CertificatePath + "TELTATRA Modules Certificate Key.pem";
	public static readonly string ThumbprintsFilePath = CertificatePath + "TELTATRA Thumbprints.sec";
	public const string CertificateFileName = "TELTATRA Modules Certificate.pfx";
	public const string CertificateSecreteFileName = "TELTATRA Modules Certificate.sec";
	public const string CertificatePemFileName = "TELTATRA Modules Certificate.pem";
	public const string CertificatePemKeyFileName = "TELTATRA Modules Certificate Key.pem";
	public const string ThumbprintsFileName = "TELTATRA Thumbprints.sec";

	/// <summary>
	/// </summary>
	/// <param name="overwriteCurrent"></param>
	/// <returns>Will return <see cref="GenericResult.Succeeded"/> as <see langword="false"/> if an existing certificate cannot be removed</returns>
	public virtual async Task<GenericResult> ResetCertificate(bool overwriteCurrent)
	{
		// Only the PFX file's existence counts as "already created". When it exists and overwrite
		// is off, the call returns Succeeded = true with the explanation in Error.
		if (IsCertificateAlreadyCreated() && !overwriteCurrent)
		{
			var error = "Certificate already exists and overwriteCurrent is set to false, therefore ignoring request to reset certificate";
			Logger.WriteLogEntry(error);
			return new GenericResult(true) { Error = error };
		}

		return await CreateCertificate();
	}

	public virtual async Task<GenericResult> CreateCertificate()
	{
		try
		{
			var machineName = Environment.MachineName;
			var cryptoHelper = new CryptoHelper();
			// Passing false drops the old local entry, so only the new machine certificate is
			// added below. For example, two remote entries plus one local entry become two remote
			// entries plus the new local one.
			var certificatesResult = GetTrustedCertificates(cryptoHelper, false);
			
			// If the list cannot be read, for example because decryption fails, the method returns
			// before any file is deleted.
			if (!certificatesResult.Succeeded)
			{
				return new GenericResult("Error creating certificate.\n" + certificatesResult.Error);
			}

			var certificates = certificatesResult.Result;
			
			// Only the PFX and secret are removed here; SaveCertificateFiles overwrites the list
			// and PEM files.
			DeleteFile(CertificateSecreteFilePath);
			DeleteFile(CertificateFilePath);
			
			var serviceProvider = new ServiceCollection()
				.AddCertificateManager()
				.BuildServiceProvider();

			// Valid for ten years from now in UTC, with the country taken from the current region
			// settings.
			var machineCertificate = CreateMachineSelfSignedCertificate(new DistinguishedName
			{
				CommonName = machineName,
				Organisation = "TELTATRA Software",
				Country = RegionInfo.CurrentRegion.TwoLetterISORegionName
			}, new ValidityPeriod()
			{
				ValidFrom = DateTime.UtcNow,
				ValidTo = DateTime.UtcNow.AddYears(10)
			}, machineName, serviceProvider.GetService<CreateCertificates>()!);

			machineCertificate.FriendlyName = "TELTATRA Software Certificate for " + machineName;
			
			certificates.Add(new CertificateInformation
			{
				Name = machineCertificate.Subject,
				Thumbprint = machineCertificate.Thumbprint,
				ExpireDate = machineCertificate.GetExpirationDateString( ),
				IsLocal  = true,
				IsTrusted = true
			});			

			await SaveCertificateFiles(certificates, cryptoHelper, machineCertificate, serviceProvider);
			return new GenericResult(true);
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Error resetting certificate: {e}");
			return new GenericResult(e);
		}
	}

	/// <summary>
	/// The secret is two GUIDs joined by "|" and serves as the PFX password. Only its
	/// DPAPI-encrypted form reaches the .sec file, which RemoteCertificateTest decrypts to open the
	/// PFX again.
	/// </summary>
	private async Task SaveCertificateFiles(List<CertificateInformation> certificates, CryptoHelper cryptoHelper, X509Certificate2 machineCertificate, ServiceProvider serviceProvider)
	{
		var certificatesString = JsonSerializer.Serialize(certificates);
		var secret = $"{Guid.NewGuid()}|{Guid.NewGuid()}";
		var secretEncrypted = cryptoHelper.EncryptString(secret);
		var certificatesEncrypted = cryptoHelper.EncryptString(certificatesString);

		// Both encryptions are checked before anything is written, so a failure here throws with
		// no new list, secret or PFX on disk.
		if (!secretEncrypted.Succeeded)
		{
			throw new Exception($"Unable to encrypt secret: {secretEncrypted.Error}");
		}

		if (!certificatesEncrypted.Succeeded)
		{
			throw new Exception($"Unable to encrypt thumbprint: {certificatesEncrypted.Error}");
		}

		// Let's Do Export
		var importExportCertificate = serviceProvider.GetService<ImportExportCertificate>()!;
		var berBytes = importExportCertificate.ExportSelfSignedCertificatePfx(secret, machineCertificate);

		// The list, secret and PFX are written in that order; a failure part way through leaves
		// the earlier files in place.
		await File.WriteAllTextAsync(ThumbprintsFilePath, certificatesEncrypted.Result);
		await File.WriteAllTextAsync(CertificateSecreteFilePath, secretEncrypted.Result);
		await File.WriteAllBytesAsync(CertificateFilePath, berBytes);

		// The public certificate and the EC private key are exported as PEM, and each is
		// DPAPI-encrypted before being written.
		var pemCertificate = importExportCertificate.PemExportPublicKeyCertificate(machineCertificate);
		var pemCertificateKey = importExportCertificate.PemExportECPrivateKey(machineCertificate);
		
		var pemCertificateEncrypted = cryptoHelper.EncryptString(pemCertificate);
		var pemCertificateKeyEncrypted = cryptoHelper.EncryptString(pemCertificateKey);
		
		await File.WriteAllTextAsync(CertificatePemFilePath, pemCertificateEncrypted.Result);
		await File.WriteAllTextAsync(CertificatePemKeyFilePath, pemCertificateKeyEncrypted.Result);
	}

	protected virtual bool IsCertificateAlreadyCreated()
	{
		return File.Exists(CertificateFilePath);
	}
	
	/// <summary>
	/// A missing list file gives a successful empty list. Any read, decrypt or JSON error is logged
	/// and returned as a failure. When includeLocalCertificate is false, entries with IsLocal set
	/// are filtered out.
	/// </summary>
	public virtual GenericResult<List<CertificateInformation>> GetTrustedCertificates(CryptoHelper cryptoHelper, bool includeLocalCertificate)
	{
		try
		{
			if (!File.Exists(ThumbprintsFilePath))
			{
				return new GenericResult<List<CertificateInformation>>(new List<CertificateInformation>());
			}

			var thumbprintString = File.ReadAllText(ThumbprintsFilePath);
			var decryptString = cryptoHelper.DecryptString(thumbprintString);
			
			if (!decryptString.Succeeded)
			{
				throw new Exception(decryptString.Error);
			}
			
			// JSON "null" deserialises to null, which becomes an empty list.
			var certificates = JsonSerializer.Deserialize<List<CertificateInformation>>(decryptString.Result!) ?? new List<CertificateInformation>();

			return new GenericResult<List<CertificateInformation>>(includeLocalCertificate ? certificates : certificates.Where(c => !c.IsLocal).ToList());
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Error deserializing trusted certificates: {e}");
			return new GenericResult<List<CertificateInformation>>(false, $"Error deserializing trusted certificates: {e}");
		}
	}

	public async Task<GenericResult> TrustCertificates(List<CertificateInformation> untrusted)
	{
		try
		{
			var cryptoHelper = new CryptoHelper();
			// ValidResult throws if loading failed; the catch below turns that into a failed
			// result, and nothing is written.
			var trustedCertificates = GetTrustedCertificates(cryptoHelper, true).ValidResult!;

			foreach (var certificateInfo in untrusted)
			{
				// Matching ignores case. An existing entry is replaced by the incoming object, so
				// the caller's field values win. If the input holds the same thumbprint twice, the
				// later one replaces the earlier.
				var certificate = trustedCertificates.FirstOrDefault(c => string.Equals(c.Thumbprint, certificateInfo.Thumbprint, StringComparison.OrdinalIgnoreCase));

				if (certificate != null)
				{
					trustedCertificates.Remove(certificate);
				}

				// This changes the caller's objects as well as the saved copy.
				certificateInfo.IsTrusted = true;

				trustedCertificates.Add(certificateInfo);
			}
			
			var certificateString = JsonSerializer.Serialize(trustedCertificates);
			var encryptedToSave = cryptoHelper.EncryptString(certificateString);

			if (!encryptedToSave.Succeeded)
			{
				throw new Exception("Error encrypting trusted certificates: " + encryptedToSave.Error);
			}
			
			// The list is saved before marker files are deleted. Each deletion error is only
			// logged, so it does not fail this call.
			await File.WriteAllTextAsync(ThumbprintsFilePath, encryptedToSave.Result);

            Logger.WriteLogEntry("Certificated trusted successfully.");

			DeleteUntrustedCertificates(untrusted);

            Logger.WriteLogEntry("Deleted untrusted file.");
            return new GenericResult(true);
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Error saving trusted certificates: {e}");
			return new GenericResult($"Error saving trusted certificates: {e}");
		}
	}

	protected virtual X509Certificate2 CreateMachineSelfSignedCertificate(DistinguishedName distinguishedName,
		ValidityPeriod validityPeriod, string dnsName, CreateCertificates createCertificates)
	{
		var eku = new OidCollection
		{
			OidLookup.ServerAuthentication,
			OidLookup.ClientAuthentication
		};
		
		var basicConstraints = new BasicConstraints
		{
			CertificateAuthority = false,
			HasPathLengthConstraint = false,
			PathLengthConstraint = 0,
			Critical = true
		};

		var subjectAlternativeName = new SubjectAlternativeName
		{
			DnsName = new List<string>
			{
				dnsName,
				"localhost",
                "127.0.0.1"
				}
		};

		AddIp4Address(subjectAlternativeName);

		var x509KeyUsageFlags = X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature;

		var certificate = createCertificates.NewECDsaSelfSignedCertificate(distinguishedName, basicConstraints, validityPeriod,
			subjectAlternativeName, eku, x509KeyUsageFlags, new ECDsaConfiguration());

		return certificate;
	}

	/// <summary>
	/// Resolves the host name returned for "localhost" and adds each IPv4 address as another SAN
	/// entry. On error it only logs, so the certificate is still created with the fixed names.
	/// </summary>
	protected virtual void AddIp4Address(SubjectAlternativeName subjectAlternativeName)
	{
		try
        {
            IPAddress[] localhostIPs = Dns.GetHostAddresses(Dns.GetHostEntry("localhost").HostName);
            
            var ip4Addresses = localhostIPs.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork);

			foreach (var ip4Address in ip4Addresses)
			{
				subjectAlternativeName.DnsName.Add(ip4Address.ToString());
			}
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Error add ip4 addresses: {e}");
		}
	}

	protected virtual void DeleteFile(string file)
	{
		// Check if the file exists before attempting to delete it
		if (File.Exists(file))
		{
			File.Delete(file);
		}
	}

	/// <summary>
	/// Each file name is the thumbprint plus ".txt" in the untrusted folder. Each deletion has its
	/// own try block, so one failure does not stop the rest.
	/// </summary>
	protected void DeleteUntrustedCertificates(List<CertificateInformation> certificates)
	{
		// Get full paths for all fingerprints
		var files = certificates.Select(certificate => UntrustedCertificatePath + certificate.Thumbprint + ".txt").ToList();

		// Iterate through each file path
		foreach (var file in files)
		{
			try
			{
				// Check if the file exists before attempting to delete it
				if (File.Exists(file))
				{
					File.Delete(file);
				}
			}
			catch (Exception ex)
			{
				// Log or handle any exceptions that occur during deletion
				Logger.WriteLogEntry($"Error deleting file {file}: {ex}");
			}
		}
	}
}
