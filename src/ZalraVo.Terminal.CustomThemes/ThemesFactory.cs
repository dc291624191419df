/*
 * Exposes one fixed URI naming a XAML resource stored as a component of this assembly.
 */
using System;

namespace ZalraVo.Terminal.CustomThemes
{
    public static class ThemesFactory
    {
        /// <summary>
        /// Built once at type initialization, so every read of the property returns this same
        /// instance.
        /// </summary>
        private static Uri _seldaLinTraderGeneric = new Uri("/ZalraVo.Terminal.CustomThemes;component/Resources/Themes/Generic/TraderGeneric.xaml", UriKind.RelativeOrAbsolute);
        public static Uri SeldaLinTraderGeneric => _seldaLinTraderGeneric;
    }
}
