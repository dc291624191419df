/*
 * Handler for property changes on several orders at once. The senders and the event args arrive as
 * two separate sequences.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountOrderPropertiesChangedEventHandler(IEnumerable<Order> senders, IEnumerable<PropertyChangedEventArgs> e);
}
