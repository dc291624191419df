/*
 * Converts a business-layer Alert into the ChartAlert model a chart works with. It maps the
 * alert's type, condition and action enums, and for indicator alerts it also copies the window,
 * indicator and line identifiers and builds a display string. ToChartAlert is the entry point that
 * drives the private helpers, and ToChartAlertType is also public for direct use.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Extensions
{
	public static class AlertExtensions
	{
		/// <summary>
		/// When AlertChartIndicatorChange is null, as for a price alert, IndicatorAlertStr,
		/// IndicatorGuid and LineId stay null and WindowId falls back to 0.
		/// </summary>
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
			// Only indicator and quote alerts get a distinct chart type.
			switch (alertType)
			{
				// Indicator
				case AlertType.ChartIndicatorChange:
					return ChartAlertType.ChartIndicatorChange;

				// Price
				case AlertType.Quotes:
					return ChartAlertType.Quotes;

				// Alerts of any other type are not shown on a chart.
				default:
					return ChartAlertType.Other;
			}
		}

		private static ChartAlertConditions ToChartAlertConditions(this AlertConditions alertCondition)
		{
			// Each bid/ask condition maps one-to-one to the chart condition of the same name.
			switch (alertCondition)
			{
				case AlertConditions.BidLowerThan:
					return ChartAlertConditions.BidLowerThan;

				case AlertConditions.BidHigherThan:
					return ChartAlertConditions.BidHigherThan;

				case AlertConditions.AskLowerThan:
					return ChartAlertConditions.AskLowerThan;

				case AlertConditions.AskHigherThan:
					return ChartAlertConditions.AskHigherThan;

				case AlertConditions.BidEqualsOrLowerThan:
					return ChartAlertConditions.BidEqualsOrLowerThan;

				case AlertConditions.BidEqualsOrHigherThan:
					return ChartAlertConditions.BidEqualsOrHigherThan;

				case AlertConditions.AskEqualsOrLowerThan:
					return ChartAlertConditions.AskEqualsOrLowerThan;

				case AlertConditions.AskEqualsOrHigherThan:
					return ChartAlertConditions.AskEqualsOrHigherThan;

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

		/// <summary>
		/// For example, indicator "MA" with line "Main" gives "MA:Main " followed by the condition
		/// text from ToIndicatorConditionStr.
		/// </summary>
		private static string ChartIndicatorAlertToStr(this AlertChartIndicator alertChartIndicator, AlertConditions condition)
		{
			if (alertChartIndicator == null)
				return string.Empty;

			// Format is "indicator:line condition".
			return $"{alertChartIndicator.IndicatorName}:{alertChartIndicator.LineName} {condition.ToIndicatorConditionStr()}";
		}
	}
}
