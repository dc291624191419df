// Stand-in for WPFLocalizeExtension, which no registry serves: the {Loc key} markup extension, a binding that follows LocalizeDictionary.Instance.Culture.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Engine")]
[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Extensions")]
[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Providers")]

namespace WPFLocalizeExtension.Extensions
{
    /// <summary>
    /// The key may name its dictionary and assembly as "Assembly:Dictionary:Key" or
    /// "Dictionary:Key"; else the provider's defaults apply.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class LocExtension : MarkupExtension
    {
        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public string Dict { get; set; }

        public string Assembly { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return CreateBinding().ProvideValue(serviceProvider);
        }

        protected Binding CreateBinding()
        {
            string[] parts = (Key ?? string.Empty).Split(':');
            string key = parts[parts.Length - 1];
            string dictionary = parts.Length > 1 ? parts[parts.Length - 2] : Dict ?? ResxLocalizationProvider.Dictionary;
            string assembly = parts.Length > 2 ? parts[0] : Assembly ?? ResxLocalizationProvider.Assembly;
            return new Binding(nameof(LocalizedValue.Value))
            {
                Source = new LocalizedValue(assembly, dictionary, key),
                Mode = BindingMode.OneWay
            };
        }

        private sealed class LocalizedValue : INotifyPropertyChanged
        {
            private readonly string assembly;
            private readonly string dictionary;
            private readonly string key;

            public LocalizedValue(string assembly, string dictionary, string key)
            {
                this.assembly = assembly;
                this.dictionary = dictionary;
                this.key = key;
                PropertyChangedEventManager.AddHandler(LocalizeDictionary.Instance, OnCultureChanged, nameof(LocalizeDictionary.Culture));
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public object Value => LocalizeDictionary.Instance.GetLocalizedObject<object>(assembly, dictionary, key, null) ?? key;

            private void OnCultureChanged(object sender, PropertyChangedEventArgs e)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
    }

    public class LocTextExtension : LocExtension
    {
        public LocTextExtension()
        {
        }

        public LocTextExtension(string key) : base(key)
        {
        }

        /// <summary>Binds the property of the object to the text, as the markup would.</summary>
        public bool SetBinding(DependencyObject targetObject, object targetProperty)
        {
            if (!(targetProperty is DependencyProperty property))
                return false;
            BindingOperations.SetBinding(targetObject, property, CreateBinding());
            return true;
        }
    }
}

namespace WPFLocalizeExtension.Providers
{
    /// <summary>
    /// DefaultAssembly and DefaultDictionary set in XAML become the defaults of the keys that
    /// name no dictionary of their own.
    /// </summary>
    public static class ResxLocalizationProvider
    {
        internal static string Assembly { get; private set; } = LocalizeDictionary.DefaultAssembly;

        internal static string Dictionary { get; private set; } = "Strings";

        /// <summary>
        /// Both values are global to the process here: the setters ignore the object they are set
        /// on, and the last non-empty value wins for every later binding. In the library, each is
        /// an attached property read from the target element or its ancestors.
        /// </summary>
        public static string GetDefaultAssembly(DependencyObject obj) => Assembly;

        public static void SetDefaultAssembly(DependencyObject obj, string value)
        {
            if (!string.IsNullOrEmpty(value))
                Assembly = value;
        }

        public static string GetDefaultDictionary(DependencyObject obj) => Dictionary;

        public static void SetDefaultDictionary(DependencyObject obj, string value)
        {
            if (!string.IsNullOrEmpty(value))
                Dictionary = value;
        }
    }
}
