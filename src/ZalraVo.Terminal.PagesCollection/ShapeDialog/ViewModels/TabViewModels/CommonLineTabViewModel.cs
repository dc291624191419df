/*
 * Exposes a line template's name, description, color, width and style to the common tab, writing
 * each setter straight through to the template and raising a change notification every time, even
 * if the value is unchanged.
 */
using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class CommonLineTabViewModel : TabContentViewModel
    {
        /// <summary>
        /// Casts the stored model back with `as`; if the model is not an ICommonLineProperties this
        /// is null and every property below throws NullReferenceException.
        /// </summary>
        public ICommonLineProperties Properties => Model as ICommonLineProperties;

        public CommonLineTabViewModel(ICommonLineProperties model)
            : base(model)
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
        /// Width and Style travel as ints for the view; the enum casts do no range check, so an int
        /// with no matching LineWidth or LineStyle member is stored as is.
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
    }
}
