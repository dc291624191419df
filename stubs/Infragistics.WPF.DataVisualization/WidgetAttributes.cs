// Stand-in for Infragistics WPF, which no registry serves: the marker attributes that the vendor's code generator reads; they carry their arguments and nothing reads them here.
using System;

namespace Infragistics
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetElementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetDependencyPropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetHighFrequencyEventAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DontObfuscateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TreatAsDPAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TreatAsPXAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WFSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class UwpSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TSSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class JAVASuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SwiftSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamWPSuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SuppressWidgetMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamWrapperAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamWrapperCreateDefaultValueAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamiOSTreatAsDoubleAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamiOSTreatAsFloatAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WeakAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class UnownedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetAttribute : Attribute
    {
        public WidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class MainWidgetAttribute : Attribute
    {
        public MainWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetModuleAttribute : Attribute
    {
        public WidgetModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamWrapperWidgetAttribute : Attribute
    {
        public XamWrapperWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamiOSWidgetAttribute : Attribute
    {
        public XamiOSWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamAndroidWidgetAttribute : Attribute
    {
        public XamAndroidWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class UwpWidgetAttribute : Attribute
    {
        public UwpWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TSClientNameAttribute : Attribute
    {
        public TSClientNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamiOSEnumNameAttribute : Attribute
    {
        public XamiOSEnumNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetDefaultNumberAttribute : Attribute
    {
        public WidgetDefaultNumberAttribute(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetDefaultStringAttribute : Attribute
    {
        public WidgetDefaultStringAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetDefaultBooleanAttribute : Attribute
    {
        public WidgetDefaultBooleanAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WfWidgetDescriptionAttribute : Attribute
    {
        public WfWidgetDescriptionAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamTwoWayPropertyAttribute : Attribute
    {
        public XamTwoWayPropertyAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WFWidgetAttribute : Attribute
    {
        public WFWidgetAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsLicensed { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class JsonAPITreatAsCollectionAttribute : Attribute
    {
        public JsonAPITreatAsCollectionAttribute()
        {
        }

        public JsonAPITreatAsCollectionAttribute(string itemProperty)
        {
            ItemProperty = itemProperty;
        }

        public string ItemProperty { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TSTwoWayPropertyAttribute : Attribute
    {
        public TSTwoWayPropertyAttribute(bool value)
        {
            Value = value;
        }

        public TSTwoWayPropertyAttribute(bool value, string changedEvent, string changedProperty, bool fromEvent)
        {
            Value = value;
            ChangedEvent = changedEvent;
            ChangedProperty = changedProperty;
            FromEvent = fromEvent;
        }

        public bool Value { get; }

        public string ChangedEvent { get; }

        public string ChangedProperty { get; }

        public bool FromEvent { get; }
    }

    // Names of the widgets, for the attributes above.
    public static class WidgetModule
    {
        public const string LinearGauge = "LinearGauge";
    }

    public static class XamWrapperWidget
    {
        public const string XamLinearGauge = "XamLinearGauge";
    }

    public static class XamiOSWidget
    {
        public const string LinearGaugeView = "LinearGaugeView";
    }

    public static class XamAndroidWidget
    {
        public const string LinearGaugeView = "LinearGaugeView";
    }

    public static class UwpWidget
    {
        public const string XamLinearGauge = "XamLinearGauge";
    }
}
