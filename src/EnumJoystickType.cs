/// <summary>
/// What a joystick drives: movement (0) or a skill (1). Set on the joystick prefabs.
/// </summary>
public enum EnumJoystickType
{
	Move = 0,
	Skill = 1
}
