/*
 * Backs the parameter tab of an ellipse shape: two anchor points given as time and value, plus a
 * scale, all kept in the IEllipseParameters model. The value and scale fields go through cached
 * text properties. Each one holds whatever the user typed and forwards a number to its double
 * property only when the text parses in invariant culture, so the model is changed only by valid
 * numbers.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersEllipseTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        private string _scaleStr;

        public IEllipseParameters Properties => Model as IEllipseParameters;

        public ParametersEllipseTabViewModel(IEllipseParameters model) : base(model)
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
            // Filled once from the model on first read and reused afterwards. Changes to Value1
            // from other code therefore do not show here until a new view model is built. The
            // format gives plain decimal text, for example 1.25 as "1.25" and 3 as "3".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // If parsing fails, the typed text still becomes the displayed value, but Value1
                // keeps its previous number.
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
                // Stores into the model without raising a change notification, unlike Value2 and
                // Scale.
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
    }
}
