/*
 * Lists news and corporate-event categories; most come in upcoming/recent pairs for splits,
 * dividends, mergers, IPOs and earnings.
 */
namespace ZalraVo.Terminal.Common.Miscellaneous
{
	public enum NewsType
	{
		LiveNews,
		LiveCryptoNews,
		ForexAnalytics,
		EconomicCalendar,
		CorpActions,
		UpcomingSplits,
		RecentSplits,
		UpcomingDividends,
		RecentDividends,
		UpcomingMergerAndAcquisitions,
		RecentMergerAndAcquisitions,
		UpcomingIpos,
		RecentIpos,
		UpcomingEarnings,
		RecentEarnings
	}
}
