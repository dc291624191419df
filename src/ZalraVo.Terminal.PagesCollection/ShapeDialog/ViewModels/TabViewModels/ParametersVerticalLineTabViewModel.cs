/*
 * Exposes a vertical line's one time value for editing. It writes the value straight into the
 * IVerticalLineParameters model and announces the change so bound controls refresh.
 */
using System;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersVerticalLineTabViewModel : TabContentViewModel
    {
        /// <summary>
        /// Null if the base Model is not an IVerticalLineParameters.
        /// </summary>
        public IVerticalLineParameters Properties => Model as IVerticalLineParameters;
        public ParametersVerticalLineTabViewModel(IVerticalLineParameters model) : base(model)
        {
        }

        public DateTime Time
        {
            get => Properties.Time;
            set
            {
                Properties.Time = value;
                RaisePropertyChanged(nameof(Time));
            }
        }
    }
}
