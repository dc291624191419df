/*
 * Builds the shared PortsSettings once, from the static constructor, by reading protocol port
 * entries from ProtocolsPortsSettings. It takes the first SFX entry and copies each of its four
 * secure ports that parses as an integer. Read failures become an empty list, and the finally
 * block supplies a plain PortsSettings, so Instance is set after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Settings.Configs.ConfigSections;

namespace ZalraVo.Terminal.Settings.Configs
{
    public static class PortsSettingsLoader
    {
        private static void Load()
        {
            try
            {
                var portsSettings = new PortsSettings();

                var dictionaryConfig = GetProtocolsPortsFromConfig();
                if (dictionaryConfig != null && dictionaryConfig.Count > 0)
                {
                    // The match is exact and case-sensitive, and only the first SFX entry is used,
                    // so later duplicates are ignored.
                    var sFXConfig = dictionaryConfig.FirstOrDefault(p => p.ProtocolType == "SFX");
                    if (sFXConfig != null)
                    {
                        int value;
                        // A port string that is null or not a number leaves that property as a new
                        // PortsSettings has it.
                        if (int.TryParse(sFXConfig.SecureQuoteFeedPort, out value))
                        {
                            portsSettings.SecureQuoteFeedPort = value;
                        }
                        if (int.TryParse(sFXConfig.SecureOrderEntryPort, out value))
                        {
                            portsSettings.SecureOrderEntryPort = value;
                        }
                        if (int.TryParse(sFXConfig.SecureQuoteStorePort, out value))
                        {
                            portsSettings.SecureQuoteStorePort = value;
                        }
                        if (int.TryParse(sFXConfig.SecureTradeCapturePort, out value))
                        {
                            portsSettings.SecureTradeCapturePort = value;
                        }
                    }
                }

                Instance = portsSettings;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reached with Instance still null when an exception hit before the assignment
                // above, so readers get defaults instead of null.
                if (Instance == null)
                {
                    Instance = new PortsSettings();
                }
            }
        }

        private static IList<ProtocolPorts> GetProtocolsPortsFromConfig()
        {
            IList<ProtocolPorts> dictionary = new List<ProtocolPorts>();
            try
            {
                if (ProtocolsPortsSettings.Instance != null)
                {
                    // Null entries are dropped, and if the cast or read throws, the empty list
                    // created above is returned unchanged.
                    dictionary = ProtocolsPortsSettings.Instance.Protocols.Cast<ProtocolPorts>().Where(p => p != null).ToList();
                }
            }
            catch
            {
            }
            return dictionary;
        }

        public static PortsSettings Instance;

        static PortsSettingsLoader()
        {
            Load();
        }
    }
}
