/*
 * Integer quote-frequency priorities whose values are not contiguous: -1, 0, 1, then 10.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public static class QuoteFrequencyPriorities
	{
		public const int Realtime = -1;
		public const int TwicePerSecond = 0;
		public const int OncePerSecond = 1;
		public const int Indicative = 10;
	}
}
