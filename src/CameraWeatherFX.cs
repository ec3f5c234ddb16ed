using UnityEngine;

public class CameraWeatherFX : MonoBehaviour
{

    [Header("Weather Config")]
    [SerializeField]
    private GameObject _weatherRain;
    [SerializeField]
    private GameObject _weatherThunder;
    [SerializeField]
    private GameObject _weatherFocus;
	private ParticleSystem[] particleS;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetWeather(bool rain, bool thunder, bool focus)
    {
        _weatherRain.SetActive(rain);
        _weatherThunder.SetActive(thunder);
        _weatherFocus.SetActive(focus);
    }

    public void ReduceWeather()
    {
        if (particleS == null)
        {
            // The list is gathered on the first call only, so particle systems added later are not
            // reduced. Inactive weather objects are included, so one switched on later is reduced too.
            particleS = GetComponentsInChildren<ParticleSystem>(true);
        }

        foreach (ParticleSystem particle in particleS)
        {
            ParticleSystem.EmissionModule emission = particle.emission;

			// Each call compounds: a rate of 100 becomes 75, then 56.25.
			float rate = emission.rateOverTime.constant * 0.75f;
			emission.rateOverTime = rate;
        }
    }
}
