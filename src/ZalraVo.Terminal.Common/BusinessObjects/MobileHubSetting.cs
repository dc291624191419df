/*
 * Models a list of named hub settings with mixed value types, plus a server entry. The non-generic
 * base lets one List hold settings whose Value is a string, bool, int, double or list of strings.
 * UnknownMobileHubSetting has no Value at all.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class MobileHubConfigurations
    {
        public List<MobileHubSetting> Settings { get; set; }
    }

    public class MobileHubServer
    {
        public string ServerName { get; set; }
        public string Address { get; set; }
        public bool IsCashServer { get; set; }
    }

    public abstract class MobileHubSetting
    {
        public string Name { get; set; }

        public bool Forced { get; set; }
    }

    public abstract class MobileHubSetting<T> : MobileHubSetting
    {
        public T Value { get; set; }
    }

    public class StringMobileHubSetting : MobileHubSetting<string> { }

    public class BoolMobileHubSetting : MobileHubSetting<bool> { }

    public class IntMobileHubSetting : MobileHubSetting<int> { }

    public class DoubleMobileHubSetting : MobileHubSetting<double> { }

    public class StringListMobileHubSetting : MobileHubSetting<List<string>> { }

    public class UnknownMobileHubSetting : MobileHubSetting { }
}
