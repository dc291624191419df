/*
 * Holds a chart page's cached items of type T and tears that data down on request. Clear, Reset
 * and ClearSource each empty the cache. Clear and Reset also leave online mode, drop the cache
 * reference and remove every order line from the chart, and Reset runs the base reset first.
 */
using Infragistics.Windows.DockManager;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public class GraphPageControl<T, Chart> : GraphPageControlCommon<Chart> where Chart : WPFNevronChart.API.IBaseChart
    {
        protected GraphPageControl(Common.Interfaces.IController controller, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, string symbolFormat, int precision, string localStoragePath)
            : base(controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, symbolFormat, precision, localStoragePath)
        {
            InitResourceDictionary();
        }

        /// <summary>
        /// Can be null. Every method here checks for null before using it.
        /// </summary>
        protected Common.CacheItemsArray<T> _source;

        public virtual void Clear()
        {
            OnlineMode = false;
            if (_source != null)
            {
                _source.Clear();
                _source = null;
            }

            if (_nevronOrderLines != null)
            {
                _nevronOrderLines.RemoveAllLines();
            }

        }

        public override void Reset()
        {
            base.Reset();
            OnlineMode = false;
            if (_source != null)
            {
                _source.Clear();
                _source = null;
            }

            if (_nevronOrderLines != null)
            {
                _nevronOrderLines.RemoveAllLines();
            }
        }
        public override void ClearSource()
        {
            // Like Clear and Reset, this does nothing once _source has been set to null.
            if (_source != null)
                _source.Clear();
        }
    }
}
