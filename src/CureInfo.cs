/*
 * Runs a timed progress bar for the local player, used either to heal or to open a box. StartCure
 * or StartLoadBox arms the timer, and Update counts it down each frame while refreshing the text
 * and slider. At zero the player returns to idle, then either SupplyBlood applies the heal or the
 * stored box callback runs, and the bar is hidden through GameMain. InterruptionSupply stops the
 * countdown early, with no heal and no callback.
 */
using EvroLio.RuntimeDataProtection;
using System;
using UnityEngine;

/**解毒或绷带回血读条**/
public class CureInfo : MonoBehaviour
{
    public UnityEngine.UI.Text timeText;
    public UnityEngine.UI.Slider slider;

    /// <summary>
    /// elapsedTime counts up while countDownTime counts down from cdTime, and the slider shows
    /// elapsed/cd: with a 2 s bar, after 0.5 s it reads 0.25.
    /// </summary>
    private float elapsedTime;
    private float cdTime;
    private float countDownTime;
    public bool isRunning;
    private bool isPlayCure = false;

    public EnumLoadItemType type;
    private string subItemJson;
    private int itemDictKey;
    private Vector3 itemPos;

    private Action _handleOpenBox;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 开始执行倒计时
    /// </summary>
    public void StartCure(float time, EnumLoadItemType _type)
    {
        elapsedTime = 0;
        cdTime = time;
        countDownTime = time;
        isRunning = true;
        isPlayCure = false;

        type = _type;
    }

    public void StartLoadBox(float time, EnumLoadItemType _type, Action handleOpenBox) {
        StartCure(time, _type);
        // Set after StartCure, which does not clear it; Update only invokes it when the type is
        // not SupplyBlood.
        _handleOpenBox = handleOpenBox;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            elapsedTime += Time.deltaTime;
            countDownTime -= Time.deltaTime;
            if (countDownTime <= 0)
            {
                isRunning = false;
                // Clamped so the text below reads 0.00s on the final frame instead of a negative
                // value.
                countDownTime = 0;
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
                if (type == EnumLoadItemType.SupplyBlood)
                {
                    SupplyBlood();
                }
                else {                    
                    if (_handleOpenBox != null) {
                        _handleOpenBox();
                    }
                    GameMain.Instance.HideCureInfo();
                }
            }
            // Also runs on the finishing frame; "f2" gives two decimals, so 1.234 shows as
            // "1.23s".
            timeText.text = Convert.ToDecimal(countDownTime).ToString("f2") + "s";
            slider.value = elapsedTime / cdTime;

            if (!isPlayCure && type == EnumLoadItemType.SupplyBlood && countDownTime <= 0.3f)
            {
                isPlayCure = true;
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.CURE_END);
            }
        }
    }

    public void InterruptionSupply()
    {
        isRunning = false;
        GameMain.Instance.HideCureInfo();
    }

    public void SupplyBlood()
    {

        // The heal always consumes the item keyed "potion_hp_1", and that item's var3 is the HP
        // gained.
        ItemData item = Singleton<DataManager>.Instance.itemDataList.itemDict["potion_hp_1"];

        GameMain.Instance.localPlayerActor.roleData.itemNumDict[item.id]--;
        GameMain.Instance.localPlayerActor.roleData.uiButtonDict[item.id].RefreshNum(GameMain.Instance.localPlayerActor.roleData.itemNumDict[item.id]);
        GameMain.Instance.HideCureInfo();

        GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp] += item.var3;

        /***************统计代码***************/
        //使用道具数据统计
        GameMain.Instance.UMSetCurUseWeaponData(item.id + "use_sucessful");
        /*****************END*********************/

        if ((int)GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp] > (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("hp"))
        {
            // HP is capped at the global "hp" config value, compared as ints: 80 HP plus a var3 of
            // 30 with a cap of 100 gives 110, which is set back to 100.
            GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp] = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("hp");
        }

        GameMain.Instance.localPlayerActor.roleInfo.RefeshHp(GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp]);

        // Once the count reaches zero or below, ClearWeaponData is called for the item with 7
        // passed as is.
        if ((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[item.id] <= 0)
        {
            GameMain.Instance.ClearWeaponData(item.id, 7);
        }

        //管家积累数据
        PlayerData.Instance.potionUseNum++;
    }
}
