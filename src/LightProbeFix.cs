/*
 * Gives the listed mesh hierarchies one shared light probe anchor object, created in Awake under a
 * scene-wide "AnchorParents" holder, and keeps probe lighting off until the collider first enters
 * a trigger tagged "RoadLPFix". That first entry switches every renderer to blended probes. Each
 * entry then recomputes shadowOffset from the road's RoadLightProbeFix data and passes its light
 * flag to a parent CarLights_like. Once that first entry has happened, Update keeps the anchor at
 * the collider's bounds center plus shadowOffset. When Game.Instance exists and it is night, the
 * component destroys itself in Awake instead.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LightProbeFix : MonoBehaviour
{
	[SerializeField]
	private Transform[] _meshParents;

	private GameObject lightProbeAnchor;

	private GameObject anchorParents;

	private Vector3 initialCarPos;

	public Vector3 shadowOffset;

	/// <summary>
	/// Stays false until the first matching trigger entry, so Update leaves the anchor where Awake
	/// put it until then.
	/// </summary>
	private bool _initialized;

	private void OnDestroy()
	{
		// The anchor is parented under AnchorParents, not under this object, so it has to be
		// destroyed explicitly.
		Object.Destroy(lightProbeAnchor);
	}

	private void Initialize()
	{
		_initialized = false;
		// Looks the holder up by name, so every instance shares one holder object.
		anchorParents = GameObject.Find("AnchorParents");
		if (!anchorParents)
		{
			anchorParents = new GameObject();
			anchorParents.name = "AnchorParents";
			anchorParents.transform.position = Vector3.zero;
		}
		if (_meshParents == null || _meshParents.Length < 1)
		{
			_meshParents = new Transform[1];
			_meshParents[0] = transform;
		}
	}

	private void Update()
	{
		if (_initialized)
		{
			// Bounds center is read every frame, so the anchor follows the collider as it moves.
			lightProbeAnchor.transform.position = GetComponent<Collider>().bounds.center + shadowOffset;
		}
	}

	private void Awake()
	{
		// Destroying only the component skips all setup, leaving the renderers' probe settings
		// untouched.
		if (Game.Instance && WeatherController.Instance.GetNight())
		{
			Object.Destroy(this);
			return;
		}
		Initialize();
		if (lightProbeAnchor)
		{
			Object.Destroy(lightProbeAnchor);
		}
		lightProbeAnchor = new GameObject();
		lightProbeAnchor.name = _meshParents[0].name + " LightProbeAnchor";
		lightProbeAnchor.transform.position = GetComponent<Collider>().bounds.center;
		lightProbeAnchor.transform.parent = anchorParents.transform;
		foreach (Transform meshParent in _meshParents)
		{
			Renderer[] renderers = meshParent.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer renderer in renderers)
			{
				// Probes stay off until a road trigger is entered.
				renderer.lightProbeUsage = LightProbeUsage.Off;
				renderer.probeAnchor = lightProbeAnchor.transform;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (Game.Instance && !WeatherController.Instance.GetNight() && other.tag == "RoadLPFix")
		{
			if (!_initialized)
			{
				_initialized = true;
				foreach (Transform meshParent in _meshParents)
				{
					Renderer[] renderers = meshParent.GetComponentsInChildren<Renderer>(true);
					foreach (Renderer renderer in renderers)
					{
						renderer.lightProbeUsage = LightProbeUsage.BlendProbes;
						renderer.probeAnchor = lightProbeAnchor.transform;
					}
				}
			}
			// For z the center terms cancel, leaving the road offset minus the road's bounds
			// minimum z. For example, an offset z of 2 with a min z of 10 gives -8. The x value is
			// the center x plus the road offset x plus 1000.
			float x = GetComponent<Collider>().bounds.center.x + other.GetComponent<RoadLightProbeFix>().shadowOffset.x + 1000f;
			float y = GetComponent<Collider>().bounds.center.y;
			float z = -GetComponent<Collider>().bounds.center.z + other.GetComponent<RoadLightProbeFix>().shadowOffset.z + (GetComponent<Collider>().bounds.center.z - other.bounds.min.z);
			shadowOffset = new Vector3(x, 0f, z);
			// Read on every entry, so each road section can set the car lights again.
			bool turnLightsOn = other.GetComponent<RoadLightProbeFix>().TurnLightsOn;
			CarLights_like carLights = GetComponentInParent<CarLights_like>();
			if (carLights != null)
			{
				carLights.SwitchLightState(turnLightsOn);
			}
		}
	}
}
