using System;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Update.Common;
using ZalraVo.Update.Common.NamedPipes;

namespace ZalraVo.Tests
{
    public class UpdatePipeTests
    {
        private class FakeAgent : ILocalContract
        {
            public AgentStatus Status = AgentStatus.Initialized;
            public string Version;

            public void ShutdownAgent() { }
            public void StartDownloading(string applicationType, string version) { Version = applicationType + " " + version; Status = AgentStatus.Downloading; }
            public void UpdateApplication(string appProcess, int timeout, bool startAfterUpdate) { throw new InvalidOperationException("No update downloaded"); }
            public AgentStatus GetStatus() => Status;
            public void Initialize(string serviceAddress) { }
            public void InitializeAgent(string serviceAddress, string applicationType, string version) { }
            public void SetUpdateFolder(string updateFolder) { }
            public void SetAppFolder(string appFolder) { }
        }

        [Fact]
        public async Task PluginCallsTheAgentOverThePipe()
        {
            var factory = new ServiceFactory(Guid.NewGuid().ToString("N"));
            var agent = new FakeAgent();
            await using IServiceHost host = factory.BuildPipeServiceHost(agent);
            host.Open();
            await using IServiceClient<ILocalContract> client = await factory.BuildPipeClientAsync();

            await client.Invoker.InvokeAsync(x => x.StartDownloading("Terminal", "2.4"));
            Assert.Equal("Terminal 2.4", agent.Version);
            Assert.Equal(AgentStatus.Downloading, await client.Invoker.InvokeAsync(x => x.GetStatus()));

            // An exception on the agent's side comes back to the caller, not as a timeout.
            await Assert.ThrowsAsync<RemoteException>(() => client.Invoker.InvokeAsync(x => x.UpdateApplication("app", 10, true)));
        }
    }
}
