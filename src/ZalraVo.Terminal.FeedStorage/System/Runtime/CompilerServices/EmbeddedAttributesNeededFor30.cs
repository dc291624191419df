/*
 * Defines NullableAttribute, NullableContextAttribute and EmbeddedAttribute in their standard
 * namespaces, so nullable annotations have these types to refer to within this assembly. All
 * warnings are disabled for the whole file.
 */
#pragma warning disable
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form is stored as a one-element array, so NullableFlags is an array
        /// whichever constructor ran.
        /// </summary>
        public NullableAttribute(byte s) => NullableFlags = new byte[] { s };
        public NullableAttribute(byte[] s) => NullableFlags = s;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte s) => Flag = s;
    }
}

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
