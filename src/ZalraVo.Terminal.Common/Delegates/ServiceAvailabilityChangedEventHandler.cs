/*
 * Handler for ServiceAvailabilityEventArgs; IAlert uses it for alert service availability changes.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ServiceAvailabilityChangedEventHandler(ServiceAvailabilityEventArgs e);
}
