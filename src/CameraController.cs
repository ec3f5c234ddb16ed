/*
 * Places and aims the race camera behind a bike each frame, using the settings of one of three
 * camera modes. `Init` must run first: it takes the bike, its input source and the saved camera
 * mode, and `setCamera` picks the target transform and the matching `Camara` settings entry.
 * `Update` then calls `MoveCamera`. In the far and near modes the camera follows the target on the
 * settings' offsets, while in first person it adds lateral sway from steering and a braking dip
 * from speed. Every frame ends by asking `CameraFx` on the same object to shake in proportion to
 * speed.
 */
using UnityEngine;
using BxUtilityKit;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Settings for one camera mode, matched to the current mode through Type; Altura, Inclinacion
	/// and DesplazamientoZ give height, pitch in degrees and distance behind the target.
	/// </summary>
	[System.Serializable]
	public class Camara
	{
		[SerializeField]
		private eCamara _type;
		public float Altura;
		public float Inclinacion;
		public float DesplazamientoZ; //x-dis,y-zdis;inc-rotx
		public bool PlayerPos;

        [Header("Movimiento en Y Config")]
        [SerializeField] public float _velocidadMovimientoY;
        public float maxPosY;
        public float _velocidadMovimientoYFin; // The speed of the camera after the end of the curve

        [SerializeField] private float _TiempoInclinacion;

        [Header("Acelereacion")]
        [SerializeField] public float _TimeMovZIni = 1.0f;        
        [SerializeField] public float _velocidadMovimientoIni = 3;
        [SerializeField] public float _TimeMovZFin = 5.0f;        

        [Header("Field of View System")]
        [SerializeField] public float _FOVMinVal = 5;
        [SerializeField] public float _FOVNormalVal = 20;        
        [SerializeField] public float _FOVMaxVal = 45;

        [Header("Freno")]
        [SerializeField] public float _FTimeMovZIni = 1.0f;
        [SerializeField] public float _FvelocidadMovimientoIni = -3;
        [SerializeField] public float _FTimeMovZFin = 5.0f;

        public eCamara Type{
            set { _type =  value;}
            get { return _type;}
        }

        public float TiempoInclinacion{
            set { _TiempoInclinacion =  value;}
            get { return _TiempoInclinacion;}
        }

    }

    /// <summary>
    /// One entry per mode is expected, and setCamera copies the matching entry into _camaraActual.
    /// </summary>
    public Camara[] Camaras;
    public Camara _camaraActual;

    [SerializeField]
    private Transform _target;
    Camera _CameraComponent;

    /// <summary>
    /// The mode that is active; it is saved through Configuration and cycles in changeCamera.
    /// </summary>
    private eCamara _cameraType;

	[Header("Config Comun")] 
	[SerializeField]
	private float _tiempoLerp;
	[SerializeField]
	private float _tiempoLerpChoque;
    public bool _cameraInCollision;

    [SerializeField]
    private float _velocidadMovimientoFin; // The speed of the camera after the end of the curve    
    [SerializeField]
    public float _FvelocidadMovimientoFin; // The speed of the camera after the end of the curve    

    [SerializeField] private float maxPosZ;
    [SerializeField] private float _TimerPosZ;
    [SerializeField]private float _TimerPosVuelta;
    bool _TiempoIdaOk = false;
    [SerializeField]
    private float _FTimerPosVuelta;
    bool _FTiempoIdaOk = false;
  
	[Header("Camara PP")]
    // Movimiento Lateral
    [SerializeField] AnimationCurve _curvaMovimientoLateral;
    float _lateralTimer = 0.0f;
    float _lastDirection = 0;
    [SerializeField] AnimationCurve _curvaCabeceo;
    float _verticalTimer = 0.0f;

    float _bikeSpeed = 0.0f;

    float _modifiedBikeYPosition;
    float _modifiedBikeZPosition;
    float _brakeSpeed;
    bool _braking;
    float _verticalDirection;

    private PrefabsList _PrefabsList;
    private ParticleEmitter _VelocityEffectParticle;
    // Posicion del centro de la carretera:
    private float _centerOfRoad;

    private Inputer _inputer;

    /// <summary>
    /// Used only as a 0.1 scale factor on the first-person lateral offset.
    /// </summary>
    const float cColisiontime = 0.1f;

    private CarController _bikecontroller;
    private CameraFx _cameraFx;

    public CarController Bikecontroller
    {
        set { _bikecontroller = value; }
    }
    [SerializeField]private float _LateralVelRatio = 1.0f;
    [SerializeField]private float _MaxLateralVelRatio = 1.0f;
    private bool _firstTime = true;
    /// <summary>
    /// Angular velocity state carried between frames by SmoothDampAngle for the camera roll.
    /// </summary>
    float zVelocity;
    [SerializeField]
    private float despV = 0.25f;
    [SerializeField]
    private float despZ = 0.1f;
    [SerializeField]
    private float _lateralAngleSmoothness = 0.5f;
  
    // Use this for initialization
    void Start () {
     
    }

    /// <summary>
    /// Must run before the first Update, because MoveCamera dereferences the bike controller, the
    /// input source and _camaraActual.
    /// </summary>
    public void Init(CarController bike){
        _CameraComponent = this.gameObject.GetComponent<Camera>();
        _PrefabsList= PrefabsList.Instance;
        _cameraFx = GetComponent<CameraFx>();
        _cameraInCollision = false;
        _cameraType = Configuration.Instance.getCamara();  
        _centerOfRoad = 0;
          
        _bikecontroller = bike;
        _inputer = _bikecontroller.getInputer ();
        
        // Runs last because it needs the bike controller and the loaded mode to pick the target.
        setCamera();       
    }

    public void Update () {
        float dt = Time.deltaTime;
        MoveCamera(dt);                
    }

    private void MoveCamera(float dt)
    {
        Vector3 newPos = Vector3.zero;        
        Vector3 newRotation = Vector3.zero;       
        // With nitro active the field of view widens by 20 percent, for example from 20 to 24.
        float fov = _camaraActual._FOVNormalVal;

        if (_bikecontroller.getNitro().NitroForce > 0)
        {
            fov = fov * 1.2f;            
        }

        // With PlayerPos false, the camera sits at road centre X (0) and at an absolute height,
        // and the field of view is left unchanged.
        if (!_camaraActual.PlayerPos)
        {
            newPos = new Vector3(_centerOfRoad, _camaraActual.Altura, _target.position.z-_camaraActual.DesplazamientoZ );
            newRotation = new Vector3(0,0,0);
            newRotation.x = _camaraActual.Inclinacion;       

            this.transform.position = newPos;
            this.transform.rotation = Quaternion.Euler(newRotation);      
        }else{    

            // Moves the field of view toward the goal by a fraction dt*2 each frame; at 60 fps
            // that is about 3 percent of the remaining gap.
            _CameraComponent.fieldOfView = Mathf.Lerp(_CameraComponent.fieldOfView,fov, dt*2);

            float targetXpos = _target.position.x;
            float targetYpos = _target.position.y+_camaraActual.Altura;
            float targetZpos = _target.position.z - _camaraActual.DesplazamientoZ;

            // First-person sway and dip are applied only while the game is running, so outside
            // play the camera holds the plain offset position.
            if(_cameraType == eCamara.CamaraFirstPerson && 
               _target != null && _bikecontroller != null && 
               Game.Instance.getGameState() ==  eGameState.Running){

                targetXpos = calcFPLateralPosition(targetXpos,dt);
                var verticalPos = calcFPVerticalPosition(targetYpos,targetZpos,dt);
                // The camera drops and moves forward in proportion to its sideways offset; an
                // offset of 0.4 with despV 0.25 and despZ 0.1 lowers it by 0.1 and moves it
                // forward by 0.04.
                targetYpos =verticalPos.x - Mathf.Abs(targetXpos-_target.position.x)*despV;   
                targetZpos =verticalPos.y + Mathf.Abs(targetXpos-_target.position.x)*despZ;
            }
           
            newPos = new Vector3(targetXpos, targetYpos, targetZpos);

            if(_cameraType == eCamara.CamaraFirstPerson){

                // The first-person view is pitched 10 degrees further down than the configured
                // Inclinacion, with yaw fixed at zero.
                float xAngle = _camaraActual.Inclinacion + 10;
                float yAngle = (0);
                        
                // Roll eases toward the target's roll over about _lateralAngleSmoothness seconds
                // instead of snapping to it.
                float zAngle = Mathf.SmoothDampAngle(this.transform.eulerAngles.z, _target.eulerAngles.z, ref zVelocity, _lateralAngleSmoothness, Mathf.Infinity, Time.deltaTime);                 
            
                this.transform.position = newPos;        
                newRotation = new Vector3(xAngle, yAngle, zAngle);            
                this.transform.rotation = Quaternion.Euler(newRotation.x, 0, newRotation.z);          
            }else{
                newRotation = new Vector3(0,0,0);
                newRotation.x = _camaraActual.Inclinacion;                
                this.transform.position = newPos;        
                this.transform.rotation = Quaternion.Euler(newRotation);  
            }
        }

        // The shake strength follows the speed in km/h and is five times stronger under nitro.
        if(_bikecontroller.getNitro().NitroForce >0)
            _cameraFx.ShakeCamera(_bikecontroller.Speedometer.KPH*5);
        else
            _cameraFx.ShakeCamera(_bikecontroller.Speedometer.KPH);
    }

    /// <summary>
    /// Returns the target X plus a sway offset; _lateralTimer follows the horizontal input at
    /// _LateralVelRatio units per second.
    /// </summary>
    private float calcFPLateralPosition(float targetXpos, float dt){
        // The 0.05 dead zone stops the timer from oscillating around the input value.
        if(Mathf.Abs(_lateralTimer - _inputer.horizontal) > 0.05f)
            if(_lateralTimer> _inputer.horizontal)
                _lateralTimer -= dt*_LateralVelRatio;    
            else
                _lateralTimer += dt*_LateralVelRatio;
        
       // The offset is curve(|timer|) * 0.1 * _MaxLateralVelRatio, with the timer's sign; for
       // example, a curve value of 0.8 with a ratio of 1 gives 0.08.
       return targetXpos + _curvaMovimientoLateral.Evaluate(Mathf.Abs(_lateralTimer))*  cColisiontime * _MaxLateralVelRatio * Mathf.Sign(_lateralTimer);         
    }

    /// <summary>
    /// Returns the adjusted Y in x and the adjusted Z in y; the offsets persist in fields between
    /// frames.
    /// </summary>
    private Vector2 calcFPVerticalPosition(float targetYpos, float targetZpos, float dt){
        _bikeSpeed = 0f;
        if(_bikecontroller != null)
            { 
                _bikeSpeed = _bikecontroller.Speedometer.KPH;
            }

                if(_inputer.vertical < 0){
                    if(!_braking){
                        // Stores the speed at the start of braking, at least 1, so that the ratio
                        // below never divides by zero.
                        _brakeSpeed = Mathf.Clamp(_bikeSpeed,1,_bikeSpeed);
                        _braking= true;
                    }
                    // The ratio falls from 1 as the bike slows; braking from 100 to 50 km/h
                    // evaluates the curve at 0.5 and multiplies it by 0.0002 * 50 = 0.01.
                    _modifiedBikeYPosition = _curvaCabeceo.Evaluate(_bikeSpeed/_brakeSpeed) * 0.0002f * _bikeSpeed;
                    _modifiedBikeZPosition = _curvaCabeceo.Evaluate(_bikeSpeed/_brakeSpeed)  * 0.0002f * _bikeSpeed;
                }else{
                    // When the bike is not braking, both offsets shrink by speed * dt * 0.001 and
                    // stop at zero, so at standstill they stay where they are.
                    if(_modifiedBikeYPosition>0){
                        _modifiedBikeYPosition -= _bikeSpeed *dt * 0.001f;   
                        if(_modifiedBikeYPosition<0){
                            _modifiedBikeYPosition = 0;
                        }
                    }

                    if(_modifiedBikeZPosition>0){
                        _modifiedBikeZPosition -= _bikeSpeed *dt * 0.001f;                                           
                             if(_modifiedBikeZPosition<0){
                                _modifiedBikeZPosition = 0;
                        }
                    }

                     // Clearing the flag makes the next brake record a new starting speed.
                     _braking= false;
                }

        // Braking lowers the camera and moves it forward by the same amount.
        float finalYpos = targetYpos - _modifiedBikeYPosition;
        float finalZpos = targetZpos + _modifiedBikeZPosition;
      
        Vector2 finalValue = new Vector2(finalYpos,finalZpos);
        return finalValue;                  
    }

    /// <summary>
    /// Moves the camera toward a point 10 behind the target, at most dt * _tiempoLerpChoque units
    /// per call.
    /// </summary>
    private void MoveCameraInCollision(float dt)
    {
        //Camara PP
        if (_camaraActual.PlayerPos)
        { 
            transform.position = Vector3.MoveTowards(this.gameObject.transform.position,
                new Vector3(_target.transform.position.x, _target.transform.position.y + 5f, _target.transform.position.z - 10f), dt * _tiempoLerpChoque);
        }
        else
        {
            float targetZpos = _target.position.z - _camaraActual.DesplazamientoZ;

            // In the fixed-position modes, the start point keeps the current X but snaps Y to
            // Altura and Z to the follow offset before moving, and the step uses fixedDeltaTime.
            transform.position = Vector3.MoveTowards(new Vector3(transform.position.x, _camaraActual.Altura, targetZpos),
                new Vector3(_target.transform.position.x, _target.transform.position.y + 10f, _target.transform.position.z - 10f), Time.fixedDeltaTime * _tiempoLerpChoque);
        }
    }

    private void SetInputer(Inputer p)
    {
        _inputer = p;
    }

    /// <summary>
    /// Snaps the camera onto the target and pitches it with the entry held in _camaraActual, which
    /// setCamera updates only afterwards; MoveCamera sets the final pose on the next Update.
    /// </summary>
    private void setTarget (Transform pTarget)
    {
        _target = pTarget;
        transform.position = new Vector3(_target.transform.position.x, _target.transform.position.y, _target.transform.position.z);
        Vector3 newRotation = new Vector3(0,0,0);
        newRotation.x = _camaraActual.Inclinacion;
        transform.rotation = Quaternion.Euler(newRotation);        
    }

    /// <summary>
    /// Cycles near, far, first person, then back to near, and saves the choice before other
    /// listeners are told of it.
    /// </summary>
    public void changeCamera () {
        switch (_cameraType) {
        case eCamara.CamaraNear:
            _cameraType = eCamara.CamaraFar;
            break;
        case eCamara.CamaraFar:
            _cameraType = eCamara.CamaraFirstPerson;
            break;
        case eCamara.CamaraFirstPerson:
            _cameraType = eCamara.CamaraNear;
            break;
        }
        Configuration.Instance.setCamara(_cameraType);
        // The new mode is sent as its integer value.
        GameMessenger.Broadcast(GameMessageType.changecamera, (int)_cameraType);
        setCamera ();
    }

    private void setCamera () {
        switch (_cameraType) {
        case eCamara.CamaraFar:
            setTarget (_bikecontroller.transform);
            break;
        case eCamara.CamaraNear:
            setTarget (_bikecontroller.transform);
            break;
        case eCamara.CamaraFirstPerson:
            // First person follows the bike's dedicated camera target instead of the bike's own
            // transform.
            setTarget (_bikecontroller.CameraFPSTarget);
            break;
        }
        // If several entries share the mode, the last one wins; if none matches, the previous
        // settings stay in use.
        foreach (Camara cam in Camaras) {
            if (cam.Type == _cameraType)
                _camaraActual = cam;            
        }   
    }
}
