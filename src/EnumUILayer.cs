/// <summary>
/// Maps UI layer names to Unity layer numbers, here 0 and 9.
/// </summary>
public enum EnumUILayer
{
	defalut = 0,
	Player = 9
}
