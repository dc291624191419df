/*
 * Two trigger outcomes, each tagged with a Description string made of the enum name and the member
 * name.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.Reports
{
	public enum TriggerResultState
	{
		[Description("TriggerResultState_Failed")]
		Failed,
		[Description("TriggerResultState_Successful")]
		Successful
	}
}
