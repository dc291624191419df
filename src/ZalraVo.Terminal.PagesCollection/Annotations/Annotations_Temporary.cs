using System;

// ReSharper disable once CheckNamespace
namespace ZalraVo.Terminal.PagesCollection.Annotations
{
    /// <summary>
    /// Indicates, that assembly contains Razor injection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorInjectionAttribute : Attribute
    {
        /// <summary>
        /// Both values are kept as given, with no check for null or empty; the attribute may appear
        /// several times on one assembly.
        /// </summary>
        public RazorInjectionAttribute(string type, string fieldName)
        {
            Type = type;
            FieldName = fieldName;
        }

        /// <summary>
        /// The setter is private, so the value is fixed once the attribute is built.
        /// </summary>
        public string Type { get; private set; }
        public string FieldName { get; private set; }
    }

    /// <summary>
    /// Indicates, that marked method contains common razor helpers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : Attribute
    {
        /// <summary>
        /// This marker has no data; applying it to a method is the whole signal.
        /// </summary>
        public RazorHelperCommonAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates, that marked property or field contains html-layout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute
    {
        /// <summary>
        /// Valid only on properties, despite the summary also naming fields.
        /// </summary>
        public RazorLayoutAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates, that marked method is writes literal text (not HTML-encoded).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
        /// <summary>
        /// Marks output written as is, unlike the encoded writer marked below.
        /// </summary>
        public RazorWriteLiteralMethodAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates, that marked method is writes HTML-encoded text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
        public RazorWriteMethodAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates, that marked parameter is writes HTML-encoded text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
        /// <summary>
        /// Applies to a parameter, pairing with the method marked as an encoded writer.
        /// </summary>
        public RazorWriteMethodParameterAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates, that marked element should not be reordered.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoReorder : Attribute
    {
        /// <summary>
        /// Valid on any target, and carries no data beyond its presence.
        /// </summary>
        public NoReorder()
        {
        }
    }
}
