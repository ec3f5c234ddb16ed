using UnityEngine;

/// <summary>
/// A rider on a bike or in the garage.
/// </summary>
public class CarDriver : MonoBehaviour
{
	[SerializeField] private eDriver _driverType;
	[SerializeField] private bool _isMale;

	public eDriver DriverType { get { return _driverType; } }

	public bool IsMale { get { return _isMale; } }

	public void setMenuFocus()
	{
	}
}
