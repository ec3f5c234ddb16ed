using UnityEngine;

/// <summary>
/// A bike: engine, handling, brakes, nitro and speedometer, driven by its Inputer.
/// </summary>
public class CarController : MonoBehaviour
{
	[SerializeField] private eBike _carType;
	[SerializeField] private eBikeCategory _bikeCategory;
	[SerializeField] private Engine _engine;
	[SerializeField] private Handling _handling;
	[SerializeField] private BreakSystem _breakSystem;
	[SerializeField] private Nitro _nitro;
	[SerializeField] private Speedometer _speedometer;
	[SerializeField] private Collider _collider;
	[SerializeField] private Transform _cameraFPSTarget;

	/// <summary>
	/// Metres the wheel rolls in one turn.
	/// </summary>
	[SerializeField] private float _wheelRatio = 2f;

	private Inputer _inputer = new Inputer();

	public Engine Engine { get { return _engine; } }

	public Handling Handling { get { return _handling; } }

	public BreakSystem BreakSystem { get { return _breakSystem; } }

	public Speedometer Speedometer { get { return _speedometer; } }

	public Collider Collider { get { return _collider; } }

	public Transform CameraFPSTarget { get { return _cameraFPSTarget; } }

	public eBikeCategory BikeCategory { get { return _bikeCategory; } }

	public bool Collided { get; private set; }

	public bool Finish { get; set; }

	void Awake()
	{
		_engine.WheelRatio = _wheelRatio;
	}

	public eBike getCarType()
	{
		return _carType;
	}

	public Inputer getInputer()
	{
		return _inputer;
	}

	public Nitro getNitro()
	{
		return _nitro;
	}

	/// <summary>
	/// Top speed in km/h at the engine's upgrade level.
	/// </summary>
	public float getSpeedLevel()
	{
		return _engine.getLevel();
	}

	public float getMaxSpeedLevel()
	{
		return _engine.getMaxLevel();
	}

	public float getNextSpeedLevel()
	{
		return _engine.getNextLevel();
	}
}
