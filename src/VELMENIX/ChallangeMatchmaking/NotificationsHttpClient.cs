/*
 * Sends signed GET requests that read or reset a player's notification count and reports the
 * outcome through a callback. The server address and endpoint paths come from serialized fields,
 * and session must be assigned before either call. Each request is signed by the Security helpers
 * and then run as a coroutine on this component, so the callback fires on a later frame. Errors
 * carry code 20003 for a missing session, -1 for a transport failure, and the server's c and m
 * fields otherwise.
 */
using System;
using UnityEngine;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social.Model;
using VELMENIX.Util;

namespace VELMENIX.ChallangeMatchmaking
{
	/// <summary>
	/// Client for notification end points.
	/// </summary>
	public class NotificationsHttpClient : MonoBehaviour
	{
		[SerializeField]
		private string m_server = string.Empty;
		[SerializeField]
		private string m_requestNotificationCountUrl = string.Empty;
		[SerializeField]
		private string m_requestClearNotificationCountUrl = string.Empty;
		
		/// <summary>
		/// The session information.
		/// </summary>
		public UserSession session
		{
			get;
			set;
		}
		
		/// <summary>
		/// Sends the notification count request.
		/// </summary>
		public void GetNotificationsCount(string playerId, Action<NotificationCount, VELMENIXError> callback)
		{
			// Without a session the callback runs at once, before any request is built.
			if(session == null) {
				var error = new VELMENIXError();
				error.Code = 20003;
				error.Message = "User session not initialized! Did you authenticate?";
				callback(null, error);
				return;
			}
			
			// The URL is the server and the path joined by a slash, with the player id added as a
			// parameter.
			HttpRequest httpRequest = new HttpRequest(m_server + "/" + m_requestNotificationCountUrl)
				.Parameter("player_id", playerId);
			
			httpRequest = Security.FillRequestWithSessionData(httpRequest, session);
			httpRequest = Security.FillRequestWithTimestamp(httpRequest, session);
			httpRequest = Security.FillRequestWithICC(httpRequest);
			
			StartCoroutine
			(
				httpRequest.Get
				(
				(www) =>
				{
					// Result and error are never both set: a server error node or a transport
					// error leaves result null.
					NotificationCount result = null;
					VELMENIXError error = null;
					if(string.IsNullOrEmpty(www.error))
					{
						JSONNode responseNode = JSON.Parse(www.text);
						
						JSONNode errorNode = responseNode["error"];
						if(errorNode != null)
						{
							error = new VELMENIXError();
							error.Code = errorNode["c"].AsInt;
							error.Message = errorNode["m"];
						}
						else {
							result = NotificationsSerializer.Deserialize(responseNode);
						}
					}
					else {
						error = new VELMENIXError();
						error.Code = -1;
						error.Message = www.error;
					}
					
					callback(result, error);
				}
				)
			);
		}
		
		public void ClearNotificationsCount(string playerId, Action<VELMENIXError> callback)
		{
			if(session == null) {
				var error = new VELMENIXError();
				error.Code = 20003;
				error.Message = "User session not initialized! Did you authenticate?";
				callback(error);
				return;
			}
			
			HttpRequest httpRequest = new HttpRequest(m_server + "/" + m_requestClearNotificationCountUrl)
				.Parameter("player_id", playerId);
			
			httpRequest = Security.FillRequestWithSessionData(httpRequest, session);
			httpRequest = Security.FillRequestWithTimestamp(httpRequest, session);
			httpRequest = Security.FillRequestWithICC(httpRequest);
			
			StartCoroutine
			(
				httpRequest.Get
				(
				(www) =>
				{
					// Success is signalled only by a null error; the rest of the response body is
					// not read.
					VELMENIXError error = null;
					if(string.IsNullOrEmpty(www.error))
					{
						JSONNode responseNode = JSON.Parse(www.text);
						
						JSONNode errorNode = responseNode["error"];
						if(errorNode != null)
						{
							error = new VELMENIXError();
							error.Code = errorNode["c"].AsInt;
							error.Message = errorNode["m"];
						}
					}
					else {
						error = new VELMENIXError();
						error.Code = -1;
						error.Message = www.error;
					}
					
					callback(error);
				}
				)
			);
		}
	}
}
