namespace ZalraVo.Terminal.Settings.Configs
{
    public partial class Config
    {
        /// <summary>
        /// The ThemeId values of ThemeConfig.Themes.
        /// </summary>
        public static class ThemeID
        {
            public const int VSDark = 1;
        }
    }
}
