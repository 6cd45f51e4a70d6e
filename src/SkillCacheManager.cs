/*
 * Keeps a pool of MuzzleEffect objects for each of six gun types. The lists start empty and are
 * public, so they must be filled before any getter is called. Each getter returns the first entry
 * whose GameObject is inactive, treating inactive as free. When every entry is busy, it
 * force-deactivates and reuses the first entry, so a running effect is cut short rather than a new
 * one being created.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCacheManager : Singleton<SkillCacheManager> {

    public List<MuzzleEffect> handGunMuzzleCache = new List<MuzzleEffect>();
    public List<MuzzleEffect> akGunMuzzleCache = new List<MuzzleEffect>();
    public List<MuzzleEffect> shotGunMuzzleCache = new List<MuzzleEffect>();
    public List<MuzzleEffect> uziMuzzleCache = new List<MuzzleEffect>();
    public List<MuzzleEffect> sniperMuzzleCache = new List<MuzzleEffect>();
    public List<MuzzleEffect> bazookaMuzzleCache = new List<MuzzleEffect>();

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Precondition: the list must hold at least one entry, since the fallback reads index 0. All
    /// six getters repeat this scan-then-recycle pattern.
    /// </summary>
    public MuzzleEffect GetHandGunMuzzleEffect()
    {
        foreach (var v in handGunMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        // Deactivating hands the entry back in the same inactive state as a free one.
        handGunMuzzleCache[0].gameObject.SetActive(false);
        return handGunMuzzleCache[0];
    }

    public MuzzleEffect GetAKGunMuzzleEffect()
    {
        foreach (var v in akGunMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        akGunMuzzleCache[0].gameObject.SetActive(false);
        return akGunMuzzleCache[0];
    }

    public MuzzleEffect GetShotGunMuzzleEffect()
    {
        foreach (var v in shotGunMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        shotGunMuzzleCache[0].gameObject.SetActive(false);
        return shotGunMuzzleCache[0];
    }

    public MuzzleEffect GetUZIGunMuzzleEffect()
    {
        foreach (var v in uziMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        uziMuzzleCache[0].gameObject.SetActive(false);
        return uziMuzzleCache[0];
    }

    public MuzzleEffect GetSniperGunMuzzleEffect()
    {
        foreach (var v in sniperMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        sniperMuzzleCache[0].gameObject.SetActive(false);
        return sniperMuzzleCache[0];
    }

    public MuzzleEffect GetBazookaMuzzleEffect()
    {
        foreach (var v in bazookaMuzzleCache)
        {
            if (!v.gameObject.activeSelf)
            {
                return v;
            }
        }

        bazookaMuzzleCache[0].gameObject.SetActive(false);
        return bazookaMuzzleCache[0];
    }

	// Update is called once per frame
	void Update () {
	
	}
}
