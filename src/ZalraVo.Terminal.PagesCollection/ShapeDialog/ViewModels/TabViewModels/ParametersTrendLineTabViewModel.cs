/*
 * Binds a trend line's two anchor points (a time and a value each) and its ray flag to an editor,
 * writing every change into the ITrendLineParameters model. Each value is edited through a string
 * that is formatted from the model once and then holds whatever was typed. Only text that parses
 * as a double, read with invariant culture, updates the model.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersTrendLineTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        /// <summary>
        /// Downcasts the base Model with as, so this is null if the model is not an
        /// ITrendLineParameters, and every member below would then throw.
        /// </summary>
        public ITrendLineParameters Properties => Model as ITrendLineParameters;

        public ParametersTrendLineTabViewModel(ITrendLineParameters model) : base(model)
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
            // The '#' digits print only the fractional digits present, so 0.25 formats as "0.25"
            // and 3 as "3", with the trailing decimal point dropped. The result is cached and the
            // model is not re-read.
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // Text that fails to parse, such as "1.2.3", is still stored and shown, while
                // Value1 keeps its last valid number.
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

        public bool IsRay
        {
            get => Properties.IsRay;
            set
            {
                Properties.IsRay = value;
                RaisePropertyChanged(nameof(IsRay));
            }
        }
    }
}
