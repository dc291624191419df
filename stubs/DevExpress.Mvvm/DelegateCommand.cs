// Stand-in for DevExpress.Mvvm, which no registry serves: commands that run their delegates and honour CanExecute.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// CanExecuteChanged follows CommandManager.RequerySuggested, so WPF asks again whenever it
    /// re-evaluates its commands. A parameter of another type than T (a CommandParameter string
    /// from XAML) is converted to T; null becomes default(T).
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(T parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                execute(parameter);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(Convert(parameter));

        void ICommand.Execute(object parameter) => Execute(Convert(parameter));

        private static T Convert(object parameter)
        {
            if (parameter == null)
                return default(T);
            if (parameter is T value)
                return value;
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(parameter);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(parameter => executeMethod(), canExecuteMethod == null ? null : parameter => canExecuteMethod())
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }
    }
}
