/*
 * A plain holder pairing a header text with an Infragistics ContentPane and a WPF Window.
 */
using Infragistics.Windows.DockManager;
using System.Windows;

namespace ZalraVo.Terminal.Common
{
    public class HeaderWindow
    {
        public string Header { get; set; }
        public ContentPane ContentPane { get; set; }
        public Window Window { get; set; }
    }
}
