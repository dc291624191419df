using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace ZalraVo.Terminal.Misc.Helpers
{
    /// <summary>
    /// Context help. An element given a keyword answers F1 (the Help command) by opening the user
    /// manual at that keyword; F1 inside it reaches the nearest element up the tree that has one.
    /// </summary>
    public static class Help
    {
        /// <summary>
        /// The compiled manual beside the program.
        /// </summary>
        public const string ManualFileName = "UserManual.chm";

        public static readonly DependencyProperty KeywordProperty =
            DependencyProperty.RegisterAttached("Keyword", typeof(string), typeof(Help), new PropertyMetadata(null, OnKeywordChanged));

        public static string GetKeyword(DependencyObject element)
        {
            return (string)element.GetValue(KeywordProperty);
        }

        public static void SetKeyword(DependencyObject element, string keyword)
        {
            element.SetValue(KeywordProperty, keyword);
        }

        /// <summary>
        /// Without a keyword the manual opens at its contents. A missing manual opens nothing.
        /// </summary>
        public static void OpenHelpForKeyword(string keyword = null)
        {
            var manualPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManualFileName);
            if (!File.Exists(manualPath))
                return;

            if (string.IsNullOrEmpty(keyword))
                System.Windows.Forms.Help.ShowHelp(null, manualPath, System.Windows.Forms.HelpNavigator.TableOfContents);
            else
                System.Windows.Forms.Help.ShowHelp(null, manualPath, System.Windows.Forms.HelpNavigator.KeywordIndex, keyword);
        }

        /// <summary>
        /// The binding is added once per element; a later keyword is read when F1 comes.
        /// </summary>
        private static void OnKeywordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || e.OldValue != null)
                return;

            element.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, OnHelpExecuted));
        }

        private static void OnHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var keyword = GetKeyword((DependencyObject)sender);
            if (string.IsNullOrEmpty(keyword))
                return;

            OpenHelpForKeyword(keyword);
            e.Handled = true;
        }
    }
}
