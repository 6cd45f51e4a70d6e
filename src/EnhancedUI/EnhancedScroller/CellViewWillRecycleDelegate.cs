/*
 * Callback signature that receives a cell view about to be recycled.
 */
namespace EnhancedUI.EnhancedScroller
{
	public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
}
