using System;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// One enum value for a combo box, with the text the converter gives it (usually the localized
    /// string of the value's Description), or the value's name when no converter is given. The
    /// text is read anew on each get, so UpdateLanguage only has to raise it.
    /// </summary>
    public class EnumViewModel<T> : ViewModelBase
    {
        private readonly Func<T, string> _converter;

        public EnumViewModel(T value, Func<T, string> converter = null)
        {
            Value = value;
            _converter = converter;
        }

        public T Value { get; }

        public string DisplayName => _converter != null ? _converter(Value) : Value.ToString();

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(DisplayName));
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
