/*
 * Holds a lazily created singleton that wraps Unity PlayerPrefs for game settings, player
 * identity, tutorial and ad flags. It also owns the per-area configuration objects that loadData
 * creates. Most getters read straight from PlayerPrefs with a default. Only the player name, the
 * dynamic-link and notification flags and the last viewed driver are kept in memory. getByteSave
 * collects selected prefs into a key list, tagging each value 'i' or 'f', and
 * ConfigurationSerializer turns that list into a count-prefixed binary blob. setByteSave reverses
 * the path and writes the tagged values back into PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VELMENIX.Util;

public class Configuration 
{
	public enum eFirstPlayMode { none, Quickmatch, Training, Oneway, Twoway }
	/// <summary>
	/// Set only by Instance, on first access.
	/// </summary>
	static private Configuration g_instance;

	BikeConfiguration_like _bike;
	TimeConfiguration 	_time;
	GPSConfiguration	_gps;
	ScoresConfiguration _scores;
	PushIapConfiguration _pushiap;	
	PushRateConfiguration _pushRate;	
	GameModeConfiguration _gameMode;
	WeatherConfiguration _Weather;

    // we need this temporal storage value because it is not giving proper result after we set a value in the previouse frame
    string _playerName = string.Empty;
	
	/// <summary>
	/// Scratch list filled by getByteSave. It is cleared before each save because the add helpers
	/// use Dictionary.Add, which throws on a key that is already present.
	/// </summary>
	Dictionary<string, string> keyList = new Dictionary<string, string>();
	
	public Configuration ()
	{
	}
	
	static public Configuration Instance
	{
		get
		{
			// First access builds the instance and runs loadData, so the sub-configurations exist
			// before any caller sees them.
			if( g_instance == null )
			{
				g_instance = new Configuration();
				g_instance.loadData();
			}
			return g_instance;
		}
	}
	
	float _score;
	bool _OpenFromNotificationShowed;
	bool _openFromDynamicLink;

	eDriver _lastDriverViewed;
	
	public bool OpenFromDynamicLink
	{
		get
		{
			return _openFromDynamicLink;
		}
		set
		{
			_openFromDynamicLink = value;
		}
	}

	/// <summary>
	/// Replaces every sub-configuration with a new object and rereads Score as a float that
	/// defaults to 0. Calling it again discards the previous objects.
	/// </summary>
	public void loadData()
	{	
		_bike = new BikeConfiguration_like();
		_time = new TimeConfiguration();
		_gps = new GPSConfiguration ();
		_scores = new ScoresConfiguration();	
		_pushiap = new PushIapConfiguration();
		_pushRate = new PushRateConfiguration();
		_gameMode = new GameModeConfiguration();
		_Weather = new WeatherConfiguration();
		
		
		_score = PlayerPrefs.GetFloat( "Score", 0.0f );
	}
	
	public void setPlayerNameManually()
	{
		PlayerPrefs.SetInt("SetPlayerNameManually",1);
	}
	
	public bool IsPlayerNameManuallySetted()
	{
		return PlayerPrefs.GetInt("SetPlayerNameManually",0) == 1;
	}
	
	public void SetPlayerName( string pValue )
	{
		_playerName = pValue;
		PlayerPrefs.SetString("player_name", pValue);
	}
	
	/// <summary>
	/// Returns the cached name when one is set. Otherwise it reads player_name, falling back to
	/// "NoName" when the pref is absent, and caches that result. Later direct writes to the pref
	/// are not seen until SetPlayerName runs.
	/// </summary>
	public string GetPlayerName()
	{
		if(_playerName == null || _playerName == string.Empty)
		{
			_playerName = PlayerPrefs.GetString("player_name", "NoName");
		}
		return _playerName;
	}
	
	public eDriver getDriverType()
	{
		return (eDriver)PlayerPrefs.GetInt("PlayerConductor",0);
	}

	/// <summary>
	/// A non-empty UserCountry pref overrides the country reported by BxWrapper. Storing an empty
	/// string brings back the wrapper's value.
	/// </summary>
	public string GetCountry()
	{
		string _playerCountry = PlayerPrefs.GetString("UserCountry", string.Empty);
		if (_playerCountry == string.Empty) {
			return BxWrapper.Instance.GetCountry ();
		} else {
			return _playerCountry;
		}
	}
	public void SetCountry(string pValue)
	{
		PlayerPrefs.SetString("UserCountry", pValue);
	}

	public void setDriverType( eDriver pType )
	{
		PlayerPrefs.SetInt("PlayerConductor", (int)pType);
		
	}
	
	public eCamara getCamara()
	{
		// Camera defaults to CamaraFar when nothing is stored, not to the first member.
		return (eCamara)PlayerPrefs.GetInt("Camara",(int)eCamara.CamaraFar);
	}
	
	public void setCamara( eCamara pType )
	{
		PlayerPrefs.SetInt("Camara",(int)pType);
		
	}
	
	public void SetTutorialControlsShowed( )
	{
		PlayerPrefs.SetInt("TutorialShow",1);		
	}
	
	public bool GetTutorialControlsShowed(  )
	{
		return PlayerPrefs.GetInt("TutorialShow",0)==1;		
	}
	public void setFacebookLoginRewardShowed()
	{
		PlayerPrefs.SetInt("LoginRewardShow",1);		
	}
	
	public bool getFacebookLoginRewardShowed()
	{
		return PlayerPrefs.GetInt("LoginRewardShow",0)==1;		
	}
	public void setFacebookLoginRewardPopupShowed()
	{
		PlayerPrefs.SetInt("LoginRewardPopupShowed",1);		
	}
	
	public bool getFacebookLoginRewardPopupShowed()
	{
		return PlayerPrefs.GetInt("LoginRewardPopupShowed",0)==1;		
	}
	
	
	/// <summary>
	/// Toggles the flag between 1 and 0. An unset key counts as 1, so the first call on a fresh
	/// install turns music off. changeSound works the same way.
	/// </summary>
	public void changeMusic()
	{
		if(PlayerPrefs.GetInt("Music",1) == 1)
		{
			PlayerPrefs.SetInt("Music",0);
		}
		else
		{
			PlayerPrefs.SetInt("Music",1);
		}		
	}
	
	public void changeSound()
	{
		if(PlayerPrefs.GetInt("Sound",1) == 1)
		{
			PlayerPrefs.SetInt("Sound",0);
		}
		else
		{
			PlayerPrefs.SetInt("Sound",1);
		}
	}
	
	public bool getMusic()
	{
		return PlayerPrefs.GetInt("Music",1)==1;		
	}
	
	public bool getSound()
	{
		return PlayerPrefs.GetInt("Sound",1)==1;		
	}
	
	/// <summary>
	/// Clears every PlayerPrefs key, but in-memory fields keep their values, such as the cached
	/// player name and the sub-configuration objects.
	/// </summary>
	public void ResetGame()
	{
		PlayerPrefs.DeleteAll();
	}
	
	public eControls getControls()
	{
		return (eControls)PlayerPrefs.GetInt("Controls",0);
	}
	
	public void setControls( eControls pType )
	{		
		PlayerPrefs.SetInt("Controls",(int)pType);
		
	}
	
	public void SetControlsChanged( int state )
	{
		PlayerPrefs.SetInt("ControlsChangedinGuicontrols",state);
	}
	
	public int GetControlsChanged( )
	{
		return PlayerPrefs.GetInt("ControlsChangedinGuicontrols",0);
	}
	
	public void SetControlSelectionShowed( )
	{
		PlayerPrefs.SetInt("controlsSelectionShowed",1);		
	}
	
	public bool GetControlSelectionShowed(  )
	{
		return PlayerPrefs.GetInt("controlsSelectionShowed",0)==1;		
	}
	
	/// <summary>
	/// Writes the pref and tells BxWrapper at once. InitAdsEnabled pushes the stored flag to the
	/// wrapper, and that flag defaults to enabled when nothing is stored.
	/// </summary>
	public void SetAdsDisabled()
	{
		PlayerPrefs.SetInt("AdsEnabled", 0);	
		BxWrapper.Instance.SetAdsEnabled(false);
		Debug.Log("SetAdsDisabled");
	}

	public bool GetAdsEnabled()
	{
		return PlayerPrefs.GetInt("AdsEnabled", 1) == 1;	
	}

	public void InitAdsEnabled()
	{
		BxWrapper.Instance.SetBannerPosition(1);
		BxWrapper.Instance.SetAdsEnabled(GetAdsEnabled());	
	}

	public bool GetInternetConnectionAvailable()
	{
		try
		{
				return true;
		}
		catch
		{
			return false;
		}
	}
	
	public string GetUiModeSelectionName()
	{
		string _ret = string.Empty;
		if(Main.Instance.TestStoryMode)
		{
				_ret = "UiMenuMap";
		}
		else
		{
			_ret = "UiModeSelectionAllModes";
		}
		return _ret;
	}
	
	/// <summary>
	/// The checks run in order, so a OneWay or TwoWay game mode yields the single-player screen
	/// even in a challenge race. Next, a RaceFBChallenge race, a local challenge or exactly one
	/// opponent picks the two-player screen. Only after that is RaceGhostLocal checked, which picks
	/// the four-player screen.
	/// </summary>
	public string GetUiGameOverName()
	{
		string _ret = string.Empty;
		if(Configuration.Instance.GameMode.getGameMode() == eGameMode.OneWay|| Configuration.Instance.GameMode.getGameMode() == eGameMode.TwoWay)
		{
 				_ret = "UiGameOverSinglePlayer";
		}
		else if (Configuration.Instance.GameMode.getRaceMode () == eRaceMode.RaceFBChallenge || 
						Main.Instance.GhostBikeManager.PlayChallengeLocal || Game.Instance.getOpponentBikeController().Count == 1)
		{
			_ret = "UiGameOverVs2";
		}
		else if (Configuration.Instance.GameMode.getRaceMode () == eRaceMode.RaceGhostLocal)
		{
			_ret = "UiGameOverVs4";
		}
		else
		{
			_ret = "UiGameOverSinglePlayer";
		}
		return _ret;
	}

	public string GetUiSearchingPlayersName()
	{

		string _ret = string.Empty;
		return "UiSearchingPlayersVs4";
	}


	/// <summary>
	/// Builds the save blob from config, bike and story-mode keys, in that order. Each value is a
	/// one-character type tag followed by the number, e.g. Lives 3 becomes "i3", and setByteSave
	/// later dispatches on that tag.
	/// </summary>
	public byte[] getByteSave()
	{
		ConfigurationSerializer _save = new ConfigurationSerializer();
		
		keyList.Clear();
 
		addConfigKeys();
		
		addCarKeys();
		
		addMissionKeys();
		
 
		foreach(KeyValuePair<string,string> e in keyList)
		{
			_save.SetConfigurationKey(e.Key,e.Value);
		}
		
		return  _save.SerializeToByteArray();
	}
	
	private void addConfigKeys()
	{
		keyList.Add("AdsEnabled", "i" + (PlayerPrefs.GetInt("AdsEnabled", 1)));
		keyList.Add("IsRatePushed", "i" + (PlayerPrefs.GetInt("IsRatePushed", 0)));
		keyList.Add("LastTutorialState", "i" + (PlayerPrefs.GetInt("LastTutorialState", 0)));
		// HighScore is the only float in this group. The invariant culture keeps the decimal
		// separator a period, so the invariant float.Parse in setByteSave reads it back.
		keyList.Add("HighScore", "f" + Scores.getHighScore().ToString(CultureInfo.InvariantCulture));
		keyList.Add("Score", "i" + Scores.getScore());
		keyList.Add("FreeBike", "i" + Bike.GetFreeBikes());
		keyList.Add("keyFreeDriver", "i" + Bike.GetFreeDrivers());
		keyList.Add("Lives", "i" + Bike.GetLives());
	}
	
	private void addCarKeys()
	{
		keyList.Add("C", "i" + ((int)Bike.GetBike()));
		// Iterates bike indices 0 to 17 cast to eBike. For index 5 the keys are COLR5_, COLG5_ and
		// COLB5_, then C5_0, C5_2, C5_1 and C5_4 for Speed, Brake, Handling and Nitro.
		for(int _cont = 0; _cont < 18;_cont++)
		{
			Color _tempColor =  Bike.GetCarColorRGB( (eBike)_cont );
			// Floats are written and parsed in the invariant culture, so a save restores on a device
			// with another decimal separator.
			keyList.Add("COLR" + _cont + "_", "f" + _tempColor.r.ToString(CultureInfo.InvariantCulture));
			keyList.Add("COLG" + _cont + "_", "f" + _tempColor.g.ToString(CultureInfo.InvariantCulture));
			keyList.Add("COLB" + _cont + "_", "f" + _tempColor.b.ToString(CultureInfo.InvariantCulture));
						
			keyList.Add(("C" + _cont + "_" + 0), "i" + Bike.GetAccesory((eBike)_cont, eAccesory.Speed));
			keyList.Add(("C" + _cont + "_" + 2), "i" + Bike.GetAccesory((eBike)_cont, eAccesory.Brake));
			keyList.Add(("C" + _cont + "_" + 1), "i" + Bike.GetAccesory((eBike)_cont, eAccesory.Handling));
			keyList.Add(("C" + _cont + "_" + 4), "i" + Bike.GetAccesory((eBike)_cont, eAccesory.Nitro));
		}	
	}
	
	private void addMissionKeys()
	{
		// Writes one state per story level, so the key count grows with GetLevelsCount. For
		// example, level 2 becomes story_mode_level_state2.
		int level_count = Main.Instance.StoryMode.GetLevelsCount ();
		
		for (int i = 0; i < level_count; i++) 
		{
			keyList.Add (("story_mode_level_state" + i), "i" + (int)GameMode.GetStoryModeLevelState (i));
		}
	}	
 
 
	/// <summary>
	/// Writes each tagged value back into PlayerPrefs: 'i' values via int.Parse, 'f' values via
	/// invariant float.Parse, and any other tag is skipped. Keys missing from the blob keep their
	/// current prefs, and each value needs at least one character for the tag check.
	/// </summary>
	public void setByteSave(byte[] pArray)
	{
		ConfigurationSerializer _load = new ConfigurationSerializer();
		_load.DeserializeFromByteArray(pArray);
		foreach(KeyValuePair<string,string> e in _load.configurationkeys)
		{
			switch(e.Value[0])
			{
				case 'i':
					PlayerPrefs.SetInt(e.Key , int.Parse(e.Value.Substring(1)));
				break;
				case 'f':
					PlayerPrefs.SetFloat(e.Key , float.Parse(e.Value.Substring(1), CultureInfo.InvariantCulture));
				break;
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// The file ends up under Application.persistentDataPath, and any existing file with that name
	/// is overwritten.
	/// </summary>
	public void SaveTxtFile(string name,string data)
	{
		String _savepath= Application.dataPath + "/SavedGames/GhostFiles";
		_savepath= Application.persistentDataPath;
		Debug.Log("writing " + _savepath + "/" + name);
		File.Create(_savepath + "/" + name).Close();
		File.WriteAllText(_savepath + "/" + name,data);
		Debug.Log(name +" name");
	}
	
	/// <summary>
	/// Takes the segment after the first '?' as the query, or the whole url when there is no '?'.
	/// It then splits pairs on '&amp;' and '=', and a pair without '=' maps to an empty string. For
	/// "app?id=7&amp;x" and param id the result is "7". An absent param gives null, and a repeated
	/// key gives its values joined by commas, as NameValueCollection does.
	/// </summary>
	public string GetParameterFromURL(string param,string url)
	{
	    System.Collections.Specialized.NameValueCollection _values = new System.Collections.Specialized.NameValueCollection();
	     // Split on "?" for path and query string
	     var _arr = url.Split('?');
	     if (_arr.Length > 0)
	     {
	       var qryStr = _arr.Length <= 1 ? _arr[0] : _arr[1];
	       if (!string.IsNullOrEmpty(qryStr))
	       {
	         // Split on "&" for pairs
	         foreach(string kvpair in qryStr.Split('&'))
	         {
	           if(kvpair.IndexOf('=') > -1)
	           {
	             // Only the first two pieces are kept, so a value containing '=' is cut at that
	             // character.
	             var kvp = kvpair.Split('=');
	             _values.Add(kvp[0], kvp[1]);
	           }
	           else
	           {
	             _values.Add(kvpair, string.Empty);
	           }
	         }
	
	      }			
	    }
		return _values[param];
	}
	
	/// <summary>
	/// Each id is appended followed by '/', so storing a then b gives "a/b/". The call also marks
	/// the session as opened from a dynamic link.
	/// </summary>
	public void AddDynamicLinkId(string id)
	{
		PlayerPrefs.SetString("dynamiclink_ids", PlayerPrefs.GetString("dynamiclink_ids", string.Empty) + id + "/");
		OpenFromDynamicLink = true;
	}
	
	public void ClearDynamicLinkIds()
	{
		PlayerPrefs.SetString("dynamiclink_ids", string.Empty);
	}
	
	/// <summary>
	/// Because of the trailing '/', the split ends with an empty element: "a/b/" gives a, b and "".
	/// With no stored ids the result is a single empty string.
	/// </summary>
	public string[] GetDynamicLinkIds()
	{
		return PlayerPrefs.GetString("dynamiclink_ids", string.Empty).Split('/');	
	}
	
	public string GetLocalBxPlayerId()
	{
		return PlayerPrefs.GetString("local_bxplayer_id", string.Empty);
	}
	
	public void SetLocalBxPlayerId(string id)
	{
		PlayerPrefs.SetString("local_bxplayer_id", id);
	}
	
	public eDriver LastDriverViewed
	{
		get
		{
			return _lastDriverViewed;
		}
		set
		{
			_lastDriverViewed = value;
		}
	}
	
	public bool OpenFromNotificationShowed
	{
		get
		{
			return _OpenFromNotificationShowed;
		}
		set
		{
			_OpenFromNotificationShowed = value;
		}
	}
	
	public bool getShowInvite()
	{
		return PlayerPrefs.GetInt("showInvite",0) == 1;
	}
	
	public void ShowInvite()
	{
		PlayerPrefs.SetInt("showInvite", 1);
	}
	
	public void SetChallengeModeXDeeplink()
	{
		PlayerPrefs.SetInt("challenge_mode_deeplink", 1);
	}
	
	public MenuTutorial.eTutorialState GetTutorialState()
	{
		return (MenuTutorial.eTutorialState)PlayerPrefs.GetInt("LastTutorialState", 0);
	}
	
	public void SetTutorialState(MenuTutorial.eTutorialState state)
	{
		PlayerPrefs.SetInt("LastTutorialState", (int)state);
	}
	
	public bool GetUiUserProfileShowed()
	{
		return PlayerPrefs.GetInt("UiUserProfileShowed", 0) == 1;
	}
	
	public void SetUiUserProfileShowed()
	{
		PlayerPrefs.SetInt("UiUserProfileShowed", 1);
	}
	
	public BikeConfiguration_like Bike
	{
		get
		{
			return _bike;
		}
	}	
	
	
	public TimeConfiguration Time
	{
		get
		{
			return _time;
		}
	}	
	
	public GPSConfiguration Gps
	{
		get
		{
			return _gps;
		}
	}
	
	public ScoresConfiguration Scores
	{
		get
		{
			return _scores;
		}
	}
 
 
	
	public GameModeConfiguration GameMode
	{
		get
		{
			return _gameMode;
		}
	}	
	
	public PushIapConfiguration Pushiap
	{
		get
		{
			return _pushiap;
		}
	}
	
	public PushRateConfiguration PushRate
	{
		get
		{
			return _pushRate;
		}
	}
	
	public WeatherConfiguration Weather
	{
		get
		{
			return _Weather;
		}
	}
	
}
 
/// <summary>
/// Holds string key/value pairs and converts them to and from a binary layout: an Int32 count
/// followed by each key and value as BinaryWriter length-prefixed strings.
/// </summary>
public class ConfigurationSerializer 
{
	Dictionary<string,string> m_configurationkeys = new Dictionary<string,string>();
	
	
	public ConfigurationSerializer() 
	{
	}
	
	public Dictionary<string,string> configurationkeys 
	{
		get { return m_configurationkeys; }
		set { m_configurationkeys = value; }
	}
	
	
	public byte[] SerializeToByteArray()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		
		writer.Write(configurationkeys.Count);
		
		foreach(KeyValuePair<string,string>e in configurationkeys)
		{
			writer.Write(e.Key);
			writer.Write(e.Value);
		}
		writer.Flush();
		writer.Close();
		return stream.ToArray();
	}
	
	public void DeserializeFromByteArray(byte[] buffer)
	{
		DeserializeFromByteArray(buffer, 0, buffer.Length);
	}
	
	/// <summary>
	/// Clears existing keys first, then reads exactly the stored number of pairs. A later duplicate
	/// key overwrites an earlier one through SetConfigurationKey. A truncated buffer makes the
	/// BinaryReader throw.
	/// </summary>
	public void DeserializeFromByteArray(byte[] buffer, int index, int count)
	{
		configurationkeys.Clear();
		
		MemoryStream stream = new MemoryStream(buffer, index, count);
		BinaryReader reader = new BinaryReader(stream);
		int len = reader.ReadInt32();
		
		for(int i=0;i<len;i++)
		{
			string key = reader.ReadString();
			string data = reader.ReadString();

			SetConfigurationKey(key,data);
		}
		reader.Close();
	}
	
	/// <summary>
	/// Uses the indexer rather than Add, so setting an existing key replaces its value instead of
	/// throwing.
	/// </summary>
	public virtual void SetConfigurationKey(string id, string data)
	{
		configurationkeys[id] = data;
	}
}
