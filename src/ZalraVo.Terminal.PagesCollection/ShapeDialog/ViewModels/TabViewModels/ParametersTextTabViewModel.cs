/*
 * Binds a text shape's time, value and angle to an editor and writes each change through to the
 * ITextParameters model. Numbers are edited as strings. Each string is built from the model the
 * first time it is read and then keeps exactly what was typed. Only text that parses as a number
 * reaches the model.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersTextTabViewModel : TabContentViewModel
    {
        private string _valueStr;
        private string _angleStr;
        public ITextParameters Properties => Model as ITextParameters;
        public ParametersTextTabViewModel(ITextParameters model) : base(model)
        {
        }

        public DateTime Time
        {
            get => Properties.Time;
            set
            {
                Properties.Time = value;
                RaisePropertyChanged(nameof(Time));
            }
        }
        public string ValueStr
        {
            // The first read formats with invariant culture and up to 339 fractional digits,
            // without trailing zeros, so 1.5 gives "1.5" and 2 gives "2". Later reads return the
            // stored text and do not look at the model again.
            get => _valueStr ?? (_valueStr = Value.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _valueStr = value;
                // Unparsable text such as "abc" stays in the box while Value keeps its previous
                // number. NumberStyles.Any with invariant culture reads "1,000" as 1000.
                if (double.TryParse(_valueStr, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedValue))
                {
                    Value = parsedValue;
                }
                RaisePropertyChanged(nameof(ValueStr));
            }
        }
        public double Value
        {
            get => Properties.Value;
            set
            {
                Properties.Value = value;
            }
        }

        public string AngleStr
        {
            get => _angleStr ?? (_angleStr = Angle.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _angleStr = value;
                if (double.TryParse(_angleStr, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedValue))
                {
                    Angle = parsedValue;
                }
                RaisePropertyChanged(nameof(AngleStr));
            }
        }

        public double Angle
        {
            get => Properties.Angle;
            set
            {
                Properties.Angle = value;
                RaisePropertyChanged(nameof(Angle));
            }
        }
    }
}
