/*
 * Backs the parameter tab of a Fibonacci channel: three anchor points, each a time and a value,
 * plus a ray flag, stored in the IFibonacciChannelParameters model. Times and the flag write
 * straight through. Each value is edited through a ...Str text property that keeps the raw input
 * and updates the matching double only when the input parses, so incomplete text never reaches the
 * model.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersFibonacciChannelTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        private string _value3Str;

        public IFibonacciChannelParameters Properties => Model as IFibonacciChannelParameters;

        public ParametersFibonacciChannelTabViewModel(IFibonacciChannelParameters model) : base(model)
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
            // Cached after the first read, so the text reflects the model value at that moment
            // only. Invariant culture fixes the decimal point as a dot, and the up to 339 optional
            // fractional digits avoid exponent notation. For example, 0.0005 reads "0.0005" and 10
            // reads "10".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // Accepts any invariant-culture numeric style, including grouping commas and
                // exponents; "2,500" stores 2500. Unparsable text is kept for display while Value1
                // is left as it was.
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
                // Writes the model with no change notification; Value3 behaves the same, while
                // Value2 raises one.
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
            get => _value3Str ?? (_value3Str = Value3.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value3Str = value;
                if (double.TryParse(_value3Str, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Value3 = val;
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
            }
        }

        public bool IsRay
        {
            // Writes the ray flag straight to the model and notifies on change.
            get => Properties.IsRay;
            set
            {
                Properties.IsRay = value;
                RaisePropertyChanged(nameof(IsRay));
            }
        }
    }
}
