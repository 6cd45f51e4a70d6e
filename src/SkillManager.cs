/*
 * Spawns the projectiles and effects for a role's skill. ShootBullet turns the role toward the
 * firing direction, looks up its SkillInfoData by roleData.skillID and branches on atkRange. The
 * branches fire a spread of pooled GunBullets, a timed burst run by the CreateBurstsBullet
 * coroutine, a baseball bullet or fist attached to the actor, or a ParabolaBullet under
 * bulletRoot. DoBazookaBullet and PlayEffectGrenade show impact effects, play sound and hand
 * damage back to the role. Coroutines destroy each spawned effect after a fixed delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SkillManager : Singleton<SkillManager> 
{
    public GameObject effectHit;
    public GameObject effectGrenade;
    public GameObject effectSniperBullet;
    public GameObject effectInfrared;
    public GameObject effectBazookaBlast;

    void Start () 
    {
	
	}

    /// <summary>
    /// Returns true whenever the skill data exists, even if atkRange matches no case and nothing is
    /// fired; it returns false only when the lookup yields null. A zero dir leaves the actor at the
    /// identity rotation instead of passing a zero vector to LookRotation.
    /// </summary>
    public bool ShootBullet(GameObject parent, Vector3 dir, Role role, int comboCount = 0)
    {
        if (dir != Vector3.zero)
        {
            role.actor.myTransform.rotation = Quaternion.LookRotation(dir);
        }
        else
        {
            role.actor.myTransform.rotation = Quaternion.Euler(Vector3.zero);
        }
        int skillID = role.roleData.skillID;
        if (Singleton<DataManager>.Instance.skillInfoList.GetData(skillID) != null)
        {
            SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
            switch (skillInfo.atkRange)
            {
                case 1:
                    // Shots start half a unit above the actor's position.
                    CreateShotgunBullet(skillInfo, new Vector3(role.actor.myTransform.position.x, role.actor.myTransform.position.y + 0.5f, role.actor.myTransform.position.z), dir, role);
                    break;
                case 2:
                    // A burst fires only when effect_bullet is non-empty.
                    if (skillInfo.effect_bullet != string.Empty)
                    {
                        Quaternion rotation = role.actor.myTransform.rotation;

                        Vector3 pos = new Vector3(role.actor.myTransform.position.x, role.actor.myTransform.position.y + 0.5f, role.actor.myTransform.position.z);
                        Vector3 targetPos;
                        // Skill 3003 takes its reach from roleData.sniperRange rather than
                        // atkDistance. With dir (1,0,0) and sniperRange 12, targetPos lies 12
                        // units along X from pos.
                        if (skillID != 3003)
                        {
                            targetPos = pos + dir * skillInfo.atkDistance;
                        }
                        else
                        {
                            targetPos = pos + dir * role.roleData.sniperRange;
                        }
                        StartCoroutine(CreateBurstsBullet(parent, role, rotation, targetPos, pos, skillInfo, 1));
                    }
                    break;
                case 3:
                    if (skillID == 1002)
                    {
                        GameObject bullet = EvroLio.ResourceLoader.Load(Const.prefab_baseball_bullet) as GameObject;
                        string itemID = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).itemId; 
                        // The baseball bullet spawns only when the actor holds the weapon object
                        // keyed by the skill's itemId; otherwise nothing is fired.
                        if (role.actor.weaponDict.ContainsKey(itemID))
                        {
                            Bullet b = NGUITools.AddChild(role.actor.weaponDict[itemID].gameObject, bullet).GetComponent<Bullet>();
                            b.sender = role;
                            b.comboCount = comboCount;
							b.skillID = skillID;
                        }
                    }
                    else
                    {
                        GameObject bullet = EvroLio.ResourceLoader.Load(Const.prefab_fist) as GameObject;

                        Fist fist = NGUITools.AddChild(role.actor.r_hand.gameObject, bullet).GetComponent<Fist>();
                        fist.sender = role;
                        fist.skillID = skillID;
                        fist.transform.localScale = new Vector3(30, 30, 30);
                    }

                    break;
                case 5:
                    GameObject parabolaPrefab = EvroLio.ResourceLoader.Load(Const.prefab_parabola_bullet) as GameObject;
                    // Deactivating before AddChild makes the clone start inactive, so InitData
                    // runs before the bullet is switched on and its own start-up code runs.
                    parabolaPrefab.SetActive(false);
                    ParabolaBullet parabolaBullet = NGUITools.AddChild(GameMain.Instance.bulletRoot, parabolaPrefab).GetComponent<ParabolaBullet>();
                    parabolaBullet.transform.position = role.actor.r_hand.transform.position;
                    parabolaBullet.InitData(role, skillID);
                    parabolaBullet.gameObject.SetActive(true);
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the blast at pos, plays the skill's hit sound, lets the sender apply damage around pos
    /// and then deactivates the bullet. The effect is destroyed after 3 seconds.
    /// </summary>
    public void DoBazookaBullet(Bullet bullet, Vector3 pos)
    {
        
        GameObject blastEffect = NGUITools.AddChild(GameMain.Instance.bulletRoot.gameObject, effectBazookaBlast.gameObject);
        blastEffect.SetActive(true);
        blastEffect.transform.position = pos;

        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(bullet.skillID);
        Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletHitSfx);
        StartCoroutine(RemoveEffect(blastEffect, 3.0f));

        bullet.sender.BazookaHurtLogic(skillInfo.id, pos);
        bullet.gameObject.SetActive(false);
    }

    public void PlayEffectGrenade(Role role, int skillID)
    {
        GameObject grenadeEffect = NGUITools.AddChild(GameMain.Instance.bulletRoot.gameObject, effectGrenade.gameObject);
        grenadeEffect.SetActive(true);
        // The effect lands at the role's stored scopePosition, not at the role itself.
        grenadeEffect.transform.position = role.roleData.scopePosition;

        // Only the local player hears the throw sound; for other roles the effect plays silently.
        if (GameMain.Instance.localPlayerActor != null && GameMain.Instance.localPlayerActor.roleData.id == role.roleData.id)
        {
            SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletSfx);
        }

        StartCoroutine(RemoveEffect(grenadeEffect, 2.0f));
        // Damage is applied through the thrower only while it is alive.
        if (!role.roleData.isDead)
        {
            role.GrenadeHurtLogic(skillID);
        }
    }

    IEnumerator RemoveEffect(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(go.gameObject);
    }

    //生成一发子弹(GunBullet) -- 包含连发，burstsIndex为这次连发的计数器
    private IEnumerator CreateBurstsBullet(GameObject parent, Role role, Quaternion rotation, Vector3 targetPos, Vector3 pos, SkillInfoData skillInfo, int burstsIndex)
    {
        // Every bullet in a burst reuses the pos, targetPos and rotation captured when ShootBullet
        // ran, so later shots do not follow the actor if it moves.
        GunBullet bullet = Singleton<BulletCacheManager>.Instance.GetBullet(skillInfo.id);
        bullet.sender = role;
		bullet.skillID = role.roleData.skillID;
        bullet.transform.rotation = rotation;
        bullet.InitBullet(pos, targetPos, skillInfo.speed, skillInfo.bulletAccelerate, skillInfo.bulletFinalSpeed);
        bullet.gameObject.SetActive(true);

        // 子弹特效
        if (bullet.effect != null && bullet.effect.activeSelf == false)
        {
            bullet.effect.SetActive(true);
        }

        // Shots are spaced 0.1 seconds apart. Starting from burstsIndex 1, a count of 3 fires at
        // indexes 1, 2 and 3 and stops at 4, so count bullets come out over 0.2 seconds. A count
        // of 0 or 1 still fires one.
        yield return new WaitForSeconds(0.1f);
        burstsIndex++;
        if (burstsIndex <= skillInfo.count)
        {
            StartCoroutine(CreateBurstsBullet(parent, role, rotation, targetPos, pos, skillInfo, burstsIndex));
        }
    }

    //发射一发霰弹枪弹药
    private void CreateShotgunBullet(SkillInfoData skillInfo, Vector3 pos, Vector3 dir, Role role)
    {
        // A count below 1 fires nothing.
        if (skillInfo.count < 1)
        {
            return;
        }

        int dist = skillInfo.atkDistance;

        Vector3 centerPos = pos + dist * dir;
        // Vector3.Angle is unsigned (0 to 180), so the sign is taken from the actor's forward Z to
        // get a heading in the X-Z plane measured from +X.
        float angle = Vector3.Angle(dir, Vector3.right);
        angle = role.actor.transform.forward.z > 0 ? angle : -angle;

        if (skillInfo.count % 2 == 1)
        {
            CreateSingleBullet(skillInfo, pos, centerPos, role);
        }

        if (skillInfo.count > 1)
        {
            for (int i = 0; i < skillInfo.count / 2; i++)
            {
                // Each pair lands on a circle of radius dist around pos, at angle plus and minus
                // (i+1) times atkRangeVar. Example: dir along +X, dist 10, atkRangeVar 10 and
                // count 3 give a centre target at pos + (10, 0, 0). The pair then targets X offset
                // 9.85 with Z offsets of +1.74 and -1.74.
                float idx1 = pos.x + dist * Mathf.Cos(((angle + ((i + 1) * skillInfo.atkRangeVar)) * Mathf.Deg2Rad)); //新圆X坐标
                float idy1 = pos.z + dist * Mathf.Sin(((angle + ((i + 1) * skillInfo.atkRangeVar)) * Mathf.Deg2Rad)); //新圆Z坐标

                Vector3 cPos1 = new Vector3(idx1, centerPos.y, idy1);
                CreateSingleBullet(skillInfo, pos, cPos1, role);

                float idx2 = pos.x + dist * Mathf.Cos(((angle + ((i + 1) * -skillInfo.atkRangeVar)) * Mathf.Deg2Rad)); //新圆X坐标
                float idy2 = pos.z + dist * Mathf.Sin(((angle + ((i + 1) * -skillInfo.atkRangeVar)) * Mathf.Deg2Rad)); //新圆Z坐标

                Vector3 cPos2 = new Vector3(idx2, centerPos.y, idy2);
                CreateSingleBullet(skillInfo, pos, cPos2, role);
            }
        }
    }

    //创建一发子弹预设
    private GunBullet CreateSingleBullet(SkillInfoData skillInfo, Vector3 startPos, Vector3 targetPos, Role role)
    {
        GunBullet bullet = Singleton<BulletCacheManager>.Instance.GetBullet(skillInfo.id);
        bullet.sender = role;
		bullet.skillID = skillInfo.id;
        bullet.transform.position = startPos;

        //子弹的方向应与人物朝向一致
        Vector3 dirBulletBullet = -(startPos - targetPos).normalized;
        Quaternion rotation = Quaternion.LookRotation(dirBulletBullet);
        bullet.transform.rotation = rotation;
        bullet.InitBullet(bullet.transform.position, targetPos, skillInfo.speed, skillInfo.bulletAccelerate, skillInfo.bulletFinalSpeed);
        if (bullet.effect != null)
        {
            // Skill 3001 fires with its bullet effect hidden; every other skill turns the effect
            // on.
            if (skillInfo.id == 3001)
            {
                bullet.effect.gameObject.SetActive(false);
            }
            else
            {
                bullet.effect.gameObject.SetActive(true);
            }
        }
        bullet.gameObject.SetActive(true);

        return bullet;
    }

    private IEnumerator ShowGunBullet(GunBullet bullet)
    {
		yield return new WaitForSeconds(0.1f);
        bullet.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hit effects are parented to this manager, and StopEffectHit removes them 0.4 seconds later.
    /// </summary>
    public void PlayEffectHit(Vector3 pos)
    {
        GameObject go = NGUITools.AddChild(this.gameObject, effectHit);
        go.transform.position = pos;
        StartCoroutine(StopEffectHit(go));
    }

    IEnumerator StopEffectHit(GameObject go)
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(go.gameObject);
    }

    void Update () {
	
	}
}
