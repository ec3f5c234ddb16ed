/*
 * Calls friend endpoints on the game server, adding a friend for the signed-in player and fetching
 * one page of that player's friend list. Both methods need session, including its Player, to be
 * set; they build a GET request carrying the player id, sign it through the Security helpers and
 * run it as a coroutine on this component. Each response is checked for an error node first, and
 * the outcome reaches the callback as a VELMENIXError, with -1 for transport failures and 20003
 * for a missing session.
 */
using System;
using UnityEngine;
using VELMENIX.Social.Model;
using VELMENIX.Util;

namespace VELMENIX.Social
{
	/// <summary>
	/// Friends http client.
	/// </summary>
	public class FriendHttpClient : MonoBehaviour
	{
		[SerializeField]
		private string m_server = string.Empty;
		[SerializeField]
		private string m_addFriendUrl = string.Empty;
		[SerializeField]
		private string m_getFriendListUrl = string.Empty;
		
		/// <summary>
		/// The session information.
		/// </summary>
		public UserSession session
		{
			get;
			set;
		}
		
		/// <summary>
		/// Adds a friend.
		/// </summary>
		public void AddFriend(string friendId, Action<VELMENIXError> callback)
		{
			if(session == null) {
				var error = new VELMENIXError();
				error.Code = 20003;
				error.Message = "User session not initialized! Did you authenticate?";
				callback(error);
				return;
			}
			
			// The caller supplies only the friend id; the requesting player's id comes from the
			// session.
			HttpRequest httpRequest = new HttpRequest(m_server + "/" + m_addFriendUrl)
				.Parameter("player_id", session.Player.PlayerId)
				.Parameter("friend_id", friendId);
			
			httpRequest = Security.FillRequestWithSessionData(httpRequest, session);
			httpRequest = Security.FillRequestWithTimestamp(httpRequest, session);
			httpRequest = Security.FillRequestWithICC(httpRequest);
			
			StartCoroutine
			(
				httpRequest.Get
				(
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
						else if(!root["result"].AsBool)
						{
							// A response without an error node whose result flag is not true is
							// reported as code 1000 with no message.
							error = new VELMENIXError();
							error.Code = 1000;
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
		
		/// <summary>
		/// Gets the friend list.
		/// </summary>
		public void GetFriendList(int from, int count, Action<FriendList, VELMENIXError> callback)
		{
			if(session == null) {
				var error = new VELMENIXError();
				error.Code = 20003;
				error.Message = "User session not initialized! Did you authenticate?";
				callback(null, error);
				return;
			}
			
			// from and count are sent as text, with no range checks.
			HttpRequest httpRequest = new HttpRequest(m_server + "/" + m_getFriendListUrl)
				.Parameter("player_id", session.Player.PlayerId)
				.Parameter("from", from.ToString())
				.Parameter("count", count.ToString());
			
			httpRequest = Security.FillRequestWithSessionData(httpRequest, session);
			httpRequest = Security.FillRequestWithTimestamp(httpRequest, session);
			httpRequest = Security.FillRequestWithICC(httpRequest);

			StartCoroutine
			(
				httpRequest.Get
				(
				(www) =>
				{
					VELMENIXError error = null;
					FriendList friendList = null;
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
							// The errorNode variable is reused here to hold the friends node,
							// which PlayerSerializer reads into a new FriendList.
							errorNode = root["friends"];
							if(errorNode != null)
							{
								friendList = PlayerSerializer.Deserialize(errorNode, new FriendList());
							}
							else
							{
								// A reply with neither an error node nor a friends node is
								// reported as code 0.
								error = new VELMENIXError();
								error.Code = 0;
								error.Message = "Missing friends node";
							}
						}
					}
					else {
						error = new VELMENIXError();
						error.Code = -1;
						error.Message = www.error;
					}
					
					callback(friendList, error);
				}
				)
			);
		}
	}
}
