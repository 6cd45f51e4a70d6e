/*
 * Converts each row of shop.json into a ShopInfoData. The JSON key item_id fills itemID, and id,
 * type and price must be boxed ints for their unboxing casts to succeed.
 */
using UnityEngine;  
using System.Collections;  
using System;

public class ShopInfoDataList : AssetData<ShopInfoData>
{
	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        return new ShopInfoData()
        {
            id =  (int)data["id"],
            itemID = data["item_id"] as string,
            type = (int)data["type"],
            price = (int)data["price"],
        };
    }
}

[DataFromJson(typeof(ShopInfoDataList), jsonPath = "Assets/Data/Raw/shop.json", assetPath = "Assets/Data/Shop.asset")]
[Serializable]
public class ShopInfoData
{
	 
    public int id;
    /// <summary>
    /// Read with as, so a value that is not a string becomes null.
    /// </summary>
    public string itemID;
    public int type;
    public int price;
}
