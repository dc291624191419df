using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// One parameter, input or output of a plugin in the setup dialog. A property whose
    /// descriptor carries an error can't be set up, so it keeps the whole setup invalid.
    /// </summary>
    public abstract class AlgoPropertySetupViewModel : ViewModelBase
    {
        protected AlgoPropertySetupViewModel(IAlgoPropertyDescriptor descriptor)
        {
            Id = descriptor.Id;
            DisplayName = descriptor.DisplayName;
            ErrorCode = descriptor.ErrorCode;
        }

        public event Action ValidityChanged;

        public string Id { get; }

        public string DisplayName { get; }

        public AlgoPropertyErrorCode ErrorCode { get; }

        public virtual bool IsValid => ErrorCode == AlgoPropertyErrorCode.NoPropertyError;

        public virtual void Reset()
        {
        }

        public abstract void Load(AlgoPropertyConfig srcProperty);

        public abstract AlgoPropertyConfig Save();

        public virtual void UpdateLanguage()
        {
        }

        protected void OnValidityChanged()
        {
            RaisePropertyChanged(nameof(IsValid));
            ValidityChanged?.Invoke();
        }
    }
}
