/*
 * Pairs an error code with a localization key, and ToLocalization turns the key into display text
 * through EldaTec.Localization.Get.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[DataFromJson(typeof(ErrorDefineList),
jsonPath = "Assets/Data/Raw/error.json",
assetPath = "Assets/Data/ErrorDefineList.asset")]
public class ErrorDefine
{
    public int errorCode;
    public string ids; 

    public ErrorDefine(int code,string ids)
    {
        this.errorCode = code;
        this.ids = ids;
    }

    public string ToLocalization()
    {
        return EldaTec.Localization.Get(ids);
    }
}
