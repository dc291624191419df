/*
 * Exposes one balance-sheet report for display. Each figure is a nullable long read straight from
 * the model, paired with a string version that is empty for a missing figure. Otherwise the string
 * is either the plain integer or, when IsNumberAbbreviation is on, the result of
 * VolumeInQtyToSpectialStr on the value as a double. Only the abbreviation flag is held here, and
 * toggling it re-announces every string property at once so bound views re-read them.
 * ToClipboardString ignores the flag and writes the raw figures as one tab-separated row.
 */
using System;
using ZalraVo.Terminal.Common;
using BusObj = ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Common.Extensions;
using System.Text;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class BalanceSheetViewModel : Misc.ViewModels.ViewModelBase<BusObj.BalanceSheet>, IClipboardSupportable
    {
        #region Members

        /// <summary>
        /// Shared by all the AsString getters. It is false by default, so figures show as plain
        /// integers until the flag is set.
        /// </summary>
        private bool _isNumberAbbreviation;
        
        #endregion
        #region Constructors

        /// <summary>
        /// Only stores the model; no notification is needed at creation because the flag starts
        /// off.
        /// </summary>
        public BalanceSheetViewModel(BusObj.BalanceSheet model) : base(model)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Exposed for binding only; the symbol appears neither in the strings nor in the clipboard
        /// row.
        /// </summary>
        public BusObj.Symbol Symbol 
        { 
            get { return Model.Symbol; } 
        }

        public DateTime ReportDate 
        { 
            get { return Model.ReportDate; } 
        }

        public string ReportDateAsString 
        { 
            // Formats with TimeCommon.DateOutputFormat and the current culture, since no format
            // provider is passed. The clipboard row begins with this same text.
            get { return ReportDate.ToString(TimeCommon.DateOutputFormat); } 
        }

        /// <summary>
        /// Passed through unformatted; it becomes the second clipboard column.
        /// </summary>
        public string Period 
        { 
            get { return Model.Period; } 
        }

        public long? CurrentCash 
        { 
            get { return Model.CurrentCash; } 
        }

        /// <summary>
        /// A missing figure returns an empty string rather than "0", so a blank cell means no data.
        /// With the flag off, 1234567 prints as "1234567", because the default integer format has
        /// no group separators.
        /// </summary>
        public string CurrentCashAsString
        {
            get
            {
                if (!CurrentCash.HasValue)
                    return String.Empty;
                
                // The same three-way pattern (null, plain, abbreviated) repeats in every AsString
                // property below, so a change to it has to be made in each of them.
                if (!_isNumberAbbreviation)
                    return CurrentCash.ToString();
                else
                    return ((double)CurrentCash.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? ShortTermInvestments 
        { 
            get { return Model.ShortTermInvestments; } 
        }

        public string ShortTermInvestmentsAsString
        {
            get
            {
                if (!ShortTermInvestments.HasValue)
                    return String.Empty;
                
                // Negative figures take the same path; with the flag off, the minus sign comes
                // from the current culture's number format.
                if (!_isNumberAbbreviation)
                    return ShortTermInvestments.ToString();
                else
                    return ((double)ShortTermInvestments.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? Receivables 
        { 
            get { return Model.Receivables; } 
        }

        public string ReceivablesAsString
        {
            get
            {
                if (!Receivables.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return Receivables.ToString();
                else
                    return ((double)Receivables.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? Inventory 
        { 
            get { return Model.Inventory; } 
        }

        /// <summary>
        /// Zero counts as a value, not as missing: 0 prints as "0", and only a null figure gives an
        /// empty string.
        /// </summary>
        public string InventoryAsString
        {
            get
            {
                if (!Inventory.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return Inventory.ToString();
                else
                    return ((double)Inventory.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? OtherCurrentAssets 
        { 
            get { return Model.OtherCurrentAssets; } 
        }

        public string OtherCurrentAssetsAsString
        {
            get
            {
                if (!OtherCurrentAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return OtherCurrentAssets.ToString();
                else
                    return ((double)OtherCurrentAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// This subtotal is read from the model as given; nothing here recomputes it from the items
        /// above.
        /// </summary>
        public long? CurrentAssets 
        { 
            get { return Model.CurrentAssets; } 
        }

        public string CurrentAssetsAsString
        {
            get
            {
                if (!CurrentAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return CurrentAssets.ToString();
                else
                    return ((double)CurrentAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? LongTermInvestments 
        { 
            get { return Model.LongTermInvestments; } 
        }

        public string LongTermInvestmentsAsString
        {
            get
            {
                if (!LongTermInvestments.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return LongTermInvestments.ToString();
                else
                    return ((double)LongTermInvestments.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? PropertyPlantEquipment 
        { 
            get { return Model.PropertyPlantEquipment; } 
        }

        public string PropertyPlantEquipmentAsString
        {
            get
            {
                if (!PropertyPlantEquipment.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return PropertyPlantEquipment.ToString();
                else
                    return ((double)PropertyPlantEquipment.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? Goodwill 
        { 
            get { return Model.Goodwill; } 
        }

        public string GoodwillAsString
        {
            get
            {
                if (!Goodwill.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return Goodwill.ToString();
                else
                    return ((double)Goodwill.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? IntangibleAssets 
        { 
            get { return Model.IntangibleAssets; } 
        }

        public string IntangibleAssetsAsString
        {
            get
            {
                if (!IntangibleAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return IntangibleAssets.ToString();
                else
                    return ((double)IntangibleAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? OtherAssets 
        { 
            get { return Model.OtherAssets; } 
        }

        public string OtherAssetsAsString
        {
            get
            {
                if (!OtherAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return OtherAssets.ToString();
                else
                    return ((double)OtherAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// Like the other totals, it is read rather than computed, so it can be present while its
        /// components are null, or the other way round.
        /// </summary>
        public long? TotalAssets 
        { 
            get { return Model.TotalAssets; } 
        }

        public string TotalAssetsAsString
        {
            get
            {
                if (!TotalAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return TotalAssets.ToString();
                else
                    return ((double)TotalAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? AccountsPayable 
        { 
            get { return Model.AccountsPayable; } 
        }

        public string AccountsPayableAsString
        {
            get
            {
                if (!AccountsPayable.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return AccountsPayable.ToString();
                else
                    return ((double)AccountsPayable.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? CurrentLongTermDebt 
        { 
            get { return Model.CurrentLongTermDebt; } 
        }

        public string CurrentLongTermDebtAsString
        {
            get
            {
                if (!CurrentLongTermDebt.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return CurrentLongTermDebt.ToString();
                else
                    return ((double)CurrentLongTermDebt.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? OtherCurrentLiabilities 
        { 
            get { return Model.OtherCurrentLiabilities; } 
        }

        public string OtherCurrentLiabilitiesAsString
        {
            get
            {
                if (!OtherCurrentLiabilities.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return OtherCurrentLiabilities.ToString();
                else
                    return ((double)OtherCurrentLiabilities.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// Also a stored subtotal; with the flag on it goes through the same double conversion as
        /// the individual items.
        /// </summary>
        public long? TotalCurrentLiabilities 
        { 
            get { return Model.TotalCurrentLiabilities; } 
        }

        public string TotalCurrentLiabilitiesAsString
        {
            get
            {
                if (!TotalCurrentLiabilities.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return TotalCurrentLiabilities.ToString();
                else
                    return ((double)TotalCurrentLiabilities.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? LongTermDebt 
        { 
            get { return Model.LongTermDebt; } 
        }

        public string LongTermDebtAsString
        {
            get
            {
                if (!LongTermDebt.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return LongTermDebt.ToString();
                else
                    return ((double)LongTermDebt.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? OtherLiabilities 
        { 
            get { return Model.OtherLiabilities; } 
        }

        public string OtherLiabilitiesAsString
        {
            get
            {
                if (!OtherLiabilities.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return OtherLiabilities.ToString();
                else
                    return ((double)OtherLiabilities.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? MinorityInterest 
        { 
            get { return Model.MinorityInterest; } 
        }

        public string MinorityInterestAsString
        {
            get
            {
                if (!MinorityInterest.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return MinorityInterest.ToString();
                else
                    return ((double)MinorityInterest.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// With the flag off, this prints the full integer however large it is; only the
        /// abbreviated path goes through double.
        /// </summary>
        public long? TotalLiabilities 
        { 
            get { return Model.TotalLiabilities; } 
        }

        public string TotalLiabilitiesAsString
        {
            get
            {
                if (!TotalLiabilities.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return TotalLiabilities.ToString();
                else
                    return ((double)TotalLiabilities.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? CommonStock 
        { 
            get { return Model.CommonStock; } 
        }

        public string CommonStockAsString
        {
            get
            {
                if (!CommonStock.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return CommonStock.ToString();
                else
                    return ((double)CommonStock.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? RetainedEarnings 
        { 
            get { return Model.RetainedEarnings; } 
        }

        public string RetainedEarningsAsString
        {
            get
            {
                if (!RetainedEarnings.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return RetainedEarnings.ToString();
                else
                    return ((double)RetainedEarnings.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// The sign is kept exactly as the model stores it; no negation or absolute value is
        /// applied for display.
        /// </summary>
        public long? TreasuryStock 
        { 
            get { return Model.TreasuryStock; } 
        }

        public string TreasuryStockAsString
        {
            get
            {
                if (!TreasuryStock.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return TreasuryStock.ToString();
                else
                    return ((double)TreasuryStock.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? CapitalSurplus 
        { 
            get { return Model.CapitalSurplus; } 
        }

        public string CapitalSurplusAsString
        {
            get
            {
                if (!CapitalSurplus.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return CapitalSurplus.ToString();
                else
                    return ((double)CapitalSurplus.Value).VolumeInQtyToSpectialStr();
            }
        }

        public long? ShareholderEquity 
        { 
            get { return Model.ShareholderEquity; } 
        }

        public string ShareholderEquityAsString
        {
            get
            {
                if (!ShareholderEquity.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return ShareholderEquity.ToString();
                else
                    return ((double)ShareholderEquity.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// The last figure of the sheet. Its string is the last one re-announced by
        /// UpdateAllFields, and its raw value is the last clipboard column.
        /// </summary>
        public long? NetTangibleAssets 
        { 
            get { return Model.NetTangibleAssets; } 
        }

        public string NetTangibleAssetsAsString
        {
            get
            {
                if (!NetTangibleAssets.HasValue)
                    return String.Empty;
                
                if (!_isNumberAbbreviation)
                    return NetTangibleAssets.ToString();
                else
                    return ((double)NetTangibleAssets.Value).VolumeInQtyToSpectialStr();
            }
        }

        /// <summary>
        /// Passed through from the model; it is not part of the clipboard row.
        /// </summary>
        public string Id 
        { 
            get { return Model.Id; } 
        }

        /// <summary>
        /// Setting the current value again does nothing; only a real change triggers
        /// UpdateAllFields. The raw nullable figures are not re-announced because they do not
        /// depend on the flag.
        /// </summary>
        public bool IsNumberAbbreviation 
        { 
            get { return _isNumberAbbreviation; }
            set 
            {
                if (_isNumberAbbreviation != value)
                {
                    _isNumberAbbreviation = value;
                    UpdateAllFields();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Raises notifications for all 26 string properties, one per figure. A figure added to the
        /// sheet needs its AsString name added here, or its text will not refresh when the flag
        /// changes.
        /// </summary>
        private void UpdateAllFields()
        {
            RaisePropertyChanged(nameof(CurrentCashAsString));
            RaisePropertyChanged(nameof(ShortTermInvestmentsAsString));
            RaisePropertyChanged(nameof(ReceivablesAsString));
            RaisePropertyChanged(nameof(InventoryAsString));
            RaisePropertyChanged(nameof(OtherCurrentAssetsAsString));
            RaisePropertyChanged(nameof(CurrentAssetsAsString));
            RaisePropertyChanged(nameof(LongTermInvestmentsAsString));
            RaisePropertyChanged(nameof(PropertyPlantEquipmentAsString));
            RaisePropertyChanged(nameof(GoodwillAsString));
            RaisePropertyChanged(nameof(IntangibleAssetsAsString));
            RaisePropertyChanged(nameof(OtherAssetsAsString));
            RaisePropertyChanged(nameof(TotalAssetsAsString));
            RaisePropertyChanged(nameof(AccountsPayableAsString));
            RaisePropertyChanged(nameof(CurrentLongTermDebtAsString));
            RaisePropertyChanged(nameof(OtherCurrentLiabilitiesAsString));
            RaisePropertyChanged(nameof(TotalCurrentLiabilitiesAsString));
            RaisePropertyChanged(nameof(LongTermDebtAsString));
            RaisePropertyChanged(nameof(OtherLiabilitiesAsString));
            RaisePropertyChanged(nameof(MinorityInterestAsString));
            RaisePropertyChanged(nameof(TotalLiabilitiesAsString));
            RaisePropertyChanged(nameof(CommonStockAsString));
            RaisePropertyChanged(nameof(RetainedEarningsAsString));
            RaisePropertyChanged(nameof(TreasuryStockAsString));
            RaisePropertyChanged(nameof(CapitalSurplusAsString));
            RaisePropertyChanged(nameof(ShareholderEquityAsString));
            RaisePropertyChanged(nameof(NetTangibleAssetsAsString));
        }

        /// <summary>
        /// Builds one row of 28 tab-separated columns: the report date text, the period, then the
        /// 26 raw figures in property order. A null figure formats as an empty field, so the
        /// columns stay aligned. Abbreviation is not applied, so pasted values keep their full
        /// integers.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}", ReportDateAsString);
            sb.AppendFormat("\t{0}", Period);
            sb.AppendFormat("\t{0}", CurrentCash);
            sb.AppendFormat("\t{0}", ShortTermInvestments);
            sb.AppendFormat("\t{0}", Receivables);
            sb.AppendFormat("\t{0}", Inventory);
            sb.AppendFormat("\t{0}", OtherCurrentAssets);
            sb.AppendFormat("\t{0}", CurrentAssets);
            sb.AppendFormat("\t{0}", LongTermInvestments);
            sb.AppendFormat("\t{0}", PropertyPlantEquipment);
            sb.AppendFormat("\t{0}", Goodwill);
            sb.AppendFormat("\t{0}", IntangibleAssets);
            sb.AppendFormat("\t{0}", OtherAssets);
            sb.AppendFormat("\t{0}", TotalAssets);
            sb.AppendFormat("\t{0}", AccountsPayable);
            sb.AppendFormat("\t{0}", CurrentLongTermDebt);
            sb.AppendFormat("\t{0}", OtherCurrentLiabilities);
            sb.AppendFormat("\t{0}", TotalCurrentLiabilities);
            sb.AppendFormat("\t{0}", LongTermDebt);
            sb.AppendFormat("\t{0}", OtherLiabilities);
            sb.AppendFormat("\t{0}", MinorityInterest);
            sb.AppendFormat("\t{0}", TotalLiabilities);
            sb.AppendFormat("\t{0}", CommonStock);
            sb.AppendFormat("\t{0}", RetainedEarnings);
            sb.AppendFormat("\t{0}", TreasuryStock);
            sb.AppendFormat("\t{0}", CapitalSurplus);
            sb.AppendFormat("\t{0}", ShareholderEquity);
            sb.AppendFormat("\t{0}", NetTangibleAssets);
            return sb.ToString();
        }

        #endregion
    }
}
