/*
 * Backs the parameter tab of a price label: a time, a price value and a marker position, stored in
 * the IPriceLabelParameters model. The price is edited as cached text that is forwarded only when
 * it parses in invariant culture.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersPriceLabelTabViewModel : TabContentViewModel
    {
        private string _valueStr;

        public IPriceLabelParameters Properties => Model as IPriceLabelParameters;

        public ParametersPriceLabelTabViewModel(IPriceLabelParameters model) : base(model)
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
            // Built once from the model and reused, printing for example 1.0850 as "1.085" with no
            // trailing zeros.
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

        public PriceLabelMarker SelectedMarker
        {
            // PriceLabelPosition and PriceLabelMarker are converted by cast, so each marker maps
            // to the position with the same integer value.
            get => (PriceLabelMarker)Properties.MarkerPosition;
            set
            {
                Properties.MarkerPosition = (PriceLabelPosition)value;
                RaisePropertyChanged(nameof(SelectedMarker));
            }
        }
    }
}
