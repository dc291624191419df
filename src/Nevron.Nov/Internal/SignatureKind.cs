/*
 * Twenty distinct unsigned 32-bit constants that are neither sequential nor single bits; none is
 * zero, so default(SignatureKind) matches no member.
 */
namespace Nevron.Nov.Internal
{
	internal enum SignatureKind : uint
	{
		Value0 = 1668112752u,
		Value1 = 1668707360u,
		Value2 = 1718642541u,
		Value3 = 1735162214u,
		Value4 = 1751474532u,
		Value5 = 1751672161u,
		Value6 = 1752003704u,
		Value7 = 1986884728u,
		Value8 = 1986553185u,
		Value9 = 1819239265u,
		Value10 = 1835104368u,
		Value11 = 1851878757u,
		Value12 = 1886545264u,
		Value13 = 1953784678u,
		Value14 = 1869819698u,
		Value15 = 1801810542u,
		Value16 = 1886352244u,
		Value17 = 1735421811u,
		Value18 = 1735619938u,
		Value19 = 1734632806u
	}
}
