/*
 * Loads the danger zone stages from JSON, with times, damage and radius per stage, and finds a
 * stage by id.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

[Serializable]
[DataFromJson(typeof(PoisonRingInfoList),
jsonPath = "Assets/Data/Raw/baneZone.json",
assetPath = "Assets/Data/PoisonRingInfo.asset")]
public class PoisonRingInfoData
{
    public int id;
    public int motionlessTime;
    public int mobileTime;
    public int hurtTime;
    public int hurtValue;
    public int radius;
}

public class PoisonRingInfoList : AssetData<PoisonRingInfoData>
{
    /// <summary>
    /// A linear scan returning the first row with this id, or null when none matches.
    /// </summary>
    public PoisonRingInfoData GetPoisonRingInfoById(int id)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].id == id)
            {
                return dataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts rows, so it equals the highest id only when ids run 1, 2, 3 and so on without gaps.
    /// </summary>
    public int MaxRing
    {
        get { return dataList.Count; }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

	protected override object ConvertData(object go)
	{
		Hashtable _data = go as Hashtable;
		return new PoisonRingInfoData
		{
			id = (int)_data["id"],
			motionlessTime = (int)_data["motionlessTime"],
			mobileTime = (int)_data["mobileTime"],
			hurtTime = (int)_data["hurtTime"],
			hurtValue = (int)_data["hurtValue"],
			radius = (int)_data["radius"],
		};
	}
}
