/*
 * Backs the parameter tab of a rectangle defined by two corner points, each a time and a value,
 * stored in the IRectangleParameters model. Times write straight through. Values are edited
 * through cached text properties that keep the user's raw input and forward a double only when it
 * parses, so invalid text never alters the model.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersRectangleTabViewModel : TabContentViewModel
    {
        private string _value1Str;
        private string _value2Str;

        public IRectangleParameters Properties => Model as IRectangleParameters;

        public ParametersRectangleTabViewModel(IRectangleParameters model) : base(model)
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
            // Set from the model on first read and not refreshed afterwards. Invariant formatting
            // prints 100 as "100" and 99.95 as "99.95".
            get => _value1Str ?? (_value1Str = Value1.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _value1Str = value;
                // NumberStyles.Any with invariant culture accepts input such as "1,000.5" as
                // 1000.5. A failed parse keeps the text and leaves Value1 as it was.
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
                // Writes the model without a change notification, whereas Value2 raises one.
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
    }
}
