using System;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// Shows one news article: its title, date and author, and its text with the markup taken
    /// out. With addLink the address of the full article is shown under the text.
    /// </summary>
    public partial class NewsReaderDialog : Window
    {
        private readonly bool _addLink;

        public NewsReaderDialog(RssFeedItem rssFeedItem, bool addLink)
        {
            InitializeComponent();
            _addLink = addLink;
            UpdateRssFeedItem(rssFeedItem);
        }

        public void UpdateRssFeedItem(RssFeedItem rssFeedItem)
        {
            Title = rssFeedItem?.Title;
            TitleText.Text = rssFeedItem?.Title;
            InfoText.Text = rssFeedItem == null ? null
                : string.IsNullOrEmpty(rssFeedItem.Author) ? rssFeedItem.PubDate.ToString(TimeCommon.DateTimeOutputFormat)
                : $"{rssFeedItem.PubDate.ToString(TimeCommon.DateTimeOutputFormat)}, {rssFeedItem.Author}";
            // Feeds send their text as HTML: tags are dropped and entities decoded.
            DescriptionText.Text = WebUtility.HtmlDecode(Regex.Replace(rssFeedItem?.Description ?? string.Empty, "<[^>]*>", string.Empty)).Trim();

            Uri uri = null;
            var hasLink = _addLink && Uri.TryCreate(rssFeedItem?.Link, UriKind.Absolute, out uri);
            LinkText.Visibility = hasLink ? Visibility.Visible : Visibility.Collapsed;
            Link.NavigateUri = hasLink ? uri : null;
            LinkRun.Text = hasLink ? rssFeedItem.Link : null;
        }

        private void Link_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                }
                catch
                {}
            }
            e.Handled = true;
        }
    }
}
