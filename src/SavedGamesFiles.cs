/*
 * Keeps save data in two files under Application.dataPath/SavedGames and hands every result back
 * through a callback after a delay. One text file holds the total playtime and a description
 * joined by '#', and the other holds the raw data bytes. Each operation keeps its callback in a
 * field until its coroutine fires.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class SavedGamesFiles : MonoBehaviour {
	[SerializeField] int _time;
	
	
	public delegate void getArraySavedDelegate(byte[] pValue);
	public delegate void getSaveGameDelegate(bool pValue);
	public delegate void openSavedGameDelegate(bool pValue , TimeSpan pDateTime, string Description);
	
	openSavedGameDelegate  _openSavedGameDelegate;
	getArraySavedDelegate  _LoadCallback;
	getSaveGameDelegate    _SaveGameDelegate; 
	
	public void OpenGameData(openSavedGameDelegate pOpenSavedGameDelegate)
	{
		string timePlayed = null;

		try
		{
		timePlayed = File.ReadAllText(Application.dataPath + "/SavedGames/carDrivingEncData.txt");
		Debug.Log("Data file loaded");
		}
		catch{
			Debug.Log("No data file");
		}

		_openSavedGameDelegate = pOpenSavedGameDelegate;

		StartCoroutine(WaitOpen(timePlayed));
	}
	
	IEnumerator WaitOpen(string savedText)
	{
		// Multiplying by Time.timeScale cancels the scaling in WaitForSeconds. With _time 2 and
		// timeScale 0.5, the wait is 1 scaled second, about 2 real seconds.
		yield return new WaitForSeconds(_time * Time.timeScale);
		if (savedText!=null)
		{
			// The part before '#' is parsed as a TimeSpan. With no file, the callback gets false,
			// zero time and the current date as description.
			string[] split = savedText.Split('#');
			_openSavedGameDelegate(true,TimeSpan.Parse(split[0]),split[1]);
		}else{
			_openSavedGameDelegate(false,new TimeSpan(0),DateTime.Now.ToString());
		}
		
	}

	public void LoadGameData(getArraySavedDelegate pGetArraySavedDelegate)
	{
		byte[] loadedData = null;
		try{
			loadedData = File.ReadAllBytes(Application.dataPath + "/SavedGames/carDrivingData.txt");
		}catch
		{
		}

		// A failed read leaves loadedData null, and that null is what the callback receives.
		_LoadCallback = pGetArraySavedDelegate;
		StartCoroutine(WaitLoad(loadedData));
		
	}
	
	IEnumerator WaitLoad(byte[] loadedData)
	{
		yield return new WaitForSeconds(_time * Time.timeScale);
		_LoadCallback(loadedData);
		_LoadCallback=null;
	}
	
	public void SaveGame(byte[] savedData, TimeSpan totalPlaytime, string description, getSaveGameDelegate pGetSaveGameDelegate)
	{
		_SaveGameDelegate = pGetSaveGameDelegate;

		try
		{
		File.WriteAllText(Application.dataPath + "/SavedGames/carDrivingEncData.txt",totalPlaytime.ToString() + "#" + description);
		File.WriteAllBytes(Application.dataPath + "/SavedGames/carDrivingData.txt",savedData);
				
		StartCoroutine(WaitSave(true));

		}catch{

		StartCoroutine(WaitSave(false));
	}
		
	}
	
	
	IEnumerator WaitSave(bool pValue)
	{
		yield return new WaitForSeconds(_time * Time.timeScale);
		_SaveGameDelegate(pValue);
		_SaveGameDelegate =null;
	}
}
