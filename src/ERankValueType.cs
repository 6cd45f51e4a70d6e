/// <summary>
/// Rank kinds for RankAwardList.GetAwardNum: day and week kills and wins.
/// </summary>
public enum ERankValueType
{
	DayKill = 1,
	DayChicken = 2,
	WeekKill = 3,
	WeekChicken = 4
}
