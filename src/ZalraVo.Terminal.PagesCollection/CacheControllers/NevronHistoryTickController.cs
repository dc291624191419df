/*
 * Fills a tick cache for one symbol that backs a tick chart. The first history request covers two
 * minutes either side of a view date; later requests follow the chart's NeedToReceiveData event.
 * Each response is merged at the front or the end of the cache depending on its first tick time.
 * One busy flag lets only a single request run at a time. Live ticks from the quote subscription
 * are appended only while online; otherwise they only update the chart's last value. After a later
 * history response, the controller merges the buffered live ticks and raises OnlineModeChanged
 * once the cached history reaches past the first buffered tick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;

using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Common.Comparers;

namespace ZalraVo.Terminal.PagesCollection.CacheControllers
{
	public class NevronHistoryTickController : HistoryCacheController<EasyTick>
	{
		#region History request

		/// <summary>
		/// Shared comparer used for every merge into the cache.
		/// </summary>
		private static readonly EasyTickComparer _ebComparer = EasyTickComparer.Instance;
		private readonly ITickChart _tickChart;
		private IList<EasyTick> _lastValueSource;
		/// <summary>
		/// Set only when LastValueSource implements ILockableObject; when null, the lock calls
		/// around the buffer are skipped.
		/// </summary>
		private ILockableObject _lockLastValSourceObject;

		public IList<EasyTick> LastValueSource
		{
			get { return _lastValueSource; }
			set
			{
				_lastValueSource = value;
				if (value is ILockableObject)
				{
					_lockLastValSourceObject = value as ILockableObject;
				}
				else
				{
					_lockLastValSourceObject = null;
				}
			}
		}

		protected override void On_source_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
		}

		#endregion

		#region IDispose
		public override void Reset()
		{
			base.Reset();

			// The handler is detached and the cache dropped only when a chart is attached.
			if (_tickChart != null)
			{
				_tickChart.NeedToReceiveData -= this.DataStartReceive;
				_source = null;
			}
		}

		#endregion
		/// <summary>
		/// запрашивает первоначальные данные - из истории и ставит в очередь Last value source
		/// </summary>
		public bool InitialDataStartReceive(DateTime viewDate)
        {
			// Returns false, with no merge, wait image or request, when there is no feed
			// controller.
			if (_feedDataCtl == null)
				return false;

			#region Merge with last Value or not

			// The buffer is write-locked while its ticks are merged into the front of the cache.
			if (_lockLastValSourceObject != null)
				_lockLastValSourceObject.WriteLock();

			_source.InsertAtStartRangeAndMerge(_lastValueSource, _ebComparer);

			if (_lockLastValSourceObject != null)
				_lockLastValSourceObject.WriteUnlock();

			#endregion

			_tickChart.Annotations.AddMainWaitImage();

			// For a view date of 12:00:00 the request covers 11:58:00 to 12:02:00.
			var from = viewDate - TimeSpan.FromSeconds(120);
			var to = viewDate + TimeSpan.FromSeconds(120);

			// Blocks DataStartReceive until DataInitialReceived clears the flag.
			_isDownloadingBusyFlag = true;
			_feedDataCtl.RequestTicksHistory(_symbol, from, to, DataInitialReceived);
			
			return true;
		}

        void DataInitialReceived(long id, IEnumerable array)
        {
            var typedArray = array as IEnumerable<EasyTick>;
            if (typedArray != null && typedArray.Count() > 0 && _source != null)
            {
                // If the cache is empty or starts earlier than the response, the response is
                // appended; for example, a cache starting at 100 and a response starting at 50 is
                // inserted at the front.
                if (_source.Count == 0 || _source[0].Time < typedArray.First().Time)
                {
                    _source.AddRangeAndMerge(typedArray, _ebComparer);
                }
                else
                {
                    _source.InsertAtStartRangeAndMerge(typedArray, _ebComparer);
                }
            }

            _isDownloadingBusyFlag = false;

			_tickChart.Annotations.RemoveMainWaitImage();

			// A pending scroll target is applied once and its flag cleared; otherwise the chart is
			// filled up to its auto-scroll position.
			if (scrollOnReadyFlag)
			{
				scrollOnReadyFlag = false;
				DateTime scrollDate = (DateTime)scrollOnReadyPosition;
				_tickChart.MakeDateByCenter(scrollDate);
			}
			else
			{
				_tickChart.FillChartWithDataTillAutoScrollPos();
			}
					
			_tickChart.RefreshChartCtrl();
        }

		void DataStartReceive(DateTime from, DateTime to)
		{
			// Requests from the chart are ignored while another download is in progress.
			if (!_isDownloadingBusyFlag && _tickChart != null)
			{
				_isDownloadingBusyFlag = true;
				_feedDataCtl.RequestTicksHistory(_symbol, from, to, DataReceived);

				// An empty cache shows the large wait image; with two or more ticks a small one
				// appears, and with exactly one tick none is shown.
				if (_source == null || _source.Count == 0)
				{
					_tickChart.Annotations.AddMainWaitImage();
				}
				else
				{
					if (_source.Count > 1)
					{
						// Time is compared with DateTime ticks: a request starting before the
						// second cached tick (loading older data) gets a top-left image, otherwise
						// top-right.
						ContentAlignment alignment = from.Ticks < _source[1].Time ? ContentAlignment.TopLeft : ContentAlignment.TopRight;
						_tickChart.Annotations.AddSmallWaitImage(alignment);
					} 
				}
			}
		}

		void DataReceived(long id, IEnumerable array)
		{
			var typedArray = array as IEnumerable<EasyTick>;

			if (typedArray != null && typedArray.Count() > 0 && _source != null)
			{
				if (_source.Count == 0 || _source[0].Time < typedArray.First().Time)
				{
					_source.AddRangeAndMerge(typedArray, _ebComparer);
				}
				else
				{
					_source.InsertAtStartRangeAndMerge(typedArray, _ebComparer);
				}

				// After each non-empty response, the controller checks whether the history now
				// meets the buffered live ticks.
				TryToGoOnline();
			}

			// Cleared even for an empty or null response, so the next request can be sent.
			_isDownloadingBusyFlag = false;

			// Both images are removed because either one may be showing.
			_tickChart.Annotations.RemoveMainWaitImage();
			_tickChart.Annotations.RemoveSmallWaitImage();
		}

		#region OnLine

		internal event Action<bool> OnlineModeChanged;

		private void TryToGoOnline()
		{
			if (!IsOnline && LastValueSource != null 
				&& LastValueSource.Count > 0 && _source != null && _source.Count > 0)
			{
				// Requires overlap: if the cache ends at 10:05 and the buffer starts at 10:04, the
				// buffer is merged and OnlineModeChanged(true) is raised; otherwise nothing
				// happens.
				if (_source.Last().Time > LastValueSource[0].Time)
				{
					_lockLastValSourceObject?.WriteLock();
					_source.AddRangeAndMerge(LastValueSource, _ebComparer);
					_lockLastValSourceObject?.WriteUnlock();

					if (OnlineModeChanged != null)
					{
						OnlineModeChanged(true);
					}
				}
			}
		}

		#endregion

		#region On Tick


		#region ITickCollectionListener Members

		public override void OnTick(FeedTick feedTick)
		{
			// filter symbol
			if (feedTick.Symbol != _symbol || _source == null)
				return;

			var tick = new EasyTick(feedTick);

			if (IsOnline) // online mode
			{
				// historically incorrect tick
				if (_source.Count > 0)
				{
					// Ticks older than the last cached tick are dropped so the cache stays in time
					// order; ticks with an equal time are kept.
					if (tick.Time < _source[_source.Count - 1].Time)
						return;
				}

				_source.Add(tick);
			}
			else
			{
				// While offline, the tick is not cached; only the chart's last value is updated.
				if (_tickChart != null)
					_tickChart.UpdateLastValue(tick);
			}
		}

		#endregion
		#endregion

		public NevronHistoryTickController(string symbol, IFeedingData feedDataCtl, IFeeding feeding, IBaseChart tickChart,
			CacheItemsArray<EasyTick> source)
			: base(symbol, feedDataCtl, feeding)
		{
			// A subscription is made only when feeding is present and the symbol is non-empty.
			InitQuoteSubscription(symbol, feeding);

			// A chart that does not implement ITickChart makes this cast throw
			// InvalidCastException.
			_tickChart = (ITickChart)tickChart;
			_tickChart.NeedToReceiveData += this.DataStartReceive;
			this.Source = source;
		}

		private void InitQuoteSubscription(string symbol, IFeeding feeding)
		{
			if (feeding != null && !string.IsNullOrEmpty(symbol))
				feeding.SubscribeToQuotes(symbol, new ModuleQuoteSubscribeRequest(this, 1, false, 0) { ModuleName = ModuleNameEnum.TickChart });
		}
	}
}
