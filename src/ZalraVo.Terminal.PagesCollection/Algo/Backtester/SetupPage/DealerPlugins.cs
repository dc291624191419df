/*
 * Single-member enum whose Description attribute string can be read through reflection for
 * display.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    public enum DealerPlugins
    {
        [Description("defaultStr")]
        Default
    }
}
