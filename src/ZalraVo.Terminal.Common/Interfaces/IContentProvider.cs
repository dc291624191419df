using System.Drawing;
using System.Windows;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides functions for retriving localized content
    /// </summary>
    public interface IContentProvider
    {
        /// <summary>
        /// Checks existance of the localized content with the specific identifier
        /// </summary>
        bool IsContentExists(string identifier, string container);

        /// <summary>
        /// Sets the binding of the localized content to an extention of localized content with specific identifier and set the initial value to the target property
        /// </summary>
        bool SetContentBinding(DependencyObject objectToLocalize, DependencyProperty property, string identifier, string container);
        /// <summary>
        /// Gets the configured string from the localized content container
        /// </summary>
        string GetTextContent(string identifier, string container);
        /// <summary>
        /// Gets the assigned bitmap from the localized content container
        /// </summary>
        Bitmap GetBitmapContent(string identifier, string container);
    }
}
