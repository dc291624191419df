/*
 * Contract for submitting a batch of sell requests and clearing pending operations, with an
 * OrderMessage event that carries MessageEventArgs.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    public interface ISellMultipleAssetsManager
    {
        void SellAssets(IEnumerable<SellAssetRequest> requests);
        void ClearPendingOperations();

        event EventHandler<MessageEventArgs> OrderMessage;
    }
}
