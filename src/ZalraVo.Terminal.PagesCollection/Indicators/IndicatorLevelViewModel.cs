/*
 * Wraps one indicator level for editing and converts its stored types to those the view binds. The
 * double value becomes a decimal, the line width and style enums become ints, and the nullable
 * window id becomes a plain int. Each setter writes the model and raises change for its own
 * property.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    internal class IndicatorLevelViewModel : ViewModelBase<IndicatorLevel>, IErrorInfo
    {
        public IndicatorLevel Level { get { return Model; } }

        public IndicatorLevelViewModel(IndicatorLevel level) : base(level)
        {
        }

        public decimal LevelValue
        {
            // The double-to-decimal cast throws OverflowException for NaN, infinities or values
            // outside decimal's range.
            get { return (decimal)Level.Value; }
            set { Level.Value = (double)value; RaisePropertyChanged(() => LevelValue); }
        }

        public string Name
        {
            get { return Level.Name; }
            set { Level.Name = value;  RaisePropertyChanged(() => Name); }
        }

        public System.Windows.Media.Color Color
        {
            get { return Level.Color; }
            set
            {
                Level.Color = value; RaisePropertyChanged(() => Color);
            }
        }

        public int Width
        {
            get { return (int)Level.Width; }
            set { Level.Width = (LineWidth)value; RaisePropertyChanged(() => Width); }
        }

        public int Style
        {
            get { return (int)Level.Style; }
            set { Level.Style = (LineStyle)value; RaisePropertyChanged(() => Style); }
        }

        public int WindowId
        {
            get
            {
                // A missing window id is stored as 0 on first read, so reading alone changes the
                // model.
                if (!Level.WindowId.HasValue)
                    Level.WindowId = 0;
                return Level.WindowId.Value;
            }
            set { Level.WindowId = value; RaisePropertyChanged(() => WindowId); }
        }

        public bool HasError { get; set; }
    }
}
