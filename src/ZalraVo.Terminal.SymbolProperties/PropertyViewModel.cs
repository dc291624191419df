/*
 * Wraps one named property value for display. Its PropType is fixed once in the constructor from
 * the runtime type of the value, so a template selector can pick a cell template. A unit, when
 * given, turns Value into a string while Type still follows the original value.
 */
using System;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using Controls = System.Windows.Controls;


namespace ZalraVo.Terminal.SymbolProperties
{
    public class PropertyViewModel
    {
        #region Enums

        public enum PropType
        {
            Number,
            Enumeration,
            String,
            Boolean,
            Color,
            DateTime,
            SymbolName,
            Unknown
        }

        #endregion

        #region Properties
        public string Name { get; private set; }
        public object Value { get; private set; }
        public PropType Type { get; private set; }
        public ImageSource Icon { get; private set; }
        #endregion

        #region CTOR
        public PropertyViewModel(string name, object value, string unit = null, ImageSource icon = null)
        {
            this.Name = name;
            this.Icon = icon;

            // A null value shows as an empty cell, and any unit is ignored.
            if (value == null)
            {
                this.Type = PropType.Unknown;
                this.Value = string.Empty;
            }
            else
            {
                this.Value = value;

                if (!string.IsNullOrEmpty(unit))
                {
                    // Example: value 100 with unit "USD" becomes the string "100 USD", but Type is
                    // still decided below from the int, so it stays Number.
                    this.Value = this.Value?.ToString() + " " + unit;
                }

                // Checks run in order, and any type not listed here, such as int, double or
                // decimal, falls through to Number.
                if (value.GetType().IsEnum)
                    this.Type = PropType.Enumeration;
                else if (value.GetType() == typeof(string))
                    this.Type = PropType.String;
                else if (value.GetType() == typeof(bool))
                    this.Type = PropType.Boolean;
                else if (value.GetType() == typeof(Color))
                    this.Type = PropType.Color;
                else if (value.GetType() == typeof(DateTime))
                    this.Type = PropType.DateTime;
                else if (value.GetType() == typeof(SymbolNameInfo))
                    this.Type = PropType.SymbolName;
                else
                    this.Type = PropType.Number;
            }
        }

        public void UpdateAssetLogos()
        {
            // With a unit appended, Value is a string, so the is-check keeps the cast from
            // failing.
            if (Type == PropType.SymbolName && Value is SymbolNameInfo)
            {
                ((SymbolNameInfo)Value).UpdateAssetLogos();
            }
        }
        #endregion
    }
}
