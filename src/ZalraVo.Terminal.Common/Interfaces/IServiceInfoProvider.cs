/*
 * Reports, as read-only flags, whether demo registration, live registration, account management
 * and account funding services are available.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IServiceInfoProvider
    {
        bool IsDemoRegistraionServiceAvailable { get; }
        bool IsLiveRegistraionServiceAvailable { get; }
        bool IsAccountManagementServiceAvailable { get; }
        bool IsAccountFundingServiceAvailable { get; }
    }
}
