/*
 * Measures frame rate in windows of _interval seconds. It counts only in a menu scene or while the
 * game is in menu state, and records frames per second for each window longer than one second. The
 * window restarts after each record, and OnDestroy closes the last window and averages the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FramesPerSecond : MonoBehaviour {

    [SerializeField]
    private List<float> _lista;
    [SerializeField]
    private float _interval;

    private float _timer;
    private int _frames;
    private bool _started;
    private bool _inMenu;

    public static FramesPerSecond Instance { get; private set; }

    /// <summary>
    /// The last window's frame rate; 0 until a window has been recorded.
    /// </summary>
    public float LastFps { get { return _lista.Count > 0 ? _lista[_lista.Count - 1] : 0; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        this._lista = new List<float>();
        // No Game instance means a menu scene, so counting never pauses.
        this._inMenu = Game.Instance == null;
        this.StartTest();
	}

	// Update is called once per frame
	void Update () {
        if (this._started)
        {
            if (this._inMenu || Game.Instance.getGameState() == eGameState.menu)
            {
                this._timer += Time.deltaTime;
                this._frames++;

                // A zero or negative interval never closes a window, so nothing is recorded until
                // OnDestroy.
                if (this._interval > 0 && this._interval < this._timer)
                {
                    this.FinishTest();
                    this.StartTest();
                }
            }
        }
	}

    public void StartTest()
    {
        this._started = true;
        this._timer = 0;
        this._frames = 0;
    }

    public void FinishTest()
    {
        // For example, 300 frames over 5.01 s records about 59.9. Windows of one second or less
        // are dropped, so an interval under 1 s records nothing unless a single frame pushes the
        // timer past one second.
        if (_timer > 1) _lista.Add(_frames / _timer);
        this._started = false;
        this._timer = 0;
        this._frames = 0;
    }

    public void OnDestroy()
    {
        this.FinishTest();

        if(this._lista.Count > 0)
        {
            float sumatorio = 0;
            foreach (float elem in this._lista)
            {
                sumatorio += elem;
            }

            sumatorio /= this._lista.Count;

            string logMessage = string.Empty;
            if (sumatorio >= 20 && sumatorio < 30)
            {
            }
        }
    }
}
