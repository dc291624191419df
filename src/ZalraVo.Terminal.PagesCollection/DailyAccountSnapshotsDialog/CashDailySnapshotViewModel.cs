/*
 * Wraps one daily account snapshot of a cash account and builds one asset view model per asset,
 * each with a display precision. It exposes these as a bindable list and as a text dump for UI
 * automation. Precision comes from the currency provider when it knows the currency; otherwise it
 * comes from a default keyed by the currency code. The list is built once in the constructor, so
 * later changes to the model's asset collection do not appear in it.
 */
using System;
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Misc.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog
{
    public class CashDailySnapshotViewModel : ViewModelBase<DailyAccountSnapshot>, IUiAutomationExtensible
    {
        private BindingList<CashAssetViewModel> _assets = new BindingList<CashAssetViewModel>();

        public CashDailySnapshotViewModel(DailyAccountSnapshot model, ICurrencyProvider currencyProvider)
            : base(model)
        {
            foreach (var clientAsset in model.Assets)
            {
                // With a null provider the null-conditional call yields null, so the
                // default-precision branch is used.
                var currency = currencyProvider?.GetCurrencyOrNull(clientAsset.Currency);

                int precision;

                if (currency != null)
                {
                    precision = currency.Precision;
                }
                else
                    precision = Currency.GetDefaultPrecisionByCurrency(clientAsset.Currency);

                _assets.Add(new CashAssetViewModel(clientAsset, precision));
            }
        }

        public DateTime Timestamp
        {
            get { return Model.Timestamp; }
        }

        public BindingList<CashAssetViewModel> Assets
        {
            get { return _assets; }
        }

        /// <summary>
        /// Returns null when there are no assets or when building fails; the error is logged at
        /// debug level rather than rethrown. A line break is appended only before the second and
        /// later entries, so two assets give "A" + newline + "B" with no trailing newline, each
        /// written with a tab prefix.
        /// </summary>
        string IUiAutomationExtensible.GetExtensionData()
        {
            try
            {
                if (Assets != null && Assets.Count > 0)
                {
                    var stringBuilder = new System.Text.StringBuilder();

                    foreach(var asset in Assets)
                    {
                        if (stringBuilder.Length > 0)
                            stringBuilder.AppendLine();

                        asset.AppendSelf(stringBuilder, "\t");
                    }

                    return stringBuilder.ToString();
                }
            }
            catch (Exception e)
            {
                Logger.LoggerClass.Instance.DebugFormat(Logger.LogSource.UI, "Error occurred in GetExtensionData() method: {0}", e);
            }

            return null;
        }
    }
}
