/// <summary>
/// Record of one hit: names, time, and HP and durability before and after.
/// </summary>
public class LogData
{
	public int id;

	public string time;

	public string atkName;

	public string hitName;

	public string skillName;

	public int curHp;

	public int prvHp;

	public int prvDurability;

	public int curDurability;
}
