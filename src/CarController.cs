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
	[SerializeField] private float _mass = 200f;
	/// <summary>
	/// Deceleration in m/s² at full brake, times the brakes' upgrade factor.
	/// </summary>
	[SerializeField] private float _brakeDeceleration = 12f;
	[SerializeField] private float _drag = 0.4f;
	/// <summary>
	/// Sideways speed in m/s at full steering, times the handling's upgrade factor.
	/// </summary>
	[SerializeField] private float _steerSpeed = 5f;
	[SerializeField] private float _maxLean = 30f;
	[SerializeField] private float _roadHalfWidth = 4.6f;
	/// <summary>
	/// NitroForce while the nitro is held, and the seconds a full tank lasts.
	/// </summary>
	[SerializeField] private float _nitroPower = 0.2f;
	[SerializeField] private float _nitroSeconds = 3f;
	/// <summary>
	/// Share of its top speed the AI bike holds at each eIALevel; at the last it also uses nitro.
	/// </summary>
	[SerializeField] private float[] _iaSpeedFactors = new float[] { 0.75f, 0.85f, 0.93f, 1f };

	private Inputer _inputer = new Inputer();
	private Rigidbody _rigidbody;
	private float _velocity;
	private float _nitroTank;

	public Engine Engine { get { return _engine; } }

	public Handling Handling { get { return _handling; } }

	public BreakSystem BreakSystem { get { return _breakSystem; } }

	public Speedometer Speedometer { get { return _speedometer; } }

	public Collider Collider { get { return _collider; } }

	public Transform CameraFPSTarget { get { return _cameraFPSTarget; } }

	public eBikeCategory BikeCategory { get { return _bikeCategory; } }

	public bool Collided { get; private set; }

	public bool Finish { get; set; }

	/// <summary>
	/// The AI bike: it drives itself with its own input.
	/// </summary>
	public bool IA { get; set; }

	void Awake()
	{
		_engine.WheelRatio = _wheelRatio;
		_engine.currentGear = 0;
		_engine.RPM = _engine.minRPM;
		_nitroTank = _nitroSeconds * _nitro.upgradeFactor;
		_rigidbody = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Throttle pushes with the engine's force in the current gear until the last gear reaches its
	/// RPM limit; braking and drag slow the bike; a crashed or finished bike rolls to a stop.
	/// A bike rides only in a race: the garage's bikes are for show.
	/// </summary>
	void FixedUpdate()
	{
		if (Game.Instance == null)
			return;
		float dt = Time.fixedDeltaTime;
		if (IA)
			driveIA();
		bool riding = !Collided && !Finish;
		float vertical = riding ? _inputer.vertical : 0f;
		float horizontal = riding ? _inputer.horizontal : 0f;

		updateNitro(riding && _inputer.nitro, dt);

		_engine.RPM = Mathf.Max(_engine.CalcEngineRPM(_engine.currentGear, _velocity), _engine.minRPM);
		_engine.ShiftGears(_velocity);
		_engine.RPM = Mathf.Max(_engine.CalcEngineRPM(_engine.currentGear, _velocity), _engine.minRPM);

		float acceleration = -_drag - _velocity * _velocity * 0.0005f;
		if (vertical > 0f && _engine.RPM < _engine.maxRPM)
			acceleration += vertical * _engine.getInstantForce() / _mass;
		if (vertical < 0f)
			acceleration += vertical * _brakeDeceleration * _breakSystem.upgradeFactor;
		if (!riding)
			acceleration -= _brakeDeceleration * 0.5f;
		_velocity = Mathf.Max(0f, _velocity + acceleration * dt);

		// Steering needs some speed, so a standing bike does not slide sideways.
		float lateral = horizontal * _steerSpeed * _handling.upgradeFactor * Mathf.Clamp01(_velocity / 5f);
		float x = transform.position.x + lateral * dt;
		if (Mathf.Abs(x) > _roadHalfWidth)
		{
			x = Mathf.Sign(x) * _roadHalfWidth;
			lateral = 0f;
		}
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		transform.rotation = Quaternion.Euler(0f, 0f, -horizontal * _maxLean * Mathf.Clamp01(_velocity / 15f));

		// The rigidbody carries the bike along z by its velocity in the physics step.
		if (_rigidbody != null)
			_rigidbody.velocity = new Vector3(0f, 0f, _velocity);
		else
			transform.position += new Vector3(0f, 0f, _velocity * dt);

		_speedometer.KPH = _velocity * 3.6f;

		if (Game.Instance != null && Game.Instance.getPlayerBike() == gameObject)
			ScoresManager.Instance.UpdateRun(this, dt);
	}

	/// <summary>
	/// Throttle up to the race level's share of the top speed, in its lane, until the finish.
	/// </summary>
	void driveIA()
	{
		Game game = Game.Instance;
		if (transform.position.z >= game.Checkpoint.Position)
			Finish = true;
		float maxKPH = _engine.GetMaxKPH() * _iaSpeedFactors[(int)game._IARaceLevel];
		_inputer.SetAxis(_speedometer.KPH < maxKPH ? 1f : 0f, 0f);
		_inputer.SetNitro(game._IARaceLevel == eIALevel.extreme);
	}

	void updateNitro(bool pressed, float dt)
	{
		if (pressed && _nitroTank > 0f)
		{
			_nitroTank -= dt;
			_nitro.NitroForce = _nitroPower * _nitro.upgradeFactor;
		}
		else
		{
			_nitroTank = Mathf.Min(_nitroTank + dt * 0.1f, _nitroSeconds * _nitro.upgradeFactor);
			_nitro.NitroForce = 0f;
		}
		_engine.NitroFactor = _nitro.NitroForce;
	}

	/// <summary>
	/// Riding into a traffic car on the road (or a crossing car) crashes the bike; the pool's idle
	/// cars wait off the road and do not count.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		hit(other);
	}

	void OnCollisionEnter(Collision collision)
	{
		hit(collision.collider);
	}

	void hit(Collider other)
	{
		IACarController car = other.GetComponentInParent<IACarController>();
		if (other.gameObject.tag == "IACarCollider" && (car == null || car.getIsActive()) && !Finish)
		{
			Collided = true;
		}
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
