/*
 * Turns each parsed JSON hashtable of the box table into a LivenessData row, casting id and
 * activeValue to int and splitting the award string into AwardData entries.
 */
using System.Collections;
using System.Collections.Generic;

public class LivenessList : AssetData<LivenessData>
{

    /// <summary>
    /// 解析Manual数据
    /// </summary>
    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    /// <summary>
    /// 转换数据(初始化表中对象数据)
    /// </summary>
    protected override object ConvertData(object go)
    {

        Hashtable item = go as Hashtable;

        LivenessData data = new LivenessData();
        // Unboxing with (int) throws unless the hashtable holds a boxed int under that key.
        data.id = (int)item["id"];
        data.activeValue = (int)item["activeValue"];
        data.awardList = SplitAwardData(item["award"] as string);
        return data;
    }

    /// <summary>
    /// 格式化奖励数据奖励
    /// </summary>
    private List<AwardData> SplitAwardData(string strs)
    {

        List<AwardData> lt = new List<AwardData>();
        // The format is entries separated by '|', each written itemID,amount, so "a,5|b,10" gives
        // (a,5) and (b,10). A null string throws, and so does an entry without a comma, an empty
        // string included, at aItems[1].
        string[] strArray = strs.Split('|');

        foreach (var item in strArray)
        {

            AwardData data = new AwardData();

            string[] aItems = item.Split(',');

            data.itemID = aItems[0];
            data.amount = int.Parse(aItems[1]);

            lt.Add(data);
        }

        return lt;
    }

}
