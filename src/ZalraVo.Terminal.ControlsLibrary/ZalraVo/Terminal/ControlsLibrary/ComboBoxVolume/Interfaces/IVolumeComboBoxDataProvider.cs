/*
 * Contract read by a volume combo box: selectable volume strings, the volume as text and decimal,
 * trade limits and step, and error, validity and enablement flags.
 */
namespace ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces
{
    public interface IVolumeComboBoxDataProvider
    {
        string[] ArVolume { get; }
        string VolumeStr { get; set; }
        decimal Volume { get; set; }
        decimal MinTradeVolume { get; }
        decimal MaxTradeVolume { get; }
        decimal TradeAmountStep { get; }
        bool IsVolumeHasError { get; set; }
        bool IsAlwaysValid { get; }
        bool IsEnabled { get; }
        bool IsAlwaysDisabled { get; }
    }
}
