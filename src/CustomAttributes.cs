/*
 * Attributes that tie a class to JSON data and let a field be found by an alias instead of its own
 * name.
 */
using UnityEngine;
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Class)]
public class DataFromJsonAttribute : Attribute
{
    public string jsonPath;
    public string assetPath;
    public Type assetDataType;

    public DataFromJsonAttribute(Type typeOfAssetData)
    {
        assetDataType = typeOfAssetData;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class FieldAliasAttribute : Attribute {
	public string AliasName;
	public FieldAliasAttribute(string alias) {
		AliasName = alias;
	}

	/// <summary>
	/// Scans the object's public fields and returns the first whose FieldAliasAttribute matches
	/// aliasName exactly (case-sensitive), or null when none does. Fields without the attribute are
	/// skipped.
	/// </summary>
	public static FieldInfo GetFieldInfoByAliasName(object obj, string aliasName) {
		Type t = obj.GetType();
		FieldInfo[] fields = t.GetFields();
		foreach(FieldInfo fi in fields) {
			FieldAliasAttribute[] attrs = fi.GetCustomAttributes(typeof(FieldAliasAttribute), true) as FieldAliasAttribute[];
			if( attrs.Length > 0 ) {
				FieldAliasAttribute attr = attrs[0];
				if( attr.AliasName == aliasName ) {
					return fi;
				}
			}
		}
		
		return null;
	}
}
