/*
 * Keeps the economic calendar's rows in time order; UpdateItems rebuilds the whole list under the
 * base lock, reusing the row object of any event that Equals one already shown. After each rebuild
 * the list is marked loaded and the row count and grid are refreshed through the base class. The
 * commands only raise events, so the subscriber opens the settings or creates the alerts, and
 * CreateAlertCommand hands it the selected rows' models as a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using Infragistics.Collections;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// The economic calendar: its events in time order. The calendar settings and the alerts on
    /// chosen events are left to the news view model, through OpenSettingsEvent and
    /// EconomicCalendarAlertEvent; alerts are offered only where canCreateAlerts was given.
    /// </summary>
    public class EconomicCalendarViewModel : StockEventsViewModel<EconomicCalendarItemViewModel>
    {
        public event Action OpenSettingsEvent = delegate { };
        public event Action<List<EconomicCalendarItem>> EconomicCalendarAlertEvent = delegate { };

        /// <summary>
        /// CanCreateAlerts is fixed at construction; the alert command can only run when it is true
        /// and at least one row is selected.
        /// </summary>
        public EconomicCalendarViewModel(IController controller, bool canCreateAlerts) : base(controller, Config.Instance.ToolBox.EconomicCalendar)
        {
            CanCreateAlerts = canCreateAlerts;
            OpenSettingsCommand = new DelegateCommand(() => OpenSettingsEvent());
            CreateAlertCommand = new DelegateCommand(() => EconomicCalendarAlertEvent(SelectedItems.Select(i => i.Model).ToList()), () => CanCreateAlerts && SelectedItems.Count > 0);
        }

        public bool CanCreateAlerts { get; }
        public DelegateCommand OpenSettingsCommand { get; }
        public DelegateCommand CreateAlertCommand { get; }

        /// <summary>
        /// Replaces the events; an event already listed keeps its row.
        /// </summary>
        public void UpdateItems(IEnumerable<EconomicCalendarItem> newItems)
        {
            lock (_itemsLockObj)
            {
                var items = new ObservableCollectionExtended<EconomicCalendarItemViewModel>();
                // Null input counts as empty and null events are dropped; OrderBy is stable, so
                // events with the same UTC time keep the order they came in.
                foreach (var item in (newItems ?? Enumerable.Empty<EconomicCalendarItem>()).Where(i => i != null).OrderBy(i => i.DateTimeInUtc))
                {
                    var existing = Items.FirstOrDefault(e => e.Model != null && e.Model.Equals(item));
                    if (existing == null)
                        items.Add(new EconomicCalendarItemViewModel(item));
                    else
                    {
                        // The reused row gets the new model instance, so the list keeps the same
                        // row object while its values come from the fresh data.
                        existing.Model = item;
                        items.Add(existing);
                    }
                }
                Items = items;
                IsItemsLoaded = true;
                UpdateTotalItemsCount();
            }
        }

        public override string ToClipboardString()
        {
            var sb = new StringBuilder();
            foreach (var item in SelectedItems)
            {
                // A line break goes only between rows, so three selected rows give two breaks and
                // no trailing one.
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(item?.ToClipboardString());
            }
            return sb.ToString();
        }
    }
}
