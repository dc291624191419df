/*
 * Shows the properties of a crypto asset as selectable rows and copies the selected ones to the
 * clipboard as name and value pairs. Init replaces the model and regenerates the property list
 * through the base class. The view reports its selection through SelectionChangedCommand, which
 * Select turns into the SelectedItems list that the copy command reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.SymbolProperties
{
	public class CryptoCurrencyViewModel : CryptoAssetInfoViewModel
	{
        private bool _isLoading;
        /// <summary>
        /// Created in the constructor, and recreated lazily by SelectedItems if it is ever null.
        /// </summary>
        private List<CryptoAssetProperty> _selectedItems;

        private readonly DelegateCommand<IList> _selectionChangedCommand;
        private readonly DelegateCommand _copySelectionToClipboardCommand;


        public CryptoCurrencyViewModel(CryptoAsset model)
            : base(model)
        {
            _selectedItems = new List<CryptoAssetProperty>();

            _selectionChangedCommand = new DelegateCommand<IList>(OnSelectionChangedCommand);
            // Copy is enabled only while SelectedItems has entries.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }


        #region methods
        /// <summary>
        /// Swaps in a new model and rebuilds the generated properties from it.
        /// </summary>
        internal void Init(CryptoAsset model)
        {
            this.Model = model;
            GenerateAllProperties();
        }
        #endregion methods


        #region properties
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                    return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public List<CryptoAssetProperty> SelectedItems
        {
            get
            {
                if (_selectedItems == null)
                {
                    _selectedItems = new List<CryptoAssetProperty>();
                }

                return _selectedItems;
            }
        }

        #region selected items
        private void OnSelectionChangedCommand(IList items)
        {
            Select(items);
        }

        /// <summary>
        /// Replaces the selection rather than adding to it. Entries that are not
        /// CryptoAssetProperty are ignored, a null list leaves the selection empty, and
        /// SelectionChanged runs afterwards in every case.
        /// </summary>
        public void Select(IList items)
        {
            this.SelectedItems.Clear();
            if (items != null)
            {
                foreach (var item in items.OfType<CryptoAssetProperty>())
                {
                    this.SelectedItems.Add(item);
                }
            }

            SelectionChanged();
        }

        public DelegateCommand<IList> SelectionChangedCommand => _selectionChangedCommand;

        /// <summary>
        /// Hook for derived classes, called after each selection replacement; it does nothing here.
        /// </summary>
        protected virtual void SelectionChanged()
        {
        }
        #endregion selected items

        #region copy to clipboard
        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one line per selected property as name, tab, value, with no header row. The first
        /// line gets no leading break because the builder is still empty at that point.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                List<string> values;
                foreach (var prop in SelectedItems)
                {
                    if (sb.Length != 0)
                    {
                        sb.AppendLine();
                    }

                    sb.AppendFormat("{0}", prop.Name);

                    // A value holding a list of strings is joined with single spaces, so a list of
                    // a and b becomes "a b". Any other value uses its ToString.
                    values = prop.Value as List<string>;
                    string val;
                    if (values != null)
                    {
                        val = string.Join(" ", values.ToArray());
                    }
                    else
                    {
                        val = prop.Value.ToString();
                    }
                    sb.AppendFormat("\t{0}", val);
                }
            }
            return sb.ToString();
        }
        #endregion copy to clipboard
		#endregion properties
	}
}
