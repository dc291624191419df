/*
 * Pairs a character with an integer position, with no further behavior.
 */
namespace Nevron.Nov.Internal
{
	internal struct CharPosition
	{
		public char Character;

		public int Position;

		public CharPosition(char character, int position)
		{
			this.Character = character;
			this.Position = position;
		}
	}
}
