/*
 * Fills the story-level panel from a StoryModeLevel. It hides the configurations panel, then
 * pushes the level's weather, night mode and game mode into the shared configuration. For race
 * levels it also sets the race mode to local ghost and requests the opponent ghost bikes. It then
 * writes distance, time and reward as text and turns on the icons whose value matches the level's
 * day or night, weather, opponent category and road type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMenuMap_Panel_StoryLevel : MonoBehaviour {

	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private UiMenuMap_Panel_Configurations _Panel_Configurations;
	[SerializeField] private Text _textDistanceMts;
	[SerializeField] private Text _textTime;
	[SerializeField] private Text _textReward;
	[SerializeField] private GameObject _weatherDay;
	[SerializeField] private GameObject _weatherNight;
	[SerializeField] private GameObject _weatherClear;
	[SerializeField] private GameObject _weatherSnow;
	[SerializeField] private GameObject _weatherFog;
	[SerializeField] private GameObject _weatherStorm;
	[SerializeField] private GameObject _difficultyLevel1;
	[SerializeField] private GameObject _difficultyLevel2;
	[SerializeField] private GameObject _difficultyLevel3;
	[SerializeField] private GameObject _imgBosque;
	[SerializeField] private GameObject _imgCiudad;
	[SerializeField] private GameObject _imgCampo;
	[SerializeField] private GameObject _imgCanyon;
	[SerializeField] private GameObject _imgTokio;
	// VARIABLES: ----------------------------------------------------

	// METHODS: ------------------------------------------------------
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	void Start()
	{
	}

	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{

	}

	public void SetValues(StoryModeLevel level)
	{
		_Panel_Configurations.Hide ();
		gameObject.SetActive (true);
		Configuration.Instance.Weather.setWeather (level.Weather, true, false, false);
		Configuration.Instance.Weather.setNightMode (level.Night, true, false, false);
		Configuration.Instance.GameMode.setGameMode (level.GameMode);
		// Only race levels touch the race mode and ghost bikes; other game modes leave the earlier
		// race mode as it was.
		if (level.GameMode == eGameMode.Race) {
			Configuration.Instance.GameMode.setRaceMode (eRaceMode.RaceGhostLocal);
			// Asks for as many ghost bikes as the level's opponent count, of its opponent
			// category, passing the level time along.
			Main.Instance.GhostBikeManager.GetGhostBikes (level.RaceOpponentsCount, level.RaceOpponentsCategory, level.Time);
		}

		_textDistanceMts.text = level.Distance.ToString ();
		_textTime.text = level.Time.ToString ();
		_textReward.text = level.Reward.ToString ();
		_weatherDay.SetActive (!level.Night);
		_weatherNight.SetActive (level.Night);
		// Each icon group is driven by equality checks, so a value with no matching icon leaves
		// every icon of that group hidden, while day and night always show exactly one.
		_weatherClear.SetActive (level.Weather == eWeather.cleared);
		_weatherFog.SetActive (level.Weather == eWeather.fog);
		_weatherSnow.SetActive (level.Weather == eWeather.snow);
		_weatherStorm.SetActive (level.Weather == eWeather.storm);
		_difficultyLevel1.SetActive (level.RaceOpponentsCategory == eBikeCategory.bronze);
		_difficultyLevel2.SetActive (level.RaceOpponentsCategory == eBikeCategory.silver);
		_difficultyLevel3.SetActive (level.RaceOpponentsCategory == eBikeCategory.gold);
		_imgBosque.SetActive (level.RoadType == eRoadType.bosque);
		_imgCampo.SetActive (level.RoadType == eRoadType.campo);
		_imgCanyon.SetActive (level.RoadType == eRoadType.canyon);
		_imgCiudad.SetActive (level.RoadType == eRoadType.ciudad);
		_imgTokio.SetActive (level.RoadType == eRoadType.tokio);
	}

	// AUXILIAR METHODS: ---------------------------------------------
}
