using System;
using System.ComponentModel;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Texts of the settings in the current language, from the "Strings" dictionary.
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// A key the dictionary lacks comes back as itself.
        /// </summary>
        public static string Localize(string key)
        {
            return LocalizeDictionary.GetLocalizedString("Strings", key);
        }

        /// <summary>
        /// The key is the value's Description, or its name where it has none.
        /// </summary>
        public static string Localize(Enum value)
        {
            return Localize(value.GetAttributeOfType<DescriptionAttribute>()?.Description ?? value.ToString());
        }
    }
}
