/*
 * Resets the local position to its starting value after each frame's Update pass.
 */
using UnityEngine;

public class LimbStretchHack : MonoBehaviour
{
	private Vector3 startPosition;

	public void Start()
	{
		startPosition = transform.localPosition;
	}

	public void LateUpdate()
	{
		transform.localPosition = startPosition;
	}
}
