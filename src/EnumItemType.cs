/// <summary>
/// Item kinds that the code branches on, unboxed from item.json "type". Other kinds (potion, box,
/// role model, head icon, head frame) use 0, which is none of these.
/// </summary>
public enum EnumItemType
{
	Weapon = 1,
	Skill = 2,
	Armor = 3
}
