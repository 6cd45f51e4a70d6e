/*
 * Represents an item on the map, filled from server data and given its model in InitCellData.
 * Trigger events react only to the local player. A "die_box" item starts a 2 second load bar
 * through GameMain, and its callback plays the opening and passes the box to
 * GameMain.OpenBoxMasterClient. Any other item offers a pickup through SetWeaponIcon. Leaving the
 * trigger interrupts the box load, or clears the replace hint on the weapon slots listed in
 * itemData.pos.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// mapcell  服务端根据json生成的物品
/// </summary>
public class MapCell : Photon.MonoBehaviour
{
    public int id;
    public ItemData itemData;
    public int num;
    public string subItemJson;
    //物品洒落时候的发光牌
    public GameObject effect;

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 旋转到 target的朝向
    /// </summary>
    /// <param name="target"></param>
    private void Rot(Transform target)
    {
        Plane inFrontOfCamera = new Plane(target.forward, target.position); //这个创建一个与传入target的正前方平行的平面  
        float distanceToPoint;
        Vector3 lookPosition = target.position;
        if (inFrontOfCamera.Raycast(new Ray(this.transform.position, -target.forward), out distanceToPoint))
        {
            lookPosition = this.transform.position + (-target.forward) * distanceToPoint;
        }
        this.transform.LookAt(lookPosition, Vector3.up);
    }

    public void InitCellData(ItemData _itemData, int _id, int _num, string _itemJson = null)
    {
        this.itemData = _itemData;
        this.id = _id;
        this.num = _num;
        this.subItemJson = _itemJson;

        // For die_box the glow effect is hidden, so effect must be assigned for that item.
        if (itemData.id == "die_box")
        {
            effect.SetActive(false);
        }

        // The prefab cached by MapItemCacheManager is preferred, and itemData.modelItem is loaded
        // only when that returns null; if both fail, no model is added.
        GameObject modelItem = MapItemCacheManager.Instance.GetMapItemPrefab(itemData.id);
        //如果没有配置缓存prefab则资源读取
        if(modelItem == null)
            modelItem = EvroLio.ResourceLoader.Load(itemData.modelItem) as GameObject;
        if (modelItem != null)
        {
            GameObject item = NGUITools.AddChild(this.gameObject, modelItem);
            item.SetActive(true);
        }
    }

    //自己碰到掉落物品
    private void OnTriggerEnter(Collider other)
    {
        PlayerActor player = other.gameObject.GetComponent<PlayerActor>();
        if (player != null)
        {
            if (GameMain.Instance.localPlayerActor == player)
            {
                //死亡掉落的箱子是需要读条打开
                if (itemData.id == "die_box")
                {
                    // A box cannot start loading while another load or cure bar is running, so
                    // walking onto it mid-heal does nothing.
                    if (GameMain.Instance.IsSupplying())   //读条使用中 不允许摸箱子
                    {
                        return;
                    }
                    GameMain.Instance.ShowLoadBoxInfo(itemData.id, 2f, OpenBoxCallback);
                }
                else
                {
                    GameMain.Instance.SetWeaponIcon(this);
                }
            }
        }
    }

    /// <summary>
    /// 删除掉落物
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        PlayerActor player = other.gameObject.GetComponent<PlayerActor>();
        if (player != null)
        {
            if (GameMain.Instance.localPlayerActor == player)
            {
                if (itemData.id == "die_box")
                {
                    GameMain.Instance.InterruptionLoadBox();
                }
                else
                {
                    // pos is a comma-separated list of slot indices, so "1,2" gives [1, 2]. Each
                    // index maps through weaponIconStateDict to a button name whose replace icon
                    // is turned off if that button exists. int.Parse throws on a non-numeric
                    // entry.
                    int[] weaponPosArr = Array.ConvertAll<string, int>(itemData.pos.Split(','), (string s) => { return int.Parse(s); });
                    foreach (int index in weaponPosArr)
                    {
                        string buttonName = GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[index];
                        if (GameMain.Instance.localPlayerActor.roleData.uiButtonDict.ContainsKey(buttonName))
                        {
                            GameMain.Instance.localPlayerActor.roleData.uiButtonDict[buttonName].SetReplaceIcon(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 箱子打开时候的表现
    /// </summary>
    private void OpenBoxCallback()
    {
        // Both children must be found under the instantiated box model's clone path; otherwise
        // nothing plays and OpenBoxMasterClient is never called.
        if (transform.Find("Die_box(Clone)/Die_Box_idle") != null && transform.Find("Die_box(Clone)/Die_Box_open") != null)
        {
            StartCoroutine(ShowOpenBoxAnim(transform.Find("Die_box(Clone)/Die_Box_idle").gameObject, transform.Find("Die_box(Clone)/Die_Box_open").gameObject));
        }
    }

    private IEnumerator ShowOpenBoxAnim(GameObject idel, GameObject open)
    {
        // Timeline: 0.2 s after the bar completes, the idle model swaps to the open one, and 0.3 s
        // later OpenBoxMasterClient gets the id, position and subItemJson.
        yield return new WaitForSeconds(0.2f);
        idel.SetActive(false);
        open.SetActive(true);

        StartCoroutine(HideOpenBoxAnim());    //处理webplayer在某个时刻android物品卡住的bug（原因未知）请求服务端强制删除盒子的操作
    }

    private IEnumerator HideOpenBoxAnim()
    {
        yield return new WaitForSeconds(0.3f);
        GameMain.Instance.OpenBoxMasterClient(id, transform.position, subItemJson);
    }
}
