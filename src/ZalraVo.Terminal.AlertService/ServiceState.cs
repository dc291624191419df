/*
 * Tracks the alert service's login session and decides when to reconnect. Init stores the login
 * response and Reset clears it. The flags are derived from the stored token and its UTC expiry.
 * Reading IsActive can raise ServiceStateChangedEvent, and reading IsTimeToReconnect can restart
 * the retry timer, so both should be polled, not cached.
 */
using System;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.AlertService
{
    public class ServiceState
    {
        #region Public Events

        /// <summary>
        /// Raised only from the IsActive getter, so a change goes unreported until IsActive is
        /// read.
        /// </summary>
        public event Action<bool> ServiceStateChangedEvent;

        #endregion

        #region Public Properties
        public LoginInfo Login { get; set; }

        public Version ServiceVersion => new Version(2, 0);

        #endregion

        #region Public Methods
        public void Init(LoginResponse response, SpecificationInfoDto specification)
        {
            _loginResponse = response;
            _specification = specification;
        }

        public void Reset()
        {
            _loginResponse = null;
            // Leaves an empty specification rather than null.
            _specification = new SpecificationInfoDto();
        }
        #endregion

        #region Public bool Properties

        public bool IsActive
        {
            get
            {
                // The token's expiry is not checked here, only its presence.
                var current = _loginResponse != null && !string.IsNullOrEmpty(_loginResponse.Token);

                // _prevState starts false, so reads before any login raise nothing, while the
                // first read after a token arrives raises true.
                if (current != _prevState)
                {
                    _prevState = current;
                    ServiceStateChangedEvent?.Invoke(current);
                }
                
                return current;
            }
        }
        /// <summary>
        /// The two conditions exclude each other, since one needs a token and the other needs none.
        /// </summary>
        public bool IsTimeToReconnect => IsTimeToReconnectCauseTokenExpiresSoon || IsTimeToConnectOneMoreTimeAfterFailure;
        #endregion

        #region Private Methods
        //if token is valid and expires soon
        private bool IsTimeToReconnectCauseTokenExpiresSoon
        {
            get
            {
                if (_loginResponse != null)
                {
                    var isAuthorized = !string.IsNullOrEmpty(_loginResponse.Token);
                    // With Expires at 12:00:30 UTC and now 12:00:00, the gap is under one minute,
                    // so reconnect is due.
                    var isTimeToReauthorize = _loginResponse.Expires - DateTime.Now.ToUniversalTime() <
                                              TimePeriodToReconnectBeforeTokenExpires;
                    return isAuthorized && isTimeToReauthorize;
                }

                return false;
            }
        }

        //if there is no token
        private bool IsTimeToConnectOneMoreTimeAfterFailure
        {
            get
            {
                if (_loginResponse == null || string.IsNullOrEmpty(_loginResponse.Token))
                {
                    // The timer starts at construction, so the first retry without a token comes
                    // three minutes later, then three minutes after each true result.
                    if (_lastFailureReconnectTime + TimePeriodToConnectIfItWasFailureConnect <
                        DateTime.Now.ToUniversalTime())
                    {
                        _lastFailureReconnectTime = DateTime.Now.ToUniversalTime();
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region Private Fields

        private SpecificationInfoDto _specification = new SpecificationInfoDto();
        private bool _prevState;
        private DateTime _lastFailureReconnectTime = DateTime.Now.ToUniversalTime();
        private LoginResponse _loginResponse;
        private static readonly TimeSpan TimePeriodToReconnectBeforeTokenExpires = new TimeSpan(0, 0, 1, 0);
        private static readonly TimeSpan TimePeriodToConnectIfItWasFailureConnect = new TimeSpan(0, 0, 3, 0);
        #endregion
        
    }
}
