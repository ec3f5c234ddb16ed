using System;
using UnityEngine;

/// <summary>
/// The online challenge service of the boot scene.
/// </summary>
public class ChallengesWebService_like : MonoBehaviour
{
	public void GetInternetConnectionAvailable(Action<bool> pCallback)
	{
		pCallback(Application.internetReachability != NetworkReachability.NotReachable);
	}
}
