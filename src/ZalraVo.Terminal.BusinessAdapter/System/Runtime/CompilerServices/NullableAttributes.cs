/*
 * Supplies the nullable reference-type metadata attributes inside this assembly. Each one is
 * internal, sealed and not inherited, and each allows a single use per target.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Event |
                    AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Parameter |
                    AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter,
                AllowMultiple = false,
                Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds one flag per type position, in order: 0 means oblivious, 1 means not annotated,
        /// and 2 means annotated as nullable.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single flag is wrapped in a one-element array and applies to every position.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] {a};
        }

        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }

    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Delegate |
                    AttributeTargets.Interface |
                    AttributeTargets.Method |
                    AttributeTargets.Struct,
                AllowMultiple = false,
                Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Sets the default nullability for members inside the marked type or method that carry no
        /// NullableAttribute of their own.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}
