/*
 * File extension for stored series: Csv (0) or Txt.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum StorageSeriesFileExtensionsOptions
    {
        Csv,
        Txt
    }
}
