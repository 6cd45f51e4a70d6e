/// <summary>
/// Plain record pairing a buff ID string with a time value.
/// </summary>
public class BuffData
{
	public string id;

	public float time;
}
