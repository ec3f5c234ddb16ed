using UnityEngine;

/// <summary>
/// A rider on a bike or in the garage.
/// </summary>
public class CarDriver : MonoBehaviour
{
	[SerializeField] private eDriver _driverType;
	[SerializeField] private bool _isMale;
	[SerializeField] private Animator _animator;

	public eDriver DriverType { get { return _driverType; } }

	public bool IsMale { get { return _isMale; } }

	/// <summary>
	/// The rider turns to the garage camera and poses.
	/// </summary>
	public void setMenuFocus()
	{
		_animator.SetTrigger("MenuFocus");
	}
}
