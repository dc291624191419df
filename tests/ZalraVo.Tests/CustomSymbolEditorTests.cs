using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.FeedStorage.Api;
using ZalraVo.SeriesStorage.Lmdb;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.FeedStorage;
using ZalraVo.Terminal.FeedStorage.Adapters;
using ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolEditor;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A controller with the currencies and the feed-storage catalog the symbol editor asks for.
    /// </summary>
    public class SymbolEditorControllerProxy : DispatchProxy
    {
        public readonly CurrenciesDataStorage Currencies = new CurrenciesDataStorage();
        public IFeedStorageCatalog Catalog;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(IStorages.GetCurrenciesDataStorage))
                return Currencies;
            if (method.Name == nameof(IFeedingData.GetFeedStorageCatalog))
                return Catalog;
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    public class CustomSymbolEditorTests
    {
        /// <summary>
        /// A new symbol keeps the editor's defaults (commission per million, a money swap);
        /// ZalraVo.Terminal.FeedStorage hands it to the storage as an algo symbol, and the catalog's custom collection lists it
        /// as the storage reports it back. (The catalog's StartCustomStorage reads Config first,
        /// which can't load here, so the storage is opened as its queued task opens it.)
        /// </summary>
        [Fact]
        public async Task NewSymbolWithTheEditorsDefaults_ReachesTheStorageAndTheDialogCloses()
        {
            var controller = DispatchProxy.Create<IController, SymbolEditorControllerProxy>();
            var proxy = (SymbolEditorControllerProxy)(object)controller;
            proxy.Currencies.Put("EUR", new Currency { Name = "EUR" });
            proxy.Currencies.Put("USD", new Currency { Name = "USD" });
            // The binary storage as FeedStorageFactory registers it.
            StorageFactory.InitBinaryStorage((folder, readOnly) => new LmdbManager(folder, readOnly));
            var storage = StorageFactory.BuildCatalog(null);
            proxy.Catalog = new FeedStorageCatalog(storage, new ImmediateSyncContext(), new SymbolsDataStorage(), proxy.Currencies);
            await storage.OpenCustomStorage(new CustomFeedStorageSettingsAdapter(new CustomFeedStorageSettings { FolderPath = Directory.CreateTempSubdirectory().FullName }));
            var editor = new SymbolEditorViewModel(controller);
            var closed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            editor.CloseEvent += () => closed.TrySetResult(null);
            editor.NotificationEvent += (message, title) => closed.TrySetResult(message);

            Assert.Equal((ClientCommissionType.PerMillion, ClientSwapType.Money), (editor.CommissionType, editor.SwapType));
            editor.SubmitCommand.Execute(null);

            Assert.True(await Task.WhenAny(closed.Task, Task.Delay(10000)) == closed.Task);
            Assert.Null(closed.Task.Result);
            var stored = proxy.Catalog.CustomCollection["NewSymbol"];
            Assert.NotNull(stored);
            Assert.Equal((AlgoSymbolOrigin.Custom, "EUR", "USD", 0.0015), (stored.Origin, stored.Info.MarginCurrency, stored.Info.ProfitCurrency, stored.Info.CommissionValue));
        }
    }
}
