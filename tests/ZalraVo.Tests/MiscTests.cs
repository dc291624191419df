using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using WPFLocalizeExtension.Engine;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Tests
{
    public class MiscTests
    {
        [Fact]
        public void CollectionViewModel_KeepsSelectedItemAndSelectedItemsInStep()
        {
            var vm = new CollectionViewModelBase<string>();
            vm.Items.AddRange(new[] { "a", "b", "c" });

            vm.SelectedItem = "b";
            Assert.Equal(new[] { "b" }, vm.SelectedItems);

            // The grid adds a row with Ctrl+click: the focused row stays selected.
            vm.SelectedItems.Add("c");
            Assert.Equal("b", vm.SelectedItem);

            // The focused row leaves the selection: the last selected row takes its place.
            vm.SelectedItems.Remove("b");
            Assert.Equal("c", vm.SelectedItem);

            // A new list drops the selection.
            vm.Items = new Infragistics.Collections.ObservableCollectionExtended<string>();
            Assert.Null(vm.SelectedItem);
            Assert.Empty(vm.SelectedItems);
        }

        [Fact]
        public void EnumViewModels_ListTheValuesWithTheirLocalizedText()
        {
            // As the symbol editor and the order dialogs build their combo boxes.
            Func<EconomicCalendarVolatility, string> converter = v => LocalizeDictionary.GetLocalizedString("Strings", v.GetAttributeOfType<DescriptionAttribute>().Description);
            var items = Enum.GetValues(typeof(EconomicCalendarVolatility)).OfType<EconomicCalendarVolatility>()
                .Select(v => new EnumViewModel<EconomicCalendarVolatility>(v, converter)).ToList();

            Assert.Equal(EconomicCalendarVolatility.None, items[0].Value);
            Assert.Equal("No Volatility", items[0].DisplayName);
            Assert.Equal("Low Volatility", items[1].DisplayName);
            Assert.Equal("CFD", new EnumViewModel<MarginCalculationMode>(MarginCalculationMode.CFD).DisplayName);

            string raised = null;
            items[0].PropertyChanged += (s, e) => raised = e.PropertyName;
            items[0].UpdateLanguage();
            Assert.Equal(nameof(EnumViewModel<EconomicCalendarVolatility>.DisplayName), raised);
        }

        [Fact]
        public void GetUniqueFileName_NumbersTheNameUntilNoFileHasIt()
        {
            var directory = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllText(Path.Combine(directory, "Report.csv"), "");
                File.WriteAllText(Path.Combine(directory, "Report(1).csv"), "");

                Assert.Equal("Report(2).csv", FileExtensions.GetUniqueFileName(directory, "Report", "csv"));
                Assert.Equal("Other.csv", FileExtensions.GetUniqueFileName(directory, "Other", "csv"));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void CombineUrl_JoinsThePartsWithOneSlash()
        {
            Assert.Equal("https://host/api/v1/items", UrlExtensions.CombineUrl("https://host/", "/api\\", "v1", "/items"));
        }
    }
}
