namespace Infragistics.Controls.Description
{
    [
        System.Runtime.CompilerServices.DontObfuscateAttribute
    ]
    public class WebColumnGroupDescriptionModule
    {
        /// <summary>
        /// The base column module is registered first, with the column types the group builds on.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            Infragistics.Controls.Description.WebColumnDescriptionModule.Register(context);
            
            Infragistics.Controls.Description.WebColumnGroupDescriptionMetadata.Register(context);
        }
    }
}
