/*
 * Value type of three public int fields, all zero by default.
 */
namespace Nevron.Nov.Internal
{
	internal struct Triple
	{
		public int Primary;

		public int Secondary;

		public int Tertiary;
	}
}
