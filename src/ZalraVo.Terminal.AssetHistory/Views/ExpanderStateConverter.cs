/*
 * Decides whether a grid group row starts expanded by comparing the first space-delimited token of
 * its identifier with that of each saved expanded group. The answer is false when no list of
 * strings is supplied or the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public class ExpanderStateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var groupRow = values[0] as System.Windows.Data.CollectionViewGroup;
            if (!(values[1] is List<string> expandedGroups) || !expandedGroups.Any())
                return false;

            var identifier = AssetHistory.FormViewGroupIdentifier(groupRow, null);
            try
            {
                // Example: row identifier "42 Main" matches a saved "42 Old". A null identifier
                // throws here and falls back to an exact Contains check.
                var rowAssetId = identifier.Split(new[] { ' ' }, 2)[0];
                foreach (var id in expandedGroups)
                {
                    var expandedAssetId = id.Split(new[] { ' ' }, 2)[0];
                    if (rowAssetId == expandedAssetId)
                        return true;
                }

                return false;
            }
            catch (Exception)
            {
                return expandedGroups.Contains(identifier);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[2];
        }
    }
}
