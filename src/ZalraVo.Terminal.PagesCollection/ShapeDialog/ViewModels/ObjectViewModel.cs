/*
 * Wraps one shape template as a row of the objects list: selection is read from and written to the
 * template, while type, name, description and window id are read-only pass-throughs.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class ObjectViewModel : ViewModelBase<BaseShapeTemplate>
    {
        public bool IsSelected
        {
            get
            {
                return Model.IsSelected;
            }
            set
            {
                // Returning early avoids a notification when the flag already matches, such as
                // when select-all reaches rows already selected.
                if (Model.IsSelected == value)
                {
                    return;
                }
                Model.IsSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string ObjectType => Model.ObjectType;

        public string Name => Model.Name;

        public string Description => Model.Description;

        public int WindowId => Model.WindowId;

        public ObjectViewModel(BaseShapeTemplate model) : base(model)
        {
        }
    }
}
