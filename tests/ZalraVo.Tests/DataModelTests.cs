/*
 * Exercises the news feed loader and the crypto data manager against an HTTP services host started
 * on the shipped Data folder. Each test hooks a TaskCompletionSource to the component's event
 * before sending the request. It then awaits that source under a shared time limit, so a missing
 * event fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components.CryptoDataManager;
using ZalraVo.Terminal.DataModel.Components.NewsHandlers;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;
using ZalraVo.Terminal.HttpServices;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The model's news loader and crypto data manager against the stand-in HTTP services. (The
    /// trading, feeding and alert managers read Config.Instance, whose sections hold WPF types, so
    /// they can't run here.)
    /// </summary>
    public class DataModelTests
    {
        /// <summary>
        /// Upper bound for every awaited event; WaitAsync throws a TimeoutException once it passes.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        private static Task<HttpServicesHost> StartWithShippedData() =>
            HttpServicesHost.StartAsync(Path.Combine(AppContext.BaseDirectory, "Data"), 0);

        [Fact]
        public async Task NewsLoaderReportsTheLatestArticlesOfTheKindAsked()
        {
            await using var host = await StartWithShippedData();
            var loader = new NewsFeedLoader();
            var news = new TaskCompletionSource<List<RssFeedItem>>();
            loader.LiveNewsUpdateEvent += items => news.TrySetResult(items);

            // The assertion below expects news-2 ahead of news-1, so it checks the order of the
            // handler's list as well as its contents.
            loader.LiveNewsRequest(host.Address + "/Article/Collection?articleTypeName=LiveNews&pageSize=25&domainName=127.0.0.1", CultureInfo.GetCultureInfo("en-US"));

            var articles = await news.Task.WaitAsync(Timeout);
            Assert.Equal(new[] { "news-2", "news-1" }, articles.Select(a => a.Guid));
        }

        [Fact]
        public async Task NewsLoaderReportsAnEmptyListWhenTheServiceIsAway()
        {
            string address;
            // The host is disposed before the request is sent, so the address leads nowhere. The
            // loader must still raise its event, with an empty list.
            await using (var host = await StartWithShippedData())
                address = host.Address;
            var loader = new NewsFeedLoader();
            var news = new TaskCompletionSource<List<RssFeedItem>>();
            loader.ForexAnalyticsUpdateEvent += items => news.TrySetResult(items);

            loader.ForexAnalyticsRequest(address + "/Article/Collection?articleTypeName=Analytics", CultureInfo.InvariantCulture);

            Assert.Empty(await news.Task.WaitAsync(Timeout));
        }

        [Fact]
        public async Task CryptoDataManagerReportsTheAssetsAsClientObjects()
        {
            await using var host = await StartWithShippedData();
            // The manager reads its service address from the static AppInfoLoader.Instance, so
            // this must be set before GetCryptoAssets is called. It also stays set for later
            // tests.
            AppInfoLoader.Instance = new AppInfo { CryptoDataServiceAddress = host.Address };
            var manager = new CryptoDataManager();
            var assets = new TaskCompletionSource<List<CryptoAsset>>();
            manager.CryptoAssetsEvent += a => assets.TrySetResult(a);

            manager.GetCryptoAssets(new[] { "BTC" });

            var asset = (await assets.Task.WaitAsync(Timeout)).Single();
            Assert.Equal("Bitcoin", asset.ExtendedName);
            Assert.Equal("http://127.0.0.1/btc/blog", asset.ExtendedLinks.Blog);

            // An asset whose description carries no extended links still converts.
            var plain = new CdsAsset { Name = "ETH", Description = new CdsDescription() }.ToCryptoAsset();
            Assert.Null(plain.ExtendedLinks.Blog);
        }
    }
}
