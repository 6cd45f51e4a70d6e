/*
 * Shared compile-time settings for the game: feature switches, network timings, map tile sizes,
 * scene names, item ids, asset paths for prefabs, audio and icons, and analytics event names. Only
 * the two footstep path arrays are not constants.
 */
using UnityEngine;

public class Const
{
    /// <summary>
    /// Footstep clips on land and on water, each listing four variants in the order 1, 3, 2, 4.
    /// They name the same paths as audio_player_run1-4 and audio_player_run_river1-4 below, so a
    /// renamed clip must change in both places.
    /// </summary>
    static public string[] walkAudios = { "Audio/sfx/run1", "Audio/sfx/run3", "Audio/sfx/run2", "Audio/sfx/run4" };
    static public string[] walkRiverAudios = { "Audio/sfx/run_river1", "Audio/sfx/run_river3", "Audio/sfx/run_river2", "Audio/sfx/run_river4" };

    /// <summary>
    /// Because these switches are const, code that tests them is fixed at build time; changing one
    /// needs a rebuild.
    /// </summary>
    public const bool googleTest = false;

    /// <summary>
    /// The same five-second timeout in two units; the two must be changed together.
    /// </summary>
    public const int TimeOutMillisecond = 5000;
    public const int TimeOutSecond = 5;
    public const int HeartPingTime = 180;


    /// <summary>
    /// A tile edge of 64 gives a half size of 32.
    /// </summary>
    public const int MapTileSize = 64;
    public const int MapTileHalfSize = MapTileSize / 2;

    /// <summary>
    /// With 100 tiles per side at 64 each, the map spans 100 * 64 = 6400 per side. The half count
    /// of 50 puts the centre 50 * 64 = 3200 from either edge.
    /// </summary>
    public const int MapTileCount = 100; // 100*100块，每块64*64
    public const int MapTileHalfCount = MapTileCount / 2;

    public const int MapSize = 400;

    public const bool IsDebug = false;

    public const bool IsClientGameResult = false;
    public const bool IsPoisonRingLogic = true;
    public const bool IsOpenReplace = true;
    public const bool IsSingleMode = false;
    /// <summary>
    /// ScenePreBoot has the same value as PreBoot.k_preboot_scene, so the two must stay in step.
    /// </summary>
    public const string SceneTitle = "Title";
    public const string SceneMap = "Map";
    public const string ScenePreBoot = "PreBoot";

    public const int AIAttackCDTime = 1;

    public const string cure_item_id = "potion_hp_1";
    public const string item_id_fist = "fist";// 拳击id
    public const string item_id_roll = "roll";// 翻滚技能id
    public const string baseballbat = "baseball";// 棒球棒id
    public const string item_die_box = "die_box";// 死亡宝箱id
    public const string item_id_grenade = "grenade";// 手雷

    public const string nickNamePath = "Data/NickNameData/NickNames";

    public const bool isOpenLog = true;

    public const string prefab_player_actor = "Prefabs/Role/PlayerRole";// 玩家角色预制体
    public const string prefab_player_women_actor = "Prefabs/Role/PlayerWomenRole";// 玩家角色预制体-女
    public const string prefab_bullet = "Prefabs/Bullet/Bullet";// 子弹预制体
    public const string prefab_single_bullet = "Prefabs/Bullet/SingleBullet";// 单机子弹预制体
    public const string prefab_parabola_bullet = "Prefabs/Bullet/ParabolaBullet";// 抛物线子弹预制体
    public const string prefab_loading = "Prefabs/Loading(net)";

    public const string splash_logo_cn = "Logo/Splash_cn";
    public const string splash_logo_en = "Logo/Splash_en";

    public const string prefab_xin = "Prefabs/Items/Map/CJ_zhenguan";// 心的预制体
    public const string prefab_baoxiang = "Prefabs/Icon/Baoxiang";
    public const string prefab_skill = "Prefabs/Icon/Skill";
    public const string prefab_goods = "Prefabs/Icon/Goods";
    public const string prefab_item_box = "Prefabs/Map/ItemBox";
    public const string prefab_assist = "Prefabs/AssistPoint";
    public const string texture_skill_range = "Skill/circle";// 技能范围预制体路径
    public const string prefab_game_result = "Prefabs/UIGameResult";
    public const string prefab_skill_button = "Prefabs/UISkillButton";
    public const string prefab_skill_button_armor = "Prefabs/UISkillButtonArmor";
    public const string prefab_room_item = "Prefabs/UI/Title/RoomItem";
    public const string prefab_fist = "Prefabs/Bullet/Fist";// 拳击对象预制体
    public const string prefab_baseball_bullet = "Prefabs/Bullet/BaseballBullet";// 棒球棒对象预制体
    public const string prefab_shot_gun_bullet = "Prefabs/Bullet/ShotGunBullet";// 散弹枪对象预制体
    public const string prefab_ai_actor = "Prefabs/Role/AIRole";// AI角色预制体路径
    public const string prefab_ai_arrow_actor = "Prefabs/Role/AIArrowRole";// AI箭人预制体路径
    public const string prefab_ai_woman_actor = "Prefabs/Role/AI_Woman_Role";// AI角色女性预制体路径
    public const string prefab_rank_info = "Prefabs/Map/GameResultRankInfo";// 游戏结算排名预制体路径

    #region 游戏音效

    public const string audio_player_run = "Audio/sfx/player_run";// 玩家跑动音效
    public const string audio_player_run1 = "Audio/sfx/run1";// 玩家跑动音效
    public const string audio_player_run2 = "Audio/sfx/run2";// 玩家跑动音效
    public const string audio_player_run3 = "Audio/sfx/run3";// 玩家跑动音效
    public const string audio_player_run4 = "Audio/sfx/run4";// 玩家跑动音效
    public const string audio_player_run_river1 = "Audio/sfx/run_river1";// 玩家跑动水上的音效
    public const string audio_player_run_river2 = "Audio/sfx/run_river2";// 玩家跑动水上的音效
    public const string audio_player_run_river3 = "Audio/sfx/run_river3";// 玩家跑动水上的音效
    public const string audio_player_run_river4 = "Audio/sfx/run_river4";// 玩家跑动水上的音效
    public const string audio_player_run_river = "Audio/sfx/player_run_river";// 玩家跑动水上的音效
    public const string audio_get_item = "Audio/sfx/getItem";// 获得buff音效
    public const string audio_get_gun = "Audio/sfx/getGun";// 拾取武器
    public const string audio_eat_hp_potion = "Audio/sfx/eat_hp_potion";// 吃食物声音

    #endregion 游戏音效

    #region 游戏背景音乐

    public const string audio_bg_title = "Audio/bg/title_background";// 加载背景音乐
    public const string audio_bg_win = "Audio/bg/win";// 玩家胜利背景音乐
    public const string audio_bg_river = "Audio/bg/river";// 划船背景音乐

    #endregion 游戏背景音乐

    /// <summary>
    /// The trailing slash marks these as folder prefixes that an asset name is appended to, not
    /// full paths.
    /// </summary>
    public const string prefab_headframe = "Prefabs/UI/HeadFrame/";
    public const string prefab_headicon = "Prefabs/UI/HeadIcon/";

    #region umeng 点

    /// <summary>
    /// Unlike the other event names, these two start with an underscore, so they are shaped as
    /// suffixes joined to another name.
    /// </summary>
    public const string um_weapon_use = "_use";
    public const string um_weapon_hit = "_hit";
    public const string um_win_use_weapon = "win use weapon";
    public const string um_dead_way = "dead_way";
    public const string um_room_num = "room_player_num";
    public const string um_time = "game_time";
    public const string um_ai_model = "ai_model";
    public const string um_changeName = "changeName";

    #endregion umeng 点
}
