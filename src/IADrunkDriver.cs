/*
 * Moves the drunk-driver car toward +z at a fraction of the player's top speed while weaving
 * toward targets near the player's lane. It forces an explosive collision on AI cars it meets
 * roughly head-on. Init must run before Move, which does one frame step: steering, zig-zag target
 * update, collision check and a one-time notice.
 */
using UnityEngine;

public class IADrunkDriver : MonoBehaviour
{
    [SerializeField]
    private LayerMask m_mask;

    private bool _drunkDriverNoticed;
    private GameObject _playerCar;
    private float[] _PosicionCarriles;
    /// <summary>
    /// Lane positions come out as -3.75, -1.25, 1.25 and 3.75, the same values the spawner uses.
    /// </summary>
    private float _centroCarril = 1.25f;
    private float _playerCarVelocityMS;
    [SerializeField]
    private float _drunkVelocityMultiplier = 0.85f;
    private float _targetPosX;
    [SerializeField]
    private int _DrunkDriverSeguimientoPercent = 10;
    private float _drunkDriverZigZagChangeTimer;
    
    public void Init(GameObject player)
    {
        _playerCar = player;
        _drunkDriverNoticed = false;
        // KPH / 3.6 converts to m/s, capped at 70. A 300 KPH maximum gives 83.3, which is capped
        // to 70, so the car moves 70 * 0.85 = 59.5 per second.
        _playerCarVelocityMS = _playerCar.GetComponent<CarController>().Engine.GetMaxKPH() / 3.6f;
        if(_playerCarVelocityMS > 70)
            _playerCarVelocityMS = 70;
        
        _PosicionCarriles = new float[4];
        
        for (int i = 0; i < 4; i++)
        {
            _PosicionCarriles[i] = _centroCarril * 2 * (-2 + i) + _centroCarril;
        }
    }

	public void Move()
	{

        // A temporary object one unit ahead at the target x is used to read the LookAt rotation;
        // the old rotation is then restored and the turn applied gradually. A new object is
        // created and destroyed on every call.
        GameObject pointTarget = new GameObject();
        pointTarget.transform.position = new Vector3(_targetPosX, transform.position.y, transform.position.z + 1);
        Quaternion currentRot = transform.rotation;
        transform.LookAt(pointTarget.transform);
        Quaternion targetRot = transform.rotation;
        transform.rotation = currentRot;

        float deltaTime = Time.deltaTime;
        // Capping the step at 0.02 limits both the turn and the move after a long frame. The slerp
        // factor is never more than 0.02, so turning is slow.
        if (deltaTime > 0.02f) deltaTime = 0.02f;
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, deltaTime);

        transform.position = transform.position + (transform.forward * _playerCarVelocityMS * _drunkVelocityMultiplier * deltaTime);

        Destroy(pointTarget);

        drunkDriverZigZag();

        checkDriverCollision();

        if (!_drunkDriverNoticed)
        {
            // Any position behind the player also satisfies this test, because the difference is
            // then negative. The message is broadcast only once per Init.
            if (transform.position.z - _playerCar.transform.position.z < _centroCarril * 80)
            {
                _drunkDriverNoticed = true;
                GameMessenger.Broadcast(GameMessageType.drunkdriverspawn);
            }
        }
    }

    /// <summary>
    /// Checks colliders on m_mask within 3.5 units. The car's own parts are skipped by comparing
    /// parents, so each hit collider needs a parent transform. Only hits within 2 units sideways in
    /// the driver's local frame count, which means cars in line ahead or behind rather than
    /// alongside.
    /// </summary>
    void checkDriverCollision()
    {
        var overlapped = Physics.OverlapSphere(transform.position, 3.5f, m_mask);
        for (int i = overlapped.Length - 1; i >= 0; i--)
        {
            if (overlapped[i].transform.parent.gameObject != gameObject)
            {
                var iACarController = overlapped[i].GetComponentInParent<IACarController>();
                if (iACarController)
                {
                    if (Mathf.Abs(transform.InverseTransformPoint(overlapped[i].transform.position).x) < 2f)
                    {
                        iACarController.SetExplosiveCollision();
                    }
                }
            }
        }
    }

    void drunkDriverZigZag()
    {
        _drunkDriverZigZagChangeTimer += Time.deltaTime;
        // Picks a new target every 5 s: with 10%, 10% follows the rider, 45% aims right of them
        // (10 <= random < 55), the rest left.
        if (_drunkDriverZigZagChangeTimer > 5f)
        {
            _drunkDriverZigZagChangeTimer = 0f;
            int random = Random.Range(0, 100);

            float playerX = _playerCar.transform.position.x;
            if (random < _DrunkDriverSeguimientoPercent)
            {
                _targetPosX = playerX;
            }
            else if (random < _DrunkDriverSeguimientoPercent + (100 - _DrunkDriverSeguimientoPercent) / 2)
            {
                if (playerX < _PosicionCarriles[3])
                    _targetPosX = playerX + _centroCarril;
                else
                    _targetPosX = playerX;
            }
            else
            {
                if (playerX > _PosicionCarriles[0])
                    _targetPosX = playerX - _centroCarril;
                else
                    _targetPosX = playerX;
            }
            // The target is clamped to 0.625 inside the outer lane centres. A player at x = 3.0
            // aiming right gives 4.25, which is clamped to 3.125.
            if (_targetPosX >= _PosicionCarriles[3])
            {
                _targetPosX = _PosicionCarriles[3] - (_centroCarril * 0.5f);
            }
            else if (_targetPosX <= _PosicionCarriles[0])
            {
                _targetPosX = _PosicionCarriles[0] + (_centroCarril * 0.5f);
            }
        }
    }
}
