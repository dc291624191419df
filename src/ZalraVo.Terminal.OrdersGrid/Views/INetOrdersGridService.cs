/*
 * Net orders grid operations: paired begin and end update calls, refresh, filter clearing, and
 * expanding the first group level.
 */
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Core;

namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface INetOrdersGridService
	{
		void ExpandFirstLevelGroup();

		void BeginUpdateNet();
		void EndUpdateNet();

		void RefreshNet();

		void ClearFilter();
	}
}
