/*
 * Backs the tab for a horizontal line's single price value in the IHorizontalLineParameters model.
 * ValueStr caches text built from the value in invariant culture, keeps what the user types, and
 * writes Value only when that text parses; Value writes the model without raising a notification.
 */
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersHorizontalLineTabViewModel : TabContentViewModel
    {
        private string _valueStr;

        public IHorizontalLineParameters Properties => Model as IHorizontalLineParameters;

        public ParametersHorizontalLineTabViewModel(IHorizontalLineParameters model) : base(model)
        {
        }

        public string ValueStr
        {
            // Cached on first read. The format turns 42 into "42" and 0.1 into "0.1", never using
            // an exponent.
            get => _valueStr ?? (_valueStr = Value.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _valueStr = value;
                if (double.TryParse(_valueStr, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Value = val;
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
    }
}
