/*
 * Drives a scene's weather from a single component: it picks a weather kind and day or night, then
 * applies matching Unity render settings (fog colour, fog strength, skybox), particle objects,
 * material textures and camera effects. Init reads the weather and night flag from the game
 * configuration, swaps the day/night textures and calls one of the five set methods. Each set
 * method enables at most one effect object and stores that object's particle systems in particleS.
 * Update keeps the component's z position level with the player bike and, while frame rate stays
 * low, halves particle emission through ReduceWeather. ChangeWeather cycles to the next weather
 * kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeatherController : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter after its first lookup.
    /// </summary>
    private static WeatherController _instance;
    /// <summary>
    /// Lazily finds the first WeatherController in the scene and caches it; it stays null if the
    /// scene has none, so a later call searches again.
    /// </summary>
    public static WeatherController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WeatherController>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Set by Init and filled in from Game.Instance by Update if it is still null.
    /// </summary>
    private GameObject _PlayerBike;
    [Header("Cleared Config")]
    [SerializeField]
    Material _ClearedSkybox;
    [SerializeField]
    Material _ClearedNightSkybox;
    [SerializeField]
    FogMode _ClearedFogMode = FogMode.Linear;
    [SerializeField]
    Color _ClearedFogColor;
    [SerializeField]
    Color _ClearedNightFogColor;
    [SerializeField]
    float _ClearedFogValue;
    [SerializeField]
    float _ClearedNightFogValue;

    /// <summary>
    /// Chance, in percent, that a cleared daytime sky uses the sunset look instead; setCleared
    /// compares it against a roll from 0 to 99.
    /// </summary>
    [Header("Sunset Config")]
    [SerializeField]
    int _SunsetProbability = 30;
    [SerializeField]
    Material _SunsetSkybox;
    [SerializeField]
    Color _SunsetFogColor;
    [SerializeField]    
    float _SunsetFogValue;


    [Header("Fog Config")]
    [SerializeField]
    GameObject _Fog;
    [SerializeField]
    Material _FogSkybox;
    [SerializeField]
    Material _FogNightSkybox;
    [SerializeField]
    FogMode _FogFogMode = FogMode.Linear;
    [SerializeField]
    Color _FogFog;
    [SerializeField]
    Color _FogNightFog;
    [SerializeField]
    float _FogFogValue;
    [SerializeField]
    float _FogNightFogValue;

    [Header("Rain Config")]
    [SerializeField]
    GameObject _Rain;
    [SerializeField]
    Material _RainSkybox;
    [SerializeField]
    Material _RainNightSkybox;
    [SerializeField]
    FogMode _RainFogMode = FogMode.Linear;
    [SerializeField]
    Color _RainFog;
    [SerializeField]
    Color _RainNightFog;
    [SerializeField]
    float _RainFogValue;
    [SerializeField]
    float _RainNightFogValue;

    [Header("TStorm Config")]
    [SerializeField]
    GameObject _Tstorm;
    [SerializeField]
    Material _TStormSkybox;
    [SerializeField]
    Material _TStormNightSkybox;
    [SerializeField]
    FogMode _TStormFogMode = FogMode.Linear;
    [SerializeField]
    Color _TStormFog;
    [SerializeField]
    Color _TStormNightFog;
    [SerializeField]
    float _TStormFogValue;
    [SerializeField]
    float _TStormNightFogValue;

    [Header("Snow Config")]
    [SerializeField]
    GameObject _Snow;
    [SerializeField]
    Material _SnowSkybox;
    [SerializeField]
    Material _SnowNightSkybox;
    [SerializeField]
    FogMode _SnowFogMode = FogMode.Linear;
    [SerializeField]
    Color _SnowFog;
    [SerializeField]
    Color _SnowNightFog;
    [SerializeField]
    float _SnowFogValue;
    [SerializeField]
    float _SnowNightFogValue;


    
    [Header("Materials Config")]
    [SerializeField]
    Material _Transparencies;
    [SerializeField]
    Material _Woods;
    [SerializeField]
    Material _City;
    [SerializeField]
    Material _Road;
    [SerializeField]
    Material _RoadUrban;

    [SerializeField]
    Texture _TrsNormal;
    [SerializeField]
    Texture _TrsSnow;
    [SerializeField]
    Texture _WoodsNormal;
    [SerializeField]
    Texture _WoodsSnow;
    [SerializeField]
    Texture _CityNormal;
    [SerializeField]
    Texture _CitySnow;
    [SerializeField]
    Texture _RoadNormal;
    [SerializeField]
    Texture _RoadSnow;
    [SerializeField]
    Texture _RoadUrbanNormal;
    [SerializeField]
    Texture _RoadUrbanSnow;
    
    /// <summary>
    /// Each entry holds a material whose main texture Init switches between its day and night
    /// texture.
    /// </summary>
    [SerializeField]
    List<sDayNightMaterial> _dayNightMaterials;

    /// <summary>
    /// Accumulates frame time between frame rate checks in Update.
    /// </summary>
    private float _sampleTimer;

    /// <summary>
    /// A frame rate below this value, but above zero, counts as low and triggers one particle
    /// reduction.
    /// </summary>
    [SerializeField]
    float LowerFpsLimit = 30f;
    /// <summary>
    /// Cap on halvings per weather; at the default 8, emission can fall to 1/256 of its starting
    /// rate.
    /// </summary>
    [SerializeField]
    int maxParticlesReductions = 8;
	
	/// <summary>
	/// Counts halvings applied since the last ChangeWeather; Update stops checking frame rate once
	/// it reaches maxParticlesReductions.
	/// </summary>
	int particlesReductions;
    
    [SerializeField]
    CameraWeatherFX _cameraFX;

    /// <summary>
    /// Particle systems of the active effect object, which ReduceWeather throttles; null after
    /// setCleared, so nothing is reduced in clear weather.
    /// </summary>
    ParticleSystem[] particleS;

    private Material _SelectedSkybox;
    private Color _SelectedFog;
    private float _SelectedFogValue;

    /// <summary>
    /// The weather now applied; ChangeWeather steps through it as an integer from 0 to 4.
    /// </summary>
    private eWeather _weather;
    private bool _night;

    void Start()
    {
    }

    /// <summary>
    /// Must run before Update can do useful work, since it loads the weather and night flag and
    /// applies the first look; playerBike may be null, and Update then fetches it from
    /// Game.Instance.
    /// </summary>
    public void Init(GameObject playerBike)
    {
        bool bGhostPlayback = (Game.Instance.getGameMode() == eGameMode.Race && Game.Instance.getRaceMode() == eRaceMode.RaceGhostLocal);
        bool bFBGhostPlayback = (Game.Instance.getGameMode() == eGameMode.Race && Game.Instance.getRaceMode() == eRaceMode.RaceFBChallenge && Main.Instance.GhostBikeManager.PlayChallenge);
        bool bRandom = Configuration.Instance.Weather.GetWeatherRandomMode();
        
        // In random mode the configuration is first given the current weather and a false night
        // flag, with the ghost-playback and random flags, and only then are the values read back
        // below.
        if (bRandom)
        {            
            Configuration.Instance.Weather.setWeather(_weather, false, bGhostPlayback || bFBGhostPlayback, bRandom);
            Configuration.Instance.Weather.setNightMode(false, false, bGhostPlayback || bFBGhostPlayback, bRandom);
        }
        
        // Both reads pass the story-mode setting and whether a local or challenge ghost is being
        // replayed, so the configuration can choose the weather for those cases.
        _weather = Configuration.Instance.Weather.getWeather(Configuration.Instance.GameMode.GetStoryMode(),bGhostPlayback || bFBGhostPlayback, bRandom);
        _night = Configuration.Instance.Weather.getNightMode(Configuration.Instance.GameMode.GetStoryMode(),bGhostPlayback || bFBGhostPlayback, bRandom);
        

        // A starting fog mode; each set method called below replaces it with its configured mode.
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fog = true;

        _PlayerBike = playerBike;
        if (_PlayerBike != null)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, _PlayerBike.transform.position.z);
        }

        // Runs before the switch so day/night textures are in place whatever the weather; the
        // weather set methods change only the five separate terrain materials.
        foreach (sDayNightMaterial m in _dayNightMaterials)
        {
            if (_night == false)
            {
                m.material.mainTexture = m.dayTexture;
            }
            else
            {
                m.material.mainTexture = m.nightTexture;
            }
        }

        // A weather value matching none of these cases leaves the fog, skybox and effect objects
        // as they were.
        switch (_weather)
        {
            case eWeather.cleared:
                this.setCleared();
                break;
            case eWeather.storm:
                this.setStorm();
                break;
            case eWeather.fog:
                this.setFog();
                break;
            case eWeather.snow:
                this.setSnow();
                break;
            case eWeather.rain:
                this.setRain();
                break;
        }
    }

	/// <summary>
	/// Halves the emission rate of every stored particle system and then calls the camera effect's
	/// own reduction; it does nothing when particleS is null or empty.
	/// </summary>
	public void ReduceWeather()
	{		
        Debug.Log("reduce");
		if (particleS != null)
		{
			if(particleS.Length > 0)
			{
				foreach (ParticleSystem item in particleS)
				{
					ParticleSystem.EmissionModule em = item.emission;
					// Reads only the constant part of the rate; a system emitting at 40 per second
					// drops to 20, then 10 on the next call.
					float rate = em.rateOverTime.constant; 
					rate = rate * 0.5f;
					em.rateOverTime = rate;
				}
				// Uses the serialized _cameraFX reference, not the FindObjectOfType lookup the set
				// methods use.
				_cameraFX.ReduceWeather();
			}
		}
	}

	/// <summary>
	/// Moves to the next weather value and applies it; the reduction count is reset so frame-rate
	/// throttling can start again for the new effect.
	/// </summary>
	public void ChangeWeather()
	{
		particlesReductions = 0;
        int newWeather = (int)_weather;
        newWeather++;
        // Wraps after the fifth value, so 4 becomes 0 and the cycle repeats.
        if (newWeather > 4)
        {
            newWeather = 0;
        }
        _weather = (eWeather) newWeather;

        switch (_weather)
        {
            case eWeather.cleared:
                this.setCleared();
                break;
            case eWeather.storm:
                this.setStorm();
                break;
            case eWeather.fog:
                this.setFog();
                break;
            case eWeather.snow:
                this.setSnow();
                break;
            case eWeather.rain:
                this.setRain();
                break;
        }
	}
	
    /// <summary>
    /// Keeps the weather object's x and y, but copies the bike's z so the effects stay alongside
    /// the player along the track.
    /// </summary>
    void Update()
    {
        if (_PlayerBike != null)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, _PlayerBike.transform.position.z);
        }
        else
        {
			_PlayerBike = Game.Instance.getPlayerBike();
        }

        #region for removing rain and snow particles if fps drop

        // Checks frame rate about once a second until the reduction cap is reached.
        if (particlesReductions < maxParticlesReductions)
        {
            _sampleTimer += Time.deltaTime;
            if (_sampleTimer >= 1f)
            {
                // The timer resets only when a FramesPerSecond instance exists; without one the
                // timer keeps growing and the check repeats every frame until the instance
                // appears.
                if(FramesPerSecond.Instance)
                {
	                _sampleTimer = 0f;

	                // A reading of zero is ignored, so only a real low reading counts; for example
	                // 24 against a limit of 30 triggers a halving.
	                if (FramesPerSecond.Instance.LastFps < LowerFpsLimit && FramesPerSecond.Instance.LastFps > 0)
	                {
						particlesReductions++;
						ReduceWeather();
	                }
                }
            }        
        }

        #endregion
    }
    /// <summary>
    /// Enables only the snow object, applies the snow fog and skybox for day or night, and switches
    /// the five terrain materials to their snow textures.
    /// </summary>
    public void setSnow()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(true);
        _Fog.SetActive(false);

        if (_night == false)
        {
            RenderSettings.fogColor = _SnowFog;
            // The same value goes to density and end distance, so it works for both exponential
            // fog, which uses density, and linear fog, which uses end distance.
            RenderSettings.fogDensity = _SnowFogValue;
            RenderSettings.fogEndDistance = _SnowFogValue;
            RenderSettings.skybox = _SnowSkybox;
        }
        else
        {
            RenderSettings.fogColor = _SnowNightFog;
            RenderSettings.fogDensity = _SnowNightFogValue;
            RenderSettings.fogEndDistance = _SnowNightFogValue;
            RenderSettings.skybox = _SnowNightSkybox;
        }
        RenderSettings.fogMode = _SnowFogMode;
        // With linear fog, this start distance of 20 and the end distance set above bound the fog
        // band.
        RenderSettings.fogStartDistance = 20f;

        // These are shared material assets, so every object using them takes on the snow textures
        // until a non-snow weather restores the normal ones.
        _Transparencies.mainTexture = _TrsSnow;
        _Woods.mainTexture = _WoodsSnow;
        _City.mainTexture = _CitySnow;
        _Road.mainTexture = _RoadSnow;
        _RoadUrban.mainTexture = _RoadUrbanSnow;

        // Collected again on every weather change so ReduceWeather acts on the new effect's
        // systems.
        particleS = _Snow.GetComponentsInChildren<ParticleSystem>();
        
        // Searched for on each call; when no CameraWeatherFX exists, the camera effects are simply
        // skipped.
        CameraWeatherFX cameraWeatherFx = FindObjectOfType<CameraWeatherFX>();

        if (cameraWeatherFx != null)
        {
            cameraWeatherFx.SetWeather(false, false, true);
        }
    }

    /// <summary>
    /// Same steps as setSnow but with the rain object, rain fog and skybox, and the normal terrain
    /// textures.
    /// </summary>
    public void setRain()
    {
        _Rain.SetActive(true);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(false);

        if (_night == false)
        {
            RenderSettings.fogColor = _RainFog;
            RenderSettings.fogDensity = _RainFogValue;
            RenderSettings.fogEndDistance = _RainFogValue;
            RenderSettings.skybox = _RainSkybox;
        }
        else
        {
            RenderSettings.fogColor = _RainNightFog;
            RenderSettings.fogDensity = _RainNightFogValue;
            RenderSettings.fogEndDistance = _RainNightFogValue;
            RenderSettings.skybox = _RainNightSkybox;
        }
        RenderSettings.fogMode = _RainFogMode;
        RenderSettings.fogStartDistance = 20f;

        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Rain.GetComponentsInChildren<ParticleSystem>();
        
        CameraWeatherFX cameraWeatherFx = FindObjectOfType<CameraWeatherFX>();

        if (cameraWeatherFx != null)
        {
            cameraWeatherFx.SetWeather(true, false, true);
        }
    }
    /// <summary>
    /// Disables all effect objects, restores normal textures and clears particleS; at night it
    /// always uses the night sky, while by day it picks the sunset or plain cleared look.
    /// </summary>
    public void setCleared()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(false);

        if (_night == false)
        {            
            // Range with integer bounds gives 0 to 99, so a roll under _SunsetProbability (for
            // example 29 with the default 30) selects sunset, and 30 or more selects the plain
            // cleared sky.
            int sunsetProb = UnityEngine.Random.Range(0, 100);

            if (sunsetProb >= _SunsetProbability)
            {
                RenderSettings.fogColor = _ClearedFogColor;
                RenderSettings.fogDensity = _ClearedFogValue;
                RenderSettings.fogEndDistance = _ClearedFogValue;
                RenderSettings.skybox = _ClearedSkybox;
            }
            else
            {
                RenderSettings.fogColor = _SunsetFogColor;
                RenderSettings.fogDensity = _SunsetFogValue;
                RenderSettings.fogEndDistance = _SunsetFogValue;
                RenderSettings.skybox = _SunsetSkybox;
            }
        }
        else
        {
            RenderSettings.fogColor = _ClearedNightFogColor;
            RenderSettings.fogDensity = _ClearedNightFogValue;
            RenderSettings.fogEndDistance = _ClearedNightFogValue;
            RenderSettings.skybox = _ClearedNightSkybox;
        }
        RenderSettings.fogMode = _ClearedFogMode;
        RenderSettings.fogStartDistance = 20f;

        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = null;

        CameraWeatherFX cameraWeatherFx = FindObjectOfType<CameraWeatherFX>();

        if (cameraWeatherFx != null)
        {
            cameraWeatherFx.SetWeather(false, false, false);
        }
    }
    /// <summary>
    /// Same steps as setRain but with the thunderstorm object, its fog and skybox; it passes true
    /// for all three camera flags.
    /// </summary>
    public void setStorm()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(true);
        _Snow.SetActive(false);
        _Fog.SetActive(false);

        if (_night == false)
        {
            RenderSettings.fogColor = _TStormFog;
            RenderSettings.fogDensity = _TStormFogValue;
            RenderSettings.fogEndDistance = _TStormFogValue;
            RenderSettings.skybox = _TStormSkybox;
        }
        else
        {
            RenderSettings.fogColor = _TStormNightFog;
            RenderSettings.fogDensity = _TStormNightFogValue;
            RenderSettings.fogEndDistance = _TStormNightFogValue;
            RenderSettings.skybox = _TStormNightSkybox;
        }
        RenderSettings.fogMode = _TStormFogMode;
        RenderSettings.fogStartDistance = 20f;

        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Tstorm.GetComponentsInChildren<ParticleSystem>();
        
        CameraWeatherFX cameraWeatherFx = FindObjectOfType<CameraWeatherFX>();

        if (cameraWeatherFx != null)
        {
            cameraWeatherFx.SetWeather(true, true, true);
        }
    }
    /// <summary>
    /// Enables the fog object, applies its fog colour, strength and skybox, and restores the normal
    /// textures.
    /// </summary>
    public void setFog()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(true);

        if (_night == false)
        {
            RenderSettings.fogColor = _FogFog;
            RenderSettings.fogDensity = _FogFogValue;
            RenderSettings.fogEndDistance = _FogFogValue;
            RenderSettings.skybox = _FogSkybox;
        }
        else
        {
            RenderSettings.fogColor = _FogNightFog;
            RenderSettings.fogDensity = _FogNightFogValue;
            RenderSettings.fogEndDistance = _FogNightFogValue;
            RenderSettings.skybox = _FogNightSkybox;
        }
        RenderSettings.fogMode = _FogFogMode;

        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Fog.GetComponentsInChildren<ParticleSystem>();

        CameraWeatherFX cameraWeatherFx = FindObjectOfType<CameraWeatherFX>();

        if (cameraWeatherFx != null)
        {
            cameraWeatherFx.SetWeather(false, false, true);
        }
    }

    /// <summary>
    /// Resets the shared materials and render settings to the cleared look when this object goes
    /// away; by day that includes a new sunset roll.
    /// </summary>
    void OnDestroy()
    {
        this.setCleared();
    }

    public eWeather GetWeather()
    {
        return _weather;
    }

    public bool GetNight()
    {
        return _night;
    }

    /// <summary>
    /// Serializable so the list of these entries can be edited in the inspector; each entry pairs
    /// one material with the texture it shows by day and at night.
    /// </summary>
    [ Serializable]
    private struct sDayNightMaterial
    {
        public Material material;
        public Texture dayTexture;
        public Texture nightTexture;
    }
}
