/// <summary>
/// Tracks one bot weapon's ammo and cooldown. InitData loads skill info, cooldown and attack range
/// only for skill items; other items keep skillInfo null and never shoot. IsCanShoot needs no
/// running cooldown, plus one of: attack range 3, ammo -1, or ammo at least the per-shot cost. The
/// cost is var3, or 0 when var2 parses to -1. Shoot starts the cooldown and deducts the cost unless
/// ammo is -1. The owner must call Update each frame for the cooldown to end.
/// </summary>
public class AIWeaponData
{
	public void InitData(string id, int num)
	{
		this.itemID = id;
		this._num = num;
		if (Singleton<DataManager>.Instance.itemDataList.GetData(this.itemID).type == EnumItemType.Skill)
		{
			int skillID = Singleton<DataManager>.Instance.itemDataList.GetData(this.itemID).var1;
			this.skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
			this._needCDTime = this.skillInfo.coolDown;
			this._atkRange = this.skillInfo.atkRange;
		}
	}

	public bool IsCanShoot()
	{
		return this.skillInfo != null && !this._isCDing && (this._atkRange == 3 || this._num == -1 || this._num >= this.GetConsumeNum());
	}

	public void Shoot()
	{
		this._isCDing = true;
		this._cdTime = 0f;
		if (this._num != -1)
		{
			this._num -= this.GetConsumeNum();
		}
	}

	private int GetConsumeNum()
	{
		int result = 0;
		if (float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemID].var2) != -1f)
		{
			result = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemID].var3;
		}
		return result;
	}

	public void Update(float deltaTime)
	{
		if (this._isCDing)
		{
			this._cdTime += deltaTime;
			if (this._cdTime >= this._needCDTime)
			{
				this._cdTime = 0f;
				this._isCDing = false;
			}
		}
	}

	private int _num;

	private bool _isCDing;

	private float _cdTime;

	private float _needCDTime = 5f;

	private int _atkRange;

	public SkillInfoData skillInfo;

	public string itemID = string.Empty;
}
