/*
 * Plays a press and a release scale animation on a button object, driven by two animation curves,
 * and can also pin the object to another object's position, drive a lens flare's brightness and
 * tint its sprite while a touch is over it. Outside callers start the press animation with
 * setAnimacionBoton and the release one with setAnimacionBotonEnd. Update runs the release
 * animation only after the press flag has cleared. Both animations share one timer, which is reset
 * to zero when either ends, and both scale from the localScale captured in Start.
 */
using UnityEngine;

public class ButtonEffect_like : MonoBehaviour {

	private bool _ActivarScaleInicio;
	private bool _ActivarScaleFin;
	private float _MaxTimerAnim;
	private float _MaxTimerAnimEnd;
	private float _TimerAnim;
	private float _TimerAnimEnd;
	private Vector3 _ScalaOriginal;
	
	[SerializeField]
	private AnimationCurve ACInicio;
	[SerializeField]
	private AnimationCurve ACFin;
	[SerializeField]
	private GameObject _pos;
	[SerializeField]
	private bool _EscalarX;
	[SerializeField]
	private bool _EscalarY;
	[SerializeField]
	private bool _conFlare;
	[SerializeField]
	private AnimationCurve ACLens;
	[SerializeField]
	private LensFlare _flare;

    [SerializeField]
    private bool _ActivarEfectoColor;
    [SerializeField]
    private Color _Cambio_Color;

    private SpriteRenderer _Sprite;
    private Color _OrigColor;
    private bool _yaEscalo = false;

	// Use this for initialization
	void Start () 
	{
		_ScalaOriginal = transform.localScale;
		if(ACInicio.length > 0)
		{
			// The animation's length is the time of the curve's last key; with an empty curve the
			// length stays 0 and the animation ends on its first frame.
			_MaxTimerAnim = ACInicio[ACInicio.length - 1].time;
		}
		if(ACFin.length > 0)
		{
			_MaxTimerAnimEnd = ACFin[ACFin.length - 1].time;
		}

		setFlareValues ();
	
		// Each pass overwrites the previous one, so only the last SpriteRenderer returned is kept
		// for the colour effect; if there are none, _Sprite stays unassigned.
		foreach(SpriteRenderer item in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
		{
                _Sprite = item;
                _OrigColor = item.color;
		}	
	}

	// Update is called once per frame
	void Update () 
	{
		if(_pos != null)
		{
			ConPosicionFija ();
		}

		if(_ActivarScaleInicio)
		{
			AnimarInicio();
		}
		// A release requested during the press waits until the press finishes, then starts from
		// the timer that the press reset to 0.
		if(_ActivarScaleFin && !_ActivarScaleInicio)
		{
			AnimarFin();
		}

        if(_ActivarEfectoColor)
        {
            EfectoGris();
        }
	}

	void ConPosicionFija()
	{
		transform.position = _pos.transform.position ;
	}

	void AnimarInicio()
	{
		// Unscaled time advances the curve in real seconds whatever the game speed, paused too.
		_TimerAnim += Time.unscaledDeltaTime;
		if(_TimerAnim <= _MaxTimerAnim)
		{
			Vector3 vectorTmp = _ScalaOriginal;
			// If neither axis flag is set, the scale stays at the original and the curve only
			// drives the flare. Example: original (2,1,1), curve value 1.5, X only gives
			// (3,1,1.5), because z is always multiplied.
			if(_EscalarX && _EscalarY)
			{
				vectorTmp = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
			}
			else if(_EscalarX)
			{
				vectorTmp = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
				vectorTmp = new Vector3(vectorTmp.x,_ScalaOriginal.y,vectorTmp.z);
			}
			else if(_EscalarY)
			{
				vectorTmp = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
				vectorTmp = new Vector3(_ScalaOriginal.x,vectorTmp.y,vectorTmp.z);
			}

			transform.localScale = vectorTmp;
			if(_conFlare)
			{
				_flare.brightness = ACLens.Evaluate(_TimerAnim);
			}
		}
		else
		{
			// The scale is left at the last curve value rather than restored, unlike the end of
			// the release animation.
			_ActivarScaleInicio = false;
			_TimerAnim = 0;
		}
	}

	void AnimarFin()
	{
		_TimerAnim += Time.unscaledDeltaTime;
		if(_TimerAnim <= _MaxTimerAnimEnd)
		{
			Vector3 vectorTmp = _ScalaOriginal;
			if(_EscalarX && _EscalarY)
			{
				vectorTmp = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
			}
			else if(_EscalarX)
			{
				vectorTmp = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
				vectorTmp = new Vector3(vectorTmp.x,_ScalaOriginal.y,vectorTmp.z);
			}
			else if(_EscalarY)
			{
				vectorTmp = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
				vectorTmp = new Vector3(_ScalaOriginal.x,vectorTmp.y,vectorTmp.z);
			}
			
			transform.localScale = vectorTmp;
			
			if(_conFlare)
			{
				_flare.brightness = ACLens.Evaluate(_TimerAnim);
			}
		}
		else
		{
			_ActivarScaleFin = false;
			_TimerAnim = 0;
            // Snaps back to the captured scale so the object ends exactly at its original size
            // whatever the curve's final value.
            this.transform.localScale = _ScalaOriginal;
        }
        
	}

    //metodo use por los botones para hacer un efecto
    void EfectoGris()
    {
        foreach (Touch touch in Input.touches)
        {
            Vector3 pos = Vector3.zero;
            pos.x = touch.position.x;
            pos.y = touch.position.y;

            // Began and Moved repeat the raycast on every frame and Ended restores the colour;
            // Stationary and Canceled touches leave the colour as it is.
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
            {
                OnPointerDown(pos);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                _Sprite.color = _OrigColor;
            }
        }
    }

    void OnPointerDown(Vector3 position)
    {
        foreach (Camera camera in Camera.allCameras)
        {
            // Only cameras named "GUI Camera" are used, and the ray reaches 10 units, so anything
            // farther away counts as a miss and restores the original colour.
            if (camera.name == "GUI Camera")
            {
                Ray ray = camera.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                Physics.Raycast(ray, out hit, 10);
                if (hit.transform != null)
                {
                    GameObject clickedObject = hit.transform.gameObject;

                    if (clickedObject == this.gameObject)
                    {
                        _Sprite.color = _Cambio_Color;
                    }
                    else
                    {
                        _Sprite.color = _OrigColor;
                    }
                }
                else
                {
                    _Sprite.color = _OrigColor;
                }
                
            }
        }
    }

	void setFlareValues()
	{
		if(_conFlare)
		{
			_flare.brightness = 0.0f;
		}
	}

	public float setAnimacionBoton(bool val)
	{
		_ActivarScaleInicio = val;
		// Returns the length multiplied by timeScale even though the animation itself runs on
		// unscaled time; a 0.5 s curve at timeScale 2 returns 1.0.
		return _MaxTimerAnim * Time.timeScale;
	}

	public float setAnimacionBotonEnd(bool val)
	{
		_ActivarScaleFin = val;
		return _MaxTimerAnimEnd * Time.timeScale;
	}

}
