/*
 * Drives saving, opening and loading of game progress through SavedGamesFiles, with one shared
 * timeout guarding each request. Every request stores the caller's callback, and InitTimeout sets
 * _waiting and starts a timer coroutine. Whichever acts first, the file callback or the timeout,
 * clears _waiting, and the other then does nothing. Save packs a timestamp plus store and
 * configuration bytes into one array, Open reads back played time and last-save time, and Load
 * unpacks the array and applies it through ProcessSavedData. Load applies the times that the
 * latest Open stored.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class SavedGamesManager : MonoBehaviour {

	public delegate void openSavedGameDelegate(bool pValue , TimeSpan pPlayedTime, string Description);
	
	/// <summary>
	/// Measured in scaled game time, because the timer adds Time.deltaTime.
	/// </summary>
	[SerializeField] float _timeout =15f;
	
	[SerializeField] SavedGamesFiles _savedGamesFiles;
	
	float _timer;
	
	bool _waiting;
	
	bool _debug = true;
	
	LoginDelegate 			_Ext_SaveCallback;
	openSavedGameDelegate 	_Ext_openGameCallback;
	LoginDelegate 			_Ext_loadCallback;
	
	public struct sSavedGameData
	{
		public TimeSpan PlayedTime;
		public DateTime LastSavedTime;
		public byte[]	StoreData;
		public byte[]	ConfigurationData;
		
	}
	/// <summary>
	/// Shared by Open and Load: Open fills PlayedTime and LastSavedTime, and Load fills the two
	/// byte arrays and then applies all four.
	/// </summary>
	sSavedGameData _savedGameData;
	
	void InitTimeout()
	{
		_timer = 0f;
		_waiting = true;
		StartCoroutine (CheckTimeuot());
	}
	/// <summary>
	/// Runs once per frame while _waiting is set. On expiry each pending callback gets a failure,
	/// and an open request gets TimeSpan.MinValue and "error".
	/// </summary>
	IEnumerator CheckTimeuot()
	{
		while (_waiting) {
			_timer+=Time.deltaTime;
			if (_timer>_timeout){
				if (_Ext_SaveCallback!=null)
				{
					_Ext_SaveCallback(false);
					_Ext_SaveCallback = null;
				}
				
				if (_Ext_openGameCallback!=null)
				{
					_Ext_openGameCallback(false, TimeSpan.MinValue, "error");
					_Ext_openGameCallback = null;
				}
				
				if (_Ext_loadCallback!=null)
				{
					_Ext_loadCallback(false);
					_Ext_loadCallback = null;
				}
				
				_waiting =false; //finish waiting
			}
			yield return null; 
		}
		
	}
	
	//----------------------------------------------------------------------
	//-------------------------------- SAVE --------------------------------
	//----------------------------------------------------------------------
	
	public void Save(LoginDelegate pCallback)
	{
		_Ext_SaveCallback = pCallback;
		InitTimeout();
		
		if (_debug) Debug.Log ("Save handler");
		
		
		//get data
		byte[] storeSaveData = MyStore.Instance.getByteSave();
		byte[] configSavedData = Configuration.Instance.getByteSave();
		
		
		//--building structure
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		
		DateTime currentSavedTime = System.DateTime.Now;
		string sTime = Configuration.Instance.Time.DateTimeUnParse(currentSavedTime);
		// The description carries the save time before '|', which openSavedGameCallback splits off
		// and parses.
		string sTimeDescription = sTime+"|"+SystemInfo.deviceModel;  //MODEL of the device
		
		bw.Write(sTime);
		bw.Write(storeSaveData.Length); //rest of the data
		bw.Write(storeSaveData);
		
		bw.Write(configSavedData.Length);
		bw.Write(configSavedData);
		
		bw.Flush();
		bw.Close();
		
		// The total is refreshed before it is read, so the saved value includes playtime up to
		// now.
		Configuration.Instance.Time.UpdateTotalPlayedTime();
		TimeSpan timePlayedForSave = Configuration.Instance.Time.getTotalPlayedTime();
		
		// ToArray still returns the contents after the writer has closed the stream.
		_savedGamesFiles.SaveGame(ms.ToArray(), timePlayedForSave, sTimeDescription, saveCallback);
		
		if (Social.Active.localUser.authenticated)
		{
			//not used yet
		}
	}
	void saveCallback(bool pValue)
	{
		
		// Ignored if the timeout has already fired and reported failure.
		if (_waiting)
		{
			_waiting = false;//got save
			
			if (pValue)
			{
				// Only a successful write records now as the last save time.
				Configuration.Instance.Time.setGPSLastSaveTime(DateTime.Now);
				if (_debug) Debug.Log ("Game Saved");
			}else{
				if (_debug) Debug.Log ("Game Save error");
			}
			//notify that we are done
			if (_Ext_SaveCallback!=null)
			{
				_Ext_SaveCallback(pValue);
				_Ext_SaveCallback = null;
			}
			
		}
	}
	
	//----------------------------------------------------------------------
	//-------------------------------- OPEN --------------------------------
	//----------------------------------------------------------------------
	
	
	public void OpenSavedGame(openSavedGameDelegate pOpenSavedGamecallback)
	{
		if (_debug) Debug.Log ("OpenSavedGame handler");
		
		InitTimeout();
		
		_Ext_openGameCallback = pOpenSavedGamecallback;
		
		_savedGamesFiles.OpenGameData(openSavedGameCallback);
	}
	void openSavedGameCallback(bool pValue , TimeSpan pPlayedTime , string pDescription)
	{
		Debug.Log ("openSavedGameCallback desc:" + pDescription);
		
		if (_waiting)
		{
			_waiting = false;//got save
			
			// Stored even on failure, so a later Load applies whatever time arrived with this
			// answer.
			_savedGameData.PlayedTime = pPlayedTime;
			if (pValue)
			{
				if (pDescription!=null)
				{
					// Only the part before '|' is the time. A null description, or a parse that
					// yields DateTime.MinValue, turns the result into a failure.
					_savedGameData.LastSavedTime = Configuration.Instance.Time.DateTimeParse(pDescription.Split('|')[0]);
				}else{
					_savedGameData.LastSavedTime = DateTime.MinValue;
				}
				if (_savedGameData.LastSavedTime == DateTime.MinValue) pValue = false; //invalid saved game empty???
			}
			//notify that we are done
			if (_Ext_openGameCallback!=null)
			{
				_Ext_openGameCallback(pValue, pPlayedTime, pDescription);
				_Ext_openGameCallback = null;
			}
		}
	}
	
	
	//----------------------------------------------------------------------
	//-------------------------------- LOAD --------------------------------
	//----------------------------------------------------------------------
	
	public void LoadSavedGame(LoginDelegate pCallback)
	{
		
		_Ext_loadCallback = pCallback;
		InitTimeout();
		
		_savedGamesFiles.LoadGameData(loadCallback);
		
		if (Social.Active.localUser.authenticated)
		{
			//not used
		}
	}
	void loadCallback(byte[] pArray)
	{
		if (_debug) Debug.Log ("loadCallback handler");
		
		if (_waiting)
		{
			// A null array becomes an empty stream because the MemoryStream constructor rejects
			// null; the length check below then reports failure.
			MemoryStream ms = new MemoryStream(pArray ?? new byte[0]);
			BinaryReader br = new BinaryReader (ms);
			
			if ((pArray!=null)&&(pArray.Length>0))
			{
				// The time string is read only to move past it; the last-save time applied later
				// comes from Open.
				string sTime = br.ReadString();
				int nSize = br.ReadInt32();
				_savedGameData.StoreData  = br.ReadBytes(nSize);
				nSize = br.ReadInt32();
				_savedGameData.ConfigurationData  = br.ReadBytes(nSize);
				
				
				ProcessSavedData(_savedGameData);
				// Cleared only once read and applied, so a truncated save that throws still times out.
				_waiting = false;//got save
				
				if (_Ext_loadCallback!=null)
				{
					_Ext_loadCallback(true);
					_Ext_loadCallback = null;
				}
			}else{				
				_waiting = false;
				if (_Ext_loadCallback!=null)
				{
					_Ext_loadCallback(false);
					_Ext_loadCallback = null;
				}
			}
		}
	}
	
	//----------------------------------------------------------------------
	//---------------------------- PROCESS DATA-----------------------------
	//----------------------------------------------------------------------
	
	public void ProcessSavedData(sSavedGameData pSavedGameData)
	{
		// Current language, controls, control-change count and selection flag are read before
		// anything from the save is applied, then set again after the time values.
		SystemLanguage language		= Language.LanguageSettings.currenLanguage;
		eControls control 			= Configuration.Instance.getControls();
		int controlChange					= Configuration.Instance.GetControlsChanged();
		bool controlSelectionShowed = Configuration.Instance.GetControlSelectionShowed();
		
		//time
		Configuration.Instance.Time.setGPSLastSaveTime(pSavedGameData.LastSavedTime);
		Configuration.Instance.Time.setTotalPlayedTime(pSavedGameData.PlayedTime);
		
		
		
		
		//language
		Language.LanguageSettings.SetLanguage (language);
		Configuration.Instance.setControls(control);
		Configuration.Instance.SetControlsChanged(controlChange);
		
		if (controlSelectionShowed) Configuration.Instance.SetControlSelectionShowed();
		
		// Configuration bytes are applied before the store bytes, and ads and story mode are
		// initialised only after both are in place.
		Configuration.Instance.setByteSave(pSavedGameData.ConfigurationData);
		MyStore.Instance.setByte(pSavedGameData.StoreData);
		
		Configuration.Instance.InitAdsEnabled();
		
		Main.Instance.StoryMode.Init();
		
		
	}
	
	public void ShowSavedGames()
	{
		//not used
	}
	public void DeleteSavedGames()
	{
		//not used
	}
}
