/*
 * Edits a shape's list of Fibonacci levels and the line color, width and style shared by those
 * levels. The constructor wraps each FiboLevelTemplate of the model in a FiboLevelViewModel. From
 * then on, the Levels collection and Properties.Levels are kept in step by hand: each command
 * changes both lists in the same way. Both lists hold the same template objects, so edits made
 * through a FiboLevelViewModel land in the model directly. The delete command can execute only
 * while a level is selected.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class FiboLevelsTabViewModel : TabContentViewModel
    {
        private ObservableCollection<FiboLevelViewModel> _levels = new ObservableCollection<FiboLevelViewModel>();
        private DelegateCommand _addLevelCommand;
        private DelegateCommand _defaultLevelsCommand;
        private DelegateCommand _deleteLevelCommand;
        private FiboLevelViewModel _selectedLevelItem;

        public IFiboLevelsProperties Properties => Model as IFiboLevelsProperties;

        public FiboLevelsTabViewModel(IFiboLevelsProperties model) : base(model)
        {
            // Wraps the existing templates in model order, so Levels matches Properties.Levels
            // index for index from the start.
            foreach (var item in model.Levels)
            {
                _levels.Add(new FiboLevelViewModel(item));
            }
            _addLevelCommand = new DelegateCommand(OnAddLevelCommand, () => true);
            _deleteLevelCommand = new DelegateCommand(OnDeleteLevelCommand, () => SelectedLevelItem != null);
            _defaultLevelsCommand = new DelegateCommand(OnDefaultLevelsCommand, () => true);
        }

        #region AddCommand

        public DelegateCommand AddLevelCommand => _addLevelCommand;

        public void OnAddLevelCommand()
        {
            // New levels start at 0 with an empty description. The same instance goes into both
            // lists so that later edits to the row reach the model.
            var levelItem = new FiboLevelTemplate { Level = 0, Description = ""};
            Properties.Levels.Add(levelItem);
            Levels.Add(new FiboLevelViewModel(levelItem));
        }

        #endregion

        #region ClearCommand

        public DelegateCommand DefaultLevelsCommand => _defaultLevelsCommand;

        public void OnDefaultLevelsCommand()
        {
            // Both lists are emptied before refilling so that no old level survives. Each default
            // template is then added to both lists, which keeps their order equal.
            Levels.Clear();
            Properties.Levels.Clear();
            foreach (var item in Properties.GetDefaultLevels())
            {
                Levels.Add(new FiboLevelViewModel(item));
                Properties.Levels.Add(item);
            }
        }
        #endregion

        #region RemoveCommand
        public DelegateCommand DeleteLevelCommand => _deleteLevelCommand;

        public void OnDeleteLevelCommand()
        {
            // Removes the entry from the model by the wrapped template reference, then removes the
            // row itself. SelectedLevelItem still points at the removed row afterwards.
            Properties.Levels.Remove(SelectedLevelItem.Model);
            Levels.Remove(SelectedLevelItem);
        }

        #endregion

        public Color LevelColor
        {
            get => Properties.LevelColor;
            set
            {
                Properties.LevelColor = value;
                RaisePropertyChanged(nameof(LevelColor));
            }
        }

        public int LevelWidth
        {
            // The LineWidth enum is exposed as its integer value, and a set integer is cast back
            // to the enum by value.
            get => (int)Properties.LevelWidth;
            set
            {
                Properties.LevelWidth = (LineWidth)value;
                RaisePropertyChanged(nameof(LevelWidth));
            }
        }

        public int LevelStyle
        {
            // Same integer-to-enum mapping as LevelWidth, here for LineStyle.
            get => (int)Properties.LevelStyle;
            set
            {
                Properties.LevelStyle = (LineStyle)value;
                RaisePropertyChanged(nameof(LevelStyle));
            }
        }

        public ObservableCollection<FiboLevelViewModel> Levels
        {
            get => _levels;
            set
            {
                // Replacing the collection changes only the view side; Properties.Levels is left
                // as it was.
                _levels = value;
                RaisePropertyChanged(nameof(Levels));
            }
        }

        public FiboLevelViewModel SelectedLevelItem
        {
            get => _selectedLevelItem;
            set
            {
                _selectedLevelItem = value;
                RaisePropertyChanged(nameof(SelectedLevelItem));
            }
        }
    }

    /// <summary>
    /// Row view model over one FiboLevelTemplate. Value maps to the template's Level, so edits
    /// change the same template object held in Properties.Levels.
    /// </summary>
    public class FiboLevelViewModel : Misc.ViewModels.ViewModelBase<FiboLevelTemplate>
    {
        public FiboLevelViewModel(FiboLevelTemplate model) : base(model)
        {
        }

        public double Value
        {
            get => Model.Level;
            set
            {
                Model.Level = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public string Description
        {
            get => Model.Description;
            set
            {
                Model.Description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
    }
}
