/*
 * Holds one name and value pair with a PropertyRowType for display; the type defaults to String
 * and drives the template selector.
 */
using System;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class PropertyRow
    {
        public PropertyRow(string name, string value, PropertyRowType type = PropertyRowType.String)
        {
            Name = name;
            Value = value;
            PropertyType = type;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public PropertyRowType PropertyType { get; set; }
    }
}
