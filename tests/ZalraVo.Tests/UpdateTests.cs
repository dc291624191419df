using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdateAgent;
using ZalraVo.Update.UpdatePlugin;
using ZalraVo.Update.UpdatePlugin.EventArgs;
using ZalraVo.Update.UpdateService;

namespace ZalraVo.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly string _root = Directory.CreateTempSubdirectory("zalravo-update-").FullName;

        private X509Certificate2 _certificate;

        public void Dispose()
        {
            if (_certificate != null)
                Trust(store => store.Remove(_certificate));
            Directory.Delete(_root, true);
        }

        private static void Trust(Action<X509Store> change)
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            change(store);
        }

        private string Write(string relativePath, string text)
        {
            var path = Path.Combine(_root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The client checks the service certificate's chain, so the stand-in's self-signed
        /// certificate is trusted for the test's length.
        /// </summary>
        private SoapHost StartService()
        {
            _certificate = Terminal.HttpServices.Program.LoadOrCreateCertificate(Path.Combine(_root, "UpdateService.pfx"));
            Trust(store => store.Add(_certificate));
            return new SoapHost(new UpdateService(Path.Combine(_root, "server")), "127.0.0.1", 0, "/ZalraVo/UpdateService", _certificate);
        }

        /// <summary>
        /// The whole update as one agent process sees it (the agent keeps one model a process): the
        /// plugin has it download what differs, then it installs that into the terminal's folder.
        /// </summary>
        [Fact]
        public async Task AgentDownloadsTheChangedFilesThenInstallsThemAndCleansTheUpdateFolder()
        {
            Write("server/Terminal/2.5.0/ZalraVo.Terminal.exe", "new");
            Write("server/Terminal/2.5.0/Config/Default.xml", "same");
            Write("server/Terminal/2.5.0/Updater/ZalraVo.Update.UpdateAgent.exe", "new agent");
            var app = Path.Combine(_root, "app");
            var exe = Write("app/ZalraVo.Terminal.exe", "new");
            Write("app/Config/Default.xml", "same");
            Write("app/Updater/ZalraVo.Update.UpdateAgent.exe", "new agent");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "AppData.xml"), Path.Combine(app, "AppData.xml"));
            var updateFolder = Path.Combine(_root, "update");
            using var service = StartService();
            FileManager.TargetAppFolder = app;

            var plugin = new UpdatePluginCore { UpdateFolder = updateFolder };
            plugin.Initialize("Terminal", false, TimeSpan.FromHours(1), service.Address, new Version(2, 4, 0));
            TaskCompletionSource<UpdateReasons> ended = null;
            plugin.VersionDownloaded += (sender, e) => ended.TrySetResult(e.Reason);
            plugin.DownloadingFailed += (sender, e) => ended.TrySetResult(e.Reason);
            async Task<UpdateReasons> Download()
            {
                ended = new TaskCompletionSource<UpdateReasons>();
                await plugin.StartDownloadingAsync("2.5.0");
                return await ended.Task.WaitAsync(TimeSpan.FromSeconds(60));
            }

            // The plugin would start the agent with its pipe id and this process id; here the
            // agent runs inside the test.
            var factory = (ServiceFactory)typeof(AgentConnector).GetField("_factory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AgentConnector.Instance);
            var agent = new AgentHost();
            agent.Start(new[] { factory.UID, Environment.ProcessId.ToString() });
            var installed = new TaskCompletionSource<bool>();
            EventHandler completed = (sender, e) => installed.TrySetResult(true);
            EventHandler failed = (sender, e) => installed.TrySetResult(false);
            Model.Instance.InstallUpdateCompleted += completed;
            Model.Instance.InstallUpdateFailed += failed;
            try
            {
                // Nothing differs: the agent is ready again and the plugin stops waiting.
                Assert.Equal(UpdateReasons.DownloadFailed, await Download());
                Assert.False(Directory.Exists(updateFolder));

                File.WriteAllText(exe, "old");
                Write("app/Updater/ZalraVo.Update.UpdateAgent.exe", "agent");
                Assert.Equal(UpdateReasons.DownloadSuccess, await Download());
                Assert.Equal(AgentStatus.DownloadCompleted, Model.Instance.Status);
                Assert.Equal("new", File.ReadAllText(Path.Combine(updateFolder, "ZalraVo.Terminal.exe")));
                // A file that the application already has in this form is not downloaded.
                Assert.False(File.Exists(Path.Combine(updateFolder, "Config", "Default.xml")));
                Assert.StartsWith("2.5.0", File.ReadAllText(Path.Combine(updateFolder, "updateInfo.txt")));
                plugin.StopDetecting();

                // As the plugin drives the install of the agent it starts from the update folder.
                await using (var client = await factory.BuildPipeClientAsync())
                {
                    await client.Invoker.InvokeAsync(x => x.SetUpdateFolder(updateFolder));
                    await client.Invoker.InvokeAsync(x => x.SetAppFolder(app));
                    await client.Invoker.InvokeAsync(x => x.UpdateApplication("ZalraVo.Terminal.exe", 0, false));
                }
                Assert.True(await installed.Task.WaitAsync(TimeSpan.FromSeconds(60)));
                await agent.Closed.WaitAsync(TimeSpan.FromSeconds(10));
            }
            finally
            {
                Model.Instance.InstallUpdateCompleted -= completed;
                Model.Instance.InstallUpdateFailed -= failed;
                plugin.StopDetecting();
            }

            Assert.Equal("new", File.ReadAllText(exe));
            Assert.Equal("same", File.ReadAllText(Path.Combine(app, "Config", "Default.xml")));
            Assert.StartsWith("2.5.0", File.ReadAllText(Path.Combine(app, "updateInfo.txt")));
            // Only the agent's own folder is left in the update folder.
            Assert.Equal(new[] { Path.Combine(updateFolder, "Updater") }, Directory.GetFileSystemEntries(updateFolder));
        }

        /// <summary>
        /// An agent of its own, so the shared model of the test above keeps its state.
        /// </summary>
        private class Agent : Model
        {
        }

        /// <summary>
        /// An install that is not portable moves the data folders the update brought to the user
        /// data path, also when another of them is not in the application folder.
        /// </summary>
        [Fact]
        public async Task InstallMovesTheDataFoldersToTheUserDataPath()
        {
            var app = Path.Combine(_root, "app");
            var user = Path.Combine(_root, "user");
            Write("app/AppData.xml", $"<AppData><IsPortable>false</IsPortable><UserDataPath>{user}</UserDataPath></AppData>");
            Write("update/Templates/Default.xml", "new");
            FileManager.TargetAppFolder = app;
            FileManager.TargetUpdateFolder = Path.Combine(_root, "update");
            // As above, this process stands for the application that asked for the install.
            var agent = new Agent { AppProcessId = Environment.ProcessId };
            var installed = new TaskCompletionSource<bool>();
            agent.InstallUpdateCompleted += (sender, e) => installed.TrySetResult(true);
            agent.InstallUpdateFailed += (sender, e) => installed.TrySetResult(false);
            try
            {
                agent.UpdateApplication("ZalraVo.Terminal.exe", 0, false);
                Assert.True(await installed.Task.WaitAsync(TimeSpan.FromSeconds(60)));
            }
            finally
            {
                FileManager.TargetUpdateFolder = null;
            }

            Assert.Equal("new", File.ReadAllText(Path.Combine(user, "Templates", "Default.xml")));
            Assert.False(Directory.Exists(Path.Combine(app, "Templates")));
        }

        [Fact]
        public void OnlyANewerVersionIsReported()
        {
            Write("server/Terminal/2.9.0/ZalraVo.Terminal.exe", "2.9");
            Write("server/Terminal/2.10.0/ZalraVo.Terminal.exe", "2.10");
            using var service = StartService();

            Assert.Equal(new Version(2, 10, 0), new UpdateChecker("Terminal", false, TimeSpan.Zero, service.Address, new Version(2, 9, 5)).GetLastVersion());
            Assert.Null(new UpdateChecker("Terminal", false, TimeSpan.Zero, service.Address, new Version(2, 10, 0)).GetLastVersion());

            // A newer forced version wins over a newer regular one.
            Write("server/Terminal/2.9.0/forced", "");
            var forced = new UpdateChecker("Terminal", false, TimeSpan.Zero, service.Address, new Version(2, 8, 0)).GetLastVersionInfo(new Version(2, 8, 0));
            Assert.True(forced.IsForced);
            Assert.Equal(new Version(2, 9, 0), forced.Version);

            // Versions given as one number pack major, minor and build; a build past 9999 or a
            // major past 9 widens the fields.
            Assert.Equal(new Version(1, 2, 345), VersionExtensions.StringToVersion("10020345"));
            Assert.Equal(new Version(1, 2, 10345), VersionExtensions.IntToVersion(new Version(1, 2, 10345).ToLegacyIntVersion()));
            Assert.Equal(new Version(10, 2, 345), VersionExtensions.IntToVersion(new Version(10, 2, 345).ToLegacyIntVersion()));
        }
    }
}
