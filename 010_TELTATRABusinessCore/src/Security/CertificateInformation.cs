/*
 * Plain record of one certificate's name, thumbprint, expiry text, and trust and local flags;
 * CertificateManager serializes it to JSON.
 */
namespace TELTATRA.BusinessCore.Security
{
    public class CertificateInformation
    {
        public string Name { get; set; }

        public string Thumbprint { get; set; }

        public string ExpireDate { get; set; }

        public bool IsTrusted { get; set; }

        public bool IsLocal { get; set; }
    }
}
