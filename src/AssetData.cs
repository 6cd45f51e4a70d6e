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
			this.dataList.Add((T)((object)obj));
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
		foreach (object obj in ((IEnumerable)jsonHashtable.ValueList))
		{
			this.dataList.Add((T)((object)this.ConvertData(obj)));
		}
	}

	private int IsHave(string key, string vaule)
	{
		for (int i = 0; i < this.dataList.Count; i++)
		{
			Type type = this.DataType();
			object obj = this.dataList[i];
			FieldInfo field = type.GetField(key);
			field.GetValue(obj);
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
		object obj = Activator.CreateInstance(type);
		foreach (object obj2 in ((IEnumerable)hashtable.Keys))
		{
			string text = (string)obj2;
			FieldInfo fieldInfo = type.GetField(text);
			if (fieldInfo == null)
			{
				fieldInfo = FieldAliasAttribute.GetFieldInfoByAliasName(obj, text);
			}
			if (fieldInfo == null)
			{
				Debug.LogError(string.Concat(new object[]
				{
					type,
					" has no field named ",
					text,
					" !(Did you use a correct FieldAlias?)"
				}));
			}
			else
			{
				object obj3 = hashtable[obj2];
				// JSON arrays arrive as ArrayList and are copied into a typed array only for
				// string, int and float fields; any other field type keeps its default.
				if (obj3 is ArrayList)
				{
					if (fieldInfo.FieldType == typeof(string[]))
					{
						string[] value = (string[])(obj3 as ArrayList).ToArray(typeof(string));
						fieldInfo.SetValue(obj, value);
					}
					else if (fieldInfo.FieldType == typeof(int[]))
					{
						int[] value2 = (int[])(obj3 as ArrayList).ToArray(typeof(int));
						fieldInfo.SetValue(obj, value2);
					}
					else if (fieldInfo.FieldType == typeof(float[]))
					{
						float[] value3 = (float[])(obj3 as ArrayList).ToArray(typeof(float));
						fieldInfo.SetValue(obj, value3);
					}
				}
				else
				{
					// Scalars are assigned as decoded, so the decoded type must be one SetValue
					// accepts for the field.
					fieldInfo.SetValue(obj, obj3);
				}
			}
		}
		return obj;
	}
}
