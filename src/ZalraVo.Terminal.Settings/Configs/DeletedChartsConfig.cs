using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Not a BaseConfig, so no LoadDefaults runs; the DeletedCharts getter restores a null list,
    /// and the enumerators and Add go through that getter.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class DeletedChartsConfig : IEnumerable<ChartProfile>
    {
        public List<ChartProfile> DeletedCharts
        {
            get => _deletedCharts ??= new List<ChartProfile>();
            set => _deletedCharts = value;
        }
        
        [DataMember(Name = "DeletedCharts")]
        private List<ChartProfile> _deletedCharts = new List<ChartProfile>(); 

        public IEnumerator<ChartProfile> GetEnumerator()
        {
            return DeletedCharts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return DeletedCharts.GetEnumerator();
        }

        /// <summary>
        /// A chart is keyed by UniqueSymbolName and Period; adding a second one with the same key
        /// replaces the first, so each key appears at most once.
        /// </summary>
        public void Add(ChartProfile chartProfile)
        {
            ChartProfile chartDelete = null;
            foreach (ChartProfile chart in DeletedCharts)
            {
                if (chart.UniqueSymbolName == chartProfile.UniqueSymbolName && chart.Period == chartProfile.Period)
                {
                    chartDelete = chart;
                    break;
                }
            }
            if (chartDelete != null)//charts with the same name and period already marked as deleted
            {
                _deletedCharts.Remove(chartDelete);//it can have other widgets, so it is necessary to replace it by new one
            }
            _deletedCharts.Add(chartProfile);
        }

        /// <summary>
        /// Removal is by List equality, reference unless ChartProfile overrides Equals, not by name
        /// and period as in Add.
        /// </summary>
        public void Remove(ChartProfile chartProfile)
        {
            _deletedCharts.Remove(chartProfile);
        }
    }
}
