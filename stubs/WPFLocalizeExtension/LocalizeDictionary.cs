// Stand-in for WPFLocalizeExtension, which no registry serves: looks keys up in the .resx dictionaries of a resource assembly (StringsResources by default) for the current or given culture.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// A plain class, not a DependencyObject, so that code without WPF can look strings up.
    /// </summary>
    public sealed class LocalizeDictionary : INotifyPropertyChanged
    {
        public const string DefaultAssembly = "StringsResources";

        private static readonly ConcurrentDictionary<string, ResourceManager> managers = new ConcurrentDictionary<string, ResourceManager>();
        private CultureInfo culture = CultureInfo.CurrentUICulture;

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The culture that lookups without a culture of their own use; bindings made by
        /// LocExtension follow it.
        /// </summary>
        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                if (value == null || Equals(value, culture))
                    return;
                culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }

        /// <summary>
        /// The text of key in the dictionary of StringsResources; the key itself where the
        /// dictionary holds no such key.
        /// </summary>
        public static string GetLocalizedString(string dictionary, string key, CultureInfo culture = null)
        {
            return Instance.GetLocalizedObject<string>(DefaultAssembly, dictionary, key, culture) ?? key;
        }

        /// <summary>
        /// The resource of key for the culture, or the default of T where the dictionary holds
        /// no such key or no such dictionary exists.
        /// </summary>
        public T GetLocalizedObject<T>(string assembly, string dictionary, string key, CultureInfo culture)
        {
            object value;
            try
            {
                value = GetManager(assembly, dictionary).GetObject(key, culture ?? Culture);
            }
            catch (MissingManifestResourceException)
            {
                value = null;
            }
            return value is T result ? result : default(T);
        }

        public bool ResourceKeyExists(string assembly, string dictionary, string key)
        {
            return GetLocalizedObject<object>(assembly, dictionary, key, CultureInfo.InvariantCulture) != null;
        }

        private static ResourceManager GetManager(string assembly, string dictionary)
        {
            string baseName = (assembly ?? DefaultAssembly) + "." + dictionary;
            return managers.GetOrAdd(baseName, name => new ResourceManager(name, Assembly.Load(new AssemblyName(assembly ?? DefaultAssembly))));
        }

        public static string GetDesignCulture(DependencyObject obj) => null;

        /// <summary>The culture the designer shows; it changes nothing at run time.</summary>
        public static void SetDesignCulture(DependencyObject obj, string value)
        {
        }
    }
}
