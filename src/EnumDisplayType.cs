/// <summary>
/// How a character is drawn when grass hides it: normal, see-through to itself, or hidden.
/// </summary>
public enum EnumDisplayType
{
	Visibile,
	Translucent,
	InVisible
}
