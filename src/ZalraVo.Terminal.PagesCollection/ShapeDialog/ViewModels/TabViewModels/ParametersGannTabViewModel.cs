/*
 * Backs the parameter tab of a Gann shape: a first point with time and value, a second time, and a
 * scale, held in the IGannParameters model. The value and the scale are edited as text that is
 * cached, kept verbatim as typed, and converted to a double only when it parses in invariant
 * culture, so the model changes only on valid numbers.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersGannTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _scaleStr;

        public IGannParameters Properties => Model as IGannParameters;

        public ParametersGannTabViewModel(IGannParameters model) : base(model)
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
            // Computed once from the model and cached, so later model changes made elsewhere are
            // not reflected. For example, the format prints 1.5 as "1.5" and 1e-6 as "0.000001".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // A failed parse, such as for "1.2.3", keeps the typed text but leaves Value1
                // untouched. Accepted input includes grouping commas and exponents.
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
    }
}
