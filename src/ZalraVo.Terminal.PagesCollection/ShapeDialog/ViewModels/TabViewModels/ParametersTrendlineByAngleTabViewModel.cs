/*
 * Binds a trend line drawn by angle to an editor: two anchor points, a ray flag and an angle, each
 * written through to the ITrendLineByAngleParameters model. Value1, Value2 and Angle are edited as
 * strings. Each string is formatted from the model on first read, then keeps the typed text, and a
 * number reaches the model only when that text parses. Angle and the second point are stored
 * independently, so setting one does not change the other here.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersTrendlineByAngleTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;
        private string _angleStr;
        /// <summary>
        /// Reinterprets the base Model with as, yielding null if the model is of another type.
        /// </summary>
        public ITrendLineByAngleParameters Properties => Model as ITrendLineByAngleParameters;

        public ParametersTrendlineByAngleTabViewModel(ITrendLineByAngleParameters model) : base(model)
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
            // Invariant culture keeps the decimal point a dot whatever the user's locale, so the
            // text round-trips through the invariant-culture parse in the setter; 1.5 becomes
            // "1.5".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // NumberStyles.Any also accepts a leading sign, an exponent or thousands
                // separators, so "1e3" sets 1000. A failed parse leaves Value1 unchanged, but the
                // raw text is still stored and announced.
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

        public string AngleStr
        {
            // The angle uses the same lazy formatting: 45 shows as "45" and 22.5 as "22.5", and
            // the cached text is reused afterwards.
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
