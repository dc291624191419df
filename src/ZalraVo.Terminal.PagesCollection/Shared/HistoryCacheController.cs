/*
 * Base for controllers that keep a history cache for one symbol and receive quotes for it. The
 * Source property is the way to swap caches: it moves the CollectionChanged subscription from the
 * old cache to the new one, and subclasses react through On_source_CollectionChanged. Scrolling is
 * deferred through ScrollToOnReady, which stores a position and sets a flag for later use. Reset
 * unsubscribes from quotes, detaches from the cache, drops it and leaves the controller offline.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public abstract class HistoryCacheController<T> : Common.Interfaces.IQuoteSubscriber
    {
        public enum OperationStatus { Idle, PreCaching }

        /// <summary>
        /// Built once in the constructor as a centred, bordered text block that shows the updating
        /// message.
        /// </summary>
        protected readonly Border _waitTextBlock;

        protected Common.CacheItemsArray<T> _source;

        protected readonly Common.Interfaces.IFeedingData _feedDataCtl;
        protected readonly Common.Interfaces.IFeeding _feeding;
        protected string _symbol;
        
        [Obsolete]
        protected bool _isDownloadingBusyFlag;
        protected bool scrollOnReadyFlag;
        protected object scrollOnReadyPosition;

        public virtual void OnTick(FeedTick feedTick) { }

        public Common.CacheItemsArray<T> Source
        {
            get { return _source; }
            set
            {
                // The handler is detached from the previous cache first, so a replaced cache no
                // longer calls into this controller.
                if (_source != null)
                    _source.CollectionChanged -= On_source_CollectionChanged;

                _source = value;
                _source.CollectionChanged += On_source_CollectionChanged;
            }
        }

        /// <summary>
        /// The default handler does nothing, and subclasses override it to react to cache changes.
        /// </summary>
        protected virtual void On_source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }

        /// <summary>
        /// In these default hooks no scroll position is allowed and no offset adjustment is made
        /// until a subclass overrides them.
        /// </summary>
        protected virtual bool IsScrollAllowedTo(double position)
        {
            return false;
        }

        protected virtual double IsNeedAdjustOffset(int count)
        {
            return 0.0;
        }

        public bool ScrollOnReadyFlag
        {
            get => scrollOnReadyFlag;
            set { scrollOnReadyFlag = value; }
        }

        public object ScrollToOnReady
        {
            get { return scrollOnReadyPosition; }
            set
            {
                // Setting a target position also sets the ready flag, so callers only need to set
                // this property.
                scrollOnReadyPosition = value;
                scrollOnReadyFlag = true;
            }
        }

        public double PreDownloadingSpacer { get; set; }
        public virtual bool IsOnline { get; set; }

        protected HistoryCacheController(string symbol, Common.Interfaces.IFeedingData feedDataCtl, Common.Interfaces.IFeeding feeding)
        {
            _waitTextBlock = new Border()
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                BorderThickness = new Thickness(1.0),
                BorderBrush = Brushes.DarkGray,
                Margin = new Thickness(2.0),
                Child = new TextBlock()
                {
                    Padding = new Thickness(10.0),
                    Text = "Updating data",
                    Background = Brushes.Black,
                    Foreground = Brushes.White,
                    FontSize = 10,
                    FontStyle = FontStyles.Italic,
                    FontWeight = FontWeights.Bold
                }
            };

            PreDownloadingSpacer = 100;
            IsOnline = false;

            _symbol = symbol;
            _feedDataCtl = feedDataCtl;
            _feeding = feeding;
        }

        public virtual void Reset()
        {
            IsOnline = false;
            // The null-conditional call lets a controller built without a feeding object still be
            // reset.
            _feeding?.UnsubscribeOfQuotes(_symbol, this);
            // Detach from the old collection before dropping the reference, because the Source
            // setter is bypassed.
            if (_source != null)
                _source.CollectionChanged -= On_source_CollectionChanged;
            _source = null;
        }
    }
}
