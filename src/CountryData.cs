/*
 * Loads country rows from JSON and maps a country code or a country name to a Photon region by
 * casting the row's continent number to EnumPhotonRegion.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

[Serializable]
[DataFromJson(typeof(CountryDataList),
jsonPath = "Assets/Data/Raw/country.json",
assetPath = "Assets/Data/Country.asset")]
public class CountryData
{
    public int id;  
    public string country;  
    public string countryCode;  
    public int continent;  
    
}

public class CountryDataList : AssetData<CountryData>
{

    /// <summary>
    /// A linear scan returning the first row whose code matches exactly; an unknown code falls back
    /// to Eu.
    /// </summary>
    public EnumPhotonRegion GetPhotonRegionByCountryCode(string countryCode)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].countryCode == countryCode)
            {
                return (EnumPhotonRegion)dataList[i].continent;
            }
        }
        return EnumPhotonRegion.Eu;
    }

    /// <summary>
    /// The same scan over the country name, with the same Eu fallback.
    /// </summary>
    public EnumPhotonRegion GetPhotonRegionByCcountry(string countryName)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].country == countryName)
            {
                return (EnumPhotonRegion)dataList[i].continent;
            }
        }
        return EnumPhotonRegion.Eu;
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

	protected override object ConvertData(object go)
	{
		// Numeric columns are unboxed with (int), so each must be a boxed int in the parsed
		// Hashtable; missing string columns come out null.
		Hashtable _data = go as Hashtable;
		return new CountryData
		{
            id = (int)_data["id"],
			country = _data["country"] as string,
			countryCode = _data["countryCode"] as string,
			continent = (int)_data["continent"],
		};
	}
}
