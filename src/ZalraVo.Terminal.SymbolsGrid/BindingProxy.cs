using System.Windows;

namespace ZalraVo.Terminal.SymbolsGrid
{
    /// <summary>
    /// Carries the grid's data context to its columns, which are not part of the visual tree and
    /// so cannot bind to it themselves.
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Freezable CreateInstanceCore() => new BindingProxy();
    }
}
