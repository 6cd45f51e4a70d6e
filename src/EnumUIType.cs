/// <summary>
/// Names the game's interface screens, such as main, store, rank, settings and task.
/// </summary>
public enum EnumUIType
{
	Main,
	Store,
	Rank,
	Setting,
	Bind,
	Task,
	ChangeHead
}
