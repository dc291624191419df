/*
 * Sorts quotes-grid rows by reading the sort property from each row through reflection, once per
 * comparison, and breaks ties on symbol name. The direction is applied by negating the finished
 * result, so the name tie-break flips with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;

namespace ZalraVo.Terminal.SymbolsGrid
{
    /// <summary>
    /// Orders rows by the row property a column sorts on (its SortMemberPath). Missing values
    /// (null, NaN) come first when ascending and last when descending; rows with equal values
    /// are ordered by symbol name.
    /// </summary>
    public class SymbolsItemComparer : IComparer<SymbolsItemViewModel>
    {
        private readonly PropertyInfo _property;
        private readonly ListSortDirection _direction;

        public SymbolsItemComparer(string sortMemberPath, ListSortDirection direction)
        {
            // GetProperty gives null for an empty or unknown path; every pair then ties on value
            // and rows fall back to symbol-name order.
            _property = string.IsNullOrEmpty(sortMemberPath) ? null : typeof(SymbolsItemViewModel).GetProperty(sortMemberPath);
            _direction = direction;
        }

        public int Compare(SymbolsItemViewModel x, SymbolsItemViewModel y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            // Null rows return before the direction is applied, so they stay first in both
            // directions.
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            int result = _property == null ? 0 : CompareValues(_property.GetValue(x), _property.GetValue(y));
            if (result == 0)
                result = string.Compare(x.SymbolName, y.SymbolName, StringComparison.OrdinalIgnoreCase);

            return _direction == ListSortDirection.Descending ? -result : result;
        }

        private static int CompareValues(object x, object y)
        {
            bool xMissing = x == null || (x is double dx && double.IsNaN(dx));
            bool yMissing = y == null || (y is double dy && double.IsNaN(dy));
            // Two missing values tie, e.g. NaN against null, leaving the symbol name to decide.
            if (xMissing || yMissing)
                return xMissing == yMissing ? 0 : (xMissing ? -1 : 1);

            if (x is string sx)
                return string.Compare(sx, y as string, StringComparison.OrdinalIgnoreCase);

            // Values that are not IComparable tie, leaving their order to the symbol name.
            return x is IComparable cx ? cx.CompareTo(y) : 0;
        }
    }
}
