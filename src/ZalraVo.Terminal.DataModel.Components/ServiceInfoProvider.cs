/*
 * Reports which optional online services are available by checking whether their addresses in
 * AppInfoLoader's configuration are non-empty.
 */
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components
{
    /// <summary>
    /// Each property reads AppInfoLoader.Instance again on every access, so its result follows
    /// later configuration changes.
    /// </summary>
    class ServiceInfoProvider : IServiceInfoProvider
    {
        public bool IsDemoRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress);

        public bool IsLiveRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.LiveRegistrationServiceAddress);

        public bool IsAccountManagementServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress);

        public bool IsAccountFundingServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress);
    }
}
