/*
 * Handler taking the standard NotifyCollectionChangedEventArgs when the alert collection changes.
 */
using System.Collections.Specialized;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertsUpdatedHandler(NotifyCollectionChangedEventArgs e);
}
