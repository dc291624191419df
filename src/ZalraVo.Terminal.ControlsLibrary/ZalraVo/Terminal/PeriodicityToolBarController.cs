/*
 * Drives a toolbar of periodicity choices, in which each entry is a PerSettings item bound to one
 * shared routed command. Either constructor registers that command on the given element and builds
 * one item per input with a localized tooltip. It then clears the current selection, which
 * disables the element. When a bound control runs the command, its parameter becomes
 * CurrentPeriodicity, which re-marks the checked item before PeriodictySelectedEvent is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ZalraVo.Terminal
{
    public class PeriodicityToolBarController
    {
        public event PeriodictySelectedHandler PeriodictySelectedEvent;

        public delegate void PeriodictySelectedHandler(string perSelected);

        private string _currentPeriodicity = null;
        private readonly UIElement _guiElement = null;

        /// <summary>
        /// Looks up each ToolTipKey in the Strings dictionary for the current culture. When the
        /// lookup gives null, the item's Name is used as the tooltip instead.
        /// </summary>
        public void RefreshTips()
        {
            foreach (var item in Items)
                item.Tip = (WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", item.ToolTipKey, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture) ?? item.Name);
        }

        public readonly ObservableCollection<PerSettings> Items = new ObservableCollection<PerSettings>();
        /// <summary>
        /// There is one command instance per controller. The binding added on the element in the
        /// constructor routes its execution back to this controller.
        /// </summary>
        private readonly RoutedCommand RunFunction = new RoutedCommand();

        public PeriodicityToolBarController(UIElement elem, IEnumerable<string> perList)
        {
            _guiElement = elem;
            _guiElement.CommandBindings.Add(new CommandBinding(RunFunction, RunFunctionExecuted, RunFunctionCanExecute));
            // Here the name doubles as the tooltip key, and a missing translation falls back to
            // the name itself.
            foreach (PerSettings perSettings in from pSet in perList
                                                select new PerSettings
                                                {
                                                    Name = pSet, Checked = false, ToolTipKey = pSet,
                                                    Tip = (WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", 
                                                    pSet, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture) ?? pSet),
                                                    Command = RunFunction,
                                                })
            {
                Items.Add(perSettings);
            }

            CurrentPeriodicity = null;
        }

        public PeriodicityToolBarController(UIElement elem, IEnumerable<Tuple<string, string>> perList)
        {
            _guiElement = elem;
            _guiElement.CommandBindings.Add(new CommandBinding(RunFunction, RunFunctionExecuted, RunFunctionCanExecute));
            // Item1 is the display name and Item2 the tooltip key. The tip is the lookup result as
            // it comes back, without substituting the name.
            foreach (PerSettings perSettings in from pSet in perList
                                                select new PerSettings
                                                {
                                                    Name = pSet.Item1,
                                                    Checked = false,
                                                    ToolTipKey = pSet.Item2,
                                                    Tip = (WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", pSet.Item2, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture)),
                                                    Command = RunFunction,
                                                })
            {
                Items.Add(perSettings);
            }

            CurrentPeriodicity = null;
        }

        /// <summary>
        /// Setting null disables the whole element. Any other value enables it and checks only the
        /// item whose Name matches exactly, so an unknown value leaves every item unchecked but the
        /// element enabled. For example, setting "H1" with items M15 and H1 checks only H1.
        /// </summary>
        public string CurrentPeriodicity
        {
            get
            {
                return _currentPeriodicity;
            }

            set
            {
                _currentPeriodicity = value;
                _guiElement.IsEnabled = _currentPeriodicity != null;
                foreach (PerSettings item in Items)
                {
                    item.Checked = item.Name == _currentPeriodicity;
                }
            }
        }

        /// <summary>
        /// State is updated before the event fires, so handlers that read CurrentPeriodicity see
        /// the new value.
        /// </summary>
        private void RunFunctionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CurrentPeriodicity = e.Parameter.ToString();
            if (PeriodictySelectedEvent != null)
                PeriodictySelectedEvent(CurrentPeriodicity);
        }

        private static void RunFunctionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Tip and Checked raise PropertyChanged so bound controls update. Name, ToolTipKey and
        /// Command do not notify, so changing them after binding is not reflected in the UI.
        /// </summary>
        public class PerSettings : INotifyPropertyChanged
        {
            private string _tip = null;
            private bool _checked = false;

            public string Tip
            {
                get { return _tip; }
                set
                {
                    _tip = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Tip"));
                }
            }
            public string ToolTipKey { get; set; } = null;
            public bool Checked
            {
                get { return _checked; }
                set
                {
                    _checked = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Checked"));
                }
            }
            public string Name { get; set; } = null;
            public RoutedCommand Command { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
