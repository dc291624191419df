/*
 * Exposes a chart histogram's settings for editing. Each setter writes straight into the wrapped
 * ChartHistogram object, raises its own change notification and fires HistogramPropsChanged for
 * listeners. Yes/no options appear as localized strings. The maximum request volume is converted
 * between lots and the symbol's quantity units when a symbol is given. UpdateModel swaps in
 * another settings object, re-raises every bound property and fires HistogramVisibilityChanged
 * only when visibility differs from the previous object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Templates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ChartHistogramProperties
{
    public class ChartHistogramPropertiesViewModel : ViewModelBase
    {
        #region Models

        /// <summary>
        /// This is edited in place, so the instance passed in is the one that changes. It is never
        /// null after construction.
        /// </summary>
        private ChartHistogram _histogramProps;
        private Symbol _symbol;

        public ChartHistogram HistogramProps
        {
            get { return _histogramProps; }
        }

        #endregion

        public ChartHistogramPropertiesViewModel(ChartHistogram ch, Symbol symbol)
        {
            // A null argument is replaced by a default ChartHistogram, so the setters can
            // dereference the model without checks.
            _histogramProps = ch ?? new ChartHistogram();
            _symbol = symbol;

            UpdateProperties();
        }

        public void UpdateModel(ChartHistogram histogramModel)
        {
            // Visibility is compared before the model is replaced, because the old object is lost
            // afterwards.
            bool visibilityChange = false;
            if (histogramModel == null)
            {
                // Resetting to defaults on null never fires HistogramVisibilityChanged, even if
                // visibility effectively changes.
                _histogramProps = new ChartHistogram();
            }
            else
            {
                if (_histogramProps.IsVisible != histogramModel.IsVisible)
                {
                    visibilityChange = true;
                }

                _histogramProps = histogramModel;
            }

            UpdateProperties();
            if (visibilityChange)
            {
                // This is raised after UpdateProperties, so bindings already reflect the new model
                // when listeners run.
                HistogramVisibilityChanged?.Invoke(_histogramProps.IsVisible);
            }
        }

        #region Events Declaration

        /// <summary>
        /// Fired by every setter after it writes. It carries no details of which setting changed.
        /// </summary>
        internal event Action HistogramPropsChanged;

        /// <summary>
        /// Carries the new visibility. It is raised by IsShowHistogram's setter and by UpdateModel.
        /// </summary>
        internal event Action<bool> HistogramVisibilityChanged;
        #endregion

        #region Properties

        public bool IsShowHistogram
        {
            get => HistogramProps.IsVisible;
            set
            {
                // Unlike the other setters, this one returns early on an unchanged value, so no
                // notification or event fires.
                if (_histogramProps.IsVisible == value)
                {
                    return;
                }

                _histogramProps.IsVisible = value;
                RaisePropertyChanged(nameof(IsShowHistogram));
                HistogramPropsChanged?.Invoke();
                HistogramVisibilityChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// These are localized once when the object is created and serve as the choices for the
        /// yes/no combo boxes.
        /// </summary>
        private List<string> _comboboxList = new  List<string>()
        {
            LocalizeDictionary.GetLocalizedString("Strings", "yes", (CultureInfo)null),
            LocalizeDictionary.GetLocalizedString("Strings", "no", (CultureInfo)null)
        };

        public string RealVolumes
        {
            get => HistogramProps.RealVolumes
                ? LocalizeDictionary.GetLocalizedString("Strings", "yes", (CultureInfo)null)
                : LocalizeDictionary.GetLocalizedString("Strings", "no", (CultureInfo)null);
            set
            {
                // Any text other than the localized "yes", including null, stores false.
                if (value == LocalizeDictionary.GetLocalizedString("Strings", "yes", (CultureInfo)null))
                {
                    _histogramProps.RealVolumes = true;
                }
                else
                {
                    _histogramProps.RealVolumes = false;
                }

                RaisePropertyChanged(nameof(RealVolumes));
                HistogramPropsChanged?.Invoke();
            }
        }

        public string BindToChartShift
        {
            get
            {
                return HistogramProps.BindToChartShift
                    ? LocalizeDictionary.GetLocalizedString("Strings", "yes", (CultureInfo)null)
                    : LocalizeDictionary.GetLocalizedString("Strings", "no", (CultureInfo)null);
            }
            set
            {
                // This uses the same rule as RealVolumes: only the localized "yes" maps to true.
                if (value == LocalizeDictionary.GetLocalizedString("Strings", "yes", (CultureInfo)null))
                {
                    _histogramProps.BindToChartShift = true;
                }
                else
                {
                    _histogramProps.BindToChartShift = false;
                }

                RaisePropertyChanged(nameof(BindToChartShift));
                HistogramPropsChanged?.Invoke();
            }
        }

        public double MaxRequestVolume
        {
            // The value is stored in lots. With a symbol, it is shown in the symbol's quantity
            // units through a decimal conversion. Without one, the raw stored value is shown.
            get => _symbol != null
                ? (double)_symbol.LotsToLotQtyVolume((decimal)HistogramProps.MaxRequestVolume)
                : HistogramProps.MaxRequestVolume;
            set
            {
                // This applies the inverse conversion back to lots, so the stored value stays in
                // lots whatever units the user typed.
                _histogramProps.MaxRequestVolume = _symbol != null
                    ? _symbol.LotQtyVolumeToLots(value)
                    : value;
                RaisePropertyChanged(nameof(MaxRequestVolume));
                HistogramPropsChanged?.Invoke();
            }
        }

        public double HistoBarSizeInPerc
        {
            get => HistogramProps.HistoBarSizeInPerc;
            set
            {
                // There is no range check here, so whatever the binding supplies is stored as is.
                _histogramProps.HistoBarSizeInPerc = value;
                RaisePropertyChanged(nameof(HistoBarSizeInPerc));
                HistogramPropsChanged?.Invoke();
            }
        }

        public int HistoBarThicknessInPixel
        {
            get => HistogramProps.HistoBarThicknessInPixel;
            set
            {
                _histogramProps.HistoBarThicknessInPixel = value;
                RaisePropertyChanged(nameof(HistoBarThicknessInPixel));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color AskColor
        {
            get => HistogramProps.AskColor;
            set
            {
                _histogramProps.AskColor = value;
                RaisePropertyChanged(nameof(AskColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color AskSumColor
        {
            get => HistogramProps.AskSumColor;
            set
            {
                _histogramProps.AskSumColor = value;
                RaisePropertyChanged(nameof(AskSumColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color BidColor
        {
            get => HistogramProps.BidColor;
            set
            {
                _histogramProps.BidColor = value;
                RaisePropertyChanged(nameof(BidColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color BidSumColor
        {
            get => HistogramProps.BidSumColor;
            set
            {
                _histogramProps.BidSumColor = value;
                RaisePropertyChanged(nameof(BidSumColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color ScaleColor
        {
            get => HistogramProps.ScaleColor;
            set
            {
                _histogramProps.ScaleColor = value;
                RaisePropertyChanged(nameof(ScaleColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public Color SumScaleColor
        {
            get => HistogramProps.SumScaleColor;
            set
            {
                _histogramProps.SumScaleColor = value;
                RaisePropertyChanged(nameof(SumScaleColor));
                HistogramPropsChanged?.Invoke();
            }
        }

        public int Transparency
        {
            get => HistogramProps.Transparency;
            set
            {
                // This is stored without clamping, so any range limit is left to the editor
                // control or the consumer.
                _histogramProps.Transparency = value;
                RaisePropertyChanged(nameof(Transparency));
                HistogramPropsChanged?.Invoke();
            }
        }

        public List<string> ComboboxList
        {
            get => _comboboxList;
            // Replacing the list raises no notification, so bindings keep the old items until
            // UpdateProperties runs.
            set => _comboboxList = value;
        }

        #endregion
        /// <summary>
        /// After a model swap, each bound property must be re-raised so the view re-reads it from
        /// the new object. A property added to this class needs a line here.
        /// </summary>
        public void UpdateProperties()
        {
            RaisePropertyChanged(nameof(ComboboxList));
            RaisePropertyChanged(nameof(IsShowHistogram));

            RaisePropertyChanged(nameof(RealVolumes));
            RaisePropertyChanged(nameof(MaxRequestVolume));
            RaisePropertyChanged(nameof(HistoBarSizeInPerc));
            RaisePropertyChanged(nameof(HistoBarThicknessInPixel));
            RaisePropertyChanged(nameof(BindToChartShift));

            RaisePropertyChanged(nameof(AskColor));
            RaisePropertyChanged(nameof(AskSumColor));
            RaisePropertyChanged(nameof(BidColor));
            RaisePropertyChanged(nameof(BidSumColor));

            RaisePropertyChanged(nameof(ScaleColor));
            RaisePropertyChanged(nameof(SumScaleColor));

            RaisePropertyChanged(nameof(Transparency));
        }
    }
}
