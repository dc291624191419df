/*
 * Binds eleven selection flags of an IVisualizationProperties model to check boxes, plus a
 * combined "all" flag. Each single flag writes through to the model and also announces
 * IsAllSelected, so a bound "all" box re-reads the combined state after any single change.
 * IsAllSelected is derived from the eleven flags when read, and setting it switches all of them
 * together.
 */
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class VisualizationTabViewModel : TabContentViewModel
    {
        /// <summary>
        /// Holds the result of the last IsAllSelected read, and the setter uses it to decide which
        /// way to switch the flags. It starts false, so a set made before any read selects all
        /// flags.
        /// </summary>
        private bool _isAllSelected;
        public IVisualizationProperties Properties => Model as IVisualizationProperties;
        public VisualizationTabViewModel(IVisualizationProperties model) : base(model)
        {
        }

        public bool IsS1Selected
        {
            get => Properties.IsS1Selected;
            set
            {
                Properties.IsS1Selected = value;
                RaisePropertyChanged(nameof(IsS1Selected));
                // Announcing IsAllSelected here makes a bound "all" box recheck itself: clearing
                // one flag while all eleven are on makes it read false.
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsS10Selected
        {
            get => Properties.IsS10Selected;
            set
            {
                Properties.IsS10Selected = value;
                RaisePropertyChanged(nameof(IsS10Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsM1Selected
        {
            get => Properties.IsM1Selected;
            set
            {
                Properties.IsM1Selected = value;
                RaisePropertyChanged(nameof(IsM1Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsM5Selected
        {
            get => Properties.IsM5Selected;
            set
            {
                Properties.IsM5Selected = value;
                RaisePropertyChanged(nameof(IsM5Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsM15Selected
        {
            get => Properties.IsM15Selected;
            set
            {
                Properties.IsM15Selected = value;
                RaisePropertyChanged(nameof(IsM15Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsM30Selected
        {
            get => Properties.IsM30Selected;
            set
            {
                Properties.IsM30Selected = value;
                RaisePropertyChanged(nameof(IsM30Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsH1Selected
        {
            get => Properties.IsH1Selected;
            set
            {
                Properties.IsH1Selected = value;
                RaisePropertyChanged(nameof(IsH1Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsH4Selected
        {
            get => Properties.IsH4Selected;
            set
            {
                Properties.IsH4Selected = value;
                RaisePropertyChanged(nameof(IsH4Selected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsDailySelected
        {
            get => Properties.IsDailySelected;
            set
            {
                Properties.IsDailySelected = value;
                RaisePropertyChanged(nameof(IsDailySelected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsWeeklySelected
        {
            get => Properties.IsWeeklySelected;
            set
            {
                Properties.IsWeeklySelected = value;
                RaisePropertyChanged(nameof(IsWeeklySelected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }
        public bool IsMonthlySelected
        {
            get => Properties.IsMonthlySelected;
            set
            {
                Properties.IsMonthlySelected = value;
                RaisePropertyChanged(nameof(IsMonthlySelected));
                RaisePropertyChanged(nameof(IsAllSelected));
            }
        }

        public bool IsAllSelected
        {
            get
            {
                // True only when all eleven flags are true, and the result is also stored for the
                // setter. With ten flags true and IsM5Selected false, it returns false.
                _isAllSelected = IsS1Selected &&
                IsS10Selected &&
                IsM1Selected &&
                IsM5Selected &&
                IsM15Selected &&
                IsM30Selected &&
                IsH1Selected &&
                IsH4Selected &&
                IsDailySelected &&
                IsWeeklySelected &&
                IsMonthlySelected;
                return _isAllSelected;


            }
            set
            {

                // The incoming value is not read. Every flag becomes the opposite of the last
                // value the getter stored, so after a read of true all eleven are cleared, and
                // after a read of false all are set. Chained assignment runs right to left, so
                // IsMonthlySelected is written first and IsS1Selected last. Each write raises its
                // own change and IsAllSelected, twenty-two notifications in all, and
                // _isAllSelected then takes the new value.
                _isAllSelected = IsS1Selected =
                     IsS10Selected =
                     IsM1Selected =
                     IsM5Selected =
                     IsM15Selected =
                     IsM30Selected =
                     IsH1Selected =
                     IsH4Selected =
                     IsDailySelected =
                     IsWeeklySelected =
                     IsMonthlySelected = !_isAllSelected;

            }
        }
    }
}
