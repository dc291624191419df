/*
 * Callbacks: one returns a bool for a read-only batch of sell requests, and the other takes a
 * message string.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    public delegate bool ConfirmSellAssetsCallBackHandler(IReadOnlyCollection<SellAssetRequest> requests);
    public delegate void ShowNotificationCallBackHandler(string message);
}
