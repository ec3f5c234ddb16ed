/*
 * Orbits the camera around a target set through setTarget. One-finger drags add to yaw and pitch
 * velocities, and two-finger pinches change the orbit distance. LateUpdate turns the decaying
 * velocities into a rotation and places the camera distance units behind the target along it.
 * Start and OnEnable both put the camera in the same fixed starting pose and read the stored
 * angles from the transform. Nothing moves while no target is set.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour {
	/// <summary>
	/// Stays null until setTarget is called, and LateUpdate does nothing while it is null.
	/// </summary>
	private Transform target;
	public float distance = 4.0f;
    public float xSpeed = 2.5f;
    public float ySpeed = 2.5f;
    
    public float yMinLimit = 5.0f;
    public float yMaxLimit = 80.0f;

    public float distanceMin = 3.0f;
    public float distanceMax = 4.0f;

    private float rotationYAxis = 0.0f;
    private float rotationXAxis = 0.0f;

    /// <summary>
    /// Per-frame angle increments in degrees; leerTouch adds to them and each LateUpdate decays
    /// them toward zero.
    /// </summary>
    private float velocityX = 0.0f;
    private float velocityY = 0.0f;

    public float smoothTime = 2f;

	void Start () {
        // OnEnable runs before Start, so these angles come from the pose OnEnable has already set.
        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

		// Make the rigid body not change rotation
   		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

        gameObject.transform.position = new Vector3(-0.2000211f, 1.680671f, -7.085715f);
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(13.73f, 0f, 0f));

    }

    void OnEnable()
    {
        // Replaces the inspector values each time the component is enabled, so these numbers, not
        // the field initializers, are the ones in effect; the zoom range, for example, becomes 2.5
        // to 5.6.
        distance = 4.0f;
        xSpeed = 2.5f;
        ySpeed = 2.5f;

        yMinLimit = 2f;
        yMaxLimit = 80.0f;

        distanceMin = 2.5f;
        distanceMax = 5.6f;

        smoothTime = 2f;

        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        gameObject.transform.position = new Vector3(-0.2000211f, 1.680671f, -7.085715f);
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(13.73f, 0f, 0f));
    }

    void LateUpdate () {
		if (target) 
		{
            leerTouch();

            rotationYAxis += velocityX;
            rotationXAxis -= velocityY;

            rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);


            if (Input.touchCount == 2)
            {
                if ((Input.GetTouch(0).phase == TouchPhase.Moved) && (Input.GetTouch(1).phase == TouchPhase.Moved))
                {

                    Vector3 currentSpread = Input.GetTouch(0).position - Input.GetTouch(1).position;
                    Vector3 previousSpread = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
                    if (currentSpread.magnitude > previousSpread.magnitude)
                    {
                        // Fingers moving apart zoom in. The step uses the fixed time step rather
                        // than the frame time, so with a 0.02 s step each pinching frame moves 0.1
                        // units, clamped to the distance range.
                        distance = Mathf.Clamp(distance - (Time.fixedDeltaTime * 5.0f), distanceMin, distanceMax);
                    }
                    else
                    {
                        distance = Mathf.Clamp(distance + (Time.fixedDeltaTime * 5.0f), distanceMin, distanceMax);
                    }
                }
            }
            


            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            // Rotating (0,0,-distance) puts the camera behind the target on its own view axis, so
            // it keeps facing the target.
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;
            
                // Each frame keeps about 1 - deltaTime*smoothTime of the velocity. At 60 fps with
                // smoothTime 2 that is about 97%, so the orbit coasts to a stop after the finger
                // lifts.
                velocityX = Mathf.Lerp(velocityX, 0.0f, Time.deltaTime * smoothTime);
                velocityY = Mathf.Lerp(velocityY, 0.0f, Time.deltaTime * smoothTime);
		}
	}

	/// <summary>
	/// Wraps the angle once by 360 if it lies beyond ±360, then clamps it. With limits 2 to 80, 370
	/// becomes 10 and stays 10, while -30 clamps to 2.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp (angle, min, max);
	}

    private void leerTouch()
    {
        Touch[] touches = Input.touches;
        foreach (Touch t in touches)
        {
            Vector3 v3Position = Vector3.zero;
            v3Position.x = t.position.x;
            v3Position.y = t.position.y;
            if (t.phase == TouchPhase.Moved && touches.Length == 1)
            {
                // Only a one-finger drag turns the orbit; two fingers pinch the distance in
                // LateUpdate. Yaw speed also grows with distance.
                velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
                velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
            }
        }
    }

    public void setTarget(Transform _val)
    {
        this.target = _val;
    }
}
