/// <summary>
/// Lists the character animation states. Attack has one value per weapon, and cure, cast and sniper
/// attacks split into start, loop and end steps.
/// </summary>
public enum EnumRoleAction
{
	IDLE,
	RUN,
	ATTACK,
	BE_HIT,
	ATK_KNIFE,
	ATK_HANDGUN,
	ATK_HAND,
	DEAD,
	ATK_AK,
	CURE,
	CURING,
	CURE_END,
	ROLL,
	CAST,
	CASTING,
	CAST_END,
	ATK_SHOTGUN,
	ATK_SNIPER_START,
	ATK_SNIPER,
	ATK_TOMMY,
	ATK_BASEBALLBAT_0,
	ATK_BASEBALLBAT_1,
	ATK_BASEBALLBAT_2,
	ATK_ARROW,
	ATK_BAZOOKA,
	ATK_ICE_GUN
}
