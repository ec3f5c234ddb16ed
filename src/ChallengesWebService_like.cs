using System;
using UnityEngine;
using VELMENIX.ChallangeMatchmaking;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social;
using VELMENIX.Social.Model;
using VELMENIX.Util;

/// <summary>
/// The online challenge service of the boot scene: it reaches the back end through the clients
/// on its object and hands them the session it signs in with.
/// </summary>
public class ChallengesWebService_like : MonoBehaviour
{
	[SerializeField]
	private string m_server = string.Empty;

	private MultiPlatformAuthClient _authClient;
	private NotificationsHttpClient _notificationsClient;

	void Awake()
	{
		_authClient = GetComponent<MultiPlatformAuthClient>();
		_notificationsClient = GetComponent<NotificationsHttpClient>();
	}

	/// <summary>
	/// With a back end set, the connection counts as available when the back end answers.
	/// </summary>
	public void GetInternetConnectionAvailable(Action<bool> pCallback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(m_server))
		{
			pCallback(Application.internetReachability != NetworkReachability.NotReachable);
			return;
		}
		StartCoroutine(new HttpRequest(m_server + "/").Get((WWW www) => pCallback(string.IsNullOrEmpty(www.error))));
	}

	/// <summary>
	/// Signs in with the player id first when there is no session of that player yet.
	/// </summary>
	public void GetNotificationsCount(string pPlayerId, Action<NotificationCount, VELMENIXError> pCallback)
	{
		if (_authClient.session == null || _authClient.session.Player.PlayerId != pPlayerId)
		{
			_authClient.Authenticate(pPlayerId, (UserSession session, VELMENIXError error) => {
				if (error != null)
				{
					pCallback(null, error);
					return;
				}
				GetNotificationsCount(pPlayerId, pCallback);
			});
			return;
		}
		_notificationsClient.session = _authClient.session;
		_notificationsClient.GetNotificationsCount(pPlayerId, pCallback);
	}
}
