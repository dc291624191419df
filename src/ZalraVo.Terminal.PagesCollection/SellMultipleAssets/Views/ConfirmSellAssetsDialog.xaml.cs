/*
 * Shows one line per sell request, built from a localized format that takes the sold volume and
 * the amount to earn. SymbolConversionInfo chooses each amount's asset and precision, and
 * SellMultipleAssetsHelper formats it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.Views
{
    /// <summary>
    /// Lists what each request sells and about what it earns; DialogResult is true only when the
    /// user presses the sell button.
    /// </summary>
    public partial class ConfirmSellAssetsDialog : Window
    {
        public ConfirmSellAssetsDialog(IReadOnlyCollection<SellAssetRequest> requests)
        {
            InitializeComponent();

            // The plural text is picked only for more than one request, so zero or one request
            // both get the single form.
            messageTextBlock.Text = LocalizeDictionary.GetLocalizedString("Strings", requests.Count > 1 ? "sellAssetsConfirmationPlural" : "sellAssetsConfirmationSingle", null);
            requestsItemsControl.ItemsSource = requests.Select(ToDisplayString).ToList();
        }

        private static string ToDisplayString(SellAssetRequest request)
        {
            // For a Sell on a symbol with margin BTC and profit USD, the volume shows in BTC and
            // the earnings in USD; a Buy swaps them.
            var conversion = new SymbolConversionInfo(request.Symbol, request.Side);
            return String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSellAsset", null),
                SellMultipleAssetsHelper.AssetVolumeWithCurrency(request.Volume, conversion.SourceAssetPrecision, conversion.SourceAssetName),
                SellMultipleAssetsHelper.AssetVolumeWithCurrency(request.AmountToEarn, conversion.TargetAssetPrecision, conversion.TargetAssetName));
        }

        private void SellButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
