/*
 * Binds a triangle's three corner points, each a time and a value, to an editor and writes every
 * edit through to the ITriangleParameters model. Values are shown and edited as text. Each string
 * is formatted from the model the first time it is read and then keeps exactly what was typed.
 * Only text that parses as a double with invariant culture updates the model, so a lone "-" leaves
 * that corner's previous value in place.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersTriangleTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        private string _value3Str;
        /// <summary>
        /// Null when the base Model is not an ITriangleParameters, since the cast uses as.
        /// </summary>
        public ITriangleParameters Properties => Model as ITriangleParameters;
        public ParametersTriangleTabViewModel(ITriangleParameters model) : base(model)
        {
        }

        public DateTime Time1
        {
            get => Properties.Time1;
            set
            {
                Properties.Time1 = value;
                RaisePropertyChanged(nameof(Time1));
            }
        }
        public string Value1Str
        {
            // The custom format "0." followed by 339 '#' writes at least one integer digit and
            // only the fractional digits needed: 0.5 gives "0.5" and 7 gives "7".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // Parsing uses the same invariant culture as the formatting, so a dot is always
                // the decimal separator. With NumberStyles.Any, "1,000" reads as 1000.
                if (double.TryParse(_value1Str, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedValue))
                {
                    Value1 = parsedValue;
                }
                RaisePropertyChanged(nameof(Value1Str));
            }
        }
        public double Value1
        {
            get => Properties.Value1;
            set
            {
                Properties.Value1 = value;
            }
        }

        public DateTime Time2
        {
            get => Properties.Time2;
            set
            {
                Properties.Time2 = value;
                RaisePropertyChanged(nameof(Time2));
            }
        }
        public string Value2Str
        {
            get => _value2Str ?? (_value2Str = Value2.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value2Str = value;
                if (double.TryParse(_value2Str, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedValue))
                {
                    Value2 = parsedValue;
                }
                RaisePropertyChanged(nameof(Value2Str));
            }
        }
        public double Value2
        {
            get => Properties.Value2;
            set
            {
                Properties.Value2 = value;
                RaisePropertyChanged(nameof(Value2));
            }
        }

        public DateTime Time3
        {
            get => Properties.Time3;
            set
            {
                Properties.Time3 = value;
                RaisePropertyChanged(nameof(Time3));
            }
        }
        public string Value3Str
        {
            // The third corner follows the same cache-then-parse pattern; its cached text is not
            // rebuilt from the model after the first read.
            get => _value3Str ?? (_value3Str = Value3.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value3Str = value;
                if (double.TryParse(_value3Str, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedValue))
                {
                    Value3 = parsedValue;
                }
                RaisePropertyChanged(nameof(Value3Str));
            }
        }
        public double Value3
        {
            get => Properties.Value3;
            set
            {
                Properties.Value3 = value;
                RaisePropertyChanged(nameof(Value3));
            }
        }
    }
}
