/*
 * Code-behind for a tree map of pulse items with a period tool bar and a colour gauge. The
 * ModelSource property becomes the DataContext of the inner user control. Clicks, double clicks
 * and the Enter and Delete keys on tiles are turned into the view model's selected symbol or into
 * the two public events. The period tool bar's "<enum name> %" keys are parsed back into
 * PulsePeriod values on the view model. CallColorizeItems reapplies tile colours through a
 * non-public control method found by reflection, then rebuilds the gauge with the same colour
 * converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.TreeMap;
using System.Windows.Threading;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using System.Reflection;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.Converters;

namespace ZalraVo.Terminal.PulseTreeMap.Views
{
    public partial class PulseTreeMap : UserControl
    {
        /// <summary>
        /// Owns the period tool bar items; it is created in the constructor and used again by
        /// UpdateLanguage.
        /// </summary>
        private PeriodicityToolBarController _guiPeriodicityToolBarController;
        /// <summary>
        /// The tree map control's non-public ColorizeItems method, looked up once; it stays null if
        /// the control type has no such method.
        /// </summary>
        private MethodInfo ColorizeItemsMethod;
        public static readonly DependencyProperty ModelSourceProperty = DependencyProperty.Register("ModelSource", typeof(PulseTreeMapViewModel), typeof(PulseTreeMap), new PropertyMetadata(null, OnModelSourcePropertyChanged));
        /// <summary>
        /// Period shown as selected in the tool bar when the control is built.
        /// </summary>
        public static PulsePeriod DefaultPulsePeriod = PulsePeriod._1Min;
        /// <summary>
        /// Appended to each enum name to make a tool bar key, e.g. "_1Min" becomes "_1Min %", and
        /// stripped again when a key is selected.
        /// </summary>
        private static readonly string ToolBarNameSuffix = " %";

        /// <summary>
        /// Both events start with an empty delegate, so Invoke works even when nothing is
        /// subscribed.
        /// </summary>
        public event Action<string> HideSelectedSymbol = delegate { };
        public event Action<string> SymbolMouseDoubleClick = delegate { };

        /// <summary>
        /// Returns early while the named controls don't exist yet; otherwise the new view model, or
        /// null, becomes the data context of the inner user control.
        /// </summary>
        private static void OnModelSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var PulseTreeMap = d as PulseTreeMap;
            if (PulseTreeMap == null || PulseTreeMap.TreeMapControl1 == null) return;
            PulseTreeMap.PulseTreeMapUserControl.DataContext = e.NewValue;
        }

        public PulseTreeMapViewModel ModelSource
        {
            get { return (PulseTreeMapViewModel)GetValue(ModelSourceProperty); }
            set { SetValue(ModelSourceProperty, value); }
        }

        public PulseTreeMap()
        {
            // InitializeComponent must run first because both init steps use named elements from
            // the XAML.
            InitializeComponent();
            InitColorizeItemsMethod();
            InitPeriodToolBar();
        }

        private void InitPeriodToolBar()
        {
            _guiPeriodicityToolBarController = new PeriodicityToolBarController(periodicityToolBar, GetPeriodicities());
            periodicityToolBar.ItemsSource = _guiPeriodicityToolBarController.Items;
            _guiPeriodicityToolBarController.PeriodictySelectedEvent += GuiPeriodicityToolBarControllerOnPeriodictySelectedEvent;
            _guiPeriodicityToolBarController.CurrentPeriodicity = DefaultPulsePeriod.ToString() + ToolBarNameSuffix;
        }
        
        /// <summary>
        /// The key arrives with the " %" suffix, and removing it leaves the enum member name for
        /// Enum.Parse. A selection made while no view model is set is dropped.
        /// </summary>
        private void GuiPeriodicityToolBarControllerOnPeriodictySelectedEvent(string s)
        {
            if (ModelSource != null)
            {
                var selectedPeriodicity = s.EndsWith(ToolBarNameSuffix) ? s.Substring(0,s.Length - ToolBarNameSuffix.Length) : s;
                ModelSource.Period = (PulsePeriod)Enum.Parse(typeof(PulsePeriod), selectedPeriodicity);
            }
        }
        
        /// <summary>
        /// Builds one (key, description) pair per PulsePeriod value. The key is the suffixed name
        /// and the text comes from the member's Description attribute.
        /// </summary>
        public IEnumerable<Tuple<string, string>> GetPeriodicities()
        {
            var result = new List<Tuple<string, string>>();
            foreach (var p in Enum.GetValues(typeof(PulsePeriod)))
            {
                var key = p.ToString() + ToolBarNameSuffix;
                var value = ((PulsePeriod)p).GetAttributeOfType<DescriptionAttribute>().Description;
                result.Add(new Tuple<string, string>(key, value));
            }
            return result;
        }

        private void InitColorizeItemsMethod()
        {
            // The lookup runs on the runtime type of the control with instance and non-public
            // binding.
            ColorizeItemsMethod = TreeMapControl1.GetType().GetMethod("ColorizeItems", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Recolours the tiles only when the method was found, but always rebuilds the gauge, which
        /// reads ModelSource's change limits.
        /// </summary>
        public void CallColorizeItems()
        {
            if(ColorizeItemsMethod != null)
                ColorizeItemsMethod.Invoke(TreeMapControl1, new object[] { });
            ColorizeGaugeToolBar();
        }

        /// <summary>
        /// Builds gauge steps from the most negative to the most positive change and skips zero.
        /// Example: NegativeMaxChange -4.5 and PositiveMaxChange 3 give a range of 7.5 and a step
        /// of 1. That yields ceil(4.5)=5 negative and 3 positive entries, -5,-4,-3,-2,-1,1,2,3,
        /// each coloured against AbsMaxChange as the tiles are.
        /// </summary>
        private void ColorizeGaugeToolBar()
        {
            var mStep = CalculateScale2(ModelSource.PositiveMaxChange - ModelSource.NegativeMaxChange);

            var mCountNegValues = (int)Math.Ceiling(Math.Abs(ModelSource.NegativeMaxChange) / mStep);
            var mCountPosValues = (int)Math.Ceiling(ModelSource.PositiveMaxChange / mStep);

            var colorValuePairs = new List<ColorValuePair>();

            double value;

            // Counting down adds the negative values in rising order, ahead of the positive ones.
            for (var i = mCountNegValues; i > 0; i--)
            {
                value = -i * mStep;
                colorValuePairs.Add(new ColorValuePair() { Value = value, Color = BidChangeToSolidColorBrushConverter.GetBidChangeColor(value, ModelSource.AbsMaxChange) });
            }
            for (var i = 1; i <= mCountPosValues; i++)
            {
                value = i * mStep;
                colorValuePairs.Add(new ColorValuePair() { Value = value, Color = BidChangeToSolidColorBrushConverter.GetBidChangeColor(value, ModelSource.AbsMaxChange) });
            }


            GaugeControl.UpdateControl(colorValuePairs);
        }

        /// <summary>
        /// Chooses a step of 1, 0.5 or 0.2 times the power of ten at or below the range, taking the
        /// largest that gives at least five steps. Example: 7.5 gives magnitude 1 and step 1. For
        /// 3, 3/1 &lt; 5 but 3/0.5 = 6, so the step is 0.5. For 2, there are 2 and 4 steps, so the
        /// step is 0.2.
        /// </summary>
        private double CalculateScale2(double range)
        {
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(range)));

            if (range / magnitude >= 5)
            {
                return magnitude;
            }
            else if (range / (magnitude / 2) >= 5)
            {
                return magnitude / 2;
            }
            else
            {
                return magnitude / 5;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the tile panel. A click on a pulse
        /// tile selects its symbol's unique name, which is null if it has no symbol, and any other
        /// click clears the selection.
        /// </summary>
        private void TreeMapControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as DependencyObject;
            if (originalSource != null)
            {
                var tmi = FindParent<TreeMapItemPanel>(originalSource);
                if (tmi != null)
                {
                    if (tmi.DataContext is TreeMapItem treeMapItem)
                    {
                        if (treeMapItem.Tag is PulseItemViewModel item)
                        {
                            ModelSource.SymbolSelected = item.Symbol?.UniqueName;
                            return;
                        }
                    }
                }
            }
            ModelSource.SymbolSelected = null;
        }

        /// <summary>
        /// Only left double clicks on a pulse tile raise SymbolMouseDoubleClick; elsewhere nothing
        /// happens and the selection is kept.
        /// </summary>
        private void TreeMapControl_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;

            var originalSource = e.OriginalSource as DependencyObject;
            if (originalSource != null)
            {
                var tmi = FindParent<TreeMapItemPanel>(originalSource);
                if (tmi != null)
                {
                    if (tmi.DataContext is TreeMapItem treeMapItem)
                    {
                        if (treeMapItem.Tag is PulseItemViewModel item)
                        {
                            SymbolMouseDoubleClick.Invoke(item.Symbol?.UniqueName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys pressed with any modifier are ignored; Key.System is resolved to the real key
        /// through SystemKey.
        /// </summary>
        private void TreeMapControl1_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.None) return;
            var keyToHandle = e.Key == Key.System ? e.SystemKey : e.Key;

            switch (keyToHandle)
            {
                // Enter acts like a double click on the currently selected symbol; marking it
                // handled stops further processing of the key.
                case Key.Enter:
                    SymbolMouseDoubleClick.Invoke(ModelSource.SymbolSelected);
                    e.Handled = true;
                    break;
                // Delete asks subscribers to hide the selected symbol, which is null when nothing
                // is selected.
                case Key.Delete:
                    HideSelectedSymbol.Invoke(ModelSource.SymbolSelected);
                    e.Handled = true;
                    break;
            }
        }
        /// <summary>
        /// Returns the element itself if it is a T, otherwise the nearest ancestor of type T, or
        /// null once the top of the tree is passed.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //check if the parent matches the type we're looking for
            if (child is T parent)
            {
                return parent;
            }

            if (VisualTreeHelper.GetParent(child) is DependencyObject ParentObject)
                if (ParentObject is T parent2)
                {
                    return parent2;
                }
                else
                {
                    //use recursion to proceed with next level
                    return FindParent<T>(ParentObject);
                }
            else return null;
        }

        /// <summary>
        /// Refreshes the tips of the period tool bar.
        /// </summary>
        public void UpdateLanguage()
        {
            _guiPeriodicityToolBarController.RefreshTips();
        }
    }
}
