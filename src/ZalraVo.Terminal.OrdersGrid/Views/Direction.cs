/*
 * Enumerates five direction values: Up, Down, Home, End and None.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public enum Direction
	{
		Up,
		Down,
		Home,
		End,
		None
	}
}
