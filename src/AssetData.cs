/*
 * Holds a typed table as a ScriptableObject, filled either from ready-made objects or from a JSON
 * string. ParseRawManual decodes the JSON and passes each value to ConvertData, which builds a T
 * by reflection. Each JSON key is matched to a public field of T, or failing that to a field
 * alias. Both fill paths clear the list first, so each call replaces the whole table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EvroLio.Utils;
using UnityEngine;

public class AssetData<T> : ScriptableObject
   where T : new()
{
	public List<T> dataList = new List<T>();

	public Type DataType()
	{
		return typeof(T);
	}

	/// <summary>
	/// Each element is cast straight to T. An element of another type throws InvalidCastException
	/// partway through, leaving only the earlier items in the list.
	/// </summary>
	public void FillWithList(List<object> list)
	{
		this.dataList.Clear();
		foreach (object obj in list)
		{
			this.dataList.Add((T)obj);
		}
	}

	/// <summary>
	/// The decoded root must be a JsonHashtable; only its values become rows and its keys are
	/// dropped.
	/// </summary>
	public virtual void ParseRawManual(string jsonString)
	{
		this.dataList.Clear();
		JsonHashtable jsonHashtable = FCJson.jsonDecode(jsonString) as JsonHashtable;
		foreach (object obj in jsonHashtable.ValueList)
		{
			this.dataList.Add((T)this.ConvertData(obj));
		}
	}

	private int IsHave(string key, string vaule)
	{
		for (int i = 0; i < this.dataList.Count; i++)
		{
			Type type = this.DataType();
			object obj = this.dataList[i];
			FieldInfo field = type.GetField(key);
			if (field.GetValue(obj).ToString() == vaule)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Unknown keys are logged and skipped rather than failing the row.
	/// </summary>
	protected virtual object ConvertData(object go)
	{
		Hashtable hashtable = go as Hashtable;
		Type type = this.DataType();
		object row = Activator.CreateInstance(type);
		foreach (object key in hashtable.Keys)
		{
			string fieldName = (string)key;
			FieldInfo fieldInfo = type.GetField(fieldName);
			if (fieldInfo == null)
			{
				fieldInfo = FieldAliasAttribute.GetFieldInfoByAliasName(row, fieldName);
			}
			if (fieldInfo == null)
			{
				Debug.LogError(type + " has no field named " + fieldName + " !(Did you use a correct FieldAlias?)");
			}
			else
			{
				object value = hashtable[key];
				// JSON arrays arrive as ArrayList and are copied into a typed array only for
				// string, int and float fields; any other field type keeps its default.
				if (value is ArrayList)
				{
					if (fieldInfo.FieldType == typeof(string[]))
					{
						fieldInfo.SetValue(row, (value as ArrayList).ToArray(typeof(string)));
					}
					else if (fieldInfo.FieldType == typeof(int[]))
					{
						fieldInfo.SetValue(row, (value as ArrayList).ToArray(typeof(int)));
					}
					else if (fieldInfo.FieldType == typeof(float[]))
					{
						fieldInfo.SetValue(row, (value as ArrayList).ToArray(typeof(float)));
					}
				}
				else
				{
					// Scalars are assigned as decoded, so the decoded type must be one SetValue
					// accepts for the field.
					fieldInfo.SetValue(row, value);
				}
			}
		}
		return row;
	}
}
