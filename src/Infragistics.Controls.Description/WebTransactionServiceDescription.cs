/*
 * Describes a transaction service with no settings of its own; Type returns
 * "WebTransactionService", the key its metadata registers.
 */
namespace Infragistics.Controls.Description
{
    [System.Runtime.CompilerServices.DontObfuscateAttribute()] [System.Runtime.CompilerServices.DontHideAttribute()] 
	public class WebTransactionServiceDescription : Infragistics.Controls.Description.Description
	{
		public virtual string Type
		{
			get
			{
				return "WebTransactionService";
			}
		}
		public WebTransactionServiceDescription()
		{
		}

    }
}
