/*
 * Drives one item slot button: it shows the item's icon, count and cooldown overlay, fires the
 * item's skill from a skill joystick or a click, and swaps the slot to a picked-up item.
 * InitSkillInfo sets the slot up. In joystick mode the events arrive as press, move start, hold
 * and release, and the release spends stock through IsCanAttack and starts the cooldown that
 * Update drains. SetReplaceWeaponInfo stores a pending swap, which RepalceItem applies to the
 * player's shared dictionaries. GameMain.Instance.isPressSkill is shared, so while one press is
 * held, other presses and potion clicks are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EvroLio.RuntimeDataProtection;
public class UISkillButton : MonoBehaviour
{
    //点击按钮
    public Button btnSkill;
    public Image cdImg;
    public Text numText;

    public GameObject btnReplace;

    /// <summary>
    /// True while the overlay drains; it blocks attacks, move start and holding until Update sees
    /// the fill reach zero.
    /// </summary>
    private bool isCDing;

    private bool isJoystick;//是否是摇杆按钮

    public Joystick joystick;

    public string itemId;

    /// <summary>
    /// Update lowers a full overlay by deltaTime / countDownTime each frame, so a value of 2
    /// empties it in about 2 seconds. Skill items take this value from skillInfoList; other items
    /// keep 0.1.
    /// </summary>
    EncryptFloat countDownTime = 0.1f;
    /// <summary>
    /// Used as the denominator of the count text and of the armorHp fill; for Armor it is the
    /// item's var1.
    /// </summary>
    EncryptInt maxNum = 0;
    /// <summary>
    /// Index of this slot in weaponIconStateDict; it is also passed to ClearWeaponData when stock
    /// runs out.
    /// </summary>
    EncryptInt pos =0;

    /// <summary>
    /// RepalceItem removes this id from the player's dictionaries and drops it with replaceNum; the
    /// incoming item comes from replaceMapCell.
    /// </summary>
    private string replaceId; //新获得的物品
    private EncryptInt replaceNum;//物品数量

    /// <summary>
    /// Must be set by SetReplaceWeaponInfo before ResetSkillInfo or RepalceItem runs, since both
    /// read the incoming item from it.
    /// </summary>
    private MapCell replaceMapCell;//对应的MapCell

    /// <summary>
    /// Set only when OnJoystickPress passes its guards; OnJoystickMoveEnd requires it and clears it
    /// along with the shared isPressSkill.
    /// </summary>
    private bool isPress;//是否按下摇杆

    /// <summary>
    /// When set, OnJoystickMoveEnd lets two releases pass without cooldown and starts cooldown on
    /// the third; Update clears caromTimes when the cooldown ends.
    /// </summary>
    private bool isCarom;//是否弹射
    private int caromTimes = 0;//弹射次数

    private bool isMoveStart = false;//摇杆是否开始移动

    public Image armorHp;

    /// <summary>
    /// RepalceItem hides indices 0 to 2 and then shows the first var3, so the array needs at least
    /// three entries and var3 must not exceed its length.
    /// </summary>
    public Image[] armorLevel;

    // Use this for initialization
    void Start()
    {
        cdImg.fillAmount = 0;
        SetReplaceIcon(false);
    }


    void AddJoystickListener()
    {
        joystick.OnSkillJoystickPress += OnJoystickPress;
        joystick.OnSkillJoystickMoveStart += OnJoystickMoveStart;
        joystick.OnSkillJoystickHolding += OnJoystickHolding;
        joystick.OnSkillJoystickMoveEnd += OnJoystickMoveEnd;
    }

    void RemoveJoystickListener()
    {
        joystick.OnSkillJoystickPress -= OnJoystickPress;
        joystick.OnSkillJoystickMoveStart -= OnJoystickMoveStart;
        joystick.OnSkillJoystickHolding -= OnJoystickHolding;
        joystick.OnSkillJoystickMoveEnd -= OnJoystickMoveEnd;
    }

    //恢复数据
    void ResetSkillInfo()
    {
        // Reloads item-derived settings from the incoming item; pos, joystick mode and numText
        // visibility stay as InitSkillInfo left them.
        itemId = replaceMapCell.itemData.id;

        if (Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].type == EnumItemType.Skill)
        {
            int id = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var1;
            this.countDownTime = Singleton<DataManager>.Instance.skillInfoList.GetData(id).coolDown;
        }

        this.maxNum = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].stack;
        if (Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].type == EnumItemType.Armor)
        {
            //护甲比较特殊，最大值为血量
            maxNum = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var1;
        }

        this.btnSkill.image.sprite = Resources.Load("UI/ugui/SkillIcon/" + Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].icon, typeof(Sprite)) as Sprite;
        this.btnSkill.image.SetNativeSize();
    }

    // 初始化技能资料
    public void InitSkillInfo(string id, Vector3 position, int _maxNum,int _pos, bool _isJoystick = true)
    {
        itemId = id;
        this.pos = _pos;

        if (Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].type == EnumItemType.Skill)
        {
            int skillId = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var1;
            this.countDownTime = Singleton<DataManager>.Instance.skillInfoList.GetData(skillId).coolDown;

            // When var2 parses to -1 the count text is hidden, RefreshNum stops writing to it, and
            // IsCanAttack charges nothing per use.
            if (float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var2) == -1)
            {
                this.numText.gameObject.SetActive(false);
            }

        }
        else if (Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].type == EnumItemType.Armor)
        {
            // Shows the first var3 level pips; the others keep their current state.
            for (int i = 0; i < Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var3; i++)
            {
                armorLevel[i].gameObject.SetActive(true);
            }
        }


        this.isJoystick = _isJoystick;

        this.maxNum = _maxNum;

        if (Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].type == EnumItemType.Armor)
        {
            maxNum = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var1;
        }

        this.btnSkill.image.sprite = Resources.Load("UI/ugui/SkillIcon/" + Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].icon, typeof(Sprite)) as Sprite;
        this.btnSkill.image.SetNativeSize();

        this.transform.localPosition = position;

        // Joystick mode subscribes to the joystick events and disables the Button so clicks do
        // nothing; otherwise the Button stays clickable and the joystick is hidden.
        if (this.isJoystick)
        {
            AddJoystickListener();
            this.btnSkill.enabled = false;
            this.joystick.gameObject.SetActive(true);
        }
        else
        {
            this.btnSkill.enabled = true;
            this.joystick.gameObject.SetActive(false);
        }
    }

    //放弃替换
    public void OnClickRepalce()
    {
        // If the incoming item is not Armor and the player already owns that id, only the swap
        // icon is hidden and nothing changes hands; otherwise the swap is applied.
        if (Singleton<DataManager>.Instance.itemDataList.GetData(replaceMapCell.itemData.id).type != EnumItemType.Armor && GameMain.Instance.localPlayerActor.roleData.itemNumDict.ContainsKey(replaceMapCell.itemData.id))
        {//如果是子弹则直接丢掉
            SetReplaceIcon(false);
            return;
        }
        RepalceItem();
    }

    /// <summary>
    /// Only potion_hp_1 with a positive count does anything here. Nothing runs while a skill
    /// joystick is held, while the actor rolls or while supplying, and var2 is passed to
    /// ShowCureInfo as a float.
    /// </summary>
    public void OnClickSKill()
    {
        if (GameMain.Instance.isPressSkill || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        //直接回血
        if (itemId == "potion_hp_1" && (int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId] > 0)
        {
            if (GameMain.Instance.IsSupplying())
            {
                return;
            }
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_eat_hp_potion);
            GameMain.Instance.UMSetCurUseWeaponData(this.itemId); //暂存使用道具记录
            GameMain.Instance.ShowCureInfo(itemId, float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].var2));
        }
    }

    private void OnClickSKill(GameObject go)
    {
        if (GameMain.Instance.isPressSkill || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        //直接回血
        if (itemId == "potion_hp_1" && (int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId] > 0)
        {
            if (GameMain.Instance.IsSupplying())
            {
                return;
            }
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_eat_hp_potion);
            GameMain.Instance.UMSetCurUseWeaponData(this.itemId); //暂存使用道具记录
            GameMain.Instance.ShowCureInfo(itemId, float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].var2));
        }
    }


    //放弃替换
    private void OnClickRepalce(GameObject go)
    {
        if (Singleton<DataManager>.Instance.itemDataList.GetData(replaceMapCell.itemData.id).type != EnumItemType.Armor && GameMain.Instance.localPlayerActor.roleData.itemNumDict.ContainsKey(replaceMapCell.itemData.id))
        {//如果是子弹则直接丢掉
            SetReplaceIcon(false);
            return;
        }
        RepalceItem();
    }

    //替换
    void RepalceItem(bool isAutoReplce = false)
    {

        // ResetSkillInfo must run first, because it moves itemId and maxNum to the incoming item
        // and RefreshNum reads both.
        ResetSkillInfo();
        RefreshNum((int)replaceMapCell.num);
        SetReplaceIcon(false);
        ItemData newItemData=replaceMapCell.itemData;
        if (newItemData.type == EnumItemType.Skill)
        {
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_gun); //捡枪速度拔枪声
        } else
        {
            Singleton<SoundManager>.Instance.GenerateAndPlayAuidoSFX(Const.audio_get_item); //捡枪速度拔枪声
        }
        


        //先隐藏老武器
        string[] posList = newItemData.pos.Split(',');
        // pos holds comma-separated slot numbers, so "0,1" gives slots 0 and 1. Each slot's
        // current item is looked up in weaponIconStateDict, and that item's button hides its swap
        // icon.
        int[] slots = Array.ConvertAll<string, int>(posList, s => int.Parse(s));
        foreach (int p in slots)
        {
            string iconName = GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[p];
            if (GameMain.Instance.localPlayerActor.roleData.uiButtonDict.ContainsKey(iconName))
            {
                GameMain.Instance.localPlayerActor.roleData.uiButtonDict[iconName].SetReplaceIcon(false);
            }
        }

        //切换武器数量字典
        GameMain.Instance.localPlayerActor.roleData.itemNumDict.Remove(this.replaceId);

        //切换武器按钮数据
        GameMain.Instance.localPlayerActor.roleData.uiButtonDict.Remove(this.replaceId);
        // Dictionary.Add throws on an existing key, so the outgoing id is removed first and the
        // incoming id must not already map to a button.
        GameMain.Instance.localPlayerActor.roleData.uiButtonDict.Add(replaceMapCell.itemData.id, this);

        //切换枪械icon状态
        GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[(int)(this.pos)] = replaceMapCell.itemData.id;//切换状态数据

        //添加新武器数量
        if (!GameMain.Instance.localPlayerActor.roleData.itemNumDict.ContainsKey(replaceMapCell.itemData.id))
        {
            GameMain.Instance.localPlayerActor.roleData.itemNumDict.Add(this.replaceMapCell.itemData.id, ((EncryptInt)replaceMapCell.num));
        }
        else
        {
            GameMain.Instance.localPlayerActor.roleData.itemNumDict[this.replaceMapCell.itemData.id] = ((EncryptInt)replaceMapCell.num);
        }

        if (replaceMapCell.itemData.type == EnumItemType.Armor)
        {

            // All three pips are cleared before the first var3 are shown, so a var3 of 2 shows
            // pips 0 and 1.
            for (int i = 0; i < 3; i++)
            {
                armorLevel[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < replaceMapCell.itemData.var3; i++)
            {
                armorLevel[i].gameObject.SetActive(true);
            }
            GameMain.Instance.RefreshDurability(GameMain.Instance.localPlayerActor.roleData.id, replaceMapCell.itemData.id, replaceMapCell.num);
        }

        // The picked-up cell leaves the map. Then, except for the automatic swap from fist, the
        // outgoing item is dropped with replaceNum at the player's position.
        GameMain.Instance.RemoveItemToMap(replaceMapCell.id);



        //摆放老武器的位置在玩家位置
        if (!isAutoReplce)
            GameMain.Instance.DropReplaceWeapon(GameMain.Instance.localPlayerActor.transform.position, replaceId, (int)replaceNum);
    }

    //设置是替换图标
    public void SetReplaceIcon(bool isVisible)
    {
        btnReplace.SetActive(isVisible);
    }
    //设置替换武器信息
    public void SetReplaceWeaponInfo(string itemId, int num, MapCell cell)
    {
        // itemId and num describe the item now in this slot, and cell is the pickup. A fist is
        // swapped at once with no drop and no swap button; any other item waits for
        // OnClickRepalce.
        replaceId = itemId;
        replaceNum = num;
        replaceMapCell = cell;

        if (itemId == "fist")
        {
            SetReplaceIcon(false);
            RepalceItem(true);//替换
        }
        else
        {
            SetReplaceIcon(true);
        }
    }

    /// <summary>
    /// 刷新数量
    /// </summary>
    /// <param name="n"></param>
    public void RefreshNum(int n)
    {
        // The text reads n/maxNum, for example 3/5.
        if (numText.gameObject.activeSelf)
        {
            numText.text = n + "/" + maxNum;
        }
        if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].type == EnumItemType.Armor)
        {
            // The fill shows the spent share: with maxNum 100 and n 25 it is (100 - 25) / 100 =
            // 0.75.
            armorHp.fillAmount = ((int)maxNum - n) * 1.0f / (int)maxNum;
        }
    }


    bool IsCanAttack(out int consumeNum)
    {
        // Reports whether one use is allowed and returns its cost through consumeNum: var3, or 0
        // when var2 parses to -1. With a var3 of 1 and a count of 0 it returns false, and a
        // cooling button returns false with a cost of 0.
        consumeNum = 0;
        if (this.isCDing)
        {
            return false;
        }
        if (float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var2) != -1)
        {
            consumeNum = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var3;
        }
        if ((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[this.itemId] < consumeNum)
        {
            return false;
        }
        return true;
    }

    bool IsInCancelSkillRanage()
    {
        // Inclusive rectangle test of the touch point: a position of (100, 50) with a size of (80,
        // 40) accepts x from 100 to 180 and y from 50 to 90.
        if (joystick.GetCurrentTouchPos().x >= GameMain.Instance.cancelSkillPos.x && joystick.GetCurrentTouchPos().x <= GameMain.Instance.cancelSkillPos.x + GameMain.Instance.cancelSkillSize.x
            && joystick.GetCurrentTouchPos().y >= GameMain.Instance.cancelSkillPos.y && joystick.GetCurrentTouchPos().y <= GameMain.Instance.cancelSkillPos.y + GameMain.Instance.cancelSkillSize.y)
        {
            return true;
        }
        return false;
    }

    void OnJoystickMoveStart(Joystick joystick)
    {
        if (joystick.joystickType != EnumJoystickType.Skill)
        {
            return;
        }

        // Aiming starts only after an accepted press, off cooldown and not rolling; it switches
        // the player to joystick aiming, which OnJoystickHolding checks.
        if (this.isCDing || !isPress)
        {
            return;
        }

        if (GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        isMoveStart = true;

        GameMain.Instance.localPlayerActor.SetOpenFireOpModel(EnumAttackDir.Joystick);
    }

    void OnJoystickHolding(Joystick joystick)
    {
        if (joystick.joystickType != EnumJoystickType.Skill)
        {
            return;
        }

        if (!isMoveStart || isCDing || !isPress)
        {
            return;
        }

        if (GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        GameMain.Instance.InterruptionSupply();//中断补给

        if (GameMain.Instance.localPlayerActor.opModel == EnumAttackDir.Joystick)
        {
            // The joystick axis sets the assist range and, read as (x, 0, y), the assist
            // direction; the flag is true only for awm.
            GameMain.Instance.SkillAssistScope((Vector3)joystick.joystickAxis);
            //更新摇摆方向
            GameMain.Instance.SetSkillAssistDir(Quaternion.LookRotation(new Vector3(joystick.JoystickAxis.x, 0.0f, joystick.JoystickAxis.y)), itemId == "awm");
        }
    }

    void OnJoystickPress(Joystick joystick)
    {
        isMoveStart = false;

        if (joystick.joystickType != EnumJoystickType.Skill)
        {
            return;
        }

        if (GameMain.Instance.isPressSkill || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        isPress = true;

        // The shared flag is set before IsCanAttack, so a press that cannot fire still blocks
        // other presses until OnJoystickMoveEnd clears it.
        GameMain.Instance.isPressSkill = true;
        if (GameMain.Instance.localPlayerActor == null)
        {
            return;
        }

        int consumeNum;
        if (!IsCanAttack(out consumeNum))
        {
            return;
        }

        GameMain.Instance.UMSetCurUseWeaponData(itemId); //暂存使用道具记录


        joystick.SetLighting(1);
        this.btnSkill.image.rectTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

        int skillId = Singleton<DataManager>.Instance.itemDataList.itemDict[this.itemId].var1;


        // awm enters the sniper start action with infrared and a camera stretch, and grenade
        // enters the cast action; every press that reaches this point then shows the skill assist.
        if (itemId == "awm")
        {
            GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.ATK_SNIPER_START);
            GameMain.Instance.localPlayerActor.actor.ShowCurWeaponModel(this.itemId, GameMain.Instance.localPlayerActor.roleData.sex, false);
            ShowSnipeInfrared(skillId);
            GameMain.Instance.PlayCameraStretch();
        }
        else if (itemId == "grenade")
        {
            GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.CAST);
            GameMain.Instance.localPlayerActor.actor.ShowCurWeaponModel(this.itemId, GameMain.Instance.localPlayerActor.roleData.sex, false);
        }
        GameMain.Instance.localPlayerActor.ShowSKillAssist(skillId);
    }

    void ShowSnipeInfrared(int skillID)
    {
        // The effect is parented to the actor with a zeroed local pose, so it starts at the
        // actor's origin and facing.
        GameObject infraredObj = Instantiate(Singleton<SkillManager>.Instance.effectInfrared);
        infraredObj.transform.parent = GameMain.Instance.localPlayerActor.actor.transform;
        infraredObj.transform.localPosition = Vector3.zero;
        infraredObj.transform.localRotation = Quaternion.identity;
        Infrared ins = infraredObj.GetComponent<Infrared>();
        ins.PlayInfrared(skillID);
    }

    void OnJoystickMoveEnd(Joystick joystick)
    {

        if (joystick.joystickType != EnumJoystickType.Skill)
        {
            return;
        }

        if (!isPress)
        {
            return;
        }


        // Both press flags are cleared before the cancel and stock checks, so the next press works
        // however this release ends.
        isPress = false;

        GameMain.Instance.isPressSkill = false;

        ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];

        int skillID = itemData.var1;

        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

        // A release inside the cancel rectangle cancels the skill without spending stock or
        // starting cooldown.
        if (IsInCancelSkillRanage())
        {
            GameMain.Instance.OnCancelSkill(skillID);
            this.btnSkill.image.rectTransform.localScale = new Vector3(1, 1, 1);
            return;
        }

        int consumeNum;
        if (!IsCanAttack(out consumeNum))
        {
            return;
        }

        // Fires along the normalized (x, 0, y) joystick direction, then deducts consumeNum from
        // the shared count.
        GameMain.Instance.OnPlaySkill(skillInfo, new Vector3(joystick.joystickAxis.x, 0, joystick.joystickAxis.y).normalized);

        GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId] = (EncryptInt)((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId] - consumeNum);
        RefreshNum((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId]);
        // At zero stock GameMain clears the slot and no cooldown starts. Otherwise the scale
        // resets and cooldown starts, unless carom mode allows another shot: caromTimes of 0 and 1
        // step up, and 2 starts cooldown.
        if ((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[itemId] <= 0)
        {
            GameMain.Instance.ClearWeaponData(itemId, (int)pos);
        }
        else
        {
            this.btnSkill.image.rectTransform.localScale = new Vector3(1, 1, 1);
            if (isCarom)
            {
                if (this.caromTimes >= 2)
                {
                    this.isCDing = true;
                    this.cdImg.fillAmount = 1;
                }
                else
                {
                    this.caromTimes++;
                }
            }
            else
            {
                this.isCDing = true;
                this.cdImg.fillAmount = 1;
            }
        }
    }

    void OnPress(GameObject go, bool state)
    {
        Debug.Log(go.name + "state:" + state);
    }

    void OnDestroy()
    {
        // Only joystick mode subscribed, so only it unsubscribes, which stops the joystick from
        // calling into a destroyed button.
        if (isJoystick)
        {
            RemoveJoystickListener();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (this.isCDing)
        {
            // Image.fillAmount clamps to 0..1, so the fill lands exactly on 0. That ends the
            // cooldown and resets the carom count.
            cdImg.fillAmount -= 1 / (float)(this.countDownTime) * Time.deltaTime;
            if (cdImg.fillAmount == 0)
            {
                isCDing = false;
                if (isCarom)
                {
                    caromTimes = 0;
                }
            }
        }
    }
}
