/*
 * Extends the Infragistics ContentPane with three bindable Visibility dependency properties, one
 * each for the search box, symbol filter and compact mode header buttons. Each CLR property only
 * reads and writes its registered dependency property, so XAML can bind to either the property or
 * its registered name.
 */
using Infragistics.Windows.DockManager;
using System.Windows;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    /// <summary>
    /// Adds no behaviour beyond storing these values; they take effect only where something binds
    /// to them or reads them.
    /// </summary>
    public class ContentPaneHeaderButtons : ContentPane
    {
        // SearchBoxButtonVisibilityProperty
        public static readonly DependencyProperty SearchBoxButtonVisibilityButtonVisibilityProperty =
            DependencyProperty.Register("SearchBoxButtonVisibility", typeof(Visibility), typeof(ContentPaneHeaderButtons), new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Defaults to Collapsed, unlike the other two. A pane that never sets it gets Collapsed
        /// here and Visible for the filter and compact mode values.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public Visibility SearchBoxButtonVisibility
        {
            get { return (Visibility)GetValue(SearchBoxButtonVisibilityButtonVisibilityProperty); }
            set { SetValue(SearchBoxButtonVisibilityButtonVisibilityProperty, value); }
        }

        // FilterSymbolsButtonVisibilityProperty
        public static readonly DependencyProperty FilterSymbolsButtonVisibilityButtonVisibilityProperty =
            DependencyProperty.Register("FilterSymbolsButtonVisibility", typeof(Visibility), typeof(ContentPaneHeaderButtons), new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Registered as FilterSymbolsButtonVisibility, the name bindings use, while the static
        /// field carries a longer name. Defaults to Visible.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public Visibility FilterSymbolsButtonVisibility
        {
            get { return (Visibility)GetValue(FilterSymbolsButtonVisibilityButtonVisibilityProperty); }
            set { SetValue(FilterSymbolsButtonVisibilityButtonVisibilityProperty, value); }
        }

        // CompactModeButtonVisibilityProperty
        public static readonly DependencyProperty CompactModeButtonVisibilityButtonVisibilityProperty =
            DependencyProperty.Register("CompactModeButtonVisibility", typeof(Visibility), typeof(ContentPaneHeaderButtons), new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Follows the filter property's pattern: registered as CompactModeButtonVisibility, with a
        /// default of Visible.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public Visibility CompactModeButtonVisibility
        {
            get { return (Visibility)GetValue(CompactModeButtonVisibilityButtonVisibilityProperty); }
            set { SetValue(CompactModeButtonVisibilityButtonVisibilityProperty, value); }
        }
    }
}
