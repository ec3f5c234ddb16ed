/*
 * Adds a short, speed-scaled positional jitter to the camera. `CameraController` calls
 * `ShakeCamera` every frame. Only the first call starts a 0.1-second coroutine, and later calls
 * just update the speed it reads. Each frame of the coroutine adds two Perlin noise values, scaled
 * by magnitude and speed, to the position. The coroutine runs after Update, so it adds its offset
 * on top of the position the controller has just set.
 */
using UnityEngine;
using System.Collections;

public class CameraFx : MonoBehaviour
{
    [SerializeField]
    private bool _isShaking = false;

    [SerializeField]
    private float _duration = 0.1f;

    [SerializeField]
    private float _magnitude = 0.000005f;

    [SerializeField]
    private float _speed = 1.0f;

    private Vector3 _shakeParams;    

    private Vector3 _shakeOffset;
    private Coroutine _shakeRoutine;

    private float _BikeVelocity;

    // Use this for initialization
    void Start () {
	    
    }
	
	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// While a shake is running, a call only changes the speed used for the remaining frames.
    /// </summary>
    public void ShakeCamera(float vel)
    {
        _BikeVelocity = vel;

        if (!_isShaking)
        {           
            _shakeRoutine = StartCoroutine(ShakeCameraRoutine());
        }
    }

    private IEnumerator ShakeCameraRoutine()
    {
        _isShaking = true;        

        float elapsed = 0.0f;
        // The random start and the random rows make each shake follow a different noise path.
        float randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);

        _shakeOffset = Vector3.zero;

        float randX = Random.Range(-32000.0f, 32000.0f);
        float randY = Random.Range(-32000.0f, 32000.0f);

        while (elapsed < _duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / (_duration);

            float alpha = randomStart + _speed * percentComplete;
            _shakeOffset.x = Mathf.PerlinNoise(randX, alpha);
            _shakeOffset.y = Mathf.PerlinNoise(randY, alpha);

            // With magnitude 0.000005 and a speed of 100 km/h, each axis offset is at most about
            // 0.0005 units.
            _shakeOffset.x = _shakeOffset.x * (_magnitude * _BikeVelocity);
            _shakeOffset.y = _shakeOffset.y * (_magnitude * _BikeVelocity);

            // apply shake
            transform.position += _shakeOffset;
            yield return null;
        }

        // Cleared when the duration has passed, so the next ShakeCamera call starts a new shake.
        _isShaking = false;        
    }
}
