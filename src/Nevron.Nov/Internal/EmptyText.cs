/*
 * Discards the given text and always yields an empty string.
 */
#pragma warning disable 1634, 1691
namespace Nevron.Nov.Internal
{
	internal static class EmptyText
	{
		public static string Blank(string text)
		{
			return string.Empty;
		}
	}
}
#pragma warning restore 1634, 1691
