/// <summary>
/// Which way the player fires: facing, the skill joystick, or the nearest enemy.
/// </summary>
public enum EnumAttackDir
{
	Forward,
	Joystick,
	Enemy
}
