using UnityEngine;

/// <summary>
/// 死亡掉落箱子 mapcell
/// </summary>
public class BoxMapCell : MapCell
{
    public string itemJson;


    // Use this for initialization
    void Start()
    {
       
    }

    public void InitBoxMapCellData(ItemData _itemData, int _id, int _num, string _item_json)
    {
        base.InitCellData(_itemData, _id, _num);
        this.itemJson = _item_json;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
