/*
 * Builds client proxies for IUpdateService over HTTPS, with a user name and password carried in
 * the SOAP message. Both BuildHttpsClient overloads create a channel factory on the binding from
 * CreateHttpsBinding. Each requires the server certificate to chain to a trusted root, without
 * checking revocation, then sets credentials and returns a channel. The overload that takes a
 * login catches any exception and returns null, so callers must check the result. The address-only
 * overload lets exceptions through and always sends "1" as both user name and password.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

namespace ZalraVo.Update.UpdateServiceContract
{
    public class UpdateServiceFactory
    {
        /// <summary>
        /// Ten minutes, used for the open, send and receive timeouts.
        /// </summary>
        private static readonly TimeSpan _timeout = new (0, 10, 0);
        /// <summary>
        /// 50,000,000 bytes, about 47.7 MiB. It caps the message size, the buffer pool, array
        /// length and string length, so a GetFilePart chunk plus its envelope must fit under it.
        /// </summary>
        private const int _maxSize = 50000000;

        public static IUpdateService BuildHttpsClient(string address, string login, string password)
        {
            try
            {
                var factory = new ChannelFactory<IUpdateService>(CreateHttpsBinding(_timeout), new EndpointAddress(address));

                // A missing credentials object throws here and, like any failure below, ends as a
                // null return.
                if (factory.Credentials == null)
                    throw new ApplicationException("factory.Credentials not initialized");

                factory.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                {
                    CertificateValidationMode = X509CertificateValidationMode.ChainTrust,
                    RevocationMode = X509RevocationMode.NoCheck
                };

                factory.Credentials.UserName.UserName = login;
                factory.Credentials.UserName.Password = password;

                return factory.CreateChannel();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static IUpdateService BuildHttpsClient(string address)
        {
            var factory = new ChannelFactory<IUpdateService>(CreateHttpsBinding(_timeout),  new EndpointAddress(address));

            factory.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = X509CertificateValidationMode.ChainTrust,
                RevocationMode = X509RevocationMode.NoCheck
            };

            if (factory.Credentials != null)
            {
                // The binding demands a UserName token, so fixed values are sent even without a
                // real login.
                factory.Credentials.UserName.UserName = "1";
                factory.Credentials.UserName.Password = "1";
            }

            return factory.CreateChannel();

        }

        private static Binding CreateHttpsBinding(TimeSpan timeout)
        {
            // TransportWithMessageCredential means TLS protects the connection while the user name
            // and password travel in the SOAP security header.
            var binding = new WSHttpBinding(SecurityMode.TransportWithMessageCredential)
            {
                Security =
                {
                    Message = {ClientCredentialType = MessageCredentialType.UserName},
                }
            };

            // The HTTP transport carries no client credentials, so the message header is the only
            // place the login goes.
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;

            // The client negotiates the service credential and sets up a security session, which
            // adds handshake messages before the first operation on a channel.
            binding.Security.Message.NegotiateServiceCredential = true;
            binding.Security.Message.EstablishSecurityContext = true; 

            // setup timeouts
            binding.ReceiveTimeout = timeout;
            binding.SendTimeout = timeout;
            binding.OpenTimeout = timeout;

            binding.BypassProxyOnLocal = false;
            // Uses the system proxy, and also sends local addresses through it.
            binding.UseDefaultWebProxy = true;

            binding.MaxReceivedMessageSize = _maxSize;
            binding.MaxBufferPoolSize = _maxSize;
            // MaxArrayLength governs byte[] payloads such as GetFilePart results, so chunks up to
            // this size can be deserialized.
            binding.ReaderQuotas.MaxArrayLength = _maxSize;
            binding.ReaderQuotas.MaxStringContentLength = _maxSize;

            return binding;
        }
    }
}
