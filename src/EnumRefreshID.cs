/// <summary>
/// Item refresh point ids. The numbers come from item_refresh.json "id" and the map's ItemPosInfo
/// values, so no names are declared.
/// </summary>
public enum EnumRefreshID
{
}
