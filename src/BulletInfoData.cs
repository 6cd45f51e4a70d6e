/// <summary>
/// Plain record pairing an integer bullet ID with a count.
/// </summary>
public class BulletInfoData
{
	public int id;

	public int num;
}
