using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public partial class ReExtendedGridControl
    {
        private const string SearchControlName = "PART_SearchControl";

        /// <summary>
        /// Style of the search box of the grid, applied once the grid is loaded.
        /// </summary>
        public static readonly DependencyProperty TxtSearchStyleProperty =
            DependencyProperty.Register("TxtSearchStyle", typeof(Style), typeof(ReExtendedGridControl),
                new PropertyMetadata(null, (d, e) => ((ReExtendedGridControl)d).ApplyTxtSearchStyle()));

        /// <summary>
        /// Names, separated by commas, of grid properties that restoring a saved layout leaves as
        /// they are; a grid property is kept when its name contains one of them, so "Filter" keeps
        /// the current filter.
        /// </summary>
        public static readonly DependencyProperty RestorePropertiesExclusionStringsProperty =
            DependencyProperty.Register("RestorePropertiesExclusionStrings", typeof(string), typeof(ReExtendedGridControl), null);

        public Style TxtSearchStyle
        {
            get { return (Style)GetValue(TxtSearchStyleProperty); }
            set { SetValue(TxtSearchStyleProperty, value); }
        }

        public string RestorePropertiesExclusionStrings
        {
            get { return (string)GetValue(RestorePropertiesExclusionStringsProperty); }
            set { SetValue(RestorePropertiesExclusionStringsProperty, value); }
        }

        /// <summary>
        /// Follows the grid's rows, so BindableVisibleRowCount changes with them.
        /// </summary>
        private void ReExtendedGridControl_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            DataController.VisibleRowCountChanged -= dc_VisibleRowCountChanged;
            DataController.VisibleRowCountChanged += dc_VisibleRowCountChanged;

            dc_VisibleRowCountChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restores the saved layout but for the properties RestorePropertiesExclusionStrings
        /// names, which keep the values they had before.
        /// </summary>
        public new void RestoreLayoutFromXml(string path)
        {
            var exclusions = (RestorePropertiesExclusionStrings ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .ToList();

            var kept = new List<KeyValuePair<DependencyProperty, object>>();
            var enumerator = GetLocalValueEnumerator();
            while (enumerator.MoveNext())
            {
                if (exclusions.Any(s => enumerator.Current.Property.Name.Contains(s)))
                    kept.Add(new KeyValuePair<DependencyProperty, object>(enumerator.Current.Property, enumerator.Current.Value));
            }

            base.RestoreLayoutFromXml(path);

            foreach (var property in kept)
                SetValue(property.Key, property.Value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyTxtSearchStyle();
        }

        private void ApplyTxtSearchStyle()
        {
            if (TxtSearchStyle == null)
                return;

            var searchControl = LayoutTreeHelper.GetVisualChildren(this).OfType<Control>().FirstOrDefault(c => c.Name == SearchControlName);
            if (searchControl != null)
                searchControl.Style = TxtSearchStyle;
        }
    }
}
