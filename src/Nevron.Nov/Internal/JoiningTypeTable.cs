/*
 * Builds a RangeLookupTable of JoiningType values from static integer arrays. Build hands back a
 * list of arrays and a parallel list of values, where the array at each index belongs with the
 * value at the same index. The constructor passes both lists to FillTable, with ynn as the third
 * argument. Instance builds the table on first access and returns that same object afterwards.
 */
namespace Nevron.Nov.Internal
{
	internal class JoiningTypeTable : RangeLookupTable<JoiningType>
	{
		/// <summary>
		/// Cached table returned by Instance; it stays null until the first access.
		/// </summary>
		private static JoiningTypeTable instance;

		public JoiningTypeTable ()
		{
			// Build fills both lists in step, one array and one value at a time, so an index in
			// one list refers to the matching entry in the other.
			Build (out Nevron.Nov.DataStructures.NList<int[]> characterRanges, out Nevron.Nov.DataStructures.NList<JoiningType> scriptCodes);
			// ynn is also the value that Build pairs with noJoiningGroupRanges.
			FillTable (characterRanges, scriptCodes, JoiningType.ynn);
		}

		public static JoiningTypeTable Instance
		{
			get
			{
				// The first call runs Build and FillTable through the constructor; later calls
				// skip that work and return the cached object.
				if (instance == null)
				{
					instance = new JoiningTypeTable ();
				}

				return instance;
			}
		}

		/// <summary>
		/// Each step adds one array and its value, so ranges and values always end up the same
		/// length. Adding an array without its value, or the other way round, would shift every
		/// later pairing by one. The lists are new on each call, but the arrays they hold are the
		/// shared static fields themselves, so editing an array's contents changes what every later
		/// build sees.
		/// </summary>
		public override void Build (out Nevron.Nov.DataStructures.NList<int[]> ranges, out Nevron.Nov.DataStructures.NList<JoiningType> values)
		{
			ranges = new Nevron.Nov.DataStructures.NList<int[]> ();
			values = new Nevron.Nov.DataStructures.NList<JoiningType> ();
			// noJoiningGroupRanges and ynn come first; the rest follow in the same order as the
			// field declarations below.
			ranges.Add (noJoiningGroupRanges);
			values.Add (JoiningType.ynn);
			ranges.Add (yehRanges);
			values.Add (JoiningType.won);
			ranges.Add (alefRanges);
			values.Add (JoiningType.xmn);
			ranges.Add (wawRanges);
			values.Add (JoiningType.von);
			ranges.Add (behRanges);
			values.Add (JoiningType.ymn);
			ranges.Add (tehMarbutaRanges);
			values.Add (JoiningType.ron);
			ranges.Add (hahRanges);
			values.Add (JoiningType.lnn);
			ranges.Add (dalRanges);
			values.Add (JoiningType.cnn);
			ranges.Add (rehRanges);
			values.Add (JoiningType.gon);
			ranges.Add (seenRanges);
			values.Add (JoiningType.kon);
			ranges.Add (sadRanges);
			values.Add (JoiningType.ion);
			ranges.Add (tahRanges);
			values.Add (JoiningType.pon);
			ranges.Add (ainRanges);
			values.Add (JoiningType.vmn);
			ranges.Add (gafRanges);
			values.Add (JoiningType.jnn);
			ranges.Add (farsiYehRanges);
			values.Add (JoiningType.fnn);
			ranges.Add (fehRanges);
			values.Add (JoiningType.hnn);
			ranges.Add (qafRanges);
			values.Add (JoiningType.eon);
			ranges.Add (kafRanges);
			values.Add (JoiningType.qnn);
			ranges.Add (lamRanges);
			values.Add (JoiningType.unn);
			ranges.Add (meemRanges);
			values.Add (JoiningType.wnn);
			ranges.Add (noonRanges);
			values.Add (JoiningType.aon);
			ranges.Add (hehRanges);
			values.Add (JoiningType.nnn);
			ranges.Add (swashKafRanges);
			values.Add (JoiningType.non);
			ranges.Add (nyaRanges);
			values.Add (JoiningType.con);
			ranges.Add (knottedHehRanges);
			values.Add (JoiningType.tnn);
			ranges.Add (hehGoalRanges);
			values.Add (JoiningType.onn);
			ranges.Add (tehMarbutaGoalRanges);
			values.Add (JoiningType.son);
			ranges.Add (yehWithTailRanges);
			values.Add (JoiningType.yon);
			ranges.Add (yehBarreeRanges);
			values.Add (JoiningType.xon);
			ranges.Add (alaphRanges);
			values.Add (JoiningType.wmn);
			ranges.Add (bethRanges);
			values.Add (JoiningType.ann);
			ranges.Add (gamalRanges);
			values.Add (JoiningType.knn);
			ranges.Add (dalathRishRanges);
			values.Add (JoiningType.dnn);
			ranges.Add (heRanges);
			values.Add (JoiningType.mnn);
			ranges.Add (syriacWawRanges);
			values.Add (JoiningType.oon);
			ranges.Add (zainRanges);
			values.Add (JoiningType.cpn);
			ranges.Add (hethRanges);
			values.Add (JoiningType.pnn);
			ranges.Add (tethRanges);
			values.Add (JoiningType.uon);
			ranges.Add (yudhRanges);
			values.Add (JoiningType.apn);
			ranges.Add (yudhHeRanges);
			values.Add (JoiningType.bpn);
			ranges.Add (kaphRanges);
			values.Add (JoiningType.rnn);
			ranges.Add (lamadhRanges);
			values.Add (JoiningType.vnn);
			ranges.Add (mimRanges);
			values.Add (JoiningType.xnn);
			ranges.Add (nunRanges);
			values.Add (JoiningType.bon);
			ranges.Add (semkathRanges);
			values.Add (JoiningType.lon);
			ranges.Add (finalSemkathRanges);
			values.Add (JoiningType.inn);
			ranges.Add (eRanges);
			values.Add (JoiningType.enn);
			ranges.Add (peRanges);
			values.Add (JoiningType.don);
			ranges.Add (reversedPeRanges);
			values.Add (JoiningType.hon);
			ranges.Add (sadheRanges);
			values.Add (JoiningType.jon);
			ranges.Add (qaphRanges);
			values.Add (JoiningType.fon);
			ranges.Add (shinRanges);
			values.Add (JoiningType.mon);
			ranges.Add (tawRanges);
			values.Add (JoiningType.qon);
			ranges.Add (zhainRanges);
			values.Add (JoiningType.dpn);
			ranges.Add (khaphRanges);
			values.Add (JoiningType.snn);
			ranges.Add (feRanges);
			values.Add (JoiningType.gnn);
			ranges.Add (burushaskiYehBarreeRanges);
			values.Add (JoiningType.bnn);
		}
		/// <summary>
		/// Each array lists numbers in pairs, and in every array here the second number of each
		/// pair is 1. The numbers in this array also occur in ShapeFormTable, spread over its
		/// nonJoiningRanges, dualJoiningRanges and joinCausingRanges. Static initializers run
		/// before the first instance is built, so Build never reads these fields as null.
		/// </summary>
		private static int[] noJoiningGroupRanges = new int[] { 1536, 1, 1537, 1, 1538, 1, 1539, 1, 1544, 1, 1547, 1, 1569, 1, 1600, 1, 1652, 1, 1757, 1, 1994, 1, 1995, 1, 1996, 1, 1997, 1, 1998, 1, 1999, 1, 2000, 1, 2001, 1, 2002, 1, 2003, 1, 2004, 1, 2005, 1, 2006, 1, 2007, 1, 2008, 1, 2009, 1, 2010, 1, 2011, 1, 2012, 1, 2013, 1, 2014, 1, 2015, 1, 2016, 1, 2017, 1, 2018, 1, 2019, 1, 2020, 1, 2021, 1, 2022, 1, 2023, 1, 2024, 1, 2025, 1, 2026, 1, 2042, 1, 8204, 1, 8205, 1 };
		/// <summary>
		/// Every number in this array also appears in ShapeFormTable.dualJoiningRanges.
		/// </summary>
		private static int[] yehRanges = new int[] { 1568, 1, 1574, 1, 1609, 1, 1610, 1, 1656, 1, 1744, 1, 1745, 1, 1911, 1 };
		/// <summary>
		/// Every number in this array also appears in ShapeFormTable.rightJoiningRanges.
		/// </summary>
		private static int[] alefRanges = new int[] { 1570, 1, 1571, 1, 1573, 1, 1575, 1, 1649, 1, 1650, 1, 1651, 1, 1653, 1, 1907, 1, 1908, 1 };
		private static int[] wawRanges = new int[] { 1572, 1, 1608, 1, 1654, 1, 1655, 1, 1732, 1, 1733, 1, 1734, 1, 1735, 1, 1736, 1, 1737, 1, 1738, 1, 1739, 1, 1743, 1, 1912, 1, 1913, 1 };
		private static int[] behRanges = new int[] { 1576, 1, 1578, 1, 1579, 1, 1646, 1, 1657, 1, 1658, 1, 1659, 1, 1660, 1, 1661, 1, 1662, 1, 1663, 1, 1664, 1, 1872, 1, 1873, 1, 1874, 1, 1875, 1, 1876, 1, 1877, 1, 1878, 1 };
		private static int[] tehMarbutaRanges = new int[] { 1577, 1, 1728, 1, 1749, 1 };
		private static int[] hahRanges = new int[] { 1580, 1, 1581, 1, 1582, 1, 1665, 1, 1666, 1, 1667, 1, 1668, 1, 1669, 1, 1670, 1, 1671, 1, 1727, 1, 1879, 1, 1880, 1, 1902, 1, 1903, 1, 1906, 1, 1916, 1 };
		private static int[] dalRanges = new int[] { 1583, 1, 1584, 1, 1672, 1, 1673, 1, 1674, 1, 1675, 1, 1676, 1, 1677, 1, 1678, 1, 1679, 1, 1680, 1, 1774, 1, 1881, 1, 1882, 1 };
		private static int[] rehRanges = new int[] { 1585, 1, 1586, 1, 1681, 1, 1682, 1, 1683, 1, 1684, 1, 1685, 1, 1686, 1, 1687, 1, 1688, 1, 1689, 1, 1775, 1, 1883, 1, 1899, 1, 1900, 1, 1905, 1 };
		private static int[] seenRanges = new int[] { 1587, 1, 1588, 1, 1690, 1, 1691, 1, 1692, 1, 1786, 1, 1884, 1, 1901, 1, 1904, 1, 1917, 1, 1918, 1 };
		private static int[] sadRanges = new int[] { 1589, 1, 1590, 1, 1693, 1, 1694, 1, 1787, 1 };
		private static int[] tahRanges = new int[] { 1591, 1, 1592, 1, 1695, 1 };
		private static int[] ainRanges = new int[] { 1593, 1, 1594, 1, 1696, 1, 1788, 1, 1885, 1, 1886, 1, 1887, 1 };
		private static int[] gafRanges = new int[] { 1595, 1, 1596, 1, 1705, 1, 1707, 1, 1711, 1, 1712, 1, 1713, 1, 1714, 1, 1715, 1, 1716, 1, 1890, 1, 1891, 1, 1892, 1 };
		private static int[] farsiYehRanges = new int[] { 1597, 1, 1598, 1, 1599, 1, 1740, 1, 1742, 1, 1909, 1, 1910, 1 };
		private static int[] fehRanges = new int[] { 1601, 1, 1697, 1, 1698, 1, 1699, 1, 1700, 1, 1701, 1, 1702, 1, 1888, 1, 1889, 1 };
		private static int[] qafRanges = new int[] { 1602, 1, 1647, 1, 1703, 1, 1704, 1 };
		private static int[] kafRanges = new int[] { 1603, 1, 1708, 1, 1709, 1, 1710, 1, 1919, 1 };
		private static int[] lamRanges = new int[] { 1604, 1, 1717, 1, 1718, 1, 1719, 1, 1720, 1, 1898, 1 };
		private static int[] meemRanges = new int[] { 1605, 1, 1893, 1, 1894, 1 };
		private static int[] noonRanges = new int[] { 1606, 1, 1721, 1, 1722, 1, 1723, 1, 1724, 1, 1895, 1, 1896, 1, 1897, 1 };
		/// <summary>
		/// From hehRanges to the end, each array holds between one and four pairs, most of them a
		/// single pair.
		/// </summary>
		private static int[] hehRanges = new int[] { 1607, 1 };
		private static int[] swashKafRanges = new int[] { 1706, 1 };
		private static int[] nyaRanges = new int[] { 1725, 1 };
		private static int[] knottedHehRanges = new int[] { 1726, 1, 1791, 1 };
		private static int[] hehGoalRanges = new int[] { 1729, 1, 1730, 1 };
		private static int[] tehMarbutaGoalRanges = new int[] { 1731, 1 };
		private static int[] yehWithTailRanges = new int[] { 1741, 1 };
		private static int[] yehBarreeRanges = new int[] { 1746, 1, 1747, 1 };
		/// <summary>
		/// alaphRanges through burushaskiYehBarreeRanges are paired in Build with their values in
		/// the same order as they are declared here.
		/// </summary>
		private static int[] alaphRanges = new int[] { 1808, 1 };
		private static int[] bethRanges = new int[] { 1810, 1, 1837, 1 };
		private static int[] gamalRanges = new int[] { 1811, 1, 1812, 1, 1838, 1 };
		private static int[] dalathRishRanges = new int[] { 1813, 1, 1814, 1, 1834, 1, 1839, 1 };
		private static int[] heRanges = new int[] { 1815, 1 };
		private static int[] syriacWawRanges = new int[] { 1816, 1 };
		private static int[] zainRanges = new int[] { 1817, 1 };
		private static int[] hethRanges = new int[] { 1818, 1 };
		private static int[] tethRanges = new int[] { 1819, 1, 1820, 1 };
		private static int[] yudhRanges = new int[] { 1821, 1 };
		private static int[] yudhHeRanges = new int[] { 1822, 1 };
		private static int[] kaphRanges = new int[] { 1823, 1 };
		private static int[] lamadhRanges = new int[] { 1824, 1 };
		private static int[] mimRanges = new int[] { 1825, 1 };
		private static int[] nunRanges = new int[] { 1826, 1 };
		private static int[] semkathRanges = new int[] { 1827, 1 };
		private static int[] finalSemkathRanges = new int[] { 1828, 1 };
		private static int[] eRanges = new int[] { 1829, 1 };
		private static int[] peRanges = new int[] { 1830, 1 };
		private static int[] reversedPeRanges = new int[] { 1831, 1 };
		private static int[] sadheRanges = new int[] { 1832, 1 };
		private static int[] qaphRanges = new int[] { 1833, 1 };
		private static int[] shinRanges = new int[] { 1835, 1 };
		private static int[] tawRanges = new int[] { 1836, 1 };
		private static int[] zhainRanges = new int[] { 1869, 1 };
		private static int[] khaphRanges = new int[] { 1870, 1 };
		private static int[] feRanges = new int[] { 1871, 1 };
		private static int[] burushaskiYehBarreeRanges = new int[] { 1914, 1, 1915, 1 };
	}
}
