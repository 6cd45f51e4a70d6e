/// <summary>
/// Robot temperament, from robotType.json "type": Brave attacks on sight (0), Insidious waits in
/// the grass (1).
/// </summary>
public enum EnumRobotType
{
	Brave = 0,
	Insidious = 1
}
