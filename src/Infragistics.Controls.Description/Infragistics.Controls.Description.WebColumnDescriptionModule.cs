/*
 * Registers the column description types with a context by delegating to
 * WebColumnDescriptionMetadata.Register, which also registers the types a column refers to.
 */
namespace Infragistics.Controls.Description
{
    [
        System.Runtime.CompilerServices.DontObfuscateAttribute
    ]
    public class WebColumnDescriptionModule
    {
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            Infragistics.Controls.Description.WebColumnDescriptionMetadata.Register(context);
        }
    }
}
