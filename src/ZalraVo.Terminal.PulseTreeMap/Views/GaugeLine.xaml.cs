/*
 * Draws a row of equal-width colored cells, one per ColorValuePair, each showing its value as a
 * percentage. UpdateControl rebuilds the grid's columns and cells only when the item count
 * changes, and otherwise reuses the existing cells, setting just their background and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZalraVo.Terminal.PulseTreeMap.Views
{
    /// <summary>
    /// Interaction logic for GaugeLine.xaml
    /// </summary>
    public partial class GaugeLine : UserControl
    {
        public GaugeLine()
        {
            InitializeComponent();
        }

        public void UpdateControl(List<ColorValuePair> lst)
        {
            // An empty list removes the cells but leaves the column definitions in place.
            if (lst.Count == 0)
            {
                MainGrid.Children.Clear();
                return;
            }
            Border c;
            Viewbox vb;
            TextBlock txt;
            // The update loop below casts each child as a Border holding a Viewbox holding a
            // TextBlock, so rebuilt cells must keep that nesting.
            if (MainGrid.Children.Count != lst.Count)
            {
                MainGrid.ColumnDefinitions.Clear();
                MainGrid.Children.Clear();
                for (int i = 0; i < lst.Count; i++)
                {
                    c = new Border();
                    vb = new Viewbox();
                    // DownOnly shrinks text to fit a narrow cell but never enlarges it.
                    vb.StretchDirection = StretchDirection.DownOnly;
                    c.Child = vb;
                    txt = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, FontWeight=FontWeights.SemiBold };
                    vb.Child = txt;
                    MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    MainGrid.Children.Add(c);
                    Grid.SetColumn(c, i);
                }

            }

            for (int i = 0; i < MainGrid.Children.Count; i++)
            {
                c = (Border)MainGrid.Children[i];
                c.Background = new System.Windows.Media.SolidColorBrush(lst[i].Color);
                txt = (TextBlock)((Viewbox)c.Child).Child;
                // Magnitudes above 0.01 get two decimals, so 3.456 shows "3.46%". Smaller ones use
                // default formatting, so 0.005 shows "0.005%".
                if (Math.Abs(lst[i].Value) > 0.01)
                {
                    txt.Text = lst[i].Value.ToString("F2") + "%";
                }
                else
                {
                    txt.Text = lst[i].Value.ToString() + "%";
                }
            }
        }
    }
}
