/*
 * Declares callback signatures for scroller events: each movement with its vector and position,
 * tweening or scrolling starting and stopping, and snapping to a cell.
 */
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

	public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);

	public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
}
