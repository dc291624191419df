/*
 * Wraps one feed article for the grid. Title, date and link come straight from the model, while
 * the favorite mark lives only in this row and raises PropertyChanged when it changes.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// One article of a news feed, with whether the user keeps it among the favorites.
    /// </summary>
    public class RssFeedItemViewModel : ViewModelBase<RssFeedItem>, IClipboardSupportable
    {
        private bool _favorites;

        public RssFeedItemViewModel(RssFeedItem model) : base(model)
        {
        }

        public string Title => Model.Title;
        public DateTime PublishingDate => Model.PubDate;
        public string Link => Model.Link;

        public bool Favorites
        {
            get { return _favorites; }
            set
            {
                if (_favorites == value)
                    return;
                _favorites = value;
                RaisePropertyChanged(nameof(Favorites));
            }
        }

        public string ToClipboardString()
        {
            // One tab-separated line per article: title, publishing date in the current culture's
            // default format, then link.
            return $"{Title}\t{PublishingDate}\t{Link}";
        }
    }
}
