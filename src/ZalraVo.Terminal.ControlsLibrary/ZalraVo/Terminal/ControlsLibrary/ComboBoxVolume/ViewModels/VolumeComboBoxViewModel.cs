/*
 * Exposes the state of a volume combo box, all of which lives in an IVolumeComboBoxDataProvider;
 * the properties read and write the provider and raise change notifications. The view model cannot
 * observe the provider, so its owner calls the Update methods after changing provider data to
 * refresh the bindings. Edits to VolumeStr are checked against the provider's minimum, maximum and
 * step, and the error flag is written back to the provider.
 */
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Misc.Validators;

namespace ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.ViewModels;

public class VolumeComboBoxViewModel : ViewModelBase
{
    private IVolumeComboBoxDataProvider _dm;

    public VolumeComboBoxViewModel(IVolumeComboBoxDataProvider dm)
    {
        _dm = dm;
    }

    public string[] ArVolume => _dm.ArVolume;

    public string VolumeStr
    {
        get => _dm.VolumeStr;
        set
        {
            // An equal value returns early, so no validation or notification runs. Validation runs
            // after the write, so it checks the new text.
            if (_dm.VolumeStr == value)
                return;

            _dm.VolumeStr = value;
            UpdateIsVolumeHasError();
            RaisePropertyChanged(nameof(VolumeStr));
        }
    }

    public decimal Volume
    {
        get => _dm.Volume;
        set
        {
            if (_dm.Volume == value)
                return;

            // Writing Volume does not revalidate VolumeStr. Call UpdateVolume to refresh the text
            // and the error flag.
            _dm.Volume = value;
            RaisePropertyChanged(nameof(Volume));
        }
    }

    private void UpdateIsVolumeHasError()
    {
        // Validates VolumeStr against MinTradeVolume, MaxTradeVolume and TradeAmountStep and
        // discards the parsed outputs. A false result marks an error, and the flag is raised only
        // when it changes.
        var isVolumeHasError = !DecimalByStringRule.GetDecimalByString(VolumeStr, MinTradeVolume, MaxTradeVolume, TradeAmountStep, out _, out _);
        if (_dm.IsVolumeHasError == isVolumeHasError)
            return;

        _dm.IsVolumeHasError = isVolumeHasError;
        RaisePropertyChanged(nameof(IsVolumeHasError));
    }

    public bool IsVolumeHasError => _dm.IsVolumeHasError;

    public decimal MinTradeVolume => _dm.MinTradeVolume;

    public decimal MaxTradeVolume => _dm.MaxTradeVolume;

    public decimal TradeAmountStep => _dm.TradeAmountStep;

    public bool IsAlwaysValid => _dm.IsAlwaysValid;

    public string VolumeToolTip
    {
        get
        {
            // A fixed "." separator keeps the hint the same in every culture. For example, a
            // minimum of 0.01, a maximum of 100 and a step of 0.01 give "[0.01-100], [0.01]".
            var ni = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };

            return $"[{MinTradeVolume.ToString(ni)}-{MaxTradeVolume.ToString(ni)}], [{TradeAmountStep.ToString(ni)}]";
        }
    }

    public bool IsEnabled => _dm.IsEnabled && !_dm.IsAlwaysDisabled;

    public void UpdateVolumes()
    {
        RaisePropertyChanged(nameof(ArVolume));
        RaisePropertyChanged(nameof(Volume));
        RaisePropertyChanged(nameof(VolumeStr));
        UpdateIsVolumeHasError();
    }

    /// <summary>
    /// Call this when the limits change. It refreshes the limits and the tooltip but does not
    /// revalidate the current text.
    /// </summary>
    public void UpdateVolumeBorders()
    {
        RaisePropertyChanged(nameof(MinTradeVolume));
        RaisePropertyChanged(nameof(MaxTradeVolume));
        RaisePropertyChanged(nameof(TradeAmountStep));
        RaisePropertyChanged(nameof(VolumeToolTip));
    }

    public void UpdateIsAlwaysValidProperty()
    {
        RaisePropertyChanged(nameof(IsAlwaysValid));
    }

    /// <summary>
    /// Call this when the provider's volume changes. It refreshes both representations and then
    /// recomputes the error flag against the current limits.
    /// </summary>
    public void UpdateVolume()
    {
        RaisePropertyChanged(nameof(Volume));
        RaisePropertyChanged(nameof(VolumeStr));

        UpdateIsVolumeHasError();
    }

    public void UpdateIsEnabled()
    {
        RaisePropertyChanged(nameof(IsEnabled));
    }
}
