/*
 * Builds a RangeLookupTable of ShiftFlags values from four static integer arrays, which the
 * constructor passes to FillTable with Value6 as the third argument. OnBuilt then resolves every
 * entry left at Value6 using the category table in UnicodeData.qwm: entries whose category is bwo,
 * dwo or wwo become Value4, and every other Value6 entry becomes Value5. Once that loop finishes,
 * no entry holds Value6. Instance builds the table on first access and returns that same object
 * afterwards.
 */
namespace Nevron.Nov.Internal
{
	internal class ShapeFormTable : RangeLookupTable<ShiftFlags>
	{
		private static ShapeFormTable instance;

		public ShapeFormTable ()
		{
			Build (out Nevron.Nov.DataStructures.NList<int[]> characterRanges, out Nevron.Nov.DataStructures.NList<ShiftFlags> joiningTypes);
			// Value6 marks entries that are resolved later, in OnBuilt.
			FillTable (characterRanges, joiningTypes, ShiftFlags.Value6);
		}

		protected override void OnBuilt ()
		{
			// The table is changed in place. categories is read at the same index, so it must have
			// at least as many entries as Table.
			ShiftFlags[] joiningTypes = Table;
			CharCategory[] categories = UnicodeData.qwm.Table;
			int count = joiningTypes.Length;
			for (int i = 0; i < count; i++)
			{
				// Only Value6 entries are rewritten; entries set from the four arrays keep their
				// values.
				if (joiningTypes[i] == ShiftFlags.Value6)
				{
					CharCategory category = categories[i];
					switch (category)
					{
						case CharCategory.bwo:
						case CharCategory.dwo:
						case CharCategory.wwo:
							{
								joiningTypes[i] = ShiftFlags.Value4;
								break;
							}

						default:
							{
								joiningTypes[i] = ShiftFlags.Value5;
								break;
							}
					}
				}
			}
		}

		public static ShapeFormTable Instance
		{
			get
			{
				if (instance == null)
				{
					// The first call runs Build and FillTable through the constructor; later calls
					// return the cached object.
					instance = new ShapeFormTable ();
				}

				return instance;
			}
		}

		public override void Build (out Nevron.Nov.DataStructures.NList<int[]> ranges, out Nevron.Nov.DataStructures.NList<ShiftFlags> values)
		{
			ranges = new Nevron.Nov.DataStructures.NList<int[]> ();
			values = new Nevron.Nov.DataStructures.NList<ShiftFlags> ();
			// nonJoiningRanges is paired with Value5, the same value OnBuilt gives to unresolved
			// entries outside the bwo, dwo and wwo categories.
			ranges.Add (nonJoiningRanges);
			values.Add (ShiftFlags.Value5);
			ranges.Add (dualJoiningRanges);
			values.Add (ShiftFlags.Value1);
			ranges.Add (rightJoiningRanges);
			values.Add (ShiftFlags.Value3);
			// The two lists are kept the same length: the array at each index goes with the value
			// at the same index.
			ranges.Add (joinCausingRanges);
			values.Add (ShiftFlags.Value0);
		}
		/// <summary>
		/// The four arrays list numbers in pairs, with 1 as the second number of each pair.
		/// joinCausingRanges holds only three pairs.
		/// </summary>
		private static int[] nonJoiningRanges = new int[] { 1536, 1, 1537, 1, 1538, 1, 1539, 1, 1544, 1, 1547, 1, 1569, 1, 1652, 1, 1757, 1, 8204, 1 };
		private static int[] dualJoiningRanges = new int[] { 1568, 1, 1574, 1, 1576, 1, 1578, 1, 1579, 1, 1580, 1, 1581, 1, 1582, 1, 1587, 1, 1588, 1, 1589, 1, 1590, 1, 1591, 1, 1592, 1, 1593, 1, 1594, 1, 1595, 1, 1596, 1, 1597, 1, 1598, 1, 1599, 1, 1601, 1, 1602, 1, 1603, 1, 1604, 1, 1605, 1, 1606, 1, 1607, 1, 1609, 1, 1610, 1, 1646, 1, 1647, 1, 1656, 1, 1657, 1, 1658, 1, 1659, 1, 1660, 1, 1661, 1, 1662, 1, 1663, 1, 1664, 1, 1665, 1, 1666, 1, 1667, 1, 1668, 1, 1669, 1, 1670, 1, 1671, 1, 1690, 1, 1691, 1, 1692, 1, 1693, 1, 1694, 1, 1695, 1, 1696, 1, 1697, 1, 1698, 1, 1699, 1, 1700, 1, 1701, 1, 1702, 1, 1703, 1, 1704, 1, 1705, 1, 1706, 1, 1707, 1, 1708, 1, 1709, 1, 1710, 1, 1711, 1, 1712, 1, 1713, 1, 1714, 1, 1715, 1, 1716, 1, 1717, 1, 1718, 1, 1719, 1, 1720, 1, 1721, 1, 1722, 1, 1723, 1, 1724, 1, 1725, 1, 1726, 1, 1727, 1, 1729, 1, 1730, 1, 1740, 1, 1742, 1, 1744, 1, 1745, 1, 1786, 1, 1787, 1, 1788, 1, 1791, 1, 1810, 1, 1811, 1, 1812, 1, 1818, 1, 1819, 1, 1820, 1, 1821, 1, 1823, 1, 1824, 1, 1825, 1, 1826, 1, 1827, 1, 1828, 1, 1829, 1, 1830, 1, 1831, 1, 1833, 1, 1835, 1, 1837, 1, 1838, 1, 1870, 1, 1871, 1, 1872, 1, 1873, 1, 1874, 1, 1875, 1, 1876, 1, 1877, 1, 1878, 1, 1879, 1, 1880, 1, 1884, 1, 1885, 1, 1886, 1, 1887, 1, 1888, 1, 1889, 1, 1890, 1, 1891, 1, 1892, 1, 1893, 1, 1894, 1, 1895, 1, 1896, 1, 1897, 1, 1898, 1, 1901, 1, 1902, 1, 1903, 1, 1904, 1, 1906, 1, 1909, 1, 1910, 1, 1911, 1, 1914, 1, 1915, 1, 1916, 1, 1917, 1, 1918, 1, 1919, 1, 1994, 1, 1995, 1, 1996, 1, 1997, 1, 1998, 1, 1999, 1, 2000, 1, 2001, 1, 2002, 1, 2003, 1, 2004, 1, 2005, 1, 2006, 1, 2007, 1, 2008, 1, 2009, 1, 2010, 1, 2011, 1, 2012, 1, 2013, 1, 2014, 1, 2015, 1, 2016, 1, 2017, 1, 2018, 1, 2019, 1, 2020, 1, 2021, 1, 2022, 1, 2023, 1, 2024, 1, 2025, 1, 2026, 1 };
		private static int[] rightJoiningRanges = new int[] { 1570, 1, 1571, 1, 1572, 1, 1573, 1, 1575, 1, 1577, 1, 1583, 1, 1584, 1, 1585, 1, 1586, 1, 1608, 1, 1649, 1, 1650, 1, 1651, 1, 1653, 1, 1654, 1, 1655, 1, 1672, 1, 1673, 1, 1674, 1, 1675, 1, 1676, 1, 1677, 1, 1678, 1, 1679, 1, 1680, 1, 1681, 1, 1682, 1, 1683, 1, 1684, 1, 1685, 1, 1686, 1, 1687, 1, 1688, 1, 1689, 1, 1728, 1, 1731, 1, 1732, 1, 1733, 1, 1734, 1, 1735, 1, 1736, 1, 1737, 1, 1738, 1, 1739, 1, 1741, 1, 1743, 1, 1746, 1, 1747, 1, 1749, 1, 1774, 1, 1775, 1, 1808, 1, 1813, 1, 1814, 1, 1815, 1, 1816, 1, 1817, 1, 1822, 1, 1832, 1, 1834, 1, 1836, 1, 1839, 1, 1869, 1, 1881, 1, 1882, 1, 1883, 1, 1899, 1, 1900, 1, 1905, 1, 1907, 1, 1908, 1, 1912, 1, 1913, 1 };
		private static int[] joinCausingRanges = new int[] { 1600, 1, 2042, 1, 8205, 1 };
	}
}
