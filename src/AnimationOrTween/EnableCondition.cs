/*
 * What to do with a disabled object before playing: nothing, enable then play, or ignore.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
