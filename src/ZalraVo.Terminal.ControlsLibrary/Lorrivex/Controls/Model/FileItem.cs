using System.Windows.Media;

namespace Lorrivex.Controls.Model
{
    /// <summary>
    /// Data model for file list item.
    /// </summary>
    public class FileItem
    {
        /// <summary>
        /// File name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// File type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// File date.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// File size.
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Icon image.
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// Path.
        /// </summary>
        public string Path { get; set; }
    }
}
