/*
 * Wraps a data-contract list of trade servers; enumeration, Add and Remove all go through Servers,
 * which replaces a null list with an empty one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class TradeServers : IEnumerable<TradeServer>
    {
        public List<TradeServer> Servers
        {
            // Deserialization skips field initializers, and the setter accepts null, so the list
            // is created on first read.
            get { return _servers ?? (_servers = new List<TradeServer>()); }
            set { _servers = value; }
        }
        [DataMember(Name = "Servers")]
        private List<TradeServer> _servers = new List<TradeServer>();
        public IEnumerator<TradeServer> GetEnumerator()
        {
            return Servers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Servers.GetEnumerator();
        }

        public void Add(TradeServer tradeServer)
        {
            Servers.Add(tradeServer);
        }

        public void Remove(TradeServer tradeServer)
        {
            // Removing an absent server changes nothing.
            Servers.Remove(tradeServer);
        }
    }
}
