/*
 * Backs the parameter tab of a label: pixel offsets on X and Y, the anchor corner, and a rotation
 * angle, all stored in the ILabelParameters model. The angle is edited as cached text that updates
 * the model only when the text parses.
 */
using System.Globalization;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersLabelTabViewModel : TabContentViewModel
    {
        private string _angleStr;

        public ILabelParameters Properties => Model as ILabelParameters;

        public ParametersLabelTabViewModel(ILabelParameters model) : base(model)
        {
        }

        public int XDistance
        {
            get => Properties.XDistance;
            set
            {
                Properties.XDistance = value;
                RaisePropertyChanged(nameof(XDistance));
            }
        }

        public int YDistance
        {
            get => Properties.YDistance;
            set
            {
                Properties.YDistance = value;
                RaisePropertyChanged(nameof(YDistance));
            }
        }

        public AnchorCorner SelectedAnchor
        {
            // Converts between AnchorType in the model and AnchorCorner here by casting, so the
            // two enums are matched by their underlying integer values.
            get => (AnchorCorner)Properties.Anchor;
            set
            {
                Properties.Anchor = (AnchorType)value;
                RaisePropertyChanged(nameof(SelectedAnchor));
            }
        }

        public string AngleStr
        {
            // Cached after the first read. For example, an angle of 45 shows as "45" and 12.5 as
            // "12.5".
            get => _angleStr ?? (_angleStr = Angle.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _angleStr = value;
                // Text that does not parse is kept for display while Angle stays unchanged.
                if (double.TryParse(_angleStr, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Angle = val;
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
