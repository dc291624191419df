using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// Base of the program's view models: change notification by name or by an expression such as
    /// () => Name, and a Dispose that runs OnDispose once.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private bool _isDisposed;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        /// <summary>
        /// A second call does nothing, so OnDispose never unsubscribes twice.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }

    /// <summary>
    /// A view model over one model object. The constructor only stores the model; a later
    /// assignment of another object calls OnModelChanged and raises Model.
    /// </summary>
    public abstract class ViewModelBase<T> : ViewModelBase
    {
        private T _model;

        protected ViewModelBase(T model)
        {
            _model = model;
        }

        /// <summary>
        /// Compared by reference: a new object equal to the old one still counts as a change, so
        /// rows refresh when the controller replaces a model with an updated copy.
        /// </summary>
        public T Model
        {
            get { return _model; }
            set
            {
                if (ReferenceEquals(_model, value))
                    return;

                var oldValue = _model;
                _model = value;
                OnModelChanged(oldValue, value);
                RaisePropertyChanged(nameof(Model));
            }
        }

        public virtual void OnModelChanged(T oldValue, T newValue)
        {
        }

        /// <summary>
        /// Writes edited values back to Model; view models that edit nothing keep this empty.
        /// </summary>
        public virtual void SaveToModel()
        {
        }
    }
}
