namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// An error shown beside an input. Message is built in the current language on each get, so
    /// UpdateLanguage only has to raise it.
    /// </summary>
    public abstract class ErrorViewModel : ViewModelBase
    {
        public abstract string Message { get; }

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Message));
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
