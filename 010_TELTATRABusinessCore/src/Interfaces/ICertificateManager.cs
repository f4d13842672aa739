using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface ICertificateManager : IDisposable
    {
        /// <summary>
        /// Gets the X509 client certificate, hydrated with private key, for use with the system.
        /// </summary>
        /// <returns>An X509Certificate object hydrated with the private key, or a result with a message indicating why a certificate was not obtained</returns>
        Task<GenericResult<X509Certificate2>> GetCertificate();

        /// <summary>
        /// Force loads thumbprints from certificate store.
        /// </summary>
        Task<GenericResult> LoadThumbprints(bool forceRefresh);

        bool ClientCertificateCustomValidationCallback(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors);

        bool ServerCertificateCustomValidationCallback(HttpRequestMessage httpRequestMessage, X509Certificate2 certificate,
            X509Chain chain,
            SslPolicyErrors errors);

        bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
