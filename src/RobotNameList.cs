/*
 * Turns each row of robotname.json into a RobotName holding an integer id and a name string.
 */
using UnityEngine;  
using System.Collections;  
using System;

public class RobotNameList : AssetData<RobotName>
{
	//手动解析数据
    public override void ParseRawManual(string jsonString)
    {
		  base.ParseRawManual(jsonString);
    }
    protected override object ConvertData(object go)
    {
        Hashtable data = go as Hashtable;
        RobotName robotName =
        new RobotName()
        {
            id =  (int)data["id"],
			 name = data["name"] as string,
        };
        return robotName;
    }
}

[DataFromJson(typeof(RobotNameList), jsonPath = "Assets/Data/Raw/robotname.json", assetPath = "Assets/Data/RobotName.asset")]
[Serializable]
public class RobotName
{
	 
    public int id;

	//名字
    public string name;
}
