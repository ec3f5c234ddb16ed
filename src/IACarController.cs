/*
 * Drives one AI traffic car in one of two modes chosen by SetMultiLaneActions. In multi-lane mode,
 * Update steers the car toward a target x inside its lane and eases its speed toward a target that
 * setForward sets. It also brakes when raycasts find a car or the motorcycle ahead, and a
 * coroutine may switch lanes every 13 seconds. In single-lane mode the car is placed each frame
 * from its start point, its target speed and the game timer. Init resets the car for reuse and
 * fills the lane table, game mode and collider reference that setNumeroCarril, setPosition and the
 * raycasts read, so it must run first. Collision calls switch the car to braking, hazard lights
 * and horn, and each frame the lights take one-frame flags from MultiLaneActions.
 */
using UnityEngine;
using System.Collections;

public class IACarController: MonoBehaviour {

    /// <summary>
    /// Added to every lane centre in Init, and also used in MultiLaneActions as the distance from
    /// the target x within which setVelocity runs.
    /// </summary>
    private float _centroCarril=1.25f;

    [SerializeField]
    private LayerMask m_mask;

    [SerializeField]
    private eIAcar _type;

    [SerializeField]
    private GameObject[] _wheels;

    [SerializeField]
    private IACarLight _lights;
    [SerializeField]
    private bool _isDrunkDriver;
    [SerializeField]
    private float _targetVelocityMS;
    [SerializeField]
    private bool _CambiaCarril=true;

    /// <summary>
    /// Picks the Update branch; only SetMultiLaneActions changes it and Init does not reset it.
    /// </summary>
    private bool _multiLaneActions;

    [SerializeField]
    private bool debug=false;

    /// <summary>
    /// Lane index 0..3 into _PosicionCarriles; any other value throws when the table is indexed.
    /// </summary>
    private int _numeroCarril;

    private float[] _PosicionCarriles;

    /// <summary>
    /// Offset added to the lane x in setNumeroCarril and calcularNuevoCarril, so it must be set
    /// before setNumeroCarril to take effect.
    /// </summary>
    private float _randomLaneDisplacement;

    private bool _cambioCarrilAutomatico;
    /// <summary>
    /// Enumerator of the running lane-change coroutine, kept so it can be stopped.
    /// </summary>
    private IEnumerator _cambioCarrilRoutine;

    /// <summary>
    /// True when the car travels toward +z; it picks the ray directions, the facing and the
    /// collided braking rate.
    /// </summary>
    private bool _forward;

    private bool _isActive;
    /// <summary>
    /// While set, MultiLaneActions only brakes and sounds hazards and horn.
    /// </summary>
    private bool _colision;
    private bool _playerCarCollision;
    private float _hornTimer;

    /// <summary>
    /// World x the car steers toward in MultiLaneMove.
    /// </summary>
    private float _targetPosX;

    private float _velocity;

    /// <summary>
    /// Position at the end of the previous WheelAlign, used for wheel spin and as the base of the
    /// explosion point.
    /// </summary>
    private Vector3 _lastPos;

    /// <summary>
    /// Base that CalculatePosition moves along z in single-lane mode.
    /// </summary>
    private Vector3 _initialPosition;

    private bool _explosiveColision;

    private Game _game;

    private eGameMode _gameMode;

    private GameObject _playerCar;
    private IADrunkDriver _drunkDriver;

    private IACarCollider _IACarCollider;

    /// <summary>
    /// Swaps the player reference without a reset; a drunk driver also re-inits its IADrunkDriver,
    /// which must sit on the same GameObject.
    /// </summary>
    public void SetPlayer(GameObject player)
    {
        _playerCar = player;
        if (_isDrunkDriver)
        {
            _drunkDriver = GetComponent<IADrunkDriver>();
            _drunkDriver.Init(player);
        }
    }

    public void Init(GameObject player)
    {
        // Removes any Rigidbody left by SetExplosiveCollision so the car is again moved only
        // through its transform.
        Destroy(gameObject.GetComponent<Rigidbody>());
        _game = Game.Instance;
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(0f, 0f, 0f);
        _playerCarCollision = false;
        _explosiveColision = false;
        _colision = false;
        _isActive = false;
        _velocity = 0f;
        _numeroCarril = 0;
        _targetVelocityMS = 0f;
        _forward = false;
        _cambioCarrilAutomatico = false;
        _lights.InitLights();

        // Worked values: c=0 gives 2.5*-2+1.25 = -3.75, then -1.25, 1.25 and 3.75, so the four
        // lanes are 2.5 apart and centred on x=0.
        _PosicionCarriles = new float[4];
        for (int c = 0; c < 4; c++)
        {
            _PosicionCarriles[c] = 2.5f * (-2 + c)+_centroCarril;
        }
        _gameMode = Configuration.Instance.GameMode.getGameMode();
        _playerCar = player;

        if (_isDrunkDriver)
        {
            _drunkDriver = GetComponent<IADrunkDriver>();
            _drunkDriver.Init(player);
        }

        // setCollision hides the shadow, so a reused car turns it back on here.
        GetComponentInChildren<CarShadowController>().SetActive(true);
	_IACarCollider = GetComponentInChildren<IACarCollider> ();
	// Raycasts use this collider both for its size and to skip hits on the car itself.
	_IACarCollider.Init ();

    }

	/// <summary>
	/// The multi-lane branch moves the car only while it is active and not exploded; after an
	/// explosion the Rigidbody moves it and WheelAlign still spins the wheels. The single-lane
	/// branch ignores _isActive.
	/// </summary>
	private void Update () {
        if (_multiLaneActions)
        {
            updateEngineSound();
            if (_isActive)
            {
                if (!_explosiveColision)
                {
                    if (IsDrunkDriver)
                    {
                        _drunkDriver.Move();
                    }
                    else
                    {
                        MultiLaneActions();
                    }
                }
                WheelAlign();
            }
        }
        else
        {
            SingleLaneMove(Time.deltaTime);
            WheelAlign();
        }
    }

    /// <summary>
    /// Acts only while the AudioSource is disabled. It enables it when the car is active and within
    /// maxDistance of the player along z, and once enabled this method never turns it off.
    /// </summary>
    public void updateEngineSound()
    {
        if (!GetComponent<AudioSource>().enabled)
        {
            GetComponent<AudioSource>().volume = 0.1f;
            if (Mathf.Abs(transform.position.z - _playerCar.transform.position.z) < GetComponent<AudioSource>().maxDistance)
            {
                GetComponent<AudioSource>().enabled = true && _isActive;
            }
            else
            {
                GetComponent<AudioSource>().enabled = false;
            }
        }
    }

    private void WheelAlign()
    {
        // The wheels turn 360 degrees per 4 units travelled; a 0.1 unit move gives 360*0.1*0.25 =
        // 9 degrees.
        float spinAngle = 360f * Vector3.Distance(transform.position, _lastPos) * 0.25f;
        for (int c = 0; c < _wheels.Length; c++)
        {
            _wheels[c].transform.Rotate(Vector3.left, spinAngle);
        }
        _lastPos = transform.position;
    }

    /// <summary>
    /// Called every frame while collided. The timer adds frame time and the horn plays once it
    /// passes 15 s; setCollision starts it at 0.5, so the first horn comes about 14.5 s later.
    /// </summary>
    private void Horn()
    {
        _hornTimer += Time.deltaTime;
        if (_hornTimer > 15f)
        {
            GetComponent<AudioSource>().volume = 0.1f;
            if (GetComponent<AudioSource>().enabled)
            {
                GetComponent<AudioSource>().PlayOneShot(SoundManager.Instance.BikeSoundController.IACarHornSound);
            }
            _hornTimer = 0f;
        }
    }

    /// <summary>
    /// Per-frame multi-lane logic. Flags set on _lights here last only until UpdateLights clears
    /// them at the end of this method.
    /// </summary>
    private void MultiLaneActions()
    {
        if (!_colision)
        {
            float distanceToTarget = Mathf.Abs(gameObject.transform.position.x - _targetPosX);
            if (distanceToTarget > 0.01f)
            {
                _lights.TurnEnabled = true;
                // Within 1.25 of the target, setVelocity runs every frame until the car is within
                // 0.01, so the random part of the target speed is drawn again each of those
                // frames.
                if (distanceToTarget < _centroCarril)
                {
                    setVelocity();
                }
            }
            if (detectForwardCars())
            {
                reduceVelocity(Time.deltaTime);
                _lights.BrakeEnabled = true;
            }
            else
            {
                // Closes the gap to the target by a fraction deltaTime each frame. At 60 fps,
                // going from 0 toward 20 m/s, the first step adds about 0.33.
                _velocity += (_targetVelocityMS - _velocity) * Time.deltaTime;
            }
        }
        else
        {
            // Mathf.Lerp clamps its factor to 1, so with the factor of 100 a non-forward car stops
            // outright once a frame lasts 0.01 s or more.
            if (_forward)
            {
                reduceVelocity(Time.deltaTime);
            }
            else
            {
                reduceVelocity(Time.deltaTime * 100f);
            }
            _lights.BrakeEnabled = true;
            _lights.EmergencyEnabled = true;
            Horn();
        }
        // True when the car is right of its target, which lights the left turn signal.
        _lights.UpdateLights(gameObject.transform.position.x > _targetPosX);
        MultiLaneMove(Time.deltaTime);
    }
    private void MultiLaneMove(float deltaTime){
		Quaternion targetRotation;
        // More than 1 unit off target, a temporary object 4 units ahead in the travel direction at
        // the target x gives, through LookAt, the heading to slerp toward. The car's rotation is
        // restored straight after.
        if (Mathf.Abs(transform.position.x - _targetPosX) > 1)
        {
            GameObject lookTarget = new GameObject();
            if (_forward)
            {
                lookTarget.transform.position = new Vector3(_targetPosX, transform.position.y, transform.position.z + 4f);
            }
            else
            {
                lookTarget.transform.position = new Vector3(_targetPosX, transform.position.y, transform.position.z - 4f);
            }
            Quaternion rotation = transform.rotation;
            transform.LookAt(lookTarget.transform);
            targetRotation = transform.rotation;
            transform.rotation = rotation;
            Destroy(lookTarget);
        }
        else if (_forward)
        {
            targetRotation = Quaternion.identity;
        }
        else
        {
            // This quaternion is a 180 degree turn about y, facing -z.
            targetRotation = new Quaternion(0f, 1f, 0f, 0f);
        }
        // 2.777778 m/s is 10 km/h. Steering and lateral shift run at full rate from that speed up
        // and scale down below it, so 1.39 m/s gives 0.5 and a stopped car neither turns nor
        // shifts.
        float speedFactor = Mathf.Clamp(Mathf.Abs(_velocity) / 2.777778f, 0f, 1f);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, deltaTime * speedFactor);
        // The step is proportional to the remaining gap, so the approach slows as it nears; a 2.5
        // gap with dt 0.02 and factor 1 moves 0.05.
        float lateralStep = (_targetPosX - transform.position.x) * deltaTime * speedFactor;
        transform.position = new Vector3(transform.position.x + lateralStep, transform.position.y, transform.position.z + _velocity * deltaTime);
    }

    private void SingleLaneMove(float deltaTime)
    {
        transform.position = CalculatePosition();
    }

    /// <summary>
    /// Uses the target speed, not _velocity. Start z 100, speed 20 m/s and timer 3 give z = 160,
    /// and x stays at the start x.
    /// </summary>
    public Vector3 CalculatePosition()
    {
        Vector3 tmpPosition = _initialPosition;
        tmpPosition.z = _initialPosition.z + _targetVelocityMS * _game.Timer;
        tmpPosition.x = _initialPosition.x;

        return tmpPosition;
    }

    private void reduceVelocity(float dt)
    {
        _velocity = Mathf.Lerp(_velocity, 0f, dt);
    }

    /// <summary>
    /// In TwoWay mode, non-drunk cars in lanes 0 and 1 drive against traffic; a drunk driver always
    /// drives forward.
    /// </summary>
    public void setVelocity()
    {
        if (!_isDrunkDriver)
        {
            if (_gameMode == eGameMode.TwoWay && _numeroCarril < 2)
            {
                setForward(false);
            }
            else
            {
                setForward(true);
            }
        }
        else
        {
            setForward(true);
        }
    }

    public void setForward(bool pValue)
    {
        _forward = pValue;
        // The player object must carry a CarController.
        float maxKPH = _playerCar.GetComponent<CarController>().Engine.GetMaxKPH();
        float targetVelocityKPH;
        if (_multiLaneActions)
        {
			// Sixty percent of the player's top speed plus or minus a sixth of it, clamped to
			// 40..150 km/h. A top speed of 200 gives 120 +/- 33.3, and anything above 150 is cut
			// to 150.
			targetVelocityKPH = Mathf.Clamp(maxKPH * 0.6f + UnityEngine.Random.Range(-maxKPH / 6f, maxKPH / 6f), 40F, 150F);
        }
		else
		{
			// Single-lane speed comes per lane from an IACarVelocities found in the scene, with
			// the category fixed to bronze.
			eBikeCategory playerCategory = eBikeCategory.bronze;
			targetVelocityKPH = GameObject.FindObjectOfType<IACarVelocities>().GetLaneVelocitiesKPH(_numeroCarril, playerCategory);
		}
		// 0.2777778 is 1/3.6, km/h to m/s; 120 km/h becomes 33.3 m/s.
		_targetVelocityMS = targetVelocityKPH * 0.2777778f;
		if (debug)
		{
			Debug.Log("targetVelocityKPH " + targetVelocityKPH + " _numeroCarril" + _numeroCarril + " playerSpeed * 0.6f " + maxKPH * 0.6f);
			Debug.Log("_targetVelocity " + _targetVelocityMS);
			Debug.Log("KPHtoMS " + 0.2777778f);
		}
        if (!_isDrunkDriver && _gameMode == eGameMode.TwoWay)
        {
            if (!_forward)
            {
				// Oncoming cars go at half speed with a negative sign, so 120 km/h becomes -16.7
				// m/s, and they face -z.
				_targetVelocityMS = -targetVelocityKPH * 0.2777778f * 0.5f;
                transform.rotation = new Quaternion(0f, 1f, 0f, 0f);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }
    }

    public bool getForward()
    {
        return _forward;
    }

    public bool getIsActive()
    {
        return _isActive;
    }

    /// <summary>
    /// Deactivating moves the car to the origin and runs Init, which also zeroes speed, lane and
    /// collision state.
    /// </summary>
    public void setIsActive(bool pValue)
    {
        _isActive = pValue;
        if (!pValue)
        {
            gameObject.transform.position = new Vector3(0f, 0f, 0f);
            Init(_playerCar);
        }
    }

    public void setPosition(Vector3 pPosition)
    {
        if (_gameMode == eGameMode.TwoWay)
        {
            if (!_isDrunkDriver)
            {
                // Only x values below lane 2 face backward, which matches lanes 0 and 1 in
                // setVelocity. The stored start position feeds CalculatePosition.
                if (pPosition.x < _PosicionCarriles[2])
                {
                    transform.rotation = new Quaternion(0f, 1f, 0f, 0f);
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                }
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }
        transform.position = pPosition;
        _initialPosition = pPosition;
    }

    public void setLaneDisplacement(float displacement){
        _randomLaneDisplacement = displacement;
    }

    /// <summary>
    /// Sets both the steering target and the single-lane start x, so it should follow setPosition,
    /// which overwrites _initialPosition.
    /// </summary>
    public void setNumeroCarril(int pCarril)
    {
        _numeroCarril = pCarril;
        _targetPosX = _PosicionCarriles[_numeroCarril] + _randomLaneDisplacement;
        _initialPosition.x = _targetPosX;
    }

    /// <summary>
    /// Only non-drunk multi-lane cars with _CambiaCarril get the lane-change coroutine.
    /// </summary>
    public void setCambioCarrilAutomatico()
    {
        if(_CambiaCarril)
        {
            if (!IsDrunkDriver && _multiLaneActions)
            {
                if (_cambioCarrilRoutine != null)
                {
                    // The running enumerator is stopped, also after a recycle, so only one
                    // coroutine changes lanes.
                    StopCoroutine(_cambioCarrilRoutine);
                }
                _cambioCarrilAutomatico = true;
                _cambioCarrilRoutine = iCambiarCarrilAutomatico();
                StartCoroutine(_cambioCarrilRoutine);
            }
        }
    }

    /// <summary>
    /// Every 13 s, Random.Range(0, 2) yields 0 or 1, so there is a 50% chance of a lane change.
    /// Init clears the flag, which ends the loop at its next wake-up.
    /// </summary>
    private IEnumerator iCambiarCarrilAutomatico()
    {
        while (_cambioCarrilAutomatico)
        {
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                calcularNuevoCarril();
            }
            yield return new WaitForSeconds(13f);
        }
        yield break;
    }

    private void calcularNuevoCarril()
    {
        // Lanes are paired 0 with 1 and 2 with 3, so a car never crosses between lanes 1 and 2.
        // Moving to a higher index checks the right diagonal and moving lower checks the left. The
        // target x is recomputed even if the lane is unchanged.
        switch (_numeroCarril)
        {
            case 0:
                if (!detectFrontRightCars())
                {
                    _numeroCarril++;
                }
                break;
            case 1:
                if (!detectFrontLeftCars())
                {
                    _numeroCarril--;
                }
                break;
            case 2:
                if (!detectFrontRightCars())
                {
                    _numeroCarril++;
                }
                break;
            case 3:
                if (!detectFrontLeftCars())
                {
                    _numeroCarril--;
                }
                break;
        }
        _targetPosX = _PosicionCarriles[_numeroCarril] + _randomLaneDisplacement;
    }

    /// <summary>
    /// True if either ray hits another car ahead in the travel direction, or hits any MotoCollider.
    /// The car's own collider is skipped.
    /// </summary>
    private bool detectForwardCars()
    {
        bool value = false;
        Vector3 origin = gameObject.transform.position;
		if(_forward)
		{
			// The origin shifts half the collider length, toward -z for forward cars and +z for
			// the others; the second ray reuses this z.
			origin.z -= _IACarCollider.GetSize().z * 0.5f;
		}
		else
		{
			origin.z += _IACarCollider.GetSize().z * 0.5f;
		}

        // First test: a vertical ray from y=4 down to the ground at the shifted point.
        Vector3 direction = Vector3.down;
        float length = 4f;
        origin.y = 4f;
        Debug.DrawRay(origin, direction * length, Color.green);
        RaycastHit[] hits = Physics.RaycastAll(origin, direction, length, m_mask);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != _IACarCollider.gameObject)
            {
                if (hit.collider.gameObject.tag == "IACarCollider")
                {
                    if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
                    {
                        value = true;
                    }
                }
                else if (hit.collider.gameObject.tag == "MotoCollider")
                {
                    value = true;
                }
            }
        }
        // Second test: a horizontal ray at y=0.5 along the travel direction, 30 units for forward
        // cars and 60 for oncoming ones.
        if (_forward)
        {
            direction = Vector3.forward;
            length = 30f;
       }
       else
       {
           direction = Vector3.back;
           length = 60f;
       }
       origin.y = 0.5f;
       Debug.DrawRay(origin, direction * length, Color.green);
       hits = Physics.RaycastAll(origin, direction, length, m_mask);

       foreach (RaycastHit hit in hits)
       {
           if (hit.collider.gameObject != _IACarCollider.gameObject)
           {
               if (hit.collider.gameObject.tag == "IACarCollider")
               {
                   if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
                   {
                       value = true;
                   }
               }
               else if (hit.collider.gameObject.tag == "MotoCollider")
               {
                   value = true;
               }
           }
       }
        return value;
    }

    private bool detectFrontLeftCars()
    {
        bool value = false;
        Vector3 origin = gameObject.transform.position;
		if(_forward)
		{
			origin.z += _IACarCollider.GetSize().z * 0.6f;
		}
		else
		{
			origin.z -= _IACarCollider.GetSize().z * 0.6f;
		}

        // Diagonal ray of length 3 from just past the front bumper toward the lane to the left
        // of the road (lower x), whichever way the car faces.
        Vector3 direction = transform.forward - Vector3.right;
        float length = 3f;
        RaycastHit[] hits = Physics.RaycastAll(origin, direction, length, m_mask);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != _IACarCollider.gameObject)
            {
                if (hit.collider.gameObject.tag == "IACarCollider")
                {
                    if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
                    {
                        value = true;
                    }
                }
                else if (hit.collider.gameObject.tag == "MotoCollider")
                {
                    value = true;
                }
            }
        }

        return value;
    }

    private bool detectFrontRightCars()
    {
        bool value = false;
        Vector3 origin = gameObject.transform.position;
		if(_forward)
		{
			origin.z += _IACarCollider.GetSize().z * 0.6f;
		}
		else
		{
			origin.z -= _IACarCollider.GetSize().z * 0.6f;
		}
		// The world +x term makes this ray lean right in world terms whichever way the car faces.
		// It is 3 units long from just past the bumper.
		Vector3 direction = transform.forward + Vector3.right;
        float length = 3f;
        RaycastHit[] hits = Physics.RaycastAll(origin, direction, length, m_mask);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != _IACarCollider.gameObject)
            {
                if (hit.collider.gameObject.tag == "IACarCollider")
                {
                    if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
                    {
                        value = true;
                    }
                }
                else if (hit.collider.gameObject.tag == "MotoCollider")
                {
                    value = true;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Runs once and only in multi-lane mode. It hands the car to a new Rigidbody, disables the
    /// colliders, and after that Update no longer moves the car itself.
    /// </summary>
    public void SetExplosiveCollision()
    {
        if (!_explosiveColision && _multiLaneActions)
        {
            _explosiveColision = true;
            gameObject.AddComponent<Rigidbody>();
            if (!_CambiaCarril)
            {
                Rigidbody rb = GetComponent<Rigidbody>();
                rb.constraints = RigidbodyConstraints.FreezeRotationX;
            }
            // Force 1000 from a point made from the last position, with x mirrored and scaled by
            // 5, 30 below and 15 further in z, with radius 100.
            gameObject.GetComponent<Rigidbody>().AddExplosionForce(1000f, new Vector3(-_lastPos.x * 5f, _lastPos.y - 30f, _lastPos.z + 15f), 100f);
            _IACarCollider.DisableColliders();
            _colision = true;
            _lights.BlinkTurn = false;
            _hornTimer = 0.5f;
            _lights.Timer = 0f;
            _lights.EmergencyEnabled = true;
        }
    }

    /// <summary>
    /// Clears only the braking state; the shadow hidden by setCollision comes back only through
    /// Init.
    /// </summary>
    public void setNotCollided()
    {
        _colision = false;
    }

    /// <summary>
    /// Acts once per collided period and only in multi-lane mode.
    /// </summary>
    public void setCollision()
    {
        if (!_colision && _multiLaneActions)
        {
            _colision = true;
            _lights.BlinkTurn = false;
            _hornTimer = 0.5f;
            _lights.Timer = 0f;
            _lights.EmergencyEnabled = true;
            GetComponentInChildren<CarShadowController>().SetActive(false);
        }
    }

    public bool getCollision()
    {
        return _colision;
    }

    /// <summary>
    /// Only a later Init clears this flag.
    /// </summary>
    public void setPlayerCarCollision()
    {
        if (_multiLaneActions)
        {
            _playerCarCollision = true;
        }
    }

    public bool getPlayerCarCollision()
    {
        return _playerCarCollision;
    }

    public bool IsDrunkDriver
    {
        get { return _isDrunkDriver; }
    }

    public eIAcar Type
    {
        get { return _type; }
    }

    public void SetMultiLaneActions(bool value)
    {
        _multiLaneActions = value;
    }
}
