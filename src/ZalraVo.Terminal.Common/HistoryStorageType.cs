/*
 * History storage kinds; Ntfs is 0 and the default, and SqLite is obsolete.
 */
using System;

namespace ZalraVo.Terminal.Common
{
	public enum HistoryStorageType
	{
		Ntfs,
		[Obsolete]
		SqLite,
	}
}
