/*
 * Adapts ModelessNewOrderBodyModel to IVolumeComboBoxDataProvider, so one volume combo box can
 * edit either the order volume or the iceberg volume. The base class holds the body model and
 * passes its trade limits straight through. Each subclass maps Volume, the choice list and the
 * text to the matching body properties and decides validity and enabled state. Every read goes
 * live to the body model, and the error flag is the only state kept here.
 */
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces;
using ZalraVo.Terminal.PagesCollection.Extensions;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models
{
    public abstract class BaseVolumeComboBoxModel : IVolumeComboBoxDataProvider
    {
        protected ModelessNewOrderBodyModel _dm;
        private bool _isVolumeHasError;

        public abstract decimal Volume { get; set; }
        public abstract string[] ArVolume { get; }
        public abstract string VolumeStr { get; set; }
        public abstract bool IsAlwaysValid { get; }
        public abstract bool IsEnabled { get; }
        public abstract bool IsAlwaysDisabled { get; }

        protected BaseVolumeComboBoxModel(ModelessNewOrderBodyModel dm)
        {
            _dm = dm;
        }

        public virtual decimal MinTradeVolume => _dm.MinTradeVolume;
        public decimal MaxTradeVolume => _dm.MaxTradeVolume;
        public decimal TradeAmountStep => _dm.TradeAmountStep;

        public bool IsVolumeHasError
        {
            // The stored flag is hidden while IsAlwaysValid is true, so a set error shows up only
            // when validation applies.
            get => _isVolumeHasError && !IsAlwaysValid;
            set
            {
                // The setter only stores the value and raises no change notification.
                if (_isVolumeHasError != value)
                {
                    _isVolumeHasError = value;
                }
            }
        }
    }

    public class OrderVolumeComboBoxModel : BaseVolumeComboBoxModel
    {
        public OrderVolumeComboBoxModel(ModelessNewOrderBodyModel dm) : base(dm)
        {
        }

        public override decimal Volume
        {
            get => _dm.Volume;
            set => _dm.Volume = value;
        }

        /// <summary>
        /// A new string array is built from the decimal list on each read.
        /// </summary>
        public override string[] ArVolume => _dm.ArVolume.GetStringArrayByDecimalArray();

        public override string VolumeStr
        {
            get => _dm.VolumeStr;
            set => _dm.VolumeStr = value;
        }

        public override bool IsAlwaysValid => false;
        public override bool IsEnabled => true;
        public override bool IsAlwaysDisabled => false;
    }

    public class IcebergVolumeComboBoxModel : BaseVolumeComboBoxModel
    {
        public IcebergVolumeComboBoxModel(ModelessNewOrderBodyModel dm) : base(dm)
        {
        }

        public override decimal Volume
        {
            // A null iceberg volume reads as 0.
            get => _dm.IcebergVolume ?? 0;
            set => _dm.IcebergVolume = value;
        }

        public override string[] ArVolume => _dm.ArIcebergVolume.GetStringArrayByDecimalArray();

        public override string VolumeStr
        {
            get => _dm.IcebergVolumeStr;
            set => _dm.IcebergVolumeStr = value;
        }

        /// <summary>
        /// Iceberg volume is checked only for hidden or iceberg orders; for any other order it is
        /// always reported valid.
        /// </summary>
        public override bool IsAlwaysValid => !_dm.IsHidden && !_dm.IsIceberg;
        public override bool IsEnabled => _dm.IsIceberg;
        public override bool IsAlwaysDisabled => false;
        /// <summary>
        /// A hidden order drops the minimum to 0, so any non-negative iceberg volume meets it.
        /// </summary>
        public override decimal MinTradeVolume => !_dm.IsHidden ? _dm.MinTradeVolume : 0;
    }
}
