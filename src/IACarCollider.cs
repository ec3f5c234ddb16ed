using UnityEngine;

/// <summary>
/// The collider child of a traffic car: it tells its car what ran into it. The player's bike marks
/// the car hit by the player, and throws it off the road when it came faster than Game's collision
/// speed; another traffic car crashes it.
/// </summary>
public class IACarCollider : MonoBehaviour
{
	private BoxCollider[] _colliders;
	private IACarController _car;

	public void Init()
	{
		_colliders = GetComponents<BoxCollider>();
		_car = GetComponentInParent<IACarController>();
		foreach (BoxCollider c in _colliders)
		{
			c.enabled = true;
		}
	}

	/// <summary>
	/// The car's size in metres: width, height and length.
	/// </summary>
	public Vector3 GetSize()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		return Vector3.Scale(box.size, transform.lossyScale);
	}

	public void DisableColliders()
	{
		foreach (BoxCollider c in _colliders)
		{
			c.enabled = false;
		}
	}

	/// <summary>
	/// Cars waiting in the pool off the road take no hits.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (_car == null || !_car.getIsActive())
		{
			return;
		}

		if (other.gameObject.tag == "MotoCollider")
		{
			_car.setPlayerCarCollision();
			CarController bike = other.GetComponentInParent<CarController>();
			if (bike != null && bike.Speedometer.KPH > Game.Instance.CollisionMinVelocity)
			{
				_car.SetExplosiveCollision();
			}
			else
			{
				_car.setCollision();
			}
		}
		else if (other.gameObject.tag == "IACarCollider")
		{
			IACarController otherCar = other.GetComponentInParent<IACarController>();
			if (otherCar == null || otherCar.getIsActive())
			{
				_car.setCollision();
			}
		}
	}
}
