/*
 * Loads X.509 certificates from two kinds of source: a password-protected PKCS#12 resource
 * embedded in this assembly, or an X509 certificate store. The store lookups open the store
 * read-only and scan every certificate for exactly one match by subject name or thumbprint. They
 * return an independent copy of that match, and on every path they reset the scanned certificates
 * and close the store before leaving.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace ZENSANIA.LeegooBuilder.Common.Security
{
    public class CertificateUtil
    {
        public static X509Certificate2 GetCertificate(string resourceName, string password)
        {
            X509Certificate2 cert;

            // The resource name is resolved relative to CertificateUtil's namespace, so callers
            // pass only the trailing part, such as a folder and file name.
            using (Stream certStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(CertificateUtil), resourceName))
            {
                var certData = new byte[certStream.Length];
                for (int i = 0; i < certStream.Length; i++)
                {
                    certData[i] = (byte)certStream.ReadByte();
                }
                // UserKeySet places the private key in the current user's key store rather than
                // the machine's.
                cert = X509CertificateLoader.LoadPkcs12(certData, password, X509KeyStorageFlags.UserKeySet);
            }

            return cert;
        }

        public static X509Certificate2 GetCertificate(StoreName name, StoreLocation location, string subjectName)
        {
            X509Store store = new X509Store(name, location);
            X509Certificate2Collection certs = null;
            store.Open(OpenFlags.ReadOnly);

            try
            {
                X509Certificate2 result = null;

                certs = store.Certificates;

                for (int i = 0; i < certs.Count; i++)
                {
                    X509Certificate2 cert = certs[i];

                    // SubjectName.Name is the full distinguished name, so the argument must match
                    // the whole name, compared case-insensitively, not only its common name.
                    if (cert.SubjectName.Name.ToLower() == subjectName.ToLower())
                    {
                        if (result != null)
                            throw new ApplicationException(string.Format("There are multiple certificate for subject Name {0}", subjectName));

                        // Copies the match from its handle so the returned object outlives the
                        // Reset calls in the finally block.
                        result = new X509Certificate2(cert.Handle);
                    }
                }

                if (result == null)
                    throw new ApplicationException(string.Format("No certificate was found for subject Name {0}", subjectName));

                return result;
            }
            finally
            {
                // Runs after success and after the not-found or duplicate exceptions alike,
                // releasing every scanned certificate and closing the store.
                if (certs != null)
                {
                    for (int i = 0; i < certs.Count; i++)
                    {
                        certs[i].Reset();
                    }
                }

                store.Close();
            }
        }

        public static X509Certificate2 GetCertificateByThumbprint(StoreName name, StoreLocation location, string thumbprint)
        {
            X509Store store = new X509Store(name, location);
            X509Certificate2Collection certs = null;
            store.Open(OpenFlags.ReadOnly);

            try
            {
                X509Certificate2 result = null;

                certs = store.Certificates;

                for (int i = 0; i < certs.Count; i++)
                {
                    X509Certificate2 cert = certs[i];

                    // Thumbprint is a hex string and matching only ignores case, so separators or
                    // spaces in the argument prevent a match.
                    if (cert.Thumbprint.ToLower() == thumbprint.ToLower())
                    {
                        if (result != null)
                            throw new ApplicationException(string.Format("There is more than one certificate found with thumbprint {0}", thumbprint));

                        result = new X509Certificate2(cert.Handle);
                    }
                }

                if (result == null)
                    throw new ApplicationException(string.Format("No certificate was found with thumbprint {0}", thumbprint));

                return result;
            }
            finally
            {
                if (certs != null)
                {
                    for (int i = 0; i < certs.Count; i++)
                    {
                        certs[i].Reset();
                    }
                }

                store.Close();
            }
        }
    }
}
