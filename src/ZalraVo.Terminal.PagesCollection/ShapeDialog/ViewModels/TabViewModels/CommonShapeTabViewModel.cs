/*
 * Exposes a shape template's name, description, color, line width, line style and background flag
 * to the common tab; each setter writes into the template and raises a notification without
 * comparing to the old value.
 */
using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class CommonShapeTabViewModel : TabContentViewModel
    {
        /// <summary>
        /// Null when the stored model is not an ICommonShapeProperties, in which case every
        /// property below throws NullReferenceException.
        /// </summary>
        public ICommonShapeProperties Properties => Model as ICommonShapeProperties;

        public CommonShapeTabViewModel(ICommonShapeProperties model) : base(model)
        {
        }

        public string Name
        {
            get
            {
                return Properties.Name;
            }
            set
            {
                Properties.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get
            {
                return Properties.Description;
            }
            set
            {
                Properties.Description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public Color Color
        {
            get
            {
                return Properties.Color;
            }
            set
            {
                Properties.Color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// The view sees LineWidth as an int; an int outside the enum's members is cast and stored
        /// unchanged.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)Properties.Width;
            }
            set
            {
                Properties.Width = (LineWidth)value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        /// <summary>
        /// Same int mapping for LineStyle, with no range check on the way in.
        /// </summary>
        public int Style
        {
            get
            {
                return (int)Properties.Style;
            }
            set
            {
                Properties.Style = (LineStyle)value;
                RaisePropertyChanged(nameof(Style));
            }
        }

        /// <summary>
        /// The only property here absent from the line tab; it passes the template's
        /// IsDrawAsBackground flag through.
        /// </summary>
        public bool IsDrawAsBackground
        {
            get { return Properties.IsDrawAsBackground; }
            set
            {
                Properties.IsDrawAsBackground = value;
                RaisePropertyChanged(nameof(IsDrawAsBackground));
            }
        }
    }
}
