/*
 * Lists the shape templates of a model as selectable rows and turns user commands into events.
 * Edit, show, delete and selection changes act on the base class's SelectedItem or SelectedItems
 * and pass each chosen template to the matching event, leaving the real work to subscribers.
 * Selecting all writes the flag into every row and raises SaveChangesAction per template.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using DevExpress.Mvvm;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public class ObjectsListViewModel : CollectionViewModelBase<ObjectViewModel>
    {
        private string _title;
        private ObservableCollection<ObjectViewModel> _objects;
        private bool _isAllSelected;

        private DelegateCommand _editObjectCommand;
        private DelegateCommand _deleteObjectCommand;
        private DelegateCommand _showObjectCommand;
        private DelegateCommand _objectSelectionChangedCommand;

        public ObjectsListViewModel(BaseShapeTemplates model)
        {
            _objects = new ObservableCollection<ObjectViewModel>();

            foreach (var shape in model)
            {
                _objects.Add(new ObjectViewModel(shape));
            }

            // Edit, show and selection commands need a single SelectedItem; delete needs a
            // non-empty SelectedItems.
            _editObjectCommand = new DelegateCommand(OnEditObjectCommand, () => SelectedItem != null);
            _deleteObjectCommand = new DelegateCommand(OnDeleteObjectCommand, () => SelectedItems != null && SelectedItems.Count > 0);
            _showObjectCommand = new DelegateCommand(OnShowObjectCommand, () => SelectedItem != null);
            _objectSelectionChangedCommand = new DelegateCommand(OnObjectSelectionChangedCommand, () => SelectedItem != null);
        }

        public ObservableCollection<ObjectViewModel> Objects
        {
            get => _objects;
            set
            {
                _objects = value;
                RaisePropertyChanged(nameof(Objects));
            }
        }

        /// <summary>
        /// Title raises no change notification, so a value set after the view has read it is not
        /// shown.
        /// </summary>
        public string Title
        {
            get => _title;
            set => _title = value;
        }

        /// <summary>
        /// True only when there is at least one row and every row is selected; an empty or null
        /// list gives false.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                if (Objects != null && Objects.Count > 0)
                {
                    var isAllSelected = Objects.All(o => o.IsSelected);

                    return isAllSelected;
                }
                return false;
            }
            // The value is pushed into every row first, then the property is re-announced so the
            // getter reports the recomputed result.
            set
            {
                OnAllObjectsSelectionChanged(value);
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }

        #region ObjectActions

        public event Func<BaseShapeTemplate, bool> EditObjectAction;

        public DelegateCommand EditObjectCommand => _editObjectCommand;

        private void OnEditObjectCommand()
        {
            if (SelectedItem != null)
            {
                BaseShapeTemplate model = SelectedItem.Model;
                EditObjectAction?.Invoke(model);
                // Wraps the same rows in a new collection and sets it through Objects, which
                // raises a change notification so the view re-reads rows the edit may have
                // changed.
                Objects = new ObservableCollection<ObjectViewModel>(_objects);
            }
        }

        public event Action<BaseShapeTemplate> DeleteObjectAction;

        public DelegateCommand DeleteObjectCommand => _deleteObjectCommand;

        private void OnDeleteObjectCommand()
        {
            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                // Every selected template is reported to DeleteObjectAction before any row leaves
                // Objects.
                foreach (var item in SelectedItems)
                {
                    BaseShapeTemplate model = item.Model;
                    DeleteObjectAction?.Invoke(model);
                }

                Objects.RemoveAll(x => SelectedItems.Contains(x));
                // Removing rows can change the answer, e.g. deleting the only unselected row makes
                // IsAllSelected true.
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }

        public event Action<BaseShapeTemplate> ShowObjectAction;

        public DelegateCommand ShowObjectCommand => _showObjectCommand;

        private void OnShowObjectCommand()
        {
            if (SelectedItem != null)
            {
                BaseShapeTemplate model = SelectedItem.Model;
                ShowObjectAction?.Invoke(model);
            }
        }

        #endregion

        public event Action<BaseShapeTemplate> SaveChangesAction;
        public DelegateCommand ObjectSelectionChangedCommand => _objectSelectionChangedCommand;
        /// <summary>
        /// Passes the current row's template to SaveChangesAction, then refreshes IsAllSelected,
        /// which may flip after a single row changes.
        /// </summary>
        private void OnObjectSelectionChangedCommand()
        {
            if (SelectedItem != null)
            {
                BaseShapeTemplate model = SelectedItem.Model;
                SaveChangesAction?.Invoke(model);
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }

        /// <summary>
        /// SaveChangesAction fires once per row, including rows whose flag did not change.
        /// </summary>
        private void OnAllObjectsSelectionChanged(bool value)
        {
            foreach (var objectShape in Objects)
            {
                objectShape.IsSelected = value;

                BaseShapeTemplate model = objectShape.Model;

                SaveChangesAction?.Invoke(model);
            }
        }
    }
}
