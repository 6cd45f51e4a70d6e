/// <summary>
/// What the progress bar is loading. A potion is started as Cure and healed as SupplyBlood: one
/// value under two names.
/// </summary>
public enum EnumLoadItemType
{
	Cure = 0,
	SupplyBlood = Cure,
	Box = 1
}
