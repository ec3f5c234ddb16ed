using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The screen shown while opponents are being found: the search lasts between the two times given,
/// then the callback goes on to the race.
/// </summary>
public class UiSearchingPlayers : MonoBehaviour
{
	public void SetProperties(float minTime, float maxTime, Action callback)
	{
		StartCoroutine(iSearch(UnityEngine.Random.Range(minTime, maxTime), callback));
	}

	IEnumerator iSearch(float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
}
