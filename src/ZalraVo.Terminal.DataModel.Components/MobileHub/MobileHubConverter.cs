/*
 * Converts settings and symbol lists received from a mobile hub into the terminal's own types.
 * ToDefaultSettings indexes the hub settings by name and passes that dictionary to one private
 * reader per DefaultSettings property. Each reader looks up a fixed key and converts the value,
 * either through TryConvertToStringList, TryConvertToInt or TryConvertToBool, or by matching
 * string values directly. It returns a DefaultSetting that carries the value and the hub's Forced
 * flag, or null when the key is missing or its value can't be used; chart type and period fall
 * back to a default instead. ToClientSymbolNames keeps only hub symbols known to the local symbol
 * storage, and Compare2Lists compares two lists element by element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.DataModel.Components.MobileHub
{
    internal static class MobileHubConverter
    {
        /// <summary>
        /// Keeps the hub symbols for which symbolsDs.Get(name, false) returns an entry, in hub
        /// order. A null hub list yields an empty list, never null.
        /// </summary>
        internal static List<string> ToClientSymbolNames(this List<MobileHubSymbol> hubSymbolList, SymbolsDataStorage symbolsDs)
        {
            var clientNames = new List<string>(hubSymbolList?.Count ?? 0);
            if (hubSymbolList != null)
            {
                foreach (var hubSymbolObj in hubSymbolList)
                {
                    if (symbolsDs.Get(hubSymbolObj.Symbol, false) != null)
                        clientNames.Add(hubSymbolObj.Symbol);
                }
            }

            return clientNames;
        }

        /// <summary>
        /// Null and empty count as equal: null/null, null/empty and empty/null all return true.
        /// Otherwise both lists must be non-null, have equal counts and be pairwise Equals in the
        /// same order. Examples: [] vs [] reaches the loop with count 0 and returns true; [1,2] vs
        /// [2,1] returns false; null vs [1] skips both branches and returns false.
        /// </summary>
        internal static bool Compare2Lists<T>(List<T> list1, List<T> list2)
        {
            if ((list1 == null && list2 == null) ||
                (list1 == null && (list2 == null || list2.Count == 0)) ||
                ((list1 == null || list1.Count == 0) && list2 == null))
                return true;

            if (list1 != null && list2 != null)
            {
                if (list1.Count != list2.Count) return false;

                for (int i = 0; i < list1.Count; i++)
                {
                    if (!list1[i].Equals(list2[i])) return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads every public static field of DefaultSettingNames by reflection and returns their
        /// values as strings; GetValue(null) needs no instance because the fields are static.
        /// </summary>
        internal static List<string> GetAllDefaultSettingNames()
        {
            var type = typeof(DefaultSettingNames);
            var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public);
            return fields.Select(x => x.GetValue(null).ToString()).ToList();
        }

        internal static DefaultSettings ToDefaultSettings(this MobileHubConfigurations mobileHubConfigurations)
        {
            // Settings without a name are dropped before the list is keyed by name. A null
            // configuration or a null settings list leaves settings null.
            var settings = mobileHubConfigurations?.Settings?.Where(s => s?.Name != null)
                .SafeToDictionary(s => s.Name, s => s);

            if (settings != null)
            {
                return new DefaultSettings
                {
                    DefaultSymbolsList = settings.GetDefaultSymbolsList(),
                    IsHeatMapInCompactMode = settings.GetIsHeatMapInCompactMode(),
                    ShowHeatMapInMarketWatch = settings.GetShowHeatMapInMarketWatch(),
                    IsBasicTradingMode = settings.GetIsBasicTradingMode(),
                    IsVolumeInLots = settings.GetIsVolumeInLots(),
                    SlTpWarningDistance = settings.GetSlTpWarningDistance(),
                    L2MaxDepth = settings.GetL2MaxDepth(),
                    ConfirmTradeRequests = settings.GetConfirmTradeRequests(),
                    ChartColorSchemeName = settings.GetChartColorSchemeName(),
                    ChartType = settings.GetChartType(),
                    ChartPeriod = settings.GetChartPeriod(),
                    ChartShowVolumes = settings.GetChartShowVolumes(),
                    ThemeName = settings.GetThemeName(),
                    MaxSymbolsCountInMarketWatch = settings.GetMaxSymbolsCountInMarketWatch()
                };
            }

            // When there is nothing to read, a DefaultSettings from the parameterless constructor
            // is returned, so this method never returns null.
            return new DefaultSettings();
        }

        /// <summary>
        /// DefaultSymbolsArray may come either as a string list or as one delimited string;
        /// TryConvertToStringList handles both forms.
        /// </summary>
        private static DefaultSetting<List<string>> GetDefaultSymbolsList(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("DefaultSymbolsArray") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToStringList(out var resStringList))
            {
                return new DefaultSetting<List<string>>(resStringList, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<bool> GetIsHeatMapInCompactMode(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("MarketWatchMode") is StringMobileHubSetting mobileSetting)
            {
                // Only "extended" maps to false. "simple", the table variants and any other value,
                // null included, map to true, so an unrecognised mode still produces a setting
                // instead of null.
                var res = mobileSetting.Value switch
                {
                    "extended" => false,
                    "simple" => true,
                    "table2" => true,
                    "table3" => true,
                    "table4" => true,
                    _ => true
                };

                return new DefaultSetting<bool>(res, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<bool> GetShowHeatMapInMarketWatch(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("MarketWatchShowHeatmap") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToBool(out var resBool))
            {
                return new DefaultSetting<bool>(resBool, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<bool> GetIsBasicTradingMode(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("TradingMode") is StringMobileHubSetting mobileSetting)
            {
                // The match is exact and case-sensitive: any value other than "simple" gives
                // false.
                return new DefaultSetting<bool>(mobileSetting.Value == "simple", mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<bool> GetIsVolumeInLots(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("VolumeUnits") is StringMobileHubSetting mobileSetting)
            {
                // Lots are the default here: only "qty" gives false, so an unknown or null value
                // counts as lots.
                return new DefaultSetting<bool>(mobileSetting.Value != "qty", mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<int> GetSlTpWarningDistance(this Dictionary<string, MobileHubSetting> settings)
        {
            // Accepts either an int setting or a numeric string, and applies no range check to the
            // result.
            if (settings?.GetOrDefault("WarningDistanceSLTP") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToInt(out var resInt))
            {
                return new DefaultSetting<int>(resInt, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<int> GetL2MaxDepth(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("MaxDepth") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToInt(out var resInt))
            {
                return new DefaultSetting<int>(resInt, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<bool> GetConfirmTradeRequests(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("ConfirmTradeRequest") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToBool(out var resBool))
            {
                return new DefaultSetting<bool>(resBool, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<string> GetChartColorSchemeName(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("ChartScheme") is StringMobileHubSetting mobileSetting)
            {
                string res;

                // "simple" and "green_and_red" share the GreenAndRed scheme. An unknown name
                // returns null and leaves the setting unset, unlike chart type and period, which
                // fall back to a default.
                switch (mobileSetting.Value)
                {
                    case "simple":
                    case "green_and_red":
                        res = ChartColorScheme.GreenAndRed.Name;
                        break;

                    case "green_on_black":
                        res = ChartColorScheme.GreenOnBlack.Name;
                        break;

                    case "black_on_white":
                        res = ChartColorScheme.BlackOnWhite.Name;
                        break;

                    default:
                        return null;
                }

                return new DefaultSetting<string>(res, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<ChartType> GetChartType(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("ChartType") is StringMobileHubSetting mobileSetting)
            {
                ChartType res;

                switch (mobileSetting.Value)
                {
                    case "candlestick": res = ChartType.Candle; break;
                    case "bar": res = ChartType.Bar; break;
                    case "line": res = ChartType.Line; break;
                    case "area": res = ChartType.Area; break;
                    // An unrecognised chart type falls back to Candle with Forced false, so the
                    // fallback is not imposed even when the hub marked the setting as forced.
                    default: return new DefaultSetting<ChartType>(ChartType.Candle, false);
                }

                return new DefaultSetting<ChartType>(res, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<BarPeriod> GetChartPeriod(this Dictionary<string, MobileHubSetting> settings)
        {            
            // The string key Periodicity is checked first. The integer key Period is read only
            // when Periodicity is missing or is not a string setting.
            if (settings?.GetOrDefault("Periodicity") is StringMobileHubSetting mobileSetting)
            {
                BarPeriod res;

                switch (mobileSetting.Value)
                {
                    case "1": res = BarPeriod.M1; break;
                    case "5": res = BarPeriod.M5; break;
                    case "15": res = BarPeriod.M15; break;
                    case "30": res = BarPeriod.M30; break;
                    case "60": res = BarPeriod.H1; break;
                    case "240": res = BarPeriod.H4; break;
                    case "1D": res = BarPeriod.D1; break;
                    case "1W": res = BarPeriod.W1; break;
                    case "1M": res = BarPeriod.MN1; break;
                    // A present but unrecognised Periodicity falls back to H1, unforced, and does
                    // not fall through to Period.
                    default: return new DefaultSetting<BarPeriod>(BarPeriod.H1, false);
                }

                return new DefaultSetting<BarPeriod>(res, mobileSetting.Forced);
            }
            else if (settings?.GetOrDefault("Period") is MobileHubSetting intMobileSetting
                && intMobileSetting.TryConvertToInt(out var intValue))
            {
                BarPeriod res;

                // Values are minutes, in line with 60 mapping to H1 and 240 to H4: 1440 = 24×60 is
                // D1, 10080 = 7×1440 is W1, and 44640 = 31×1440 is MN1. Any other number falls
                // back to H1, unforced.
                switch (intValue)
                {
                    case 1: res = BarPeriod.M1; break;
                    case 5: res = BarPeriod.M5; break;
                    case 15: res = BarPeriod.M15; break;
                    case 30: res = BarPeriod.M30; break;
                    case 60: res = BarPeriod.H1; break;
                    case 240: res = BarPeriod.H4; break;
                    case 1440: res = BarPeriod.D1; break;
                    case 10080: res = BarPeriod.W1; break;
                    case 44640: res = BarPeriod.MN1; break;
                    default: return new DefaultSetting<BarPeriod>(BarPeriod.H1, false);
                }

                return new DefaultSetting<BarPeriod>(res, intMobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<ChartShowVolumes> GetChartShowVolumes(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("ShowVolumes") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToBool(out var value))
            {
                // True maps to tick volumes and false to no volumes; no other ChartShowVolumes
                // value can come from this key.
                return new DefaultSetting<ChartShowVolumes>(value ? ChartShowVolumes.ShowTickVolumes : ChartShowVolumes.ShowNoVolumes, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<string> GetThemeName(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("AppTheme") is StringMobileHubSetting mobileSetting)
            {
                string res;

                switch (mobileSetting.Value)
                {
                    // "day" and "night" map to the theme names "generic" and "dark"; any other
                    // value returns null and leaves the theme unset.
                    case "day": res = "generic"; break;
                    case "night": res = "dark"; break;
                    default: return null;
                }

                return new DefaultSetting<string>(res, mobileSetting.Forced);
            }

            return null;
        }

        private static DefaultSetting<int> GetMaxSymbolsCountInMarketWatch(this Dictionary<string, MobileHubSetting> settings)
        {
            if (settings?.GetOrDefault("MaxSymbolsCountInMarketWatch") is MobileHubSetting mobileSetting
                && mobileSetting.TryConvertToInt(out var res))
            {
                return new DefaultSetting<int>(res, mobileSetting.Forced);
            }

            return null;
        }

        /// <summary>
        /// A StringListMobileHubSetting supplies its Value list. A non-empty string is split on ','
        /// and ';' and each piece is trimmed, so "A; B,C" gives [A, B, C]. Empty pieces are kept,
        /// so "A,,B" gives [A, "", B]. A null or empty string fails and yields a null list.
        /// </summary>
        private static bool TryConvertToStringList(this MobileHubSetting setting, out List<string> value)
        {
            if (setting != null)
            {
                if (setting is StringListMobileHubSetting sListS)
                {
                    value = sListS.Value;
                    return true;
                }
                else if (setting is StringMobileHubSetting strS && !string.IsNullOrEmpty(strS.Value))
                {
                    value = strS.Value.Split(',', ';').Select(str => str.Trim()).ToList();
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Int settings pass straight through. Strings are parsed with int.TryParse, which fails on
        /// text such as "1.5" or "abc"; the method then returns false with value 0.
        /// </summary>
        private static bool TryConvertToInt(this MobileHubSetting setting, out int value)
        {
            if (setting != null)
            {
                if (setting is IntMobileHubSetting iS)
                {
                    value = iS.Value;
                    return true;
                }
                else if (setting is StringMobileHubSetting strS && !string.IsNullOrEmpty(strS.Value) && int.TryParse(strS.Value, out value))
                {
                    return true;
                }
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Bool settings pass straight through. Strings go through bool.TryParse, which accepts
        /// "true" and "false" in any letter case but rejects "1" or "yes"; on failure the method
        /// returns false with value false.
        /// </summary>
        private static bool TryConvertToBool(this MobileHubSetting setting, out bool value)
        {
            if (setting != null)
            {
                if (setting is BoolMobileHubSetting bS)
                {
                    value = bS.Value;
                    return true;
                }
                else if (setting is StringMobileHubSetting strS && !string.IsNullOrEmpty(strS.Value) && bool.TryParse(strS.Value, out value))
                {
                    return true;
                }
            }

            value = false;
            return false;
        }
    }
}
