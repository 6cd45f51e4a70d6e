// Plug-in stand-in: EnhancedScroller's EnhancedScrollerCellView, the base of a list cell (the
// scripts use no member of it).
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScrollerCellView : MonoBehaviour
	{
	}
}
