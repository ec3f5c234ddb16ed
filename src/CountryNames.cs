/*
 * Reads a JSON text resource of country codes and names and looks up a name by code.
 * GetCountryCodes reloads and parses the resource on every call, and GetCountryNameByCode calls it
 * for each lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using VELMENIX.Util;

public class CountryCodes
{
	private string countryName;
	public string CountryName
	{
		get{ return countryName;}
		set{ countryName = value;}
	}

	private string countryCode;
	public string CountryCode
	{
		get{ return countryCode;}
		set{ countryCode = value;}
	}

	void Start () {

	}
}

public class CountryNames_like : MonoBehaviour {
	[SerializeField]
	string path = "CountryNames/CountryCodes";

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Expects a root CountryCodes array whose entries carry Code and Country fields. The resource
	/// path is a serialized field that can be set in the inspector.
	/// </summary>
	public List<CountryCodes> GetCountryCodes (){
		List<CountryCodes> countrycodes = new List<CountryCodes>();

		TextAsset file = (TextAsset)Resources.Load(path);
		
		JSONNode json = JSON.Parse(file.text);
		JSONNode countryArray = json["CountryCodes"].AsArray;
		
		for (int i=0; i < countryArray.Count; i++) {
			JSONNode country = countryArray[i];
			countrycodes.Add(new CountryCodes{ CountryCode = country["Code"], CountryName = country["Country"]});
		}

		return countrycodes;
	}

	/// <summary>
	/// Compares codes ignoring case, so "es" matches "ES". Returns an empty string when no entry
	/// matches.
	/// </summary>
	public string GetCountryNameByCode(string code){
		string countryName = string.Empty;
		foreach (CountryCodes countryCode in GetCountryCodes()) {
			if(string.Compare(countryCode.CountryCode, code, true) == 0){
				countryName = countryCode.CountryName;
				break;
			}			
		}
		return countryName;
	}
}
