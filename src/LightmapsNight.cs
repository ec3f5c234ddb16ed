/*
 * Destroys its whole object one frame after Start when the weather controller reports night.
 */
using System.Collections;
using UnityEngine;

public class LightmapsNight : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(iStart());
	}

	private IEnumerator iStart()
	{
		yield return null;
		if (WeatherController.Instance.GetNight())
		{
			Object.Destroy(gameObject);
		}
	}
}
