/*
 * Turns touch buttons, tilt, the Unity input axes and the Fire buttons into two driving axes and
 * passes them, with the nitro flag, to the player car's inputer every frame. Update zeroes both
 * axes first, then reads touch, then tilt, then the axes and Fire buttons, so a later source
 * overwrites an earlier one. The UI button handlers only store held-state flags that the next
 * Update reads. Start picks the control layout from the configured control mode, and in races
 * other than RaceIA it swaps the pause icon for the gear icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiJoystik : MonoBehaviour {

	[SerializeField]private GameObject Input1;
	[SerializeField]private GameObject Input2;

	[SerializeField] private float _acelerometerDebug;

	[SerializeField] private Image _glowBrake;
	[SerializeField] private Image _glowThrottle;

	[SerializeField] private float _acelerometerFactor = 5f;

	private eControls _inputmode;

	private bool _touchBrake;
	private bool _touchAccelerate;
	private bool _touchTurnLeft;
	private bool _touchTurnRight;
	private bool _touchHorn;
	private bool _touchNitro;

	private Game _game;
	private CarController _car;

	private float _ejeX;

	public float EjeX {
		get { return _ejeX; }
	}

	private float _ejeY;

	public float EjeY {
		get { return _ejeY; }
	}



	[SerializeField] private GameObject _imgPause;
	[SerializeField] private GameObject _imgGear;

	private bool _quickrace;

	private void Start() {
		_game = Game.Instance;

		_inputmode = Configuration.Instance.getControls();

		// Both layouts start hidden, so a control mode other than TouchScreen or Buttons shows
		// neither.
		Input1.SetActive(false);
		Input2.SetActive(false);

		if (_inputmode == eControls.TouchScreen) {
			Input1.SetActive(true);
		}

		if (_inputmode == eControls.Buttons) {
			Input2.SetActive(true);
		}
        

        if (Game.Instance.getGameMode()==eGameMode.Race && Game.Instance.getRaceMode() != eRaceMode.RaceIA) {
			_imgPause.SetActive(false);
			_imgGear.SetActive(true);

			// Marks a race against other players, so that sending the app to the background gives
			// up the race.
			_quickrace = true;
        }
		
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus && _quickrace)
		{
			Game.Instance.setSurrender();
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp> ().SetProperties (ePopUpType.Desition, 
				Language.LanguageSettings.GetString ("txtServerErrorTitle"), 
				Language.LanguageSettings.GetString ("txtConectionLost"), null);
		}
	}

	void Update () {
		// Reset each frame, so when the game is not playing the car is still sent zero steering
		// and throttle.
		_ejeX = 0f;
		_ejeY = 0f;
		if (_game.getGameState () == eGameState.playing) {
			if (Input.GetKeyDown (KeyCode.Escape) && GuiManager.Instance.getIsFrontGui (this.gameObject)) {
				pressPause ();
			}

			leerTouch ();
			leerAcelerometro ();
			leerInputAxis ();
		}	

		if (_car != null) {
			SetCarAxis ();
		} else {
			// Until the car is found, no axes are sent; they start to reach the car on the frame
			// after it is cached.
			_car = _game.getPlayerBike ().GetComponent<CarController> ();
		}

		ButtonColors ();
	}


	void ButtonColors()
	{
		// The active pedal glow gets alpha 1 and the other gets 0.39, keeping their RGB; at zero
		// both are dimmed.
		if (_ejeY < 0f) {
			_glowBrake.color = new Color (_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 1f);
			_glowThrottle.color = new Color (_glowThrottle.color.r, _glowThrottle.color.g, _glowThrottle.color.b, 0.39f);
		} else if (_ejeY > 0f){
			_glowBrake.color = new Color (_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
			_glowThrottle.color = new Color (_glowThrottle.color.r, _glowThrottle.color.g, _glowThrottle.color.b, 1f);
		} else {
			_glowBrake.color = new Color (_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
			_glowThrottle.color = new Color (_glowThrottle.color.r, _glowThrottle.color.g, _glowThrottle.color.b,  0.39f);
		}
	}
    


	void SetCarAxis() {
		if (_car.getInputer () != null) {
			_car.getInputer ().SetAxis (_ejeY, _ejeX);
			_car.getInputer ().SetHorn (_touchHorn);
			_car.getInputer ().SetNitro (_touchNitro);
		}
	}

	void leerInputAxis() {
		float axToGo = Input.GetAxis ("Horizontal");
		float ayToGo = Input.GetAxis ("Vertical");

		bool aFire1 = Input.GetButton ("Fire1");
		bool aFire2 = Input.GetButton ("Fire2");

		// Any input past the dead zone is snapped to full, so analog input never gives partial
		// values: a vertical of 0.3 becomes 1.
		if (ayToGo > 0.1f) {
			_ejeY = 1f;
		}

		if (ayToGo < -0.1f) {
			_ejeY = -1f;
		}

		if (axToGo > 0.05f) {
			_ejeX = 1f;
		}

		if (axToGo < -0.05f) {
			_ejeX = -1f;
		}

		if (aFire1) {
			_ejeY = 1f;
		}

		// Checked last, so holding both Fire buttons gives -1 (brake).
		if (aFire2) {
			_ejeY = -1f;
		}
	}


	void leerAcelerometro() {
		if (_inputmode == eControls.TouchScreen) {
			// Tilt is scaled and clamped: 0.1 × 5 gives 0.5 and 0.3 × 5 gives 1.5, which is
			// clamped to 1.
			_ejeX = Mathf.Clamp (Input.acceleration.x * _acelerometerFactor, -1f, 1f);
		}	
	}

	void leerTeclado() {
		if (Input.GetKey ("n")) {
			_touchNitro = true;
		}

		if (Input.GetKey (KeyCode.A)) {
			_ejeX = -1f;
		}

		if (Input.GetKey (KeyCode.D)) {
			_ejeX = 1f;
		}

		if (Input.GetKey (KeyCode.W)) {
			_ejeY = 1f;
		}

		if (Input.GetKey (KeyCode.S)) {
			_ejeY = -1f;
		}
	}

	void leerTouch() {
		// Nitro also counts as throttle, but brake is applied after it and wins when both are
		// held.
		if (_touchAccelerate || _touchNitro  ) {
			_ejeY = 1f;
		}

		if (_touchBrake ) {
			_ejeY = -1f;
		}

		// Steering buttons only count in Buttons mode; in TouchScreen mode steering comes from
		// tilt.
		if (_inputmode == eControls.Buttons) {
			if (_touchTurnRight) {
				_ejeX = 1f;
			}

			if (_touchTurnLeft) {
				_ejeX = -1f;
			}
		}
	}

	// UI 


	public void pressThrottle(bool pVale) {
		// The flag stays set until the UI calls this again with false.
		_touchAccelerate = pVale;
	}

	public void pressBrake(bool pVale) {
		_touchBrake = pVale;
	}

	public void pressLeft(bool pVale) {
		_touchTurnLeft = pVale;
	}

	public void pressRight(bool pVale) {
		_touchTurnRight = pVale;
	}

	public void pressNitro(bool pValue) {
		_touchNitro = pValue;
	}

	public void pressCamera(){
		FindObjectOfType<CameraController>().changeCamera();
	}

	public void pressPause(){
		// Only pauses from the playing state, so repeat presses while paused change nothing.
		if (_game.getGameState()==eGameState.playing) {
			_game.setGameState(eGameState.pause);
		}
	}
}
