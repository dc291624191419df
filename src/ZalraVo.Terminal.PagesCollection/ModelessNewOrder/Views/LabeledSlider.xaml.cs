/*
 * Shows a slider with formatted minimum, maximum and current values, and moves a pointer and a
 * current-value label along its width. Callers push new state through UpdateValues. That method
 * stores each value that changed and raises PropertyChanged for the string properties bound in
 * XAML. It repositions the pointer and label only when a value or the format changed. The label is
 * centred over the pointer unless it would run past either end of the slider, in which case it is
 * pinned to that edge.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    public partial class LabeledSlider : INotifyPropertyChanged
    {
        private double _minValue;

        private double _maxValue;

        private double _currentValue;

        /// <summary>
        /// Default format used for all three value strings until UpdateValues supplies another.
        /// </summary>
        private string _priceFormat = "F5";

        public event PropertyChangedEventHandler PropertyChanged;

        public LabeledSlider()
        {
            InitializeComponent();
            // Makes the control its own binding source, so the XAML binds directly to MinValueStr,
            // MaxValueStr, CurrentValueStr and ChangeBidDirection.
            DataContext = this;
        }
        
        public int ChangeBidDirection { get; private set; }

        /// <summary>
        /// A NaN value displays as an empty string rather than "NaN".
        /// </summary>
        public string MinValueStr => !double.IsNaN(_minValue)
            ? _minValue.ToString(_priceFormat, CultureInfo.InvariantCulture)
            : string.Empty;

        public string MaxValueStr => !double.IsNaN(_maxValue) ? _maxValue.ToString(_priceFormat, CultureInfo.InvariantCulture) : string.Empty;

        public string CurrentValueStr => !double.IsNaN(_currentValue) ? _currentValue.ToString(_priceFormat, CultureInfo.InvariantCulture) : string.Empty;

        public void UpdateValues(double minValue, double maxValue, double value, string priceFormat, int changeBidDirection)
        {
            // Because NaN != NaN is true, passing NaN again for a value counts as a change every
            // time and re-raises its notification.
            bool pointerMarginRequiresUpdate = false;

            if (_minValue != minValue)
            {
                _minValue = minValue;
                OnPropertyChanged(nameof(MinValueStr));
                pointerMarginRequiresUpdate = true;
            }

            if (_maxValue != maxValue)
            {
                _maxValue = maxValue;
                OnPropertyChanged(nameof(MaxValueStr));
                pointerMarginRequiresUpdate = true;
            }

            if (_currentValue != value)
            {
                _currentValue = value;
                OnPropertyChanged(nameof(CurrentValueStr));
                pointerMarginRequiresUpdate = true;
            }

            // The format affects all three strings, so a format change re-raises every one of them
            // even if the numbers are unchanged.
            if (_priceFormat != priceFormat)
            {
                _priceFormat = priceFormat;
                OnPropertyChanged(nameof(MinValueStr));
                OnPropertyChanged(nameof(MaxValueStr));
                OnPropertyChanged(nameof(CurrentValueStr));
                pointerMarginRequiresUpdate = true;
            }

            if (pointerMarginRequiresUpdate)
            {
                UpdatePointerMargin();
            }

            // The direction does not affect layout, so it is compared after the pointer update and
            // never triggers repositioning.
            if (ChangeBidDirection != changeBidDirection)
            {
                ChangeBidDirection = changeBidDirection;
                OnPropertyChanged(nameof(ChangeBidDirection));
            }
        }

        private void UpdatePointerMargin()
        {
            try
            {
                double newProgress = 0;

                // Progress stays 0 when the range is empty (which would divide by zero) or when
                // any input is NaN.
                if (_maxValue != _minValue && !double.IsNaN(_currentValue) && !double.IsNaN(_minValue) &&
                    !double.IsNaN(_maxValue))
                {
                    // Fraction of the range covered by the current value: min 1.10, max 1.20 and
                    // current 1.15 give 0.5.
                    newProgress = (_currentValue - _minValue) / (_maxValue - _minValue);
                }

                // Catches NaN that the guard above lets through, for example infinite bounds.
                if (double.IsNaN(newProgress))
                {
                    newProgress = 0;
                }

                // The pointer's travel is the slider width less its own width, so at progress 1
                // its right edge meets the slider end. A 200-wide slider with a 10-wide pointer at
                // 0.5 gives a left margin of 95.
                PointerGrid.Margin = new Thickness((MySlider.ActualWidth - PointerGrid.ActualWidth) * newProgress, 0, 0, 0);

                // Takes the larger of the measured text width and the laid-out width, because
                // ActualWidth reflects the last layout pass and may not yet match newly bound
                // text.
                var currentValueTextWidth = Math.Max((int)MeasureString(CurrentValueTextBlock.Text, CurrentValueTextBlock).Width, (int)CurrentValueTextBlock.ActualWidth);

                // With a 200-wide slider at progress 0.02 the centre is at 4; a 40-wide label
                // would start at -16, so it is pinned to the left edge.
                if (MySlider.ActualWidth * newProgress - currentValueTextWidth / 2d < 0)
                {
                    if (CurrentValueTextBlock.Margin != new Thickness(0))
                    {
                        CurrentValueTextBlock.Margin = new Thickness(0);
                    }

                    if (CurrentValueTextBlock.HorizontalAlignment != HorizontalAlignment.Left)
                    {
                        CurrentValueTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
                else if (MySlider.ActualWidth * newProgress + currentValueTextWidth / 2d > MySlider.ActualWidth)
                {
                    // Reached when the label's right half would pass the slider's end, so it is
                    // pinned to the right edge.
                    if (CurrentValueTextBlock.Margin != new Thickness(0))
                    {
                        CurrentValueTextBlock.Margin = new Thickness(0);
                    }

                    if (CurrentValueTextBlock.HorizontalAlignment != HorizontalAlignment.Right)
                    {
                        CurrentValueTextBlock.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                }
                else
                {
                    // Centred case: the left margin is the pointer position less half the label
                    // width, for example 100 - 20 = 80.
                    CurrentValueTextBlock.Margin = new Thickness(MySlider.ActualWidth * newProgress - currentValueTextWidth / 2d, 0, 0, 0);

                    if (CurrentValueTextBlock.HorizontalAlignment != HorizontalAlignment.Left)
                    {
                        CurrentValueTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
            }
            catch (Exception ex)
            {
                // Layout errors are logged at debug level and swallowed, so UpdateValues always
                // completes for its caller.
                LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Error updating Labeled Slider pointer: {0}", ex.Message);
                return;
            }
        }

        private Size MeasureString(string candidate, TextBlock textBlock)
        {
            // Measures with the text block's own font settings, so the width matches what the
            // block will render.
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize,
                textBlock.Foreground,
                new NumberSubstitution(),
                TextFormattingMode.Ideal);

            return new Size(formattedText.Width, formattedText.Height);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
