/// <summary>
/// Robot birth point kind, set on each PlayerBirthInfo in the map scene; no names are used.
/// </summary>
public enum EnumAIBirthType
{
}
