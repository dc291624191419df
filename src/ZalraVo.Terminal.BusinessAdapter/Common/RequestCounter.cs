namespace ZalraVo.Terminal.Common
{
    /// <summary>
    /// Tracks whether the server's order or position list must be requested again: a report
    /// marks it stale, a request answers every change reported before it, and while the UI is
    /// applying the last answer no new request is due.
    /// </summary>
    public class RequestCounter
    {
        private readonly object _sync = new object();
        private bool _isNeedToRequest;
        private bool _isUpdatingUI;

        public bool IsNeedToRequest
        {
            get
            {
                lock (_sync)
                    return _isNeedToRequest && !_isUpdatingUI;
            }
        }

        public void SetNeedToRequest()
        {
            lock (_sync)
                _isNeedToRequest = true;
        }

        /// <summary>
        /// A request is sent now; reports that arrive after it mark the list stale again.
        /// </summary>
        public void CallOneMoreRequest()
        {
            lock (_sync)
                _isNeedToRequest = false;
        }

        public void StartUpdateUI()
        {
            lock (_sync)
                _isUpdatingUI = true;
        }

        public void FinishUpdateUI()
        {
            lock (_sync)
                _isUpdatingUI = false;
        }
    }
}
