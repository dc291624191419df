// Stand-in for Infragistics WPF, which no registry serves: the licence check of the controls; no key exists here, so every check is refused.
using System;
using System.ComponentModel;

namespace Infragistics.Windows.Licensing
{
    public class UltraLicenseProvider : LicenseProvider
    {
        // Issues no licence to anyone: with exceptions allowed the request fails, else it yields null.
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
                throw new LicenseException(type, instance, "No licence for " + type.Name + " is installed.");
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UltraLicenseAttribute : Attribute
    {
        public enum WpfProductType
        {
            DataVisualization,
            GA,
        }

        public UltraLicenseAttribute(string productName, WpfProductType productType)
        {
            ProductName = productName;
            ProductType = productType;
        }

        public string ProductName { get; }

        public WpfProductType ProductType { get; }
    }
}

namespace Infragistics.Windows
{
    public static class Utilities
    {
        // Asks the type's licence provider (UltraLicenseProvider) and throws its LicenseException.
        public static void ValidateLicense(Type type, object instance)
        {
            LicenseManager.Validate(type, instance);
        }
    }
}

namespace Infragistics.Themes
{
    public static class ThemeManager
    {
        public static void RegisterControl(Type controlType)
        {
        }
    }
}
