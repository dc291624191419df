/*
 * Backs the parameter tab of a regression channel. Its start time, end time and ray flag each read
 * and write straight through to the IRegressionChannelParameters model, with a change notification
 * after each write.
 */
using System;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersRegressionChannelTabViewModel : TabContentViewModel
    {
        public IRegressionChannelParameters Properties => Model as IRegressionChannelParameters;

        public ParametersRegressionChannelTabViewModel(IRegressionChannelParameters model) : base(model)
        {
        }

        public DateTime Time1
        {
            get => Properties.Time1;
            set
            {
                Properties.Time1 = value;
                RaisePropertyChanged(nameof(Time1));
            }
        }

        public DateTime Time2
        {
            get => Properties.Time2;
            set
            {
                Properties.Time2 = value;
                RaisePropertyChanged(nameof(Time2));
            }
        }

        public bool IsRay
        {
            get => Properties.IsRay;
            set
            {
                Properties.IsRay = value;
                RaisePropertyChanged(nameof(IsRay));
            }
        }
    }
}
