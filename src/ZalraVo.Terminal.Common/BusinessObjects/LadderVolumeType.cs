/*
 * Chooses how volume is spread across ladder steps: equal, arithmetic progression, geometric
 * progression, or the inverted form of either progression. Each member carries a Description
 * string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum LadderVolumeType
    {
        [Description("LadderVolumeType_Equal")]
        Equal,
        [Description("LadderVolumeType_ArithmeticProgression")]
        ArithmeticProgression,
        [Description("LadderVolumeType_InvertedArithmeticProgression")]
        InvertedArithmeticProgression,
        [Description("LadderVolumeType_GeometricProgression")]
        GeometricProgression,
        [Description("LadderVolumeType_InvertedGeometricProgression")]
        InvertedGeometricProgression,
    }
}
