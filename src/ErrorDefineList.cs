/*
 * The server error table from error.json: each row's errorCode and ids become an ErrorDefine,
 * mapped by code. ErrorDefine has no parameterless constructor, so this is not an AssetData.
 */
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;
using UnityEngine;

public class ErrorDefineList : ScriptableObject
{
	public Dictionary<int, ErrorDefine> ErrorDefineMapping = new Dictionary<int, ErrorDefine>();

	public void ParseRawManual(string jsonString)
	{
		ErrorDefineMapping.Clear();
		JsonHashtable jsonHashtable = FCJson.jsonDecode(jsonString) as JsonHashtable;
		foreach (object obj in jsonHashtable.ValueList)
		{
			Hashtable row = obj as Hashtable;
			ErrorDefine errorDefine = new ErrorDefine((int)row["errorCode"], row["ids"] as string);
			ErrorDefineMapping[errorDefine.errorCode] = errorDefine;
		}
	}
}
