/*
 * Tween play direction: reverse is -1, toggle is 0 and forward is 1.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
