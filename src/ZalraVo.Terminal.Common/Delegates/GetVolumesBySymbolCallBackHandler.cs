/*
 * Takes symbol and volume by ref; the target must assign both out arrays.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void GetVolumesBySymbolCallBackHandler(ref string symbol, ref decimal volume, out decimal[] arrVolume, out decimal[] arrIcebergVolume);
}
