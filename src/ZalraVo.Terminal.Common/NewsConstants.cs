/*
 * Holds constant request addresses, item limits and date and time format patterns for news and
 * calendar feeds.
 */
namespace ZalraVo.Terminal.Common;

public static class NewsConstants
{
    /// <summary>
    /// {0} appears twice in each of the three format strings, so string.Format with one argument
    /// fills both the host and domainName with the same value.
    /// </summary>
    public const string FmtStrLiveNewsUrl = "https://{0}/Article/Collection?articleTypeName=LiveNews&pageSize=25&domainName={0}";
    public const string FmtStrLiveCryptoNewsUrl = "https://{0}/Article/Collection?articleTypeName=LiveCryptoNews&pageSize=25&domainName={0}";
    public const string FmtStrForexAnalyticsUrl = "https://{0}/Article/Collection?articleTypeName=Analytics&pageSize=25&domainName={0}";
    
    public const string LiveCryptoPanicNewsUrl = "https://cryptopanic.com/api/posts/?public=true";
    public const string EconomicCalendarUrl = "https://calendar.fxstreet.com/EventDateWidget/GetMini?showcountryname=false&showcurrencyname=true&isfree=false&css=mini&timezone=UTC&pastevents=5&hoursbefore=24&columns=date,time,country,countrycurrency,event,consensus,previous,volatility,actual&_=1528371542825";
    
    public const int MaxEconomicCalendarItemsCount = 100;
    public const int MaxCryptoPanicFeedItemsCount = 100;

    /// <summary>
    /// The first pattern gives the full weekday name, abbreviated month and two-digit day.
    /// DateFormat2 puts the day before the month, DateFormat3 adds a four-digit year, and
    /// TimeFormat uses a 24-hour clock.
    /// </summary>
    public const string DateFormat = "dddd, MMM dd";
    public const string DateFormat2 = "dddd, dd MMM";
    public const string DateFormat3 = "dddd, MMM dd yyyy";
    public const string TimeFormat = "HH:mm";
    public const string Time24hStr = "24";
}
