/*
 * Backs the parameter tab of an arcs shape: two anchor points (time and value), a scale and an
 * ellipse flag, all stored in the IArcsParameters model. The numeric fields are edited as text.
 * Each ...Str property keeps the raw text the user typed and pushes a value into its double
 * property only when that text parses. As a result, partly typed or invalid input stays visible
 * without reaching the model.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersArcsTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        private string _scaleStr;

        public IArcsParameters Properties => Model as IArcsParameters;

        public ParametersArcsTabViewModel(IArcsParameters model) : base(model)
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
            // Built from the model on first read and then cached, so a later change to Value1 made
            // elsewhere does not refresh this text. The custom format prints fixed-point digits in
            // invariant culture, with up to 339 fractional digits and no trailing zeros. For
            // example, 2 gives "2" and 0.00001 gives "0.00001" rather than an exponent form.
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // NumberStyles.Any with invariant culture accepts a dot decimal separator, comma
                // grouping, signs and exponents. So "1,234.5" stores 1234.5 and "1e-3" stores
                // 0.001. On failure, such as "abc", the text is kept and the model value stays
                // unchanged.
                if (double.TryParse(_value1Str, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Value1 = val;
                }

                RaisePropertyChanged(nameof(Value1Str));
            }
        }

        public double Value1
        {
            get => Properties.Value1;
            set
            {
                // Writes the model without raising a change notification, unlike Value2 and Scale.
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
                if (double.TryParse(_value2Str, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Value2 = val;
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

        public string ScaleStr
        {
            get => _scaleStr ?? (_scaleStr = Scale.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _scaleStr = value;
                if (double.TryParse(_scaleStr, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Scale = val;
                }
                RaisePropertyChanged(nameof(ScaleStr));
            }
        }

        public double Scale
        {
            get => Properties.Scale;
            set
            {
                Properties.Scale = value;
                RaisePropertyChanged(nameof(Scale));
            }
        }

        public bool IsEllipse
        {
            get => Properties.IsEllipse;
            set
            {
                Properties.IsEllipse = value;
                RaisePropertyChanged(nameof(IsEllipse));
            }
        }
    }
}
