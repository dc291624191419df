/*
 * Backs the parameter tab of a standard deviation channel: start and end times, a ray flag, and
 * the deviation multiplier, held in the IStandardDeviationChannelParameters model. Times and the
 * flag write straight through. The multiplier is edited as cached text that updates Deviations
 * only when it parses.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersStandardDeviationChannelTabViewModel : TabContentViewModel
    {
        private string _deviationsStr;

        public IStandardDeviationChannelParameters Properties => Model as IStandardDeviationChannelParameters;

        public ParametersStandardDeviationChannelTabViewModel(IStandardDeviationChannelParameters model) : base(model)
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

        public DateTime Time2
        {
            get => Properties.Time2;
            set
            {
                Properties.Time2 = value;
                RaisePropertyChanged(nameof(Time2));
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

        public string DeviationsStr
        {
            // Computed from the model on first read and then kept, so outside changes to
            // Deviations are not shown. For example, 2 prints "2" and 1.5 prints "1.5".
            get => _deviationsStr ?? (_deviationsStr = Deviations.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _deviationsStr = value;
                // Accepts any invariant-culture number form, such as "2.5" or "25e-1". On failure
                // the text stays and Deviations is unchanged.
                if (double.TryParse(_deviationsStr, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Deviations = val;
                }

                RaisePropertyChanged(nameof(DeviationsStr));
            }
        }

        public double Deviations
        {
            get => Properties.Deviations;
            set
            {
                Properties.Deviations = value;
                RaisePropertyChanged(nameof(Deviations));
            }
        }
    }
}
