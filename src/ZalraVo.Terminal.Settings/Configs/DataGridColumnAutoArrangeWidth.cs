/*
 * Immutable pair of DataGrid column widths, a minimum and a length, which only this assembly can
 * create because the constructor is internal.
 */
using System.Windows.Controls;

namespace ZalraVo.Terminal.Settings.Configs
{
    public class DataGridColumnAutoArrangeWidth
    {
        internal DataGridColumnAutoArrangeWidth(DataGridLength minLengthInPixels, DataGridLength length)
        {
            MinLengthInPixels = minLengthInPixels;
            Length = length;
        }

        public DataGridLength MinLengthInPixels { get; }

        public DataGridLength Length { get; }
    }
}
