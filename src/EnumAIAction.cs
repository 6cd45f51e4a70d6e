/// <summary>
/// States of the robot state machine.
/// </summary>
public enum EnumAIAction
{
	Idel,
	SearchRole,
	Attack,
	MoveSafeZone,
	Roll
}
