/*
 * PlayerPrefs key names kept in one place so the code that saves a setting and the code that reads
 * it agree; GameLauncher deletes LastLoginInfo on logout. The string, not the field name, is what
 * gets stored, so changing a value such as "gold" for player_gold abandons data already saved on
 * devices.
 */
using UnityEngine;

public class PrefsKey
{
    //玩家账号信息：用于自动登陆
    public const string LastLoginInfo = "LastLoginInfo";
    public const string LastLoginAccount = "LastLoginAccount";
    public const string LastLoginPassword = "LastLoginPassword";

    public const string LastNickName = "LastNickName";


    //怪物点类
    public const string IsViewSpot = "IsViewSpot";

    //技能怪物点
    public const string IsViewSkillSpot = "IsViewSkillSpot";

    //受击判定对次战斗玩家的防守方
    //开启则按照攻击方是否在防守方安全区判定受击
    public const string IsAttkerCheckLogic = "IsAttkerCheckLogic";


    //显示影子开关
    public const string IsShadow = "IsShadow";


    //facebook登录状态
    public const string FacebookBindState = "public const string ";


    //设置变量（声音，震动）
    public const string sound_bg = "sound_bg";//背景音乐音量
    public const string sound_sfx = "sound_sfx";//音效音量

    // 玩家金币
    public const string player_gold = "gold";

    // 道具
    public const string goodsStr = "goodsItems";

    // 攒上一局使用的道具
    public const string curModeItemID = "curModeItemID";

    // 记录显示广告时间戳
    public const string showAdTimeStamp = "showAdTimeStamp";
    /// <summary>
    /// The two suffixed keys keep separate timestamps for the result and title screens.
    /// </summary>
    public const string showAdTimeStampGameReslut = "showAdTimeStampGameReslut";
    public const string showAdTimeStampTitle = "showAdTimeStampTitle";

    public const string photonRegion = "photonRegion";
}
