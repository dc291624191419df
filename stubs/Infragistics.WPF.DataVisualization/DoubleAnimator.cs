// Stand-in for Infragistics WPF, which no registry serves: runs a value from one number to another over IntervalMilliseconds on the dispatcher, reporting each step through PropertyChanged.
using System;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Infragistics
{
    public class DoubleAnimator : INotifyPropertyChanged
    {
        private readonly double _from;
        private readonly double _to;
        private readonly DispatcherTimer _timer;
        private DateTime _started;
        private bool _active;
        private double _transitionProgress;

        public DoubleAnimator(double from, double to, int intervalMilliseconds)
        {
            _from = from;
            _to = to;
            _transitionProgress = from;
            IntervalMilliseconds = intervalMilliseconds;
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(16) };
            _timer.Tick += (s, e) => Step();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int IntervalMilliseconds { get; set; }

        public IEasingFunction EasingFunction { get; set; }

        public double TransitionProgress
        {
            get { return _transitionProgress; }
            private set
            {
                _transitionProgress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TransitionProgress"));
            }
        }

        // While running, the progress for the present moment has not been reported yet.
        public bool NeedsFlush => _active;

        public bool AnimationActive()
        {
            return _active;
        }

        public void Start()
        {
            _started = DateTime.UtcNow;
            _active = true;
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
            _active = false;
        }

        public void Flush()
        {
            if (_active)
                Step();
        }

        private void Step()
        {
            double t = IntervalMilliseconds <= 0 ? 1 : Math.Min(1, (DateTime.UtcNow - _started).TotalMilliseconds / IntervalMilliseconds);
            double eased = EasingFunction != null ? EasingFunction.Ease(t) : t;
            TransitionProgress = _from + (_to - _from) * eased;
            if (t >= 1)
                Stop();
        }
    }
}
