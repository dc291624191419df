/*
 * Hosts an agent contract on a named pipe and calls it through a client from the same factory,
 * checking that an exception thrown by the agent reaches the caller as a RemoteException.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Update.Common;
using ZalraVo.Update.Common.NamedPipes;

namespace ZalraVo.Tests
{
    public class UpdatePipeTests
    {
        /// <summary>
        /// Every member does nothing, except UpdateApplication, which always throws, and GetStatus,
        /// which answers Initialized.
        /// </summary>
        private class FakeAgent : ILocalContract
        {
            public void ShutdownAgent() { }
            public void StartDownloading(string applicationType, string version) { }
            public void UpdateApplication(string appProcess, int timeout, bool startAfterUpdate) { throw new InvalidOperationException("No update downloaded"); }
            public AgentStatus GetStatus() => AgentStatus.Initialized;
            public void Initialize(string serviceAddress) { }
            public void InitializeAgent(string serviceAddress, string applicationType, string version) { }
            public void SetUpdateFolder(string updateFolder) { }
            public void SetAppFolder(string appFolder) { }
        }

        /// <summary>
        /// An exception on the agent's side comes back to the caller, not as a timeout.
        /// </summary>
        [Fact]
        public async Task AnAgentsExceptionComesBackToThePlugin()
        {
            // A fresh id for each run, so that no other host shares this factory's pipe.
            var factory = new ServiceFactory(Guid.NewGuid().ToString("N"));
            await using IServiceHost host = factory.BuildPipeServiceHost(new FakeAgent());
            // The host is opened before the client is built, so the client has something to
            // connect to.
            host.Open();
            await using IServiceClient<ILocalContract> client = await factory.BuildPipeClientAsync();

            await Assert.ThrowsAsync<RemoteException>(() => client.Invoker.InvokeAsync(x => x.UpdateApplication("app", 10, true)));
        }
    }
}
