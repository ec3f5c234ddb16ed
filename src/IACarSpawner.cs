/*
 * Places and recycles AI traffic cars along the z axis around the player's car. Init builds the
 * four lane x positions and the car pool. In non-race modes it fills the pool with random car
 * types and places a first batch ahead; in Race mode it builds a seeded plan of cars up to the
 * checkpoint distance and places every car at once. After that, Update either moves the _lastPos
 * threshold forward as the player passes it, or, in Race mode, switches cars on and off by their
 * distance from the player every 0.1 s. Init must run before Update or SetPlayer, because both use
 * the pool that Init creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class IACarSpawner : MonoBehaviour
{
    #region member variables
    [SerializeField]
    private LayerMask m_mask;

    [SerializeField]
    private AnimationCurve _CurveSpawner;
    [SerializeField]
    private float _SpawnTime;
    [SerializeField]
    private int _MaxIACarPool = 20;

    [SerializeField]
    private int _trafficSeed;

    private float _viewDistance; //Distancia de la cámara
    private float _TimerControl; //Contador, divisor del tiempo de spawn
    private float _anchoCarril; //Medida del ancho de cada carril
    private float _centroCarril;//Distancia del carril izquierdo al centro
    private float[] _PosicionCarriles;//Cantidad de Carriles disponibles;
    private eGameMode _gameMode;
    private eRaceMode _racemode;
    private bool _iaRace = false;
    private CarController _playerCar; //Referencia el control del auto (Player)

    /// <summary>
    /// Z threshold for spawning. Each time the player's z passes it, Update moves it forward by 20
    /// or 100, so a player far ahead catches up one step per frame.
    /// </summary>
    private int _lastPos = 0;//Posición vertical auxiliar para spawn o destroy

    private IACarsPool _iaCarsPool;
    /// <summary>
    /// Copied from Game at Init; each checkpoint adds this many cars to every forward batch in
    /// non-race modes.
    /// </summary>
    private int _checkpointIncrementMaxIacars;

    [SerializeField]
    private float _minDrunkDriverDistance = 100;

    #endregion

    #region properties
    public CarController PlayerCar
    {
        get
        {
            return _playerCar;
        }
    }

    public int TrafficSeed
    {
        get
        {
            return _trafficSeed;
        }

        set
        {
            _trafficSeed = value;
        }
    }

    #endregion

    /// <summary>
    /// Race-mode plan with one entry per car, in increasing z. SpawnGhostRaceIACars fills it and
    /// then reads it to build the pool and place the cars.
    /// </summary>
    private List<sIaCarData> _iacarDataList = new List<sIaCarData>();

    /// <summary>
    /// id is cast to eIAcar, lane indexes _PosicionCarriles, position is the z coordinate, and
    /// rightDisplacement picks the sign passed to CalcLaneDisplacement.
    /// </summary>
    private struct sIaCarData
    {
        public int id;
        public int lane;
        public float position;
        public bool rightDisplacement;
    }

    void Start()
    {
    }

    /// <summary>
    /// Passes the new player on to the pool, so it needs a pool already created by Init.
    /// </summary>
    public void SetPlayer(CarController player)
    {
        _playerCar = player;
        _iaCarsPool.SetPlayer(_playerCar);
    }

    /// <summary>
    /// The scene must contain an object named "Main Camera" with a Camera. In non-race modes the
    /// pool is built before the lanes, and both exist before the first spawn call at the end.
    /// </summary>
    public void Init(CarController player, eGameMode gamemode, eRaceMode racemode, eBikeCategory category)
    {
        _viewDistance = GameObject.Find("Main Camera").GetComponent<Camera>().farClipPlane;
        _gameMode = gamemode;
        _racemode = racemode;
        _playerCar = player;
        _lastPos = 0;

        if (_gameMode != eGameMode.Race)
        {
            eIAcar[] newList = new eIAcar[_MaxIACarPool];
            for (int i = 0; i < newList.Length; i++)
            {
                // Integer Random.Range excludes its upper bound, so types 0 to 15 are drawn.
                newList[i] = (eIAcar)UnityEngine.Random.Range(0, 16);
            }
            initPool(newList);
        }

        _checkpointIncrementMaxIacars = Game.Instance.CheckpointIACarsIncrement;
        _anchoCarril = 2.5f; //Distancia que deberia haber entre los carriles
        _centroCarril = _anchoCarril * 0.5f;
        _PosicionCarriles = new float[4];
        for (int i = 0; i < 4; i++)
        {
            // With spacing 2.5 and offset 1.25 this gives -3.75, -1.25, 1.25 and 3.75, which are
            // four lanes symmetric around x = 0.
            _PosicionCarriles[i] = _anchoCarril * (-2 + i) + _centroCarril;
        }

        _TimerControl = 0;

        if (_gameMode != eGameMode.Race)
            SpawnForwardIACars();
        else
            SpawnGhostRaceIACars(category);
    }

    /// <summary>
    /// Reuses an existing pool object and destroys its old cars before Init instantiates the new
    /// list under the "IACarPool" object. The drunk driver is not destroyed here.
    /// </summary>
    void initPool(eIAcar[] list)
    {
        if (_iaCarsPool == null)
            _iaCarsPool = new IACarsPool();
        else
        {
            for (int i = 0; i < _iaCarsPool.IacarList.Length; i++)
            {
                Destroy(_iaCarsPool.IacarList[i]);
            }
        }

        _iaCarsPool.Init(GameObject.Find("IACarPool"), _playerCar, list);
    }

    void Update()
    {
        if (_gameMode != eGameMode.Race)
        {
            if (_lastPos < PlayerCar.transform.position.z)
            {
                checkBackCars();
                SpawnIACars();
            }

            // In non-race modes the timer climbs by 1 every _SpawnTime seconds and resets to 0
            // once it passes 1.
            _TimerControl += Time.deltaTime / _SpawnTime;
            if (_TimerControl > 1)
                _TimerControl = 0;
        }
        else
        {
            updateCinta();
        }
    }

    /// <summary>
    /// Every 0.1 s, each pool car's offset d from the player bike's z is computed through
    /// CalculatePosition. A car stays active only while -20 &lt; d &lt; 200, and cars outside that
    /// window are parked at the origin. For example, d = 250 deactivates a car, and the same car is
    /// reactivated once d drops to 199.
    /// </summary>
    void updateCinta()
    {
        _TimerControl += Time.deltaTime;
        if (_TimerControl > 0.1f)
        {
            _TimerControl = 0;

            int max = _iaCarsPool.IacarList.Length;
            float playerPos = Game.Instance.getPlayerBike().transform.position.z;
            int usedCars = 0;
            for (int i = 0; i < max; i++)
            {
                var auto = _iaCarsPool.IacarList[i];
                IACarController iAController = auto.GetComponent<IACarController>();
                float autoPos = iAController.CalculatePosition().z - playerPos;
                bool inRange = autoPos < 200f && autoPos > -20f;

                if (auto.gameObject.activeSelf != inRange)
                    auto.gameObject.SetActive(inRange);

                if (inRange)
                {
                    usedCars++;
                }
                else
                {
                    auto.transform.position = Vector3.zero;
                }
            }

        }
    }

    /// <summary>
    /// Deactivating a car puts it back in the pool, since both getIACar overloads hand out only
    /// inactive cars.
    /// </summary>
    void checkBackCars()
    {
        foreach (GameObject car in _iaCarsPool.IacarList)
        {
            //Ellimino los autos que están a 50 metros atras
            if (car.transform.position.z < PlayerCar.transform.position.z - 50)
            {
                IACarController myController = car.GetComponent<IACarController>();
                myController.setIsActive(false);
            }
        }
    }

    /// <summary>
    /// Below 40 KPH the threshold moves 20 and one car appears behind it; otherwise it moves 100
    /// and a forward batch is spawned.
    /// </summary>
    private void SpawnIACars()
    {
        if (PlayerCar.Speedometer.KPH < 40)
        {
            _lastPos += 20;
            SpawnBackIACars();
        }
        else
        {
            _lastPos += 100;
            SpawnForwardIACars();
        }
    }

    /// <summary>
    /// Offset from the lane centre is 40% of the space the car leaves in a 2.5-wide lane, with a
    /// random sign. A width of 1.8 gives (2.5 - 1.8) * 0.4 = 0.28, or -0.28. Mathf.Sign returns 1
    /// for 0, so a draw of exactly 0 goes right.
    /// </summary>
    private float CalcLaneDisplacement(GameObject car)
    {
        return ((_anchoCarril - car.GetComponentInChildren<IACarCollider>().GetSize().x) * 0.4f) * Mathf.Sign(UnityEngine.Random.Range(-1.5f, 1.5f));
    }

    /// <summary>
    /// Same offset with a caller-chosen sign, so a seeded race plan gives the same placement every
    /// time.
    /// </summary>
    private float CalcLaneDisplacement(GameObject car, bool derecha)
    {
        int sign;
        if (derecha)
        {
            sign = 1;
        }
        else
        {
            sign = -1;
        }
        return ((_anchoCarril - car.GetComponentInChildren<IACarCollider>().GetSize().x) * 0.4f) * sign;
    }

    void SpawnForwardIACars()
    {
        float Cant;  //Variable que controla la cantidad de autos a generar
        // In Race mode the count is the curve evaluated at the current timer. A fractional value
        // such as 2.3 still runs three iterations, because the loop compares i < Cant.
        if (_gameMode == eGameMode.Race)
        {
            Cant = _CurveSpawner.Evaluate(_TimerControl);	//Método: Curva predefinida
        }
        else
        {
            // Two checkpoints with an increment of 3 gives 1 + 2 * 3 = 7 cars.
            Cant = 1 + ScoresManager.Instance.Checkpoints * _checkpointIncrementMaxIacars;
        }

        // Por la cant de autos calculada anteriormente
        for (int i = 0; i < Cant; i++)
        {
            GameObject car = _iaCarsPool.getIACar();
            // An exhausted pool returns null, so that iteration places nothing.
            if (car != null)
            {
                IACarController iAController = car.GetComponent<IACarController>();

                int numeroCarril = UnityEngine.Random.Range(0, 4);	//Posición aleatoria del IACar
                float posicionCarril = _PosicionCarriles[numeroCarril];    //Obtenemos la posicón del carril disponible

                // Cars are spread evenly over 200 units starting at _lastPos + 100. With 7 cars
                // the gap is 200 / 7 ≈ 28.6, so z runs from _lastPos + 100 up to about _lastPos +
                // 271.
                float distanceBetweenAutos = (1f / Cant) * 200;   //Calculo distancia entre autos considerando el total de autos
                float distanceIACar = distanceBetweenAutos * i;          //Aumento por la cant de autos ya spawneados
                Vector3 carPosition = new Vector3(posicionCarril, 0, _lastPos + distanceIACar + 100);  // X: el auto en la posición prevista, z: Aumentar porque es nuevo

                //Calculo el tamaño del auto
                float size = car.GetComponentInChildren<IACarCollider>().GetSize().z + 100;
                // The ray starts half of (car length + 100) behind the spawn point and runs
                // forward for that full length. Any m_mask hit in that stretch skips the car,
                // which stays inactive in the pool.
                Vector3 posRaycast = new Vector3(carPosition.x, 0.5f, carPosition.z - (size * 0.5f));
                RaycastHit[] hits = Physics.RaycastAll(posRaycast, Vector3.forward, size, m_mask.value);

                if (hits != null && hits.Length == 0)
                {
                    iAController.setLaneDisplacement(CalcLaneDisplacement(car));
                    iAController.setNumeroCarril(numeroCarril);
                    iAController.setPosition(carPosition);
                    iAController.SetMultiLaneActions(true);
                    iAController.setIsActive(true);
                    iAController.setVelocity();

                    // Only the first and third cars of a batch get automatic lane changes.
                    if ((i == 0) || (i == 2))
                    {
                        iAController.setCambioCarrilAutomatico();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places one car 30 behind _lastPos. The ray here checks only the car's own length, without
    /// the extra 100 the forward spawn uses.
    /// </summary>
    void SpawnBackIACars()
    {
        float Cant = 1;  //Limitamos la Cant de autos a 1

        // Por la cant de autos (1)
        for (int i = 0; i < Cant; i++)
        {
            int numeroCarril = UnityEngine.Random.Range(0, 4);	//Posición aleatoria del IACar
            float posicionCarril = _PosicionCarriles[numeroCarril];    //Obtenemos la el número del carril disponible
            float posZ = _lastPos - 30;	//Aumentar el auto sobre el eje z
            Vector3 carPosition = new Vector3(posicionCarril, 0, posZ);

            GameObject car = _iaCarsPool.getIACar();
            if (car != null)
            {
                //Calculo el tamaño del auto
                float size = car.GetComponentInChildren<IACarCollider>().GetSize().z;
                Vector3 posRaycast = new Vector3(carPosition.x, 0.5f, carPosition.z - (size * 0.5f));
                RaycastHit[] hits = Physics.RaycastAll(posRaycast, Vector3.forward, size, m_mask.value);

                if (hits != null && hits.Length == 0)
                {
                    IACarController myController = car.GetComponent<IACarController>();

                    myController.setLaneDisplacement(CalcLaneDisplacement(car));
                    myController.setIsActive(true);
                    myController.SetMultiLaneActions(true);
                    myController.setNumeroCarril(numeroCarril);
                    myController.setVelocity();
                    myController.setPosition(carPosition);
                }
            }
        }
    }

    /// <summary>
    /// Seeding UnityEngine.Random makes the same seed and category give the same ids, lanes, gaps
    /// and displacement signs. It also resets the global random sequence for code that runs later.
    /// Gaps are drawn between the category's Min and Max and added to the previous car's z,
    /// starting from 60. With Min 30 and Max 50, the first car lands in [90, 110]. The loop stops
    /// once a car passes the checkpoint distance, so the last car can lie beyond it.
    /// </summary>
    void SpawnGhostRaceIACars(eBikeCategory category)
    {
        _iacarDataList.Clear();
        
        float lastPosition = 60;

        Random.InitState(_trafficSeed);
        
        // An IACarVelocities component must exist in the scene.
        sTrafficDistance distances = FindObjectOfType<IACarVelocities>().GetDistances(category);

        while (lastPosition < Game.Instance.Checkpoint.Distance)
        {
            sIaCarData data = new sIaCarData();
            data.id = Random.Range(0, 16);
            data.lane = Random.Range(0, 4);
            data.position = Random.Range(distances.Min, distances.Max) + lastPosition;

            float positionAdd = Random.Range(-1.5f, 1.5f);
            data.rightDisplacement = positionAdd > 0;

            _iacarDataList.Add(data);
            lastPosition = data.position;
        }

        // The pool holds exactly the planned types, so each plan entry can take an inactive car of
        // its type, in list order.
        eIAcar[] list = new eIAcar[_iacarDataList.Count];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = (eIAcar)_iacarDataList[i].id;
        }

        initPool(list);

        float size = _iacarDataList.Count;
        IACarController controller;
        for (int i = 0; i < size; i++)
        {
            sIaCarData data = _iacarDataList[i];
            GameObject car = _iaCarsPool.getIACar((eIAcar)data.id);

            controller = car.GetComponent<IACarController>();

            float laneDisplacement = CalcLaneDisplacement(car, data.rightDisplacement);
            float posX = _PosicionCarriles[data.lane] + laneDisplacement;
            float posZ = data.position;
            Vector3 position = new Vector3(posX, 0, posZ);
            
            controller.setLaneDisplacement(laneDisplacement);
            // Race cars keep their lane; multi-lane actions are turned off here, unlike in the
            // other two spawn paths.
            controller.SetMultiLaneActions(false);
            controller.setNumeroCarril(data.lane);
            controller.setPosition(position);
            controller.setIsActive(true);
            controller.setVelocity();
        }
    }

    /// <summary>
    /// Distance is measured as absolute z difference, so cars both ahead of and behind the player
    /// are deactivated. The drunk driver is checked separately because it is not in IacarList.
    /// </summary>
    public void DeleteNearCars(int distance)
    {
        if (Mathf.Abs(_iaCarsPool.getDrunkDriver().transform.position.z - PlayerCar.transform.position.z) < distance)
        {
            _iaCarsPool.getDrunkDriver().GetComponent<IACarController>().setIsActive(false);
        }

        foreach (GameObject car in _iaCarsPool.IacarList)
        {
            if (Mathf.Abs(car.transform.position.z - PlayerCar.transform.position.z) < distance)
            {
                car.GetComponent<IACarController>().setIsActive(false);
            }
        }
    }

    /// <summary>
    /// Resets the collision state of every pool car and of the drunk driver.
    /// </summary>
    public void SetNotCollided()
    {
        _iaCarsPool.getDrunkDriver().GetComponent<IACarController>().setNotCollided();

        foreach (GameObject car in _iaCarsPool.IacarList)
        {
            car.GetComponent<IACarController>().setNotCollided();
        }
    }
}
