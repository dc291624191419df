// Stand-in for Infragistics WPF, which no registry serves: a pool of reusable elements; while DeferDisactivate is set, pushed elements stay active so they can be popped again, and the rest are deactivated when it is cleared.
using System;
using System.Collections.Generic;

namespace Infragistics
{
    public class StackPool<T>
    {
        private readonly Stack<T> _inactive = new Stack<T>();
        private readonly Stack<T> _deferred = new Stack<T>();
        private bool _deferDisactivate;

        public Func<T> Create { get; set; }

        public Action<T> Activate { get; set; }

        public Action<T> Deactivate { get; set; }

        public Action<T> Destroy { get; set; }

        public bool DeferDisactivate
        {
            get { return _deferDisactivate; }
            set
            {
                _deferDisactivate = value;
                if (!value)
                    while (_deferred.Count > 0)
                        Push(_deferred.Pop());
            }
        }

        // Elements pushed back during a deferred pass come out first and are still active.
        public T Pop()
        {
            if (_deferred.Count > 0)
                return _deferred.Pop();
            var item = _inactive.Count > 0 ? _inactive.Pop() : Create();
            Activate?.Invoke(item);
            return item;
        }

        public void Push(T item)
        {
            if (_deferDisactivate)
                _deferred.Push(item);
            else
            {
                Deactivate?.Invoke(item);
                _inactive.Push(item);
            }
        }
    }
}
