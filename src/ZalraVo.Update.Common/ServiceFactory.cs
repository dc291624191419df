using System;
using System.Threading.Tasks;
using ZalraVo.Update.Common.NamedPipes;

namespace ZalraVo.Update.Common
{
    /// <summary>
    /// A service factory which is used to create communication channels
    /// The communication channel is implemented via NamedPipe
    /// </summary>
    public class ServiceFactory
    {
        private const string _legacyAddressConstPart = "net.pipe://localhost/LocalUpdaterCommunication";
        private const string _addressConstPart = "LocalUpdaterCommunication";

        /// <summary>
        /// Used both as the connection timeout and as the per-call timeout of clients built here.
        /// </summary>
        private readonly int _conntectTimeoutMs = 20000;

        private string _legacyPipeName;
        private string _pipeName;
        private string _uid;

        /// <summary>
        /// Without a uid a new GUID is used, so only a party told that GUID can build the matching
        /// end.
        /// </summary>
        public ServiceFactory() : this(Guid.NewGuid().ToString())
        {
        }

        public ServiceFactory(string uid)
        {
            UpdateUID(uid);
        }

        public string LegacyPipeName => _legacyPipeName;

        public string PipeName => _pipeName;

        public string UID => _uid;

        public void UpdateUID(string uid)
        {
            _uid = uid;

            _legacyPipeName = BuildLegacyPipeName(uid);
            _pipeName = BuildPipeName(_uid);
        }

        private static string BuildLegacyPipeName(string uid)
        {
            return $"{_legacyAddressConstPart}_{uid}";
        }

        private static string BuildPipeName(string uid)
        {
            return $"{_addressConstPart}_{uid}";
        }

        private static ulong CalculateIndependentHash(string read)
        {
            ulong hashedValue = 3074457345618258791ul;

            for (int i = 0; i < read.Length; i++)
            {
                hashedValue += read[i];
                hashedValue *= 3074457345618258799ul;
            }

            return hashedValue;
        }

        /// <summary>
        /// Build the client-side communication channel over NamedPipe
        /// </summary>
        public async Task<IServiceClient<ILocalContract>> BuildPipeClientAsync(Action<LogLevels, string> logger = null)
        {
            // Connects before returning. If connecting fails or times out, the half-built client
            // is disposed and the exception rethrown, so callers get either a connected client or
            // an error.
            var client = new NamedPipeServiceClient<ILocalContract>(PipeName, _conntectTimeoutMs, logger);
            try
            {
                await client.ConnectAsync(_conntectTimeoutMs).ConfigureAwait(false);
            }
            catch
            {
                await client.DisposeAsync().ConfigureAwait(false);
                throw;
            }
            return client;
        }

        /// <summary>
        /// Build the server-side communication channel over NamedPipe with the endpoint provided
        /// </summary>
        /// <param name="serviceImpl">The endpoint to register</param>
        public IServiceHost BuildPipeServiceHost(ILocalContract serviceImpl, Action<LogLevels, string> logger = null)
        {
            // Serves serviceImpl on PipeName, the same name BuildPipeClientAsync connects to.
            return new NamedPipeServiceHost<ILocalContract>(serviceImpl, PipeName, logger);
        }
    }
}
