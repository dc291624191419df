/*
 * Holds connection settings for an algorithm server, serialized through data contract members on
 * the private fields. The password is stored only as the output of UnicodeProtect and read back
 * through UnicodeUnprotect by the Password property. SavePassword is not serialized; while unset
 * it is inferred from the stored password, and ForgetUnsavedPassword relies on it to drop the
 * password.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class AlgoServerConfig : ICloneable
    {
        [DataMember(Name = "Name")]
        private string _name;
        [DataMember(Name = "Login")]
        private string _login;
        [DataMember(Name = "CryptedPassword")]
        private string _cryptedPassword;
        [DataMember(Name = "ServerAddress")]
        private string _serverAddress;
        [DataMember(Name = "Port")]
        private ushort _port;
        [DataMember(Name = "Connect")]
        private bool _connect;
        /// <summary>
        /// Not a data member, so it is null after deserialization and SavePassword derives it on
        /// first read.
        /// </summary>
        private bool? _savePassword;


        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public string Login
        {
            get => _login;
            set => _login = value;
        }

        public string Password
        {
            get => _cryptedPassword.UnicodeUnprotect();
            set => _cryptedPassword = value.UnicodeProtect();
        }

        public string ServerAddress
        {
            get => _serverAddress;
            set => _serverAddress = value;
        }

        public ushort Port
        {
            get => _port;
            set => _port = value;
        }

        public bool Connect
        {
            get => _connect;
            set => _connect = value;
        }

        public bool SavePassword
        {
            get
            {
                if (!_savePassword.HasValue)
                {
                    // Example: a loaded config with a non-empty stored password yields true, an
                    // empty one false; the result is cached, so later password changes don't alter
                    // it.
                    _savePassword = !string.IsNullOrEmpty(_cryptedPassword);
                }

                return _savePassword.Value;
            }
            set => _savePassword = value;
        }


        public AlgoServerConfig()
        {
            // DataContract deserialization doesn't run constructors, so this default applies only
            // to configs created in code.
            _connect = true;
        }


        public AlgoServerConfig Copy() => (AlgoServerConfig)Clone();

        /// <summary>
        /// Copies fields directly, so the protected text is not re-protected and an undetermined
        /// _savePassword stays undetermined.
        /// </summary>
        public object Clone() => new AlgoServerConfig
        {
            _name = _name,
            _login = _login,
            _cryptedPassword = _cryptedPassword,
            _serverAddress = _serverAddress,
            _port = _port,
            _connect = _connect,
            _savePassword = _savePassword,
        };

        public bool IsSameEndpointAndCredentials(AlgoServerConfig otherConfig)
        {
            if (otherConfig == null)
            {
                return false;
            }

            // Passwords are compared after UnicodeUnprotect, not as stored text.
            return ServerAddress == otherConfig.ServerAddress
                && Port == otherConfig.Port
                && Login == otherConfig.Login
                && Password == otherConfig.Password;
        }

        public void ForgetUnsavedPassword()
        {
            if (!SavePassword)
            {
                // Sets empty rather than null; if SavePassword was undetermined, the check above
                // first fixes it from this same password.
                _cryptedPassword = string.Empty;
            }
        }


        /// <summary>
        /// SavePassword defaults to false here, so ForgetUnsavedPassword would clear this default
        /// password.
        /// </summary>
        public static AlgoServerConfig CreateDefault(bool savePassword = false) => new AlgoServerConfig
        {
            Name = "Local",
            ServerAddress = "localhost",
            Port = 15443,
            Login = "Admin",
            Password = "Admin",
            SavePassword = savePassword,
        };
    }
}
