using System;
using UnityEngine;

/// <summary>
/// The screen shown while opponents are being found.
/// </summary>
public class UiSearchingPlayers : MonoBehaviour
{
	public void SetProperties(float minTime, float maxTime, Action callback)
	{
	}
}
