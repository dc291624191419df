/*
 * Values equal their ordinals, 0 through 31, which is exactly the range of distinct shift counts
 * on a 32-bit integer.
 */
namespace Nevron.Nov.Internal
{
	internal enum BitIndex
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6,
		Value7 = 7,
		Value8 = 8,
		Value9 = 9,
		Value10 = 10,
		Value11 = 11,
		Value12 = 12,
		Value13 = 13,
		Value14 = 14,
		Value15 = 15,
		Value16 = 16,
		Value17 = 17,
		Value18 = 18,
		Value19 = 19,
		Value20 = 20,
		Value21 = 21,
		Value22 = 22,
		Value23 = 23,
		Value24 = 24,
		Value25 = 25,
		Value26 = 26,
		Value27 = 27,
		Value28 = 28,
		Value29 = 29,
		Value30 = 30,
		Value31 = 31
	}
}
