/*
 * Base for parameter and input view-models that holds an optional error and keeps the validity
 * flags and listeners in step with it.
 */
using System;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Setup;

namespace ZalraVo.Terminal.PagesCollection.Indicators.Parameters
{
    public abstract class ParameterViewModel : ViewModelBase
    {
        private ErrorViewModel _error;

        public virtual string Name { get; }
        public event Action<ParameterViewModel> ErrorChanged;

        public ErrorViewModel Error
        {
            get => _error;
            set
            {
                // Setting the same instance again raises nothing. Otherwise ErrorChanged fires
                // before the notifications for Error, IsValid and HasError.
                if (_error == value)
                    return;

                _error = value;

                ErrorChanged?.Invoke(this);

                RaisePropertyChanged(nameof(Error));
                RaisePropertyChanged(nameof(IsValid));
                RaisePropertyChanged(nameof(HasError));
            }
        }

        public bool IsValid => _error == null;
        public bool HasError => _error != null;

        public virtual void UpdateLanguage()
        {
            Error?.UpdateLanguage();
        }
    }
}
