/*
 * Light set for one AI car. Each frame the controller raises turn, brake and emergency flags, and
 * UpdateLights turns them into active light objects and then clears them, so each flag lasts one
 * call. A single timer toggles blinking every 0.25 s. Headlights and brake lights follow the night
 * mode cached in InitLights, and each light pair is touched only when both members are assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class IACarLight
{
    public GameObject TurnLeft;
    public GameObject TurnRight;
    public GameObject XenonLeft;
    public GameObject XenonRight;
    public GameObject BrakeLeft;
    public GameObject BrakeRight;
    private bool _blinkTurn;
    private bool _TurnEnabled;
    private bool _BrakeEnabled;
    private bool _EmergencyEnabled;
    /// <summary>
    /// Seconds gathered toward the next blink toggle.
    /// </summary>
    private float _Timer;
    private bool _nightMode;

    public bool BlinkTurn
    {
        get { return _blinkTurn; }
        set { _blinkTurn = value; }
    }

    public bool TurnEnabled
    {
        get { return _TurnEnabled; }
        set { _TurnEnabled = value; }
    }

    public bool BrakeEnabled
    {
        get { return _BrakeEnabled; }
        set { _BrakeEnabled = value; }
    }

    public bool EmergencyEnabled
    {
        get { return _EmergencyEnabled; }
        set { _EmergencyEnabled = value; }
    }

    public float Timer
    {
        get { return _Timer; }
        set { _Timer = value; }
    }

    /// <summary>
    /// Must run before UpdateLights, because that method reads the night mode cached here.
    /// </summary>
    public void InitLights()
    {
        _nightMode = Game.Instance.NightMode;
        if (XenonLeft != null && XenonRight != null && _nightMode)
        {
            XenonLeft.SetActive(true);
            XenonRight.SetActive(true);   
        }
        else
        {
            if(XenonLeft != null && XenonRight != null)
            {
                XenonLeft.SetActive(false);
                XenonRight.SetActive(false);   
            }
        }
        Timer = 0f;
    }

    /// <summary>
    /// Blinks, sets the lamps and then clears all three flags, so the caller has to raise them
    /// again every frame.
    /// </summary>
    public void UpdateLights(bool pLeft)
    {
        if (XenonLeft != null && XenonRight != null && _nightMode)
        {
            XenonLeft.SetActive(true);
            XenonRight.SetActive(true);
        }
        else
        {
            if (XenonLeft != null && XenonRight != null)
            {
                XenonLeft.SetActive(false);
                XenonRight.SetActive(false);
            }
        }

        if (EmergencyEnabled || TurnEnabled)
        {
            BlinkTurnLigths();
        }
        ColorTurnLights(pLeft);
        ColorBrakeLights();

        TurnEnabled = false;
        BrakeEnabled = false;
        EmergencyEnabled = false;
    }

    private void BlinkTurnLigths()
    {
        // A toggle every 0.25 s gives two on-off cycles per second; at 60 fps each toggle takes 16
        // frames.
        Timer += Time.deltaTime;
        if (Timer > 0.25f)
        {
            Timer = 0f;
            BlinkTurn = !BlinkTurn;
        }
    }

    private void ColorTurnLights(bool pLeft)
    {
        // Emergency overrides turning and blinks both sides together, while a turn blinks only the
        // side given by pLeft.
        if (EmergencyEnabled && TurnLeft != null && TurnRight != null)
        {
            TurnLeft.SetActive(BlinkTurn);
            TurnRight.SetActive(BlinkTurn);
        }
        else
        {
            if (TurnEnabled && TurnLeft != null && TurnRight != null)
            {
                TurnLeft.SetActive(BlinkTurn && pLeft);
                TurnRight.SetActive(BlinkTurn && !pLeft);
            }
            else
            {
                if (TurnLeft != null && TurnRight != null)
                {
                    TurnLeft.SetActive(false);
                    TurnRight.SetActive(false);
                }
            }
        }
    }

    private void ColorBrakeLights()
    {
        if (BrakeLeft != null && BrakeRight != null)
        {
            // At night the brake lamps stay lit whether or not the car is braking.
            BrakeLeft.SetActive(BrakeEnabled || _nightMode);
            BrakeRight.SetActive(BrakeEnabled || _nightMode);
        }
    } 
}
