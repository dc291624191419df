/*
 * Holds the names of default settings as compile-time string constants, covering market watch,
 * trading, volume units, depth, trade confirmation, charts and app theme, for use only inside this
 * assembly.
 */
using System;

namespace ZalraVo.Terminal.DataModel.Components.MobileHub
{
	internal static class DefaultSettingNames
	{
		public const string DefaultSymbolsArray = "DefaultSymbolsArray";
		public const string MarketWatchMode = "MarketWatchMode";
		public const string MarketWatchShowHeatmap = "MarketWatchShowHeatmap";
		public const string TradingMode = "TradingMode";
		public const string VolumeUnits = "VolumeUnits";
		/// <summary>
		/// The string value spells SLTP in capitals, unlike the constant's name, so a
		/// case-sensitive match needs this exact text.
		/// </summary>
		public const string WarningDistanceSlTp = "WarningDistanceSLTP";
		public const string MaxDepth = "MaxDepth";
		public const string ConfirmTradeRequest = "ConfirmTradeRequest";
		public const string ChartScheme = "ChartScheme";
		public const string ChartType = "ChartType";
		[Obsolete("Should be removed after switching to default setting 'Periodicity'")]
		public const string ChartPeriod = "Period";
		public const string ShowVolumes = "ShowVolumes";
		public const string AppTheme = "AppTheme";
		public const string MaxSymbolsCountInMarketWatch = "MaxSymbolsCountInMarketWatch";
		/// <summary>
		/// Its value "Periodicity" differs from ChartPeriod's "Period", so the two constants name
		/// separate settings.
		/// </summary>
		public const string ChartPeriodicity = "Periodicity";
	}
}
