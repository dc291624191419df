using System.IO;
using System.Linq;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Tests
{
    /// <summary>
    /// Config.Instance can't start here (its sections hold WPF types and its static constructor
    /// makes the data folders), so these go through the connection section alone, the part
    /// Config.LoadConnection and SaveConnection hand the files to. Passwords are set as cipher
    /// text: the Windows data protection they use is not on Linux.
    /// </summary>
    public class ConnectionConfigTests
    {
        private static LoginInfo Login(string login, string server, string description = null) =>
            new LoginInfo(new Account { Login = login, ServerName = server, CryptedPassword = "cipher", Description = description }, null);

        [Fact]
        public void AccountsAndServers_SaveAndLoad_KeepTheLastLogin()
        {
            // Relative names: the serializer names a mutex after the path, and a mutex name may
            // not hold a slash here.
            string name = Path.GetRandomFileName();
            string accounts = "Accounts." + name, defaults = "DefaultTradeServers." + name, servers = "TradeServers." + name;

            var saved = new ConnectionConfig();
            saved.UpdateServersList(new[] { "demo.example" });
            saved.UpdateLoginInformation(Login("1001", "demo.example"), true);
            saved.SetLastUsedAccountIdByServerName("demo.example", saved.LastUsedAccountId);
            saved.SaveAccountsTradeServers(accounts, defaults, servers);

            var loaded = new ConnectionConfig();
            loaded.LoadAccountsTradeServers(accounts, defaults, servers);

            LoginInfo login = Assert.Single(loaded.AccountLogins);
            Assert.True(login.IsValid);
            Assert.Equal("1001", loaded.LastUsedLogin);
            Assert.Equal("demo.example", loaded.LastUsedServerAddress());
            Assert.Equal(login.Id, loaded.GetLastUsedAccountIdByServerName("demo.example"));
            foreach (var file in new[] { accounts, defaults, servers })
                File.Delete(file);
        }

        [Fact]
        public void UpdateLoginInformation_ReplacesTheSameLoginOnTheSameServer()
        {
            var config = new ConnectionConfig();
            config.UpdateLoginInformation(Login("1001", "demo.example", "old"));
            config.UpdateLoginInformation(Login("1001", "demo.example", "new"));
            config.UpdateLoginInformation(Login("1001", "live.example"));

            var logins = config.AccountLogins;
            Assert.Equal(2, logins.Count);
            Assert.Equal("new", logins[0].Description);
            Assert.Null(config.LastUsedAccountId);
        }

        [Fact]
        public void ServerList_NamesEachServerOnce_DefaultsFirst()
        {
            string defaults = "DefaultTradeServers." + Path.GetRandomFileName();
            var shipped = new TradeServers();
            shipped.Add(new TradeServer("Demo", "demo.example"));
            DataContractXmlSerializer<TradeServers>.Serialize(shipped, defaults);

            var config = new ConnectionConfig();
            config.LoadAccountsTradeServers("no-accounts", defaults, "no-servers");
            config.UpdateServersList(new[] { "other.example", "Demo" });

            Assert.Equal(new[] { "demo.example", "other.example" }, config.GetUniqueTradeServersList().Select(s => s.Address));
            File.Delete(defaults);
        }
    }
}
