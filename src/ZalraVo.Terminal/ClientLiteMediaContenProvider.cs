/*
 * Supplies localized text, bitmaps and property bindings through WPFLocalizeExtension. Every
 * lookup targets the "StringsResources" assembly, with container as the dictionary name and
 * identifier as the key. Text and bitmap lookups read CurrentCulture at the moment of each call.
 */
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace ZalraVo.Terminal
{
    internal class ClientLiteMediaContenProvider : IContentProvider
    {
        public bool IsContentExists(string identifier, string container)
        {
            return LocalizeDictionary.Instance.ResourceKeyExists("StringsResources", container, identifier);
        }

        /// <summary>
        /// Any exception from building or applying the binding is swallowed and reported as false,
        /// so callers learn only whether it worked.
        /// </summary>
        public bool SetContentBinding(DependencyObject objectToLocalize, DependencyProperty property, string identifier, string container)
        {
            try
            {
                var text = new LocTextExtension
                {
                    Key = identifier,
                    Dict = container,
                    Assembly = "StringsResources"
                };
                text.SetBinding(objectToLocalize, property);
                return true;
            }
            catch { return false; }
        }

        public string GetTextContent(string identifier, string container)
        {
            // The culture is read on every call, so a culture change affects later lookups but not
            // strings already returned.
            return LocalizeDictionary.Instance.GetLocalizedObject<string>("StringsResources", container, identifier, System.Globalization.CultureInfo.CurrentCulture);
        }

        public System.Drawing.Bitmap GetBitmapContent(string identifier, string container)
        {
            return LocalizeDictionary.Instance.GetLocalizedObject<System.Drawing.Bitmap>("StringsResources", container, identifier, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
