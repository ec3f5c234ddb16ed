/*
 * A scene singleton that hands out prefabs and sprites. Some come from arrays set in the
 * inspector; bikes, drivers and GUIs are loaded from Resources on first request and cached in
 * lists, so later lookups reuse them. Sprite lookups lazily load a single SpriteLists prefab and
 * read its lists. UnloadAssets clears every cache and the sprite reference before asking Unity to
 * release unreferenced assets, so later calls reload from Resources.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PrefabsList : MonoBehaviour
{
    private static PrefabsList _instance;

    /// <summary>
    /// Lazily finds the first PrefabsList in the scene; if none exists the field stays null and the
    /// search repeats on every access.
    /// </summary>
    public static PrefabsList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PrefabsList>();
            }

            return _instance;
        }
    }

    private SpriteLists _spriteLists;

    [SerializeField]
    private GameObject[] _Roads;
    [SerializeField]
    private GameObject[] IACars;
    [SerializeField]
    private GameObject _DrunkDriver;
    [SerializeField]
    private GameObject CarNitroFlames;

    [SerializeField]
    private GameObject VelEffect;

    private List<GameObject> _guis = new List<GameObject>();

    private List<GameObject> _bikes = new List<GameObject>();
    private List<GameObject> _drivers = new List<GameObject>();

    [SerializeField]
    private string _flagsFolder = "Flags";

    public GameObject DrunkDriver { get { return _DrunkDriver; } }

    public GameObject[] getIACarsList() { return IACars; }
    /// <summary>
    /// Scans every entry without breaking, so when two cars share a type the later one wins;
    /// returns null when none matches.
    /// </summary>
    public GameObject getIACar(eIAcar type)
    {
        GameObject result = null;
        for (int i = 0; i < IACars.Length; i++)
        {
            if (IACars[i].GetComponent<IACarController>().Type == type)
            {
                result = IACars[i];
            }
        }

        return result;
    }


    /// <summary>
    /// Gathers the roads whose environment equals pType, then picks one uniformly; Random.Range
    /// excludes its int upper bound, so 3 matches give an index of 0 to 2. With no match,
    /// Range(0,0) returns 0 and indexing the empty list throws.
    /// </summary>
    public GameObject getRandomRoad(eRoadType pType)
    {
        List < RoadTypeEnvironment > road_env_List = new List <RoadTypeEnvironment>();

        foreach (GameObject road_env in _Roads)
        {
            RoadTypeEnvironment env = road_env.GetComponent<RoadTypeEnvironment>();
            if( env.getEnvironment() == pType ){
                road_env_List.Add( env );
            }
        }

        int rand = Random.Range(0,road_env_List.Count);

        return road_env_List[rand].gameObject;
    }

    public List<GameObject> getBikes()
    {
        // While the cache holds fewer than 18 bikes, requests indexes 0 through 17 cast to eBike;
        // getBike loads only the missing ones, so cached entries are not added twice.
        if (_bikes.Count < 18)
        {
            for (int i = 0; i < 18; i++)
            {
                getBike((eBike)i);
            }
        }

        return _bikes;
    }
    public GameObject getBike(eBike pType)
    {
        GameObject result = null;

        for (int i = 0; i < _bikes.Count; i++)
        {
            if (_bikes[i].GetComponent<CarController>().getCarType() == pType)
            {
                result = _bikes[i];
            }
        }

        // On a cache miss, loads "Bikes/Moto" followed by the enum name and caches the result.
        if (result == null)
        {
            result = (GameObject)Resources.Load("Bikes/Moto" + pType.ToString());
            _bikes.Add(result);
        }

        return result;
    }

    public List<GameObject> getDrivers()
    {
        // Same fill pattern as getBikes, covering indexes 0 through 31 cast to eDriver.
        if (_drivers.Count < 32)
        {
            for (int i = 0; i < 32; i++)
            {
                getDriver((eDriver)i);
            }
        }
                

        return _drivers;
    }
    public GameObject getDriver(eDriver pType)
    {
        GameObject result = null;
               
        for (int i = 0; i < _drivers.Count; i++)
        {
            if (_drivers[i].GetComponent<CarDriver>().DriverType == pType)
            {
                result = _drivers[i];
            }
        }

        if (result == null)
        {
            // On a cache miss, loads "Drivers/" followed by the enum name and caches it.
            result = (GameObject)Resources.Load("Drivers/" + pType.ToString());
            _drivers.Add(result);
        }

        return result;
    }

    public GameObject getVelocityEffect() { return VelEffect; }

    /// <summary>
    /// Matches cached GUIs by GameObject name; on a miss, loads "Ui/" + pName, and that asset's
    /// name is what later lookups compare against.
    /// </summary>
    public GameObject getGui(string pName)
    {
        GameObject result = null;

        for (int i = 0; i < _guis.Count; i++)
        {
            if (_guis[i].name == pName)
            {
                result = _guis[i];
            }
        }

        if (result == null)
        {
            result = (GameObject)Resources.Load("Ui/" + pName);
            _guis.Add(result);
        }

        return result;
    }

    /// <summary>
    /// Returns the first achievement sprite whose name equals pName, or null if none does.
    /// </summary>
    public Sprite GetAchievementImage(string pName)
    {
        if(_spriteLists == null)
        {
            _spriteLists = ((GameObject)Resources.Load("SpriteLists")).GetComponent<SpriteLists>();
        }

        foreach (Sprite image in _spriteLists.AchievementsImages)
        {
            if(image.name == pName)
            {
                return image;
            }
        }

        return null;
    }

    public List<sMotoImage> GetBikeIcons()
    {
        if (_spriteLists == null)
        {
            _spriteLists = ((GameObject)Resources.Load("SpriteLists")).GetComponent<SpriteLists>();
        }

        return _spriteLists.BikeIcons;
    }

    public List<sCharacterImage> GetCharacterIcons()
    {
        if (_spriteLists == null)
        {
            _spriteLists = ((GameObject)Resources.Load("SpriteLists")).GetComponent<SpriteLists>();
        }

        return _spriteLists.CharacterIcons;
    }

    /// <summary>
    /// Keeps the last matching icon rather than the first; returns null when no entry has this
    /// type.
    /// </summary>
    public Sprite GetBikeIcon(eBike type)
    {
        Sprite iconResult = null;
        foreach (sMotoImage iconInfo in GetBikeIcons())
        {
            if(iconInfo.type == type)
            {
                iconResult = iconInfo.image;
            }
        }

        return iconResult;
    }

    public Sprite GetCharacterIcon(eDriver type)
    {
        Sprite iconResult = null;
        foreach (sCharacterImage iconInfo in GetCharacterIcons())
        {
            if (iconInfo.type == type)
            {
                iconResult = iconInfo.image;
            }
        }

        return iconResult;
    }

    /// <summary>
    /// With the default folder, a code such as "fr" becomes "Flags/p_fr"; if that sprite is not
    /// found, "p_default" in the same folder is used instead.
    /// </summary>
    public Sprite GetCountryFlag(string countryCode)
    {
        Sprite result = ResourcesByPrefab.LoadSpriteByPrefab(_flagsFolder + "/p_" + countryCode);

        if(result == null)
        {
            result = ResourcesByPrefab.LoadSpriteByPrefab(_flagsFolder + "/p_default");
        }

        return result;
    }

    /// <summary>
    /// Dropping every cached reference first lets UnloadUnusedAssets free those prefabs and
    /// sprites.
    /// </summary>
    public void UnloadAssets()
    {
        for (int i = _guis.Count - 1; i >= 0; i--)
        {
            _guis.RemoveAt(i);
        }

        for (int i = _bikes.Count - 1; i >= 0; i--)
        {
            _bikes.RemoveAt(i);
        }

        for (int i = _drivers.Count - 1; i >= 0; i--)
        {
            _drivers.RemoveAt(i);
        }

        _spriteLists = null;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The callback runs synchronously once the music prefab is instantiated.
    /// </summary>
    public void LoadAssets( System.Action callback )
    {
        loadPrefab("MusicSource", true);

        callback();
    }

    /// <summary>
    /// A persistent instance is renamed to pName, which drops Unity's "(Clone)" suffix, and
    /// parented under Main. Otherwise it is destroyed, which Unity defers to the end of the frame.
    /// </summary>
    private GameObject loadPrefab(string pName, bool pPersist)
    {
        GameObject result = (GameObject)Instantiate(Resources.Load(pName));

        if (pPersist)
        {
            result.name = pName;
            result.transform.parent = FindObjectOfType<Main>().transform;
        }
        else
        {
            Destroy(result);
        }

        return result;
    }
}
