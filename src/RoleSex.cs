/// <summary>
/// Character sex choice, with Man as 0 and Women as 1.
/// </summary>
public enum RoleSex
{
	Man,
	Women
}
