/// <summary>
/// Record of a skill ID, a count and a path string.
/// </summary>
public class SkillData
{
	public int id;

	public int num;

	public string path = string.Empty;
}
