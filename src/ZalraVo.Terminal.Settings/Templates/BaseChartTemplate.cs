/*
 * Serves as the data-contract base for chart templates; its InitDefault does nothing and is
 * overridden.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class BaseChartTemplate
    {
        public virtual void InitDefault(bool initTickChart = false) { }
    }
}
