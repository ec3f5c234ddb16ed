/*
 * Authenticates a player by id or by platform ids and stores the returned session on this
 * component. Both public overloads only build the request; the private overload adds the ICC data,
 * sends the request as a coroutine and, on success, deserializes, starts and stores the session.
 */
using System;
using UnityEngine;
using VELMENIX.Util;
using VELMENIX.Social.Model;

namespace VELMENIX.Social
{
	/// <summary>
	/// Authentication client.
	/// </summary>
	public class MultiPlatformAuthClient : MonoBehaviour {
		
		[SerializeField]
		private string m_server = string.Empty;
		
		[SerializeField]
		private string m_authenticateUrl = string.Empty;
		
		public UserSession session
		{
			get;
			set;
		}
		
		/// <summary>
		/// Send the authentication request.
		/// </summary>
		public void Authenticate(string playerId, Action<UserSession, VELMENIXError> callback)
		{
			HttpRequest request = new HttpRequest().Url(m_server + "/" + m_authenticateUrl)
														.Parameter("player_id", playerId);
			Authenticate(request, callback);
		}
		
		/// <summary>
		/// Send the authentication request.
		/// </summary>
		public void Authenticate(PlayerPlatformIdCollection ids, Action<UserSession, VELMENIXError> callback)
		{
			HttpRequest request = new HttpRequest().Url(m_server + "/" + m_authenticateUrl);
			// Each platform id is sent only when non-empty, so with both empty the request carries
			// no id at all.
			if(!string.IsNullOrEmpty(ids.FacebookId)) {
				request.Parameter("fb_id", ids.FacebookId);
			}
			
			if(!string.IsNullOrEmpty(ids.GooglePlus)) {
				request.Parameter("gplus_id", ids.GooglePlus);
			}
			
			Authenticate(request, callback);
		}
		
		private void Authenticate(HttpRequest request, Action<UserSession, VELMENIXError> callback)
		{
			// Only the ICC step is applied, because the session and timestamp steps take a
			// session, and none exists yet.
			request = Security.FillRequestWithICC(request);
			
			StartCoroutine(request.Get(
				(www) =>
				{
					VELMENIXError error = null;	
					if(string.IsNullOrEmpty(www.error))
					{
						JSONNode root = JSON.Parse(www.text);
						
						JSONNode errorNode = root["error"];
						if(errorNode != null)
						{
							error = new VELMENIXError();
							error.Code = errorNode["c"].AsInt;
							error.Message = errorNode["m"];
						}
						else {
							session = SessionSerializer.Deserialize(root, new UserSession());
							session.Start();
							// When the server returns no token, one is derived as the MD5 hash of
							// the session key.
							if(string.IsNullOrEmpty(session.Token)) {
								session.Token = Security.GenerateMD5Hash(session.Key);
							}
						}
					}
					else {
						error = new VELMENIXError();
						error.Code = -1;
						error.Message = www.error;
					}
					
					// On error the callback still receives the session property, which holds any
					// earlier session or null.
					callback(session, error);
				}
			));
		}
	}
}
