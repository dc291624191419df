/*
 * Builds and rewrites news-feed request URLs and turns CryptoPanic items into RSS feed items with
 * HTML descriptions. ToRssFeedItem copies the item's fields and gets its description from
 * ToRssFeedItemDescription, which HTML-encodes the text and the image URL.
 * ToCryptoPanicUrlWithCulture uses ReplaceQueryStringParam to set or add the regions parameter.
 * The three Try…RequestUrl methods fill a URL template with the API address from AppInfoLoader,
 * and fail when that address is blank.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel;
namespace ZalraVo.Terminal.DataModel.Extensions;
using System;
using System.Globalization;
using System.Text;
using System.Web;

public static class NewsFeedLoaderExtensions
{
    public static string ToUrlWithCulture(this string url, string lang,string langParamName= "culture")
    {
        // Always joins with '&', so the url must already have a query. For example, "a?x=1" with
        // "en" gives "a?x=1&culture=en". The lang value is not escaped.
        return $"{url}&{langParamName}={lang}";
    }

    public static string ToCryptoPanicUrlWithCulture(this string url, string lang)
    {
        if (string.IsNullOrEmpty(url))
        {
            // Returns null for null or empty input, while ReplaceQueryStringParam would return an
            // empty string.
            return null;
        }
        return ReplaceQueryStringParam(url, "regions", lang);
    }

    public static RssFeedItem ToRssFeedItem(this CryptoPanicFeedItem cryptoPanicItem)
    {
        var rssFeed = new RssFeedItem();

        // A null item still produces an empty RssFeedItem, never null.
        if (cryptoPanicItem != null) 
        {
            rssFeed.Title = cryptoPanicItem.Title;
            rssFeed.Link = cryptoPanicItem.Url;
            rssFeed.Description = ToRssFeedItemDescription(cryptoPanicItem);
            DateTime publishDate;

            // A timestamp with no offset is read as UTC, and the result stays in UTC. If parsing
            // fails, PubDate keeps its default.
            if (DateTime.TryParse(cryptoPanicItem.Published_at, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out publishDate))
            {
                rssFeed.PubDate = publishDate;
            }

            // Falls back to Domain when Source or its Title is null.
            rssFeed.Author = cryptoPanicItem.Source?.Title ?? cryptoPanicItem.Domain;
            // The Guid is the Url with the Id appended directly, with no separator.
            rssFeed.Guid = cryptoPanicItem.Url + cryptoPanicItem.Id;
            rssFeed.Category = cryptoPanicItem.Kind;
        }

        return rssFeed;
    }

    public static string ToRssFeedItemDescription(this CryptoPanicFeedItem cryptoPanicItem) 
    {
        string description = string.Empty;

        // With metadata, the output is text followed by an image block, or the image alone, or the
        // encoded text alone. Without metadata, the Url is used.
        if (cryptoPanicItem.Metadata != null)
        {
            var descriptionImage = cryptoPanicItem.Metadata.Image;
            var descriptionText = cryptoPanicItem.Metadata.Description;

            if (!string.IsNullOrEmpty(descriptionImage))
            {
                string descriptionImageText = "<p><img alt='' src='" + HttpUtility.HtmlAttributeEncode(descriptionImage) + "' style='float: left; width: 400px; '></p>";

                if (!string.IsNullOrEmpty(descriptionText))
                {
                    StringBuilder descriptionBuilder = new StringBuilder();
                    descriptionBuilder.Append(HttpUtility.HtmlEncode(descriptionText));
                    descriptionBuilder.Append("<br/>");
                    descriptionBuilder.Append(descriptionImageText);
                    descriptionBuilder.Append("<br/>");

                    description = descriptionBuilder.ToString();
                }
                else
                {
                    description = descriptionImageText;
                }
            }
            else
            {
                description = HttpUtility.HtmlEncode(descriptionText);
            }
        }
        else
        {
            // Only absolute http or https URLs go into an href. Any other string is shown as
            // encoded text.
            if (IsHttpUrl(cryptoPanicItem.Url))
            {
                description = string.Format("<a href=\"{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(cryptoPanicItem.Url), HttpUtility.HtmlEncode(cryptoPanicItem.Url));
            }
            else
            {
                description = HttpUtility.HtmlEncode(cryptoPanicItem.Url);
            }
        }

        return description;
    }

    private static bool IsHttpUrl(string url)
    {
        return Uri.TryCreate(url, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    public static string ReplaceQueryStringParam(string currentPageUrl, string paramToReplace,  string newValue)
    {
        if (string.IsNullOrEmpty(currentPageUrl))
        {
            return string.Empty;
        }
        try
        {
            var baseUrl = currentPageUrl.IndexOf('?') >= 0 ? currentPageUrl.Substring(0, currentPageUrl.IndexOf('?')) : currentPageUrl;
            var query = currentPageUrl.IndexOf('?') >= 0 ? currentPageUrl.Substring(currentPageUrl.IndexOf('?')) : "";
            var queryCollection = HttpUtility.ParseQueryString(query);
            
            if (queryCollection[paramToReplace] != null)
            {
                queryCollection[paramToReplace] = newValue;
            }
            else
            {
                // A missing parameter is appended at the end of the query. The collection's
                // ToString then rebuilds and re-encodes the whole query.
                queryCollection.Add(paramToReplace, newValue);
            }

            return $"{baseUrl}?{queryCollection}";
        }
        catch
        {
            // On any exception, the input comes back unchanged.
            return currentPageUrl;
        }
    }

    public static string ToUrlWithoutPathAndQuery(this string url)
    {
        if (url == null)
        {
            return string.Empty;
        }
        
        try
        {
            var resUrl = new Uri(url);
            if (resUrl.PathAndQuery == "/")
            {
                return resUrl.GetLeftPart(UriPartial.Authority);
            }
            return url.Replace(resUrl.PathAndQuery, "");
        }
        catch
        {
            // An invalid or relative URL makes the Uri constructor throw, which gives an empty
            // string.
            return string.Empty;
        }
    }

    public static string GetQueryParameter(this string url, string parameterName)
    {
        if (url == null)
        {
            return string.Empty;
        }

        try
        {
            var resUrl = new Uri(url);
            // Get returns null when the parameter is absent, so callers may see either null or an
            // empty string.
            return HttpUtility.ParseQueryString(resUrl.Query).Get(parameterName);
        }
        catch
        {
            return string.Empty;
        }
    }

    public static bool TryGetLiveNewsRequestUrl(out string newsRequestUrl)
    {
        // The {0} placeholder fills both the host and the domainName parameter with the same API
        // address.
        var fmtStrNewsUrl = "https://{0}/Article/Collection?articleTypeName=LiveNews&pageSize=25&domainName={0}";
        return TryGetNewsRequestUrl(fmtStrNewsUrl, out newsRequestUrl);
    }

    public static bool TryGetLiveCryptoRequestUrl(out string newsRequestUrl)
    {
        var fmtStrCryptoUrl = "https://{0}/Article/Collection?articleTypeName=LiveCryptoNews&pageSize=25&domainName={0}";
        return TryGetNewsRequestUrl(fmtStrCryptoUrl, out newsRequestUrl);
    }

    public static bool TryGetForexAnalyticsRequestUrl(out string newsRequestUrl)
    {
        var fmtStrForexAnalyticsUrl = "https://{0}/Article/Collection?articleTypeName=Analytics&pageSize=25&domainName={0}";
        return TryGetNewsRequestUrl(fmtStrForexAnalyticsUrl, out newsRequestUrl);
    }

    private static bool TryGetNewsRequestUrl(string fmtStrNewsUrl, out string newsRequestUrl)
    {
        var apiAddress = Settings.Configs.AppInfoLoader.Instance.ApiAddress;

        // A whitespace-only address counts as missing. In that case the out value is null and the
        // method returns false.
        if(!string.IsNullOrWhiteSpace(apiAddress))
        {
            newsRequestUrl = string.Format(fmtStrNewsUrl, apiAddress);
            return true;
        }
        
        newsRequestUrl = null;
        return false;
    }
}
