/*
 * Drives one character's animation state, shader swaps, held item models, muzzle flashes and
 * footstep sounds. Item models are loaded once per item id, parented to a hand or back anchor,
 * stored inactive in weaponDict, and shown by ShowCurWeaponModel. A coroutine hides each shown
 * model after its skill's modelDesaparecerTime, except "awm" and "grenade", which stay visible
 * until OpenMuzzleEffect or a fire-flagged show schedules the hide. The Event* methods move
 * curAction on through SetAction, clean up spawned fist and bat objects, and invoke the two fire
 * callbacks. Footsteps alternate between two clips using _curWalkId.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EvroLio;

public class Actor : MonoBehaviour
{
    /// <summary>
    /// Invoked with no arguments, and only when not null: OnOpenFireCallback from EventOpenFire,
    /// OnOpenFireOverCallback from EventOpenFireOver.
    /// </summary>
    public delegate void Callback();
    public Callback OnOpenFireCallback;
    public Callback OnOpenFireOverCallback;
    public Animator animator;
    /// <summary>
    /// Last action passed to SetAction while an animator exists; EventOpenFire, EventMultAttack and
    /// EventCast branch on it.
    /// </summary>
    public EnumRoleAction curAction;
    public EnumRoleAction prvAction;
    /// <summary>
    /// Last id passed to ShowCurWeaponModel; the parameterless HideCurWeaponModel and
    /// ClearBaseBallBat act on the model stored under it.
    /// </summary>
    public string curItemId = string.Empty;

    public GameObject l_hand;   //左手位置
    public GameObject r_hand;   //右手位置
    public GameObject bosom;    //背后位置
    /// <summary>
    /// Set from the shown model's named child; ShowCurWeaponModel resets it to null first, and
    /// OpenMuzzleEffect plays no flash while it is null.
    /// </summary>
    public GameObject muzzle;   //射击口

    /// <summary>
    /// Captured once in Awake and restored by SetShader(Visibile).
    /// </summary>
    private Shader originShader;

    /// <summary>
    /// Item id to instantiated model; entries are added once per id and never removed here.
    /// </summary>
    public Dictionary<string, GameObject> weaponDict = new Dictionary<string, GameObject>();

    public GameObject body;

    public Transform myTransform;

    public bool isWalkAudio = false;                //是否是走路音效

    /// <summary>
    /// Even and odd values pick the first or second clip of a pair: start steps use indices 0 or 1,
    /// end steps 2 or 3. For example, at 3 the start plays index 1, the end plays index 3, then the
    /// counter becomes 4.
    /// </summary>
    private int _curWalkId = 0;                     //当前播放脚步音效的数目

    private bool _isInRiver;

    private void Awake()
    {
        myTransform = transform;
        weaponDict.Clear();
        // Needs body to have a SkinnedMeshRenderer with at least one material, otherwise Awake
        // throws.
        originShader = body.GetComponent<SkinnedMeshRenderer>().materials[0].shader;
    }

    public void SetAction(EnumRoleAction action)
    {
        if (animator != null)
        {
            // The animator's "state" integer equals the enum value, and the baseball trigger
            // relies on the three bat attacks being consecutive enum values.
            animator.SetInteger("state", (int)action);
            if (action >= EnumRoleAction.ATK_BASEBALLBAT_0 && action <= EnumRoleAction.ATK_BASEBALLBAT_2)
            {
                animator.SetTrigger("baseball");
            }
            curAction = action;
            // Only the local player's actor manages run audio: entering RUN restarts the clip
            // alternation at 0, and any other action stops the run sound.
            if (GameMain.Instance.localPlayerActor.actor == this)
            {
                if (curAction == EnumRoleAction.RUN)
                {
                    _curWalkId = 0;
                }
                else
                {
                    Singleton<SoundManager>.Instance.StopAudioPlayerRunSFX();
                }
            }
        }
    }

    /// <summary>
    /// Swaps the shader of only the first material of every child renderer; display types other
    /// than the three handled leave shaders unchanged.
    /// </summary>
    public void SetShader(EnumDisplayType type)
    {
        if (type == EnumDisplayType.Visibile)
        {
            SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var smr in smrs)
            {
                smr.materials[0].shader = originShader;
            }
            MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
            foreach (var mr in mrs)
            {
                mr.materials[0].shader = originShader;
            }
        }
        else if (type == EnumDisplayType.InVisible)
        {
            SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var smr in smrs)
            {
                smr.materials[0].shader = GameMain.Instance.invisibleShader;
            }
            MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
            foreach (var mr in mrs)
            {
                mr.materials[0].shader = GameMain.Instance.invisibleShader;
            }
        }
        else if (type == EnumDisplayType.Translucent)
        {
            SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var smr in smrs)
            {
                smr.materials[0].shader = GameMain.Instance.translucentShader;
            }
            MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
            foreach (var mr in mrs)
            {
                mr.materials[0].shader = GameMain.Instance.translucentShader;
            }
        }
    }

    /// <summary>
    /// 设置左手道具
    /// </summary>
    public void SetCurLeftHandWeapon(string name)
    {
        LoadWeapon(l_hand, name);
    }

    /// <summary>
    /// 设置右手道具
    /// </summary>
    public void SetCurRightHandWeapon(string name, string muzzle_tx001)
    {
        GameObject go = LoadWeapon(r_hand, name);
        // A non-empty name makes muzzle the named child of the newly loaded model.
        if (muzzle_tx001 != string.Empty)
        {
            muzzle = go.transform.Find(muzzle_tx001).gameObject;
        }
    }

    /// <summary>
    /// 设置背后的道具
    /// </summary>
    public void SetCurBosomHandWeapon(string name)
    {
        LoadWeapon(bosom, name);
    }

    /// <summary>
    /// 加载道具
    /// </summary>
    public GameObject LoadWeapon(GameObject parent, string name)
    {
        // Loads the prefab by name and instantiates it under parent, then zeroes the local
        // transform of each direct child of the new instance, not of the instance itself.
        GameObject go = ResourceLoader.Load(name) as GameObject;
        GameObject newGO = NGUITools.AddChild(parent, go);
        foreach (Transform newtf in newGO.transform)
        {
            newtf.localScale = Vector3.one;
            newtf.localRotation = Quaternion.identity;
            newtf.localPosition = Vector3.zero;
        }
        return newGO;
    }

    /// <summary>
    /// Does nothing if the id is already cached. Potions ("potion_hp_1") and "arrow" go to the left
    /// hand, everything else to the right. Sex picks model or model_women, and an empty model
    /// string stores nothing, so later shows for that id do nothing.
    /// </summary>
    public void SetActorWeaponModel(string itemId, RoleSex _sex)
    {
        if (!weaponDict.ContainsKey(itemId))
        {
            ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];

            if (_sex == RoleSex.Man)
            {
                if (itemData.model != string.Empty)
                {
                    GameObject newGO = LoadWeapon((itemId == "potion_hp_1" || itemId == "arrow") ? l_hand : r_hand, itemData.model);
                    newGO.SetActive(false);
                    weaponDict.Add(itemId, newGO);
                }
            }
            else
            {
                if (itemData.model_women != string.Empty)
                {
                    GameObject newGO = LoadWeapon((itemId == "potion_hp_1" || itemId == "arrow") ? l_hand : r_hand, itemData.model_women);
                    newGO.SetActive(false);
                    weaponDict.Add(itemId, newGO);
                }
            }
        }
    }

    /// <summary>
    /// Records the id, loads the model if needed, and shows it only if it is currently inactive, so
    /// repeated calls while it is visible neither reset muzzle nor restart the hide timer.
    /// </summary>
    public void ShowCurWeaponModel(string itemId, RoleSex sex, bool isOpenFire = false)
    {
        curItemId = itemId;
        if (!weaponDict.ContainsKey(itemId))
        {
            SetActorWeaponModel(itemId, sex);
        }

        if (weaponDict.ContainsKey(itemId) && !weaponDict[itemId].activeSelf)
        {
            muzzle = null;

            ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];
            
            // Items that are not Weapon or Skill type hide after this default of one second.
            float time = 1.0f;

            if (itemData.type == EnumItemType.Weapon || itemData.type == EnumItemType.Skill)
            {
                // For weapon and skill items, var1 is the skill id, which supplies both the hide
                // delay and the muzzle child name.
                int skillID = itemData.var1;
                SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

                time = skillInfoData.modelDesaparecerTime;

                if (skillInfoData.muzzle_tx001 != string.Empty && weaponDict[itemId].transform.Find(skillInfoData.muzzle_tx001) != null)
                {
                    muzzle = weaponDict[itemId].transform.Find(skillInfoData.muzzle_tx001).gameObject;
                }
            }

            weaponDict[itemId].SetActive(true);

            // "awm" and "grenade" are hidden only when shown with isOpenFire; otherwise
            // OpenMuzzleEffect schedules their hide.
            if (itemId == "awm" || itemId == "grenade")
            {
                if (isOpenFire)
                {
                    StartCoroutine(DelayHideWeaponModel(itemId, time));

                }
            }
            else
            {
                StartCoroutine(DelayHideWeaponModel(itemId, time));
            }


        }
    }

    /// <summary>
    /// Hides by the captured id, not curItemId, so switching items during the wait still hides the
    /// model that was shown.
    /// </summary>
    IEnumerator DelayHideWeaponModel(string itemId, float modelDesaparecerTime)
    {
        yield return new WaitForSeconds(modelDesaparecerTime);
        HideCurWeaponModel(itemId);
    }

    /// <summary>
    /// Plays a pooled flash only when a muzzle exists and the skill defines effect_openfire; skill
    /// ids without a branch below get no flash.
    /// </summary>
    public void OpenMuzzleEffect(int skillID)
    {
        if (muzzle != null)
        {
            SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

            if (skillInfoData.effect_openfire == string.Empty)
            {
                return;
            }

            MuzzleEffect muzzleEffect = null;

            Vector3 playerEffectPosition = Vector3.zero;

            // 手枪
            if (skillID == 2000)
            {
                playerEffectPosition = this.transform.position;
                muzzleEffect = Singleton<SkillCacheManager>.Instance.GetHandGunMuzzleEffect();
            }
            // AK
            else if (skillID == 3000)
            {
                playerEffectPosition = this.transform.position;
                muzzleEffect = Singleton<SkillCacheManager>.Instance.GetAKGunMuzzleEffect();
            }
            // Shotgun
            else if (skillID == 3001)
            {
                // Only the shotgun flash spawns at the muzzle; the others spawn at the actor's
                // position.
                playerEffectPosition = muzzle.transform.position;
	            muzzleEffect = Singleton<SkillCacheManager>.Instance.GetShotGunMuzzleEffect();
            }
            // 冲锋枪
            else if (skillID == 3002)
            {
                playerEffectPosition = this.transform.position;
                muzzleEffect = Singleton<SkillCacheManager>.Instance.GetUZIGunMuzzleEffect();
            }
            // 狙击枪
            else if (skillID == 3003)
            {
                playerEffectPosition = this.transform.position;
                muzzleEffect = Singleton<SkillCacheManager>.Instance.GetSniperGunMuzzleEffect();
            }
            // 火箭筒
            else if (skillID == 3005)
            {
                playerEffectPosition = this.transform.position;
                muzzleEffect = Singleton<SkillCacheManager>.Instance.GetBazookaMuzzleEffect();
            }

            if (muzzleEffect != null)
            {
                muzzleEffect.transform.position = playerEffectPosition;
                muzzleEffect.transform.localScale = Vector3.one;
                // The flash takes the actor's local rotation, so it faces the same way as the
                // actor.
                muzzleEffect.transform.localRotation = transform.localRotation;
                muzzleEffect.gameObject.SetActive(true);

                muzzleEffect.PlayerMuzzleEffect();
            }
            
        }

        // Runs even with no muzzle, so "awm" and "grenade" models still get hidden after firing.
        if (Singleton<DataManager>.Instance.skillInfoList.GetData(skillID) != null)
        {
            string itemId = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).itemId;
            if (itemId == "awm" || itemId == "grenade")
            {
                SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
                StartCoroutine(DelayHideWeaponModel(itemId, skillInfoData.modelDesaparecerTime));
            }
        }
    }

    public void HideCurWeaponModel()
    {
        if (weaponDict.ContainsKey(curItemId))
        {
            weaponDict[curItemId].SetActive(false);
        }
    }

    public void HideCurWeaponModel(string itemId)
    {
        if (weaponDict.ContainsKey(itemId))
        {
            weaponDict[itemId].SetActive(false);
        }
    }

    /// <summary>
    /// Chooses the river clip set for later footsteps.
    /// </summary>
    public void SetInRiver(bool isInRiver)
    {
        _isInRiver = isInRiver;
    }

    //播放脚步音效（开始）
    public void EventPlayAudioStart()
    {
        // The first and second step clips come from indices 0 and 1.
        if (isWalkAudio)
        {
            if (_isInRiver)
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkRiverAudios[_curWalkId % 2]);
            }
            else
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkAudios[_curWalkId % 2]);
            }
        }
    }

    //播放脚步音效 （结束）
    public void EventPlayAudioEnd()
    {
        // The end clips come from indices 2 and 3; incrementing afterwards makes the next step use
        // the other clip pair.
        if (isWalkAudio)
        {
            if (_isInRiver)
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkRiverAudios[_curWalkId % 2 + 2]);
            }
            else
            {
                Singleton<SoundManager>.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkAudios[_curWalkId % 2 + 2]);
            }
            
            _curWalkId++;
        }
    }

    //发射子弹
    public void EventOpenFire()
    {
        // Spawned right-hand fists are removed after 0.55 seconds, and the third bat attack's
        // bullet after 0.5 seconds, before listeners are notified.
        StartCoroutine(ClearFist());

        if (curAction == EnumRoleAction.ATK_BASEBALLBAT_2)
        {
            StartCoroutine(ClearBaseBallBat(0.5f));
        }

        if (OnOpenFireCallback != null)
        {
            OnOpenFireCallback();
        }
    }

    private IEnumerator ClearFist()
    {
        yield return new WaitForSeconds(0.55f);

        for (int i = 0; i < r_hand.transform.childCount; i++)
        {
            // Matches by "Fist(Clone)", the name Unity gives an instantiated copy of a prefab
            // named Fist.
            if (r_hand.transform.Find("Fist(Clone)") != null)
            {
                Destroy(r_hand.transform.Find("Fist(Clone)").gameObject);
            }
        }
    }

    private IEnumerator ClearBaseBallBat(float time)
    {
        yield return new WaitForSeconds(time);

        // Reads curItemId when the wait ends, so it acts on whichever item is current at that
        // moment.
        if (weaponDict.ContainsKey(curItemId))
        {
            Transform tf = weaponDict[curItemId].transform;
            for (int i = 0; i < tf.childCount; i++)
            {
                if (tf.Find("BaseballBullet(Clone)") != null)
                {
                    Destroy(tf.Find("BaseballBullet(Clone)").gameObject);
                }
            }
            
        }
    }

    /// <summary>
    /// Returns to IDLE before notifying, so listeners see the idle state.
    /// </summary>
    public void EventOpenFireOver()
    {
        SetAction(EnumRoleAction.IDLE);
        if (OnOpenFireOverCallback != null)
        {
            OnOpenFireOverCallback();
        }
    }

    public void EventCure()
    {
        SetAction(EnumRoleAction.CURING);
    }

    /// <summary>
    /// Clears any bat bullet, then advances within the bat combo by part. For example,
    /// ATK_BASEBALLBAT_0 with part 1 becomes the next enum value; this relies on the attacks being
    /// consecutive.
    /// </summary>
    public void EventMultAttack(int part)
    {
        StartCoroutine(ClearBaseBallBat(0.0f));
        if (curAction >= EnumRoleAction.ATK_BASEBALLBAT_0 && curAction <= EnumRoleAction.ATK_BASEBALLBAT_2)
        {
            SetAction((EnumRoleAction)((int)curAction + part));
        }
    }

    /// <summary>
    /// Moves to CASTING only from CAST; any other current action is left unchanged.
    /// </summary>
    public void EventCast()
    {
        if (curAction == EnumRoleAction.CAST)
        {
            SetAction(EnumRoleAction.CASTING);
        }
    }
}
