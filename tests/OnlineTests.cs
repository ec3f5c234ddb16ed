/*
 * Tests the online clients against a local HTTP server listening on a free loopback port. Boot
 * sets GAME_SERVER_URL before the Session starts so the game's clients use that address. Until
 * pumps the session until an asynchronous callback has fired, and SignIn uses it to authenticate
 * by a platform id and return the UserSession. Tests that start no server check the answers given
 * with no session and with no connection. The last test round-trips a match through its JSON
 * serializer.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using VELMENIX.ChallangeMatchmaking;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social;
using VELMENIX.Social.Model;
using VELMENIX.Util;
using Xunit;

namespace Game.Tests
{
	public class OnlineTests
	{
		internal static int FreePort()
		{
			// Port 0 makes the operating system choose a free port. The listener is stopped at
			// once so that a server can bind that port afterwards.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Boots the game pointed at the port; the stand-in server listens there when serve is true.</summary>
		internal static Session Boot(int port)
		{
			// Set before the Session is created, so the boot already reads this address.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
			Session s = new Session();
			s.Wait(1);
			return s;
		}

		internal static void Until(Session s, Func<bool> done)
		{
			// Up to 500 rounds, each 0.02 s of game time plus a 10 ms real sleep, so at least
			// about 5 s pass before giving up; the final Assert turns a timeout into a test
			// failure.
			for (int i = 0; i < 500 && !done(); i++)
			{
				s.Wait(0.02f);
				Thread.Sleep(10);
			}
			Assert.True(done());
		}

		static UserSession SignIn(Session s, string facebookId)
		{
			MultiPlatformAuthClient auth = UnityEngine.Object.FindObjectOfType<MultiPlatformAuthClient>();
			UserSession session = null;
			VELMENIXError error = null;
			bool done = false;
			auth.Authenticate(new PlayerPlatformIdCollection { FacebookId = facebookId }, (UserSession u, VELMENIXError e) => { session = u; error = e; done = true; });
			Until(s, () => done);
			Assert.Null(error);
			return session;
		}

		[Fact]
		public void AuthenticateByPlatformIdsAndByPlayerIdGivesASession()
		{
			int port = FreePort();
			using (new VelmenixServer.Server(port))
			using (Session s = Boot(port))
			{
				UserSession first = SignIn(s, "fb-ana");
				Assert.Equal("fb-ana", first.Player.PlayerIdCollection.FacebookId);
				// The token must equal Security.GenerateMD5Hash of the session key.
				Assert.Equal(Security.GenerateMD5Hash(first.Key), first.Token);

				MultiPlatformAuthClient auth = UnityEngine.Object.FindObjectOfType<MultiPlatformAuthClient>();
				UserSession second = null;
				VELMENIXError error = null;
				bool done = false;
				// A second sign-in by player id must return the same player with the same
				// FacebookId, but a new token.
				auth.Authenticate(first.Player.PlayerId, (UserSession u, VELMENIXError e) => { second = u; error = e; done = true; });
				Until(s, () => done);
				Assert.Null(error);
				Assert.Equal(first.Player.PlayerId, second.Player.PlayerId);
				Assert.Equal("fb-ana", second.Player.PlayerIdCollection.FacebookId);
				Assert.NotEqual(first.Token, second.Token);

				// An unknown player is the server's error node; the last session is kept.
				done = false;
				auth.Authenticate("nobody", (UserSession u, VELMENIXError e) => { second = u; error = e; done = true; });
				Until(s, () => done);
				Assert.Equal(10004, error.Code);
				Assert.Same(auth.session, second);
			}
		}

		[Fact]
		public void WithoutASessionEachClientAnswers20003AtOnce()
		{
			using (Session s = Boot(FreePort()))
			{
				FriendHttpClient friends = UnityEngine.Object.FindObjectOfType<FriendHttpClient>();
				NotificationsHttpClient notifications = UnityEngine.Object.FindObjectOfType<NotificationsHttpClient>();
				System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();
				// codes is checked with no Wait or Until, so all four callbacks must run inside
				// the calls themselves. The list callbacks add 0 when a result is present, which
				// would break the comparison.
				friends.AddFriend("p2", e => codes.Add(e.Code));
				friends.GetFriendList(0, 10, (l, e) => codes.Add(l == null ? e.Code : 0));
				notifications.GetNotificationsCount("p1", (n, e) => codes.Add(n == null ? e.Code : 0));
				notifications.ClearNotificationsCount("p1", e => codes.Add(e.Code));
				Assert.Equal(new[] { 20003, 20003, 20003, 20003 }, codes);
			}
		}

		[Fact]
		public void AddAFriendAndReadTheFriendList()
		{
			int port = FreePort();
			using (new VelmenixServer.Server(port))
			using (Session s = Boot(port))
			{
				string bea = SignIn(s, "fb-bea").Player.PlayerId;
				FriendHttpClient friends = UnityEngine.Object.FindObjectOfType<FriendHttpClient>();
				// Bea signs in only to get her player id; the friends client is then given ana's
				// session directly.
				friends.session = SignIn(s, "fb-ana");
				System.Collections.Generic.List<string> answers = new System.Collections.Generic.List<string>();
				// Each add waits for its own answer before the next one starts, so the answers
				// stay in request order.
				foreach (string id in new[] { bea, bea, "nobody" })
				{
					int before = answers.Count;
					friends.AddFriend(id, e => answers.Add(e == null ? "ok" : e.Code.ToString()));
					Until(s, () => answers.Count > before);
				}
				// A friend already added answers result false (1000); an unknown one is an error node.
				Assert.Equal(new[] { "ok", "1000", "10004" }, answers);

				FriendList list = null;
				friends.GetFriendList(0, 10, (l, e) => list = l);
				Until(s, () => list != null);
				Assert.Equal(bea, Assert.Single(list.Friends).PlayerId);
				Assert.Equal("fb-bea", list.Friends[0].PlayerIdCollection.FacebookId);
			}
		}
	
		[Fact]
		public void ReadAndClearTheNotificationCount()
		{
			int port = FreePort();
			using (new VelmenixServer.Server(port))
			using (Session s = Boot(port))
			{
				string bea = SignIn(s, "fb-bea").Player.PlayerId;
				FriendHttpClient friends = UnityEngine.Object.FindObjectOfType<FriendHttpClient>();
				friends.session = SignIn(s, "fb-ana");
				bool added = false;
				friends.AddFriend(bea, e => added = e == null);
				Until(s, () => added);

				// The mode screen's badge signs in as the local player and shows the count.
				Configuration.Instance.SetLocalBxPlayerId(bea);
				// ChangeGui returns the opened screen. Its badge fills in asynchronously, so Until
				// polls the label until it reads "1".
				Transform badge = GuiManager.Instance.ChangeGui("UiModeSelectionAllModes").transform.Find("ChallengesCount");
				Text text = badge.Find("_challengesCount").GetComponent<Text>();
				Until(s, () => text.text == "1");
				Assert.True(badge.Find("_challengesCountContainer").gameObject.activeSelf);

				NotificationsHttpClient notifications = UnityEngine.Object.FindObjectOfType<NotificationsHttpClient>();
				bool cleared = false;
				// The count is cleared first and then read back, and it must now be 0.
				notifications.ClearNotificationsCount(bea, e => cleared = e == null);
				Until(s, () => cleared);
				NotificationCount count = null;
				notifications.GetNotificationsCount(bea, (n, e) => count = n);
				Until(s, () => count != null);
				Assert.Equal(0, count.Count);

				// Another player's count is refused by the server with its error node.
				VELMENIXError error = null;
				notifications.GetNotificationsCount("p2", (n, e) => error = e);
				Until(s, () => error != null);
				Assert.Equal(20004, error.Code);
			}
		}

		[Fact]
		public void ServerDownAnswersMinusOneAndNoConnection()
		{
			// No server is started on this free port, so every request fails to connect.
			using (Session s = Boot(FreePort()))
			{
				VELMENIXError error = null;
				UnityEngine.Object.FindObjectOfType<MultiPlatformAuthClient>().Authenticate("p1", (u, e) => error = e);
				bool? connected = null;
				Main.Instance.ChallengesWebService.GetInternetConnectionAvailable(a => connected = a);
				Until(s, () => error != null && connected != null);
				// A connection failure reaches the auth callback as error code -1, and the
				// connection check answers false.
				Assert.Equal(-1, error.Code);
				Assert.False(connected);
			}
		}

		[Fact]
		public void AChallengeMatchSerializesToJsonAndBack()
		{
			Challenge challenge = new Challenge();
			challenge.Player1 = new Player { PlayerId = "p1", PlayerIdCollection = new PlayerPlatformIdCollection { FacebookId = "fb-ana" } };
			challenge.Player1Match = new Match { MatchId = "m1", RawData = "ghost \"data\"", FilterBitmask = 5, CreationDate = new DateTime(2026, 3, 4, 15, 6, 0), Creator = challenge.Player1 };

			// Serializes the match to a JSON node, turns it into text, and parses it back. RawData
			// contains quotes, so the text must escape them.
			string json = MatchSerializer.Serialize(challenge.Player1Match).ToString();
			Match back = MatchSerializer.Deserialize(JSON.Parse(json), new Match());

			Assert.Equal("m1", back.MatchId);
			Assert.Equal("ghost \"data\"", back.RawData);
			Assert.Equal(5, back.FilterBitmask);
			Assert.Equal(challenge.Player1Match.CreationDate, back.CreationDate);
			Assert.Equal("p1", back.Creator.PlayerId);
			Assert.Equal("fb-ana", back.Creator.PlayerIdCollection.FacebookId);
			// A match with no fields set serializes to "{}", so unset fields are left out rather
			// than written as empty values.
			Assert.Equal("{}", MatchSerializer.Serialize(new Match()).ToString());

			// A culture whose dates use dots writes and reads the same date.
			CultureInfo culture = CultureInfo.CurrentCulture;
			// With de-DE as the current culture, the node round trip must still return the same
			// CreationDate; the finally block restores the culture for the tests that follow.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Match german = MatchSerializer.Deserialize(MatchSerializer.Serialize(challenge.Player1Match), new Match());
				Assert.Equal(challenge.Player1Match.CreationDate, german.CreationDate);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
