using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Extensions
{
	public static class AlertExtensions
	{
		public static ChartAlert ToChartAlert(this Alert alert)
		{
			return new ChartAlert
			{
				AlertGuid = alert.AlertGuid,
				AlertType = alert.AlertType.ToChartAlertType(),
				IsEnabled = alert.Enable,
				ConditionPrice = alert.ConditionPrice,
				AlertCondition = alert.Condition.ToChartAlertConditions(),
				IndicatorAlertStr = alert.AlertChartIndicatorChange?.ChartIndicatorAlertToStr(alert.Condition),
				AlertActions = alert.AlertActions.ToChartAlertActions(),
				WindowId = alert.AlertChartIndicatorChange?.WindowId ?? 0,
				IndicatorGuid = alert.AlertChartIndicatorChange?.IndicatorGuid,
				LineId = alert.AlertChartIndicatorChange?.LineId,
			};
		}

		public static ChartAlertType ToChartAlertType(this AlertType alertType)
		{
			switch (alertType)
			{
				// Indicator
				case AlertType.Indicator:
					return ChartAlertType.Indicator;

				// Chart
				case AlertType.Chart:
					return ChartAlertType.Chart;

				// Price
				case AlertType.Price:
				default:
					return ChartAlertType.Price;
			}
		}

		private static ChartAlertConditions ToChartAlertConditions(this AlertConditions alertCondition)
		{
			switch (alertCondition)
			{
				case AlertConditions.Exceeds:
					return ChartAlertConditions.Exceeds;

				case AlertConditions.Falls:
					return ChartAlertConditions.Falls;

				// Indicator
				case AlertConditions.CrossesUp:
					return ChartAlertConditions.CrossesUp;

				case AlertConditions.CrossesDown:
					return ChartAlertConditions.CrossesDown;

				case AlertConditions.Crosses:
					return ChartAlertConditions.Crosses;

				// Chart
				case AlertConditions.IncreasesFromPctOfLow:
					return ChartAlertConditions.IncreasesFromPctOfLow;

				case AlertConditions.DecreasesFromPctOfHigh:
					return ChartAlertConditions.DecreasesFromPctOfHigh;

				case AlertConditions.Changes:
					return ChartAlertConditions.Changes;

				// Conditions without a chart equivalent map to Undefined instead of failing.
				default:
					return ChartAlertConditions.Undefined;
			}
		}

		private static ChartAlertActions ToChartAlertActions(this AlertActions alertActions)
		{
			// Direct cast: the two flag enums must keep the same numeric values, or actions map to
			// the wrong bits.
			return (ChartAlertActions)alertActions;
		}

		private static string ChartIndicatorAlertToStr(this AlertChartIndicator alertChartIndicator, AlertConditions condition)
		{
			if (alertChartIndicator == null)
				return string.Empty;

			// Format is "indicator:line condition".
			return $"{alertChartIndicator.IndicatorName}:{alertChartIndicator.LineName} {condition.ToIndicatorConditionStr()}";
		}
	}
}
