/*
 * Empty marker attribute that flags a type as embedded within this assembly.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute { }
}
