using System.Collections.Generic;

namespace Lorrivex.Controls.Model
{
    /// <summary>
    /// Data model for base folders: Favorites, Libraries, Computer, Network.
    /// </summary>
    public class OpenFolderRoot : OpenFolderItem
    {
        /// <summary>
        /// Child items.
        /// </summary>
        public override ICollection<OpenFolderItem> Children { get; set; }
    }
}
