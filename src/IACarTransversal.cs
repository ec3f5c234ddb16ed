/*
 * Drives a car back and forth along x between -40 and 60 at 15 units/s, turning 180 degrees and
 * shifting sideways at each end. It backs off while an AI car or the rider is in its path. The
 * first hit from the rider or another AI car stops all of this scripted movement; the car then
 * gets a Rigidbody and is left to physics. _forward follows the current direction so the
 * look-ahead ray points the right way.
 */
using UnityEngine;

public class IACarTransversal : MonoBehaviour
{
    private bool _colision;
    private bool _blinkTurnLigths;
    private float _hornTimer;
    private float _ligthsTimer;
    /// <summary>
    /// Set on the first qualifying collision and never cleared here, so scripted movement stops for
    /// good.
    /// </summary>
    private bool choco;
    /// <summary>
    /// True while heading toward +x, after the turn at x &lt; -40.
    /// </summary>
    private bool _forward;
    // Use this for initialization
    void Start()
    {
        _forward = false;
    }


    // Update is called once per frame
    void Update()
    {
        if (!choco && detectForwardCars())
        {
            // Backs off at 10 units/s while something is in front, on top of the forward move
            // below, until the car is hit.
            transform.Translate(Vector3.back * 10 * Time.deltaTime);
        }

        if (!choco)
        {
            // At the left end the car turns and its local position shifts by (+5, 0, -4.5); at the
            // right end by (-5, 0, +4.5), so each leg runs on a different z row. The else belongs
            // only to the right-end test, so the forward step is skipped only on the frame of a
            // right-end turn.
            if (transform.position.x < -40)
            {
                _forward = true;
                transform.Rotate(0, 180, 0);
                transform.localPosition = transform.localPosition - new Vector3(-5, 0, 4.5f);
            }
            if (transform.position.x > 60)
            {
                _forward = false;
                transform.Rotate(0, 180, 0);
                transform.localPosition = transform.localPosition + new Vector3(-5, 0, 4.5f);
            }
            else
            {
                transform.Translate(Vector3.forward * 15 * Time.deltaTime);
            }

        }
    }

    /// <summary>
    /// The rider's object must have a Rigidbody. A rider z velocity of 20 launches this car at (0,
    /// 40, 40). Mass 50 is set only when the Rigidbody is added here.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (!choco)
        {
            if (col.gameObject.tag == "MotoCollider")
            {
                choco = true;
                if (gameObject.GetComponent<Rigidbody>() == null)
                {
                    gameObject.AddComponent<Rigidbody>();
                    gameObject.GetComponent<Rigidbody>().mass = 50;

                }
                gameObject.GetComponent<Rigidbody>().velocity = (Vector3.up + Vector3.forward) * col.gameObject.GetComponent<Rigidbody>().velocity.z * 2;
            }

            else if (col.gameObject.tag == "IACarCollider")
            {
                choco = true;
                if (gameObject.GetComponent<Rigidbody>() == null)
                {
                    gameObject.AddComponent<Rigidbody>();
                    gameObject.GetComponent<Rigidbody>().mass = 50;

                }
            }
        }
    }

    /// <summary>
    /// Casts from the car's position at height 0.5 along +x or -x for the box collider's z size
    /// plus 18, ignoring its own collider. The collider must be a BoxCollider, and every layer is
    /// tested.
    /// </summary>
    bool detectForwardCars() //Devuelve TRUE si hay un auto delante y FALSE si no lo hay
    {
        BoxCollider col = (gameObject.GetComponent<Collider>() as BoxCollider);
        Vector3 position = gameObject.transform.position;
        bool result = false;
        Vector3 dir;
        float dist;
        if (_forward)
        {
            dir = Vector3.right;
            dist = 18;
        }
        else
        {
            dir = Vector3.left;
            dist = 18;
        }

        position.y = 0.5f;
        RaycastHit[] hits = Physics.RaycastAll(position, dir, col.size.z + dist);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACarCollider")
                {
                    result = true;
                }
                if (hit.collider.gameObject.tag == "MotoCollider")
                {
                    result = true;
                }
            }
        }
        return result;
    }
}
