/*
 * Maps four item ids to prefabs assigned in the inspector so that MapCell can reuse them; any
 * other id returns null, which makes the caller fall back to resource loading.
 */
using UnityEngine;

/// <summary>
/// 地图物品缓存管理器（为叠加型物品链接到具体prefab，设计优化，实现方便）
/// </summary>
public class MapItemCacheManager : Singleton<MapItemCacheManager> {

    public GameObject shotGunPrefab;        //霰弹枪
    public GameObject akPrefab;             //AK
    public GameObject handGunPrefab;        //手枪
    public GameObject dieBoxPrefab;         //背包
    public GameObject GetMapItemPrefab(string itemID)
    {
        if (itemID == "handgun")
            return handGunPrefab;
        else if (itemID == "rifle")
            return akPrefab;
        else if (itemID == "shotgun")
            return shotGunPrefab;
        else if (itemID == "die_box")
            return dieBoxPrefab;
        return null;
    }
}
