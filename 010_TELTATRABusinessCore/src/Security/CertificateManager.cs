/*
 * Holds this process's module certificate and a list of trusted and rejected thumbprints, and uses
 * that list to check peer certificates in TLS validation callbacks. GetCertificate and
 * LoadThumbprints both run inside one async lock and cache their results. The certificate comes
 * from a .pfx file whose password is decrypted from a separate file, and the thumbprint list comes
 * from a decrypted JSON file. Every validation callback goes through ValidateCertificate, which
 * checks that a certificate is present, that its thumbprint is trusted and that it is within its
 * validity period. A thumbprint still unknown after a forced reload is written to an Untrusted
 * folder, and a file watcher reloads the list whenever the thumbprints file changes.
 */
#region Usings

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.Json;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Extensions;
using ErrorEventArgs = System.IO.ErrorEventArgs;

#endregion

namespace TELTATRA.BusinessCore.Security
{
    public sealed class CertificateManager : ICertificateManager, IDisposable
    {
        /// <summary>
        /// Shared by GetCertificate and LoadThumbprints, whose bodies both run through its
        /// ExecuteAsync.
        /// </summary>
        private readonly IAsyncLock _certificatesLock;

        /// <summary>
        /// Root folder for all certificate files. It ends in a backslash, so the paths below are
        /// built by plain concatenation.
        /// </summary>
        public static readonly string CertificatePath = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\TELTATRA Software\\Modules Certificate\\");
        public static readonly string UntrustedCertificatePath = CertificatePath + @"Untrusted\";

        /// <summary>
        /// These use the const file names declared below. Constants are compile-time values, so
        /// declaration order does not matter here.
        /// </summary>
        public static readonly string CertificateFilePath = CertificatePath + CertificateFileName;
        public static readonly string CertificateSecreteFilePath = CertificatePath + CertificateSecreteFileName;
        public static readonly string CertificatePemFilePath = CertificatePath + CertificatePemFileName;
        public static readonly string CertificatePemKeyFilePath = CertificatePath + CertificatePemKeyFileName;
        public static readonly string ThumbprintsFilePath = CertificatePath + ThumbprintsFileName;


        public const string CertificateFileName = "TELTATRA Modules Certificate.pfx";
        public const string CertificateSecreteFileName = "TELTATRA Modules Certificate.sec";
        public const string CertificatePemFileName = "TELTATRA Modules Certificate.pem";
        public const string CertificatePemKeyFileName = "TELTATRA Modules Certificate Key.pem";
        public const string ThumbprintsFileName = "TELTATRA Thumbprints.sec";

        private readonly ICryptoHelper _cryptoHelper;
        private readonly ILogger _logger;

        /// <summary>
        /// Both thumbprint lists are swapped for new lists through TryUpdate and are never changed
        /// in place.
        /// </summary>
        private readonly Concurrent<List<string>> _trustedThumbprints = new(new());
        private readonly Concurrent<List<string>> _rejectedThumbprints = new(new());
        /// <summary>
        /// Null until GetCertificate first succeeds. After that, the stored certificate is returned
        /// without reading the files again.
        /// </summary>
        private readonly Concurrent<X509Certificate2> _certificate = new(null);
        /// <summary>
        /// Holds the decrypt result of the last successful thumbprint load. It is null until the
        /// first success.
        /// </summary>
        private readonly Concurrent<GenericResult> _thumbprintsLoadResponse = new(null);

        /// <summary>
        /// Thumbprints written to the Untrusted folder since the last reload, keyed by thumbprint
        /// so that each one is written only once.
        /// </summary>
        private readonly ConcurrentDictionary<string, CertificateInformation> _untrustedCertificates = new();
        private FileSystemWatcher _certificatesPathWatcher;
        

        /// <summary>
        /// The file watcher starts here. FileSystemWatcher throws if CertificatePath does not
        /// exist, so the folder must be present before construction.
        /// </summary>
        public CertificateManager(IAsyncLockFactory asyncLockFactory, ICryptoHelper cryptoHelper, ILogger logger)
        {
            _certificatesLock = asyncLockFactory.Create();
            _cryptoHelper = cryptoHelper;

            _logger = logger;
            _certificatesPathWatcher = StartFileWatcher();
        }
        
        /// <summary>
        /// Returns the cached certificate, or loads it from the .pfx file with the decrypted secret
        /// as its password. A failed secret load returns a failed result without caching anything,
        /// so the next call tries again. Exceptions, such as an unreadable .pfx file, are logged
        /// and returned as a failed result.
        /// </summary>
        public async Task<GenericResult<X509Certificate2>> GetCertificate()
        {
            try
            {
                return await _certificatesLock.ExecuteAsync(() =>
                {
                    var certificate = _certificate.Value;
                    if (certificate != null)
                    {
                        return new(certificate);
                    }

                    var decryptedSecrete = LoadSecrete();
                    if (!decryptedSecrete.Succeeded)
                    {
                        return new GenericResult<X509Certificate2>(false, decryptedSecrete.Error);
                    }

                    certificate = new(CertificateFilePath, decryptedSecrete.Result);
                    _certificate.TryUpdate(_ => certificate);

                    return new(certificate);
                });
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return new(ex);
            }
        }

        /// <summary>
        /// Reloads the trusted and rejected thumbprint lists from the encrypted thumbprints file. A
        /// previous successful load is reused unless forceRefresh is true. Any failure returns
        /// before the lists are replaced, so the current lists stay in effect. A missing file
        /// throws inside the lock and is handled by the outer catch.
        /// </summary>
        public async Task<GenericResult> LoadThumbprints(bool forceRefresh)
        {
            try
            {
                return await _certificatesLock.ExecuteAsync(() =>
                {
                    var thumbprintsResponse = _thumbprintsLoadResponse.Value;
                    if (!forceRefresh && thumbprintsResponse != null && thumbprintsResponse.Succeeded)
                    {
                        return new GenericResult<X509Certificate2>(thumbprintsResponse);
                    }

                    var encryptedData = File.ReadAllText(ThumbprintsFilePath);

                    var thumbprintsResult = _cryptoHelper.DecryptString(encryptedData);
                    if (!thumbprintsResult.Succeeded)
                    {
                        return new GenericResult(thumbprintsResult.Error);
                    }

                    // The decrypted text must be a JSON array of CertificateInformation. A JSON
                    // null leads to the error below, and malformed JSON throws into the outer
                    // catch.
                    var certificates = JsonSerializer.Deserialize<List<CertificateInformation>>(thumbprintsResult.Result);

                    if (certificates == null)
                    {
                        const string errorMessage = "No thumbprints information found";
                        return new GenericResult(errorMessage);
                    }

                    // Each entry goes into exactly one list according to IsTrusted. For example,
                    // entries A (trusted), B (untrusted) and C (trusted) give trusted [A, C] and
                    // rejected [B].
                    var trusted = certificates.Where(t => t.IsTrusted).Select(t => t.Thumbprint).ToList();
                    var rejected = certificates.Where(t => t.IsTrusted == false).Select(t => t.Thumbprint).ToList();

                    _trustedThumbprints.TryUpdate(_ => trusted);
                    _rejectedThumbprints.TryUpdate(_ => rejected);

                    // Clearing this lets certificates that are still unknown after this reload be
                    // written to the Untrusted folder again.
                    _untrustedCertificates.Clear();

                    // Stored only after both lists are replaced, so a cached success corresponds
                    // to the current lists.
                    _thumbprintsLoadResponse.TryUpdate(_ => thumbprintsResult);

                    return new GenericResult(true);
                });
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return new(ex);
            }
        }

        /// <summary>
        /// Client-side entry point. Passing false here only changes the wording of the log
        /// messages.
        /// </summary>
        public bool ClientCertificateCustomValidationCallback(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return ValidateCertificate(certificate, errors, false);
        }

        /// <summary>
        /// Only X509Certificate2 instances can be checked, so any other non-null certificate type
        /// is refused. A null certificate is passed on and refused inside ValidateCertificate.
        /// </summary>
        public bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            var x509Certificate2 = certificate as X509Certificate2;
            if (certificate != null && x509Certificate2 == null)
            {
                Logger.Log(LogType.Error, $"Failed to cast X509Certificate to X509Certificate2, this type of certificate is not supported: {certificate.GetType()}");
                return false;
            }

            var certificatesValidationOk = ValidateCertificate(x509Certificate2, sslPolicyErrors, true);
            if (!certificatesValidationOk)
            {
                _logger.Log(LogType.Debug, "Certificate validation error.");
            }

            return certificatesValidationOk;
        }

        /// <summary>
        /// Runs the same checks as the other callbacks and adds the request message to the debug
        /// log when they fail.
        /// </summary>
        public bool ServerCertificateCustomValidationCallback(HttpRequestMessage httpRequestMessage, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            var certificatesValidationOk = ValidateCertificate(certificate, errors, true);
            if (!certificatesValidationOk)
            {
                _logger.Log(LogType.Debug, $"Certificate validation error, call details: {httpRequestMessage}");
            }

            return certificatesValidationOk;
        }

        /// <summary>
        /// Reads the encrypted secret file and decrypts it with the crypto helper. Read failures
        /// become failed results instead of exceptions, and a missing file gets its own message.
        /// </summary>
        private GenericResult<string> LoadSecrete()
        {
            string secreteFile = CertificateSecreteFilePath; string pemContent;
            try
            {
                pemContent = File.ReadAllText(secreteFile);
            }
            catch (FileNotFoundException)
            {
                return new(false, "File not found: " + secreteFile);
            }
            catch (Exception ex)
            {
                return new(false, $"Exception reading file from '{secreteFile}'\n\n{ex}");
            }
            
            return _cryptoHelper.DecryptString(pemContent);
        }

        /// <summary>
        /// Refuses a null certificate and one flagged RemoteCertificateNotAvailable. Other
        /// SslPolicyErrors flags do not stop validation; the result then depends on a trusted
        /// thumbprint and the current time being inside the validity period.
        /// </summary>
        private bool ValidateCertificate(X509Certificate2 certificate, SslPolicyErrors errors, bool isServerCertificateValidation)
        {
            var target = isServerCertificateValidation ? "Server" : "Client";
            if (certificate == null)
            {
                _logger.Log(LogType.Debug, $"Security is ON, however a certificate was not provided by {target} for this communication");
                return false;
            }

            if (errors.HasFlag(SslPolicyErrors.RemoteCertificateNotAvailable))
            {
                _logger.Log(LogType.Debug, $"Certificate provided by {target} has validation errors: {errors}");
                return false;
            }

            var thumbprint = certificate.Thumbprint;
            // The && short-circuits, so the expiration check and its warnings run only for trusted
            // thumbprints.
            return IsThumbprintTrusted(thumbprint, certificate) && ValidateCertificateExpiration(certificate, thumbprint);
        }

        /// <summary>
        /// A trusted thumbprint passes at once. Otherwise the list is reloaded synchronously and
        /// checked again. A rejected thumbprint is then refused with an error, and a thumbprint
        /// that is still unknown is recorded as untrusted and refused.
        /// </summary>
        private bool IsThumbprintTrusted(string thumbprint, X509Certificate certificate)
        {
            if (_trustedThumbprints.Value.Contains(thumbprint))
            {
                return true;
            }

            // This client does not know this certificate, force a reload in the event this cert got added in the last few seconds
            Task.Run(() => LoadThumbprints(true)).Wait();

            if (_trustedThumbprints.Value.Contains(thumbprint))
            {
                return true;
            }

            // A rejected thumbprint is logged but not written to the Untrusted folder.
            if (_rejectedThumbprints.Value.Contains(thumbprint))
            {
                _logger.Log(LogType.Error, $"Operation cancelled because certificated is rejected, certificate Name '{certificate.Subject}' and Thumbprint {thumbprint}");

                return false;
            }

            SaveUntrustedCertificateInformation(certificate);

            _logger.Log(LogType.Error, $"Please trust TELTATRA certificate for inter-module communication with Subject {certificate.Subject} and Thumbprint {thumbprint}");

            return false;
        }

        /// <summary>
        /// Accepts only while NotBefore &lt;= now &lt;= NotAfter. Within that period, fewer than 30
        /// days left logs a warning but still passes: with NotAfter 10 days ahead, remainingTime is
        /// about 10 days, the message is logged and true is returned.
        /// </summary>
        private bool ValidateCertificateExpiration(X509Certificate2 certificate, string thumbprint)
        {
            var certificateExpirationDate = certificate.NotAfter;
            var certificateEffectiveDate = certificate.NotBefore;

            if (DateTime.Now >= certificateEffectiveDate && DateTime.Now <= certificateExpirationDate)
            {
                var remainingTime = certificateExpirationDate - DateTime.Now;

                if (remainingTime < TimeSpan.FromDays(30))
                {
                    _logger.Log(LogType.Important, 0, $"Certificate with Subject {certificate.Subject} and Thumbprint {thumbprint} will expire in {remainingTime.TotalDays} days, we strongly recommend to recreate this certificate in order to continue working.");
                }

                return true;
            }

            _logger.Log(LogType.Error, 0, $"Certificate with Subject {certificate.Subject} and Thumbprint {thumbprint} is expired, please recreate this certificate in order to continue working.");
            return false;
        }

        /// <summary>
        /// Writes a JSON description of an unknown certificate to Untrusted\&lt;thumbprint&gt;.txt.
        /// TryAdd fails for a thumbprint already recorded since the last reload, so repeated
        /// handshakes with one certificate write its file only once. If the write fails, the error
        /// is logged and the thumbprint stays recorded.
        /// </summary>
        private void SaveUntrustedCertificateInformation(X509Certificate certificate)
        {
            // This hex hash string serves as the dictionary key, the file name and the stored
            // Thumbprint.
            var thumbprint = certificate.GetCertHashString();
            CertificateInformation certificateInformation = new()
            {
                Name = certificate.Subject,
                Thumbprint = thumbprint,
                ExpireDate = certificate.GetExpirationDateString(),
                IsLocal = false,
                IsTrusted = false
            };

            if (!_untrustedCertificates.TryAdd(thumbprint, certificateInformation))
            {
                return;
            }

            var untrustedCertificateFilePath = $@"{UntrustedCertificatePath}{thumbprint}.txt";
            try
            {
                File.WriteAllText(untrustedCertificateFilePath, JsonSerializer.Serialize(certificateInformation));
            }
            catch (Exception ex)
            {
                _logger.LogException(ex, 0, $"Unable to save information for untrusted certificate with Name '{certificateInformation.Name}' and Thumbprint {thumbprint}");
            }
        }

        /// <summary>
        /// Watches only the thumbprints file in CertificatePath, for writes, size changes and name
        /// changes. Only the Changed and Error events are handled.
        /// </summary>
        private FileSystemWatcher StartFileWatcher()
        {
            FileSystemWatcher watcher = new(CertificatePath)
            {
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size,
                Filter = ThumbprintsFileName
            };

            watcher.Changed += FileWatcherOnChanged;
            watcher.Error += FileWatcherOnError;

            watcher.EnableRaisingEvents = true;

            return watcher;
        }

        private void FileWatcherOnError(object sender, ErrorEventArgs e)
        {
            _logger.LogException(e.GetException(), 0, $"Error monitoring changes on {CertificatePath}");
        }

        /// <summary>
        /// An async void event handler. LoadThumbprints catches its own exceptions and returns them
        /// as failed results.
        /// </summary>
        private async void FileWatcherOnChanged(object sender, FileSystemEventArgs e)
        {
            // This guard limits the forced reload to content changes of the thumbprints file.
            if (e.ChangeType != WatcherChangeTypes.Changed)
            {
                return;
            }

            await LoadThumbprints(true);
        }

        /// <summary>
        /// Stops the file watcher, so later changes to the thumbprints file are no longer picked
        /// up. The cached certificate and lists can still be used.
        /// </summary>
        public void Dispose()
        {
            _certificatesPathWatcher?.Dispose();
            _certificatesPathWatcher = null!;
        }
    }
}
