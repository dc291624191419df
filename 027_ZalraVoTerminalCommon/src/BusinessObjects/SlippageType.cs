namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Unit of the slippage value.
    /// </summary>
    public enum SlippageType
    {
        InPips, InPercent,
        Absolute,
        Fixed,
        InPoints,
        Money,
        None,
        Percentage,
        Percents,
        Points,
        RegularVolumePercentagePrice,
        RegularVolumePips,
        Relative,
        Undefined,
    }
}
