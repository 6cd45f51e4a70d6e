/*
 * Builds a random nickname by joining the prefixEn, suffixEn and postfixEn columns from three
 * independently drawn rows of one sex.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

[Serializable]
[DataFromJson(typeof(NickNameDataList), 
 jsonPath = "Assets/Data/Raw/nickname.json", 
 assetPath = "Assets/Data/NickNameDataList.asset")]
public class NickNameData 
{
    public int id;
    public int sex;
    public string prefixEn;
    public string suffixEn;
    public string postfixEn;
}

public class NickNameDataList : AssetData<NickNameData> 
{
    public string GetNickName()
    {
        // Both bounds are 0, so sex is always 0 and only rows with sex 0 are drawn from.
        int sex = UnityEngine.Random.Range(0, 0);
        List<NickNameData> finalList = GetNickDataListBySex(sex);
        List<NickNameData> randomList = new List<NickNameData>();
        // Integer Random.Range excludes its upper bound, so the prefix index runs from 0 to
        // Count-1. The suffix and postfix bounds come from global config entries read as int, and
        // those indices also select rows of the filtered list.
        int prefixIndex = UnityEngine.Random.Range(0,finalList.Count);
        int suffixIndex = UnityEngine.Random.Range(0,(int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("player_name_suffixEn_count"));
        int postfixIndex = UnityEngine.Random.Range(0,(int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("player_name_postfixEn_count"));
        //前缀
        NickNameData prefix = finalList[prefixIndex];
        randomList.Add(prefix);
        //后缀
        NickNameData suffixData = finalList[suffixIndex];
        randomList.Add(suffixData);
        //后尾巴
        NickNameData postfix = finalList[postfixIndex];
        randomList.Add(postfix);

        // Example: rows giving prefixEn "Red", suffixEn "Fox" and postfixEn "7" produce "RedFox7".
        string randomName = string.Format("{0}{1}{2}", randomList[0].prefixEn, randomList[1].suffixEn, randomList[2].postfixEn);
        return randomName;
    }

    private List<NickNameData> GetNickDataListBySex(int sex)
    {
        List<NickNameData> tempList = dataList.FindAll(data =>
        {
            return data.sex == sex;
        });
        return tempList;
    }
}
