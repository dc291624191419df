/*
 * Chooses the UI colour theme from a static list holding generic and dark, and persists only the
 * chosen theme's name. CurrentThemeName normalizes the stored name to one found in that list. The
 * other current-theme properties derive the Theme object, its id and the chart colour schemes from
 * that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ThemeConfig : BaseConfig
    {
        /// <summary>
        /// Static initializers run in text order, so this field must stay above _themes, whose
        /// initializer reads it through DefaultTheme; moved below it, the list would hold null.
        /// </summary>
        private static Theme _defaultTheme = new Theme
        {
            ThemeName = "generic",
            ThemeId = 0,
            ToolTipBackColor = new Color { A = 255, R = 245, G = 245, B = 245 },
            ToolTipForeColor = new Color { A = 255, R = 28, G = 27, B = 29 },
        };

        private static List<Theme> _themes = new List<Theme>
        {
            DefaultTheme,
            new Theme
            {
                ThemeName = "dark",
                ThemeId = 1,
                ToolTipBackColor = new Color {A = 255, R = 70, G = 70, B = 70 },
                ToolTipForeColor = new Color {A = 255, R = 217, G = 217, B = 217 },
            },
        };

        public const string GenericThemeName = "generic";
        public const string DarkThemeName = "dark";

        [DataMember(Name = "CurrentThemeName")]
        private string _currentThemeName;

        public static Theme DefaultTheme => _defaultTheme;
        public static List<Theme> Themes => _themes;

        public string CurrentThemeName {
            get
            {
                // An empty or unknown name is replaced by the default and written back, so "blue"
                // reads, and later saves, as "generic".
                if (String.IsNullOrEmpty(_currentThemeName))
                    _currentThemeName = DefaultTheme.ThemeName;
                else if (Themes.FirstOrDefault(t => t.ThemeName == _currentThemeName) == null)
                    _currentThemeName = DefaultTheme.ThemeName;
                return _currentThemeName;
            }
            set => _currentThemeName = value;
        } 

        public ChartColorScheme CurrentTickChartTheme
        {
            get
            {
                // Dark maps to GreenOnGray for both chart kinds; any other theme gets TickChart
                // here and GreenAndRed for stock charts.
                if (CurrentThemeName == DarkThemeName)
                    return ChartColorScheme.GreenOnGray;
                return ChartColorScheme.TickChart;
            }
        }

        public ChartColorScheme CurrentStockChartTheme
        {
            get
            {
                if (CurrentThemeName == DarkThemeName)
                    return ChartColorScheme.GreenOnGray;
                return ChartColorScheme.GreenAndRed;
            }
        }

        public Theme CurrentTheme
        {
            get
            {
                Theme theme;
                if ((theme = Themes.FirstOrDefault(t => t.ThemeName == CurrentThemeName)) != null)
                    return theme;
                return DefaultTheme;
            }
        }

        public int CurrentThemeId
        {
            get
            {
                Theme theme;
                if ((theme = Themes.FirstOrDefault(t => t.ThemeName == CurrentThemeName)) != null)
                    return theme.ThemeId;
                // Falls back to 0, the id the default theme carries.
                return 0;
            }
        }

        public ThemeConfig()
        {
            LoadDefaults();
        }

        internal override void LoadDefaults()
        {
            // The getter already substitutes the default name, so this only fires if
            // DefaultTheme's own name is empty.
            if (String.IsNullOrEmpty(CurrentThemeName))
                CurrentThemeName = DefaultTheme.ThemeName;
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class Theme
    {
        [DataMember(Name = "ThemeName")]
        private string _themeName;
        [DataMember(Name = "ThemeId")]
        private int _themeId;

        public string ThemeName {
            get => _themeName;
            set => _themeName = value;
        }

        public int ThemeId {
            get => _themeId;
            set => _themeId = value;
        }

        public Color ToolTipBackColor { get; set; }

        public Color ToolTipForeColor { get; set; }
    }
}
