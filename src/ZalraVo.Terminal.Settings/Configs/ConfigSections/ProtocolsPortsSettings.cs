/*
 * Maps the configuration section named ProtocolsPortsSettings onto typed objects. The section
 * holds a Protocols collection whose child elements, written as Protocol, each carry a
 * ProtocolType key and a set of optional port strings. ProtocolsPortsSettings reads the section
 * once, when the class is first used, and hands it out through Instance. Callers then reach
 * entries through the Protocols collection by index. Ports stay strings here, so any parsing is
 * left to the code that reads them.
 */
using System.Configuration;

namespace ZalraVo.Terminal.Settings.Configs.ConfigSections
{
    public class ProtocolPorts : ConfigurationElement
    {
        /// <summary>
        /// GetElementKey returns this value, so it is what identifies an entry within Protocols.
        /// </summary>
        [ConfigurationProperty("ProtocolType", IsKey = true, IsRequired = true)]
        public string ProtocolType
        {
            get { return (string)base["ProtocolType"]; }
            set { base["ProtocolType"] = value; }
        }
        /// <summary>
        /// Every port is an optional string kept in the base element's property bag under its
        /// attribute name, so the indexer text must match the attribute name exactly.
        /// </summary>
        [ConfigurationProperty("NonSecureFeedPort", IsKey = false, IsRequired = false)]
        public string NonSecureFeedPort
        {
            get { return (string)base["NonSecureFeedPort"]; }
            set { base["NonSecureFeedPort"] = value; }
        }
        [ConfigurationProperty("SecureFeedPort", IsKey = false, IsRequired = false)]
        public string SecureFeedPort
        {
            get { return (string)base["SecureFeedPort"]; }
            set { base["SecureFeedPort"] = value; }
        }
        [ConfigurationProperty("NonSecureTradePort", IsKey = false, IsRequired = false)]
        public string NonSecureTradePort
        {
            get { return (string)base["NonSecureTradePort"]; }
            set { base["NonSecureTradePort"] = value; }
        }
        [ConfigurationProperty("SecureTradePort", IsKey = false, IsRequired = false)]
        public string SecureTradePort
        {
            get { return (string)base["SecureTradePort"]; }
            set { base["SecureTradePort"] = value; }
        }
        [ConfigurationProperty("SecureQuoteFeedPort", IsKey = false, IsRequired = false)]
        public string SecureQuoteFeedPort
        {
            get { return (string)base["SecureQuoteFeedPort"]; }
            set { base["SecureQuoteFeedPort"] = value; }
        }
        [ConfigurationProperty("SecureOrderEntryPort", IsKey = false, IsRequired = false)]
        public string SecureOrderEntryPort
        {
            get { return (string)base["SecureOrderEntryPort"]; }
            set { base["SecureOrderEntryPort"] = value; }
        }
        [ConfigurationProperty("SecureQuoteStorePort", IsKey = false, IsRequired = false)]
        public string SecureQuoteStorePort
        {
            get { return (string)base["SecureQuoteStorePort"]; }
            set { base["SecureQuoteStorePort"] = value; }
        }
        [ConfigurationProperty("SecureTradeCapturePort", IsKey = false, IsRequired = false)]
        public string SecureTradeCapturePort
        {
            get { return (string)base["SecureTradeCapturePort"]; }
            set { base["SecureTradeCapturePort"] = value; }
        }
    }
    /// <summary>
    /// AddItemName makes child elements appear as Protocol in the configuration file instead of the
    /// default add.
    /// </summary>
    [ConfigurationCollection(typeof(ProtocolPorts), AddItemName = "Protocol")]
    public class ProtocolPortsCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ProtocolPorts();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ProtocolPorts)element).ProtocolType;
        }
        /// <summary>
        /// Looks up an entry by its position in the collection; there is no lookup by ProtocolType
        /// here.
        /// </summary>
        public ProtocolPorts this[int index]
        {
            get
            {
                return (ProtocolPorts)BaseGet(index);
            }
        }
    }
    public class ProtocolsPortsSettings : ConfigurationSection
    {
        /// <summary>
        /// Read once during type initialization and never reassigned. The as cast gives null when
        /// the section is absent or of another type, so Instance can be null.
        /// </summary>
        private static readonly ProtocolsPortsSettings _instance =
        ConfigurationManager.GetSection("ProtocolsPortsSettings") as ProtocolsPortsSettings;

        public static ProtocolsPortsSettings Instance => _instance;

        [ConfigurationProperty("Protocols")]
        public ProtocolPortsCollection Protocols
        {
            get { return (ProtocolPortsCollection)base["Protocols"]; }
            set { base["Protocols"] = value; }
        }
    }
}
