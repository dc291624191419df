/*
 * Exposes a shape's shared text settings (name, description, color, size and font) to a dialog
 * tab. Each property reads and writes straight through to the ICommonTextProperties model and
 * raises a change notification after a write, so the model holds all the state.
 */
using System.Drawing;
using System.Linq;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.Misc.ViewModels;
using Color = System.Windows.Media.Color;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class CommonTextTabViewModel : TabContentViewModel
    {
        public ICommonTextProperties Properties => Model as ICommonTextProperties;

        public CommonTextTabViewModel(ICommonTextProperties model) : base(model)
        {
        }

        public string Name
        {
            get => Properties.Name;
            set
            {
                Properties.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get => Properties.Description;
            set
            {
                Properties.Description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public Color Color
        {
            get => Properties.Color;
            set
            {
                Properties.Color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        public int Size
        {
            get => Properties.Size;
            set
            {
                Properties.Size = value;
                RaisePropertyChanged(nameof(Size));
            }
        }

        public string FontFamilyName
        {
            // Resolves against the fonts installed on the machine through GDI+. It returns the
            // stored name if that font is installed, else Arial, else the first installed family,
            // else an empty string. For example, a stored name of a missing font reads back as
            // Arial. The fallback is only reported and is never written to the model.
            get => FontFamily.Families.FirstOrDefault(x => x.Name == Properties.FontFamilyName)?.Name ?? FontFamily.Families.FirstOrDefault(x => x.Name == "Arial")?.Name ?? FontFamily.Families.FirstOrDefault()?.Name ?? "";
            set
            {
                Properties.FontFamilyName = value;
                RaisePropertyChanged(nameof(FontFamily));
            }
        }
    }
}
