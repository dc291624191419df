using System;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ZalraVo.Terminal.Misc.Helpers
{
    /// <summary>
    /// A popup that closes by itself a given time after it was opened.
    /// </summary>
    public class AutoClosePopUp : Popup
    {
        private readonly DispatcherTimer _closeTimer;

        public AutoClosePopUp()
        {
            _closeTimer = new DispatcherTimer();
            _closeTimer.Tick += (s, e) => Close();
        }

        /// <summary>
        /// Opening again restarts the time, so the popup stays for the full span of the last
        /// message.
        /// </summary>
        public void Open(int milliseconds)
        {
            _closeTimer.Stop();
            IsOpen = true;
            _closeTimer.Interval = TimeSpan.FromMilliseconds(milliseconds);
            _closeTimer.Start();
        }

        public void Close()
        {
            _closeTimer.Stop();
            IsOpen = false;
        }
    }
}
