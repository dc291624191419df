/*
 * Exposes one character, Glyph, that callers can both read and replace.
 */
namespace Nevron.Nov.Internal
{
	internal interface ISymbol
	{
		char Glyph
		{
			get;
			set;
		}
	}
}
