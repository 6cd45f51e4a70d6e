/*
 * Keeps one pool of GunBullet objects per weapon and hands out a reusable bullet for a skill ID.
 * GetBullet routes the ID to the matching pool getter. Each getter returns the first inactive
 * bullet it holds. When all are active, it loads the skill's bullet prefab, adds it as a child of
 * this object, deactivates it and appends it. A bullet counts as free only while inactive. The
 * caller must therefore activate it on firing, and the bullet must deactivate itself when done to
 * return to the pool.
 */
using System.Collections.Generic;
using EvroLio;
using UnityEngine;

public class BulletCacheManager : Singleton<BulletCacheManager>
{
	private void Start()
	{
	}

	/// <summary>
	/// IDs 2000 and 3001 share the hand-gun pool; any ID not listed returns null, so callers must
	/// check the result before use.
	/// </summary>
	public GunBullet GetBullet(int skillID)
	{
		GunBullet result = null;
		switch (skillID)
		{
		case 2000:
		case 3001:
			result = this.GetHandGunBullet(skillID);
			break;
		case 3000:
			result = this.GetAkGunBullet(skillID);
			break;
		case 3002:
			result = this.GetUziBullet(skillID);
			break;
		case 3003:
			result = this.GetSniperBullet(skillID);
			break;
		case 3004:
			result = this.GetArrowBullet(skillID);
			break;
		case 3005:
			result = this.GetBazookaBullet(skillID);
			break;
		case 3006:
			result = this.GetIceBullet(skillID);
			break;
		}
		return result;
	}

	/// <summary>
	/// All seven getters follow these same steps and differ only in the list they use. Pools never
	/// shrink: ten bullets in flight at once leave ten bullets in the pool for later reuse.
	/// </summary>
	private GunBullet GetHandGunBullet(int skillID)
	{
		foreach (GunBullet result in this.handGunBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		// The prefab path is the skill table's effect_bullet for this ID, and the prefab needs a
		// GunBullet component or the next line throws. The load runs again every time the pool
		// grows.
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		// Handed back inactive; if the caller never activates it, the next call returns this same
		// bullet again.
		bullet.gameObject.SetActive(false);
		this.handGunBulletCache.Add(bullet);
		// The last element is the bullet just added.
		return this.handGunBulletCache[this.handGunBulletCache.Count - 1];
	}

	private GunBullet GetAkGunBullet(int skillID)
	{
		foreach (GunBullet result in this.akGunBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.akGunBulletCache.Add(bullet);
		return this.akGunBulletCache[this.akGunBulletCache.Count - 1];
	}

	private GunBullet GetUziBullet(int skillID)
	{
		foreach (GunBullet result in this.uziBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.uziBulletCache.Add(bullet);
		return this.uziBulletCache[this.uziBulletCache.Count - 1];
	}

	private GunBullet GetSniperBullet(int skillID)
	{
		foreach (GunBullet result in this.sniperBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.sniperBulletCache.Add(bullet);
		return this.sniperBulletCache[this.sniperBulletCache.Count - 1];
	}

	private GunBullet GetArrowBullet(int skillID)
	{
		foreach (GunBullet result in this.arrowBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.arrowBulletCache.Add(bullet);
		return this.arrowBulletCache[this.arrowBulletCache.Count - 1];
	}

	private GunBullet GetBazookaBullet(int skillID)
	{
		foreach (GunBullet result in this.bazookaBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.bazookaBulletCache.Add(bullet);
		return this.bazookaBulletCache[this.bazookaBulletCache.Count - 1];
	}

	private GunBullet GetIceBullet(int skillID)
	{
		foreach (GunBullet result in this.iceBulletCache)
		{
			if (!result.gameObject.activeSelf)
			{
				return result;
			}
		}
		GameObject prefab = ResourceLoader.Load(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).effect_bullet) as GameObject;
		GunBullet bullet = NGUITools.AddChild(base.gameObject, prefab).GetComponent<GunBullet>();
		bullet.gameObject.SetActive(false);
		this.iceBulletCache.Add(bullet);
		return this.iceBulletCache[this.iceBulletCache.Count - 1];
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each list is a separate pool, and a bullet stays in the list that created it.
	/// </summary>
	public List<GunBullet> handGunBulletCache = new List<GunBullet>();

	public List<GunBullet> akGunBulletCache = new List<GunBullet>();

	public List<GunBullet> uziBulletCache = new List<GunBullet>();

	public List<GunBullet> sniperBulletCache = new List<GunBullet>();

	public List<GunBullet> arrowBulletCache = new List<GunBullet>();

	public List<GunBullet> bazookaBulletCache = new List<GunBullet>();

	public List<GunBullet> iceBulletCache = new List<GunBullet>();
}
