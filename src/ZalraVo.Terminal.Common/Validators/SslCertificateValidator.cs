using System;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.Validators
{
    /// <summary>
    /// Constants holds shared certificate settings: the exempt subject and the warning-suppression
    /// flag read from configuration.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A certificate whose subject's common name is exactly this one skips the host name
        /// mismatch check in the validation callback.
        /// </summary>
        public const string CertificateValidSubject = "CN=*.vendor.example";

        private const string SupressSslCertificateWarningsKey = "SupressSSLCertificateWarnings";

        /// <summary>
        /// Stays null until the first read of SupressSslCertificateWarnings and then holds the
        /// parsed result.
        /// </summary>
        private static bool? _supressSslCertificateWarnings;

        /// <summary>
        /// Reads appSettings only once. A missing, empty or unparseable value is stored as false,
        /// and later changes to the configuration are not seen.
        /// </summary>
        public static bool SupressSslCertificateWarnings
        {
            get
            {
                if (!_supressSslCertificateWarnings.HasValue)
                {
                    var value = System.Configuration.ConfigurationManager.AppSettings[SupressSslCertificateWarningsKey];
                    bool parseResult;
                    if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out parseResult))
                    {
                        _supressSslCertificateWarnings = parseResult;
                    }
                    else
                    {
                        _supressSslCertificateWarnings = false;
                    }
                }
                return _supressSslCertificateWarnings.Value;
            }
        }
    }

    /// <summary>
    /// Only one Validate runs per instance at a time, because the callback reports its result
    /// through the shared _isValidationSuccess field.
    /// </summary>
    public class SslSertificateValidator
    {
        /// <summary>
        /// Validate resets this field before each request, and the callback sets it to true only
        /// when every check passes.
        /// </summary>
        private bool _isValidationSuccess;
        private readonly object _validationLock = new object();        

        public event Action<string> OnSuccessValidation;
        public event Action<string, string> OnSslException;
        public event Action<string, string> OnException;

        /// <summary>
        /// Makes one request to the address and maps the outcome to events. A trust failure raises
        /// OnSslException and returns false. Other errors raise OnException. OnSuccessValidation is
        /// raised whenever the certificate callback passed.
        /// </summary>
        public bool Validate(string address)
        {
            lock (_validationLock)
            {
                _isValidationSuccess = false;
                HttpWebRequest request = null;
                try
                {
                    var osVersion = Environment.OSVersion.Version;
                    if (osVersion.Major == 6 && osVersion.Minor == 1)
                    {
                        // Windows 7: enable TLS 1.2 explicitly
                        ServicePointManager.Expect100Continue = true;
                        // This assignment is process-wide: on Windows 7 every later request in the
                        // process is limited to TLS 1.2.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }

                    // An address that does not give an HttpWebRequest fails the cast here. That
                    // error is reported through OnException.
                    request = (HttpWebRequest)WebRequest.Create(address);
                    request.KeepAlive = false;
                    request.ServerCertificateValidationCallback += ServerCertificateValidationCallback;
                    // Only the handshake matters, so the response body is never read. An error
                    // status such as 404 still throws after the callback has passed. In that case
                    // OnException fires, then OnSuccessValidation, and the result is true.
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                    }
                }
                catch (WebException wex)
                {
                    if (wex.Status == WebExceptionStatus.TrustFailure)
                    {
                        if (OnSslException != null)
                            OnSslException(wex.Message, address);
                        
                        return false;
                    }

                    if (OnException != null)
                        OnException(wex.Message, address);
                }
                catch (Exception ex)
                {
                    if (OnException != null)
                        OnException(ex.Message, address);
                }
                finally
                {
                    // Aborts the request after both success and failure so that no connection is
                    // kept.
                    if (request != null)
                        request.Abort();
                }

                if (_isValidationSuccess)
                {
                    if (OnSuccessValidation != null)
                        OnSuccessValidation(address);
                }

                return _isValidationSuccess;
            }
        }

        /// <summary>
        /// Collects localized messages for a null certificate, an unavailable certificate, chain
        /// problems, and a name mismatch unless the subject is exempt. The messages are joined with
        /// no separator. Any message makes the callback throw a TrustFailure WebException instead
        /// of returning false, and the validity dates are checked only after that.
        /// </summary>
        private bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            _isValidationSuccess = false;

            var errorMessages = string.Empty;

            X509Certificate2 cert = null;
            var checkCommonName = true;

            if (certificate != null)
            {
                cert = new X509Certificate2(certificate);

                // The common name must match whole; text found elsewhere in the distinguished
                // name, or a longer name that merely contains it, does not count.
                if ("CN=" + cert.GetNameInfo(X509NameType.SimpleName, false) == Constants.CertificateValidSubject)
                {
                    checkCommonName = false;
                }
            }
            else
            {
                errorMessages += LocalizeDictionary.GetLocalizedString("Strings", "X509CertificateIsNull");
            }

            if (sslPolicyErrors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable))
            {
                errorMessages += LocalizeDictionary.GetLocalizedString("Strings", "certificateNotAvailable");
            }

            // If the chain-error flag is set but the chain has no status entries, no message is
            // added for it.
            if (sslPolicyErrors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) && chain != null && chain.ChainStatus.Length > 0)
            {
                foreach (X509ChainStatus chainStatus in chain.ChainStatus)
                {
                    errorMessages += chainStatus.ToLocalizedMessage();
                }
            }

            if (checkCommonName && sslPolicyErrors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch))
                errorMessages += LocalizeDictionary.GetLocalizedString("Strings", "serverNameMismatch");

            if (!string.IsNullOrEmpty(errorMessages))
            {
                throw new WebException(errorMessages, WebExceptionStatus.TrustFailure);
            }
            // NotBefore and NotAfter are in local time, so both are converted to UTC before they
            // are compared with the current time.
            if (certificate != null)
            {
                var dateTimeNow = DateTime.UtcNow;
                if ((cert.NotBefore.ToUniversalTime() > dateTimeNow) ||
                    (cert.NotAfter.ToUniversalTime() < dateTimeNow))
                {
                    throw new WebException(LocalizeDictionary.GetLocalizedString("Strings", "certificateDurationIsInvalid"), WebExceptionStatus.TrustFailure);
                }
            }

            _isValidationSuccess = true;

            return _isValidationSuccess;
        }
    }

    public static class SslValidationExtensions
    {
        /// <summary>
        /// Looks up a key such as "X509ChainStatusFlags_NotTimeValid". If the lookup throws, it
        /// falls back to the status text with CRLF replaced by spaces, or to an empty string.
        /// </summary>
        public static string ToLocalizedMessage(this X509ChainStatus chainStatus)
        {
            string result;
            try
            {
                result =
                    LocalizeDictionary.GetLocalizedString(
                        "Strings", string.Format("{0}{1}", "X509ChainStatusFlags_", chainStatus.Status));
            }
            catch
            {
                result = chainStatus.StatusInformation?.Replace("\r\n", " ") ?? string.Empty;
            }

            return result;
        }
    }
}
