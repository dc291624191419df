/*
 * Pushes a combo box's selected item, as text, into the VolumeStr of its VolumeComboBoxViewModel
 * data context when the drop-down closes.
 */
using System;
using System.Windows.Controls;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.ViewModels;

namespace ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Views
{
    /// <summary>
    /// Interaction logic for ComboBoxVolumeControl.xaml
    /// </summary>
    public partial class ComboBoxVolumeControl : UserControl
    {
        public ComboBoxVolumeControl()
        {
            InitializeComponent();
        }

        private void ComboBoxVolume_OnDropDownClosed(object sender, EventArgs e)
        {
            var viewModel = DataContext as VolumeComboBoxViewModel;
            var combo = sender as ComboBox;
            // Writes only when the data context has that type, an item is selected and its text
            // differs, so closing without a change doesn't set VolumeStr.
            if (viewModel != null && combo?.SelectedItem != null && viewModel.VolumeStr != combo.SelectedItem.ToString())
            {
                viewModel.VolumeStr = combo.SelectedItem.ToString();
            }
        }
    }
}
