/*
 * Runs the character picker window. It uses the supplied view model as its data context and closes
 * itself when a SymbolObjectMessage arrives through the default messenger.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.Models;

namespace ZalraVo.Terminal.PagesCollection.CharacterMap
{   
    public partial class CharacterMapView : Window
    {
        public CharacterMapViewModel _vm;

        public CharacterMapView(CharacterMapViewModel viewModel)
        {
            InitializeComponent();

            _vm = viewModel;
            DataContext = _vm;

            // The view model's select and cancel commands both send a SymbolObjectMessage, so
            // either one ends the dialog through this single handler.
            Messenger.Default.Register<SymbolObjectMessage>(this, OnSymbolSelected);
        }

        private void OnSymbolSelected(SymbolObjectMessage obj)
        {
            this.Close();
        }
    }
}
