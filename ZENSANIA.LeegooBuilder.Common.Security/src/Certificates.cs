/*
 * Exposes three certificates, for signing, encryption and localhost, each loaded from an embedded
 * PFX resource on first access and cached in a static field afterwards.
 */
using System.Security.Cryptography.X509Certificates;

namespace ZENSANIA.LeegooBuilder.Common.Security
{
    public static class Certificates
    {
        private static X509Certificate2 _sign;

        public static X509Certificate2 Sign
        {
            // The lazy load is unsynchronized, so simultaneous first reads may each load a copy,
            // and only one of them stays cached.
            get { return _sign ?? (_sign = CertificateUtil.GetCertificate("Certificates.lbsign.pfx", "<pfx-password>")); }
        }

        private static X509Certificate2 _encrypt;

        public static X509Certificate2 Encrypt
        {
            get { return _encrypt ?? (_encrypt = CertificateUtil.GetCertificate("Certificates.lbencrypt.pfx", "<pfx-password>")); }
        }

        private static X509Certificate2 _localhost;

        public static X509Certificate2 Localhost
        {
            get { return _localhost ?? (_localhost = CertificateUtil.GetCertificate("Certificates.localhost.pfx", "<pfx-password>")); }
        }
    }
}
