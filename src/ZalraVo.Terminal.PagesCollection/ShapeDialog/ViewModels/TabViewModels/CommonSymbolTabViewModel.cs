/*
 * Exposes the name, description, color and size of a template with text properties to the symbol
 * and price-label common tabs; every setter writes into the template and raises a change
 * notification unconditionally.
 */
using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class CommonSymbolTabViewModel : TabContentViewModel
    {
        /// <summary>
        /// Null when the model does not implement ICommonTextProperties, so every accessor below
        /// would throw NullReferenceException.
        /// </summary>
        public ICommonTextProperties Properties => Model as ICommonTextProperties;

        public CommonSymbolTabViewModel(ICommonTextProperties model) : base(model)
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
            get { return Properties.Color; }
            set
            {
                Properties.Color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// Size is a plain int passed through with no bounds checked here, so zero or negative
        /// values reach the template as given.
        /// </summary>
        public int Size
        {
            get { return Properties.Size; }
            set
            {
                Properties.Size = value;
                RaisePropertyChanged(nameof(Size));
            }
        }
    }
}
