/*
 * Drives the game through a Session's text commands: "call" lines invoke a method, "$" passes back
 * the value the previous call returned, and "touch" and "key" lines act as player input. Answer
 * turns an asynchronous call into a value: it runs one line and waits until a new line starting
 * with "callback" appears in the session output. The online test starts a local server on a free
 * port and boots the session against it. The server is disposed after the session, because the
 * usings close in reverse order.
 */
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The jobs that take their input through the start: plain objects, values passed back, touches and tilt.</summary>
	public class StartTests
	{
		/// <summary>Runs the line and waits for the callback it leads to; its line is the answer.</summary>
		static string Answer(Session s, string line)
		{
			// Callback lines are counted before the run, so a callback line left from an earlier
			// call cannot end the wait; afterwards the newest callback line is returned, trimmed.
			int before = s.Output.ToString().Split('\n').Count(l => l.StartsWith("callback"));
			s.Run(line);
			OnlineTests.Until(s, () => s.Output.ToString().Split('\n').Count(l => l.StartsWith("callback")) > before);
			return s.Output.ToString().Split('\n').Last(l => l.StartsWith("callback")).Trim();
		}

		[Fact]
		public void SigningInByAFacebookIdCreatesThePlayerWhoseSessionAddsAndListsAFriend()
		{
			int port = OnlineTests.FreePort();
			using (new VelmenixServer.Server(port))
			using (Session s = OnlineTests.Boot(port))
			{
				// Signing in twice with the same Facebook id must return the same player p1 rather
				// than create a new one.
				Assert.Equal("callback Action`2(UserSession p1, null)", Answer(s, "call MultiPlatformAuthClient.Authenticate FacebookId=fb-ana -"));
				Assert.Equal("callback Action`2(UserSession p1, null)", Answer(s, "call MultiPlatformAuthClient.Authenticate FacebookId=fb-ana -"));
				// "$" hands the value from the last call to FriendHttpClient.session, so the
				// friend calls below use that session even after a second player signs in.
				s.Run("call FriendHttpClient.session $");
				Assert.Equal("callback Action`2(UserSession p2, null)", Answer(s, "call MultiPlatformAuthClient.Authenticate FacebookId=fb-bea -"));
				// A null argument in the callback means the add reported no error.
				Assert.Equal("callback Action`1(null)", Answer(s, "call FriendHttpClient.AddFriend p2 -"));
				// The list is requested from index 0 with a page of 10, and p2 is expected to be
				// in it.
				Assert.Contains("Friends=[Player {PlayerId=\"p2\"", Answer(s, "call FriendHttpClient.GetFriendList 0 10 -"));
			}
		}

		[Fact]
		public void QuestsHandedInShowOnTheMenuAndAClaimedOnePaysItsCoins()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// The "s" format with the invariant culture gives a sortable time text that does
				// not depend on the machine's locale.
				string expires = DateTime.Now.AddDays(2).ToString("s", CultureInfo.InvariantCulture);
				s.Run("call BxQuestManager.AddQuest Id=drive_100_km,Reward=coin1:100,State=Actived,ExpirationTime=" + expires);
				s.Run("call GuiManager.ChangeGui UiPlay");
				s.Wait(0.1f);
				// Only the one Actived quest has been added at this point, so the menu counter
				// shows 1.
				Assert.Equal("1", Object.FindObjectsOfType<Text>().Single(t => t.name == "_questCountText").text);

				string done = "Id=make_50_overtakes,Reward=coin1:150,State=Completed,ExpirationTime=" + expires;
				s.Run("call GuiManager.ChangeGui UiQuest");
				s.Run("call BxQuestManager.AddQuest " + done);
				// Creates a quest button at index 0 for the completed quest and clicks it, which
				// claims the quest.
				s.Run("call ButtonQuestObj_like.createButton 0 " + done);
				s.Run("call ButtonQuestObj_like.ButtonClick");
				// The balance started at zero in this session, so 150 is exactly the completed
				// quest's reward.
				Assert.Equal(150, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
				// The claimed quest is gone from the list, and the active quest stays.
				Assert.Equal(new[] { "drive_100_km" }, BxQuestManager.Instance.getQuesets().Select(q => q.Id));
				BxQuestManager.Instance.ClaimMilestone("drive_100_km");
			}
		}

		[Fact]
		public void ReturnedValuesArePassedBackAndAPlainClassKeepsItsObject()
		{
			using (Session s = new Session())
			{
				// Each parse result is passed back with "$" into the matching serializer, so these
				// lines check a round trip for a map, an array and an array of maps.
				s.Run("call LoruSON.Parse a=1,b=2");
				Assert.Equal("a=1,b=2", s.Call("LoruSON.Serialize", "$"));
				s.Run("call LoruSON.ParseArray [a],[b=2]");
				Assert.Equal("[[a],[b=2]]", s.Call("LoruSON.SerializeArray", "$"));
				s.Run("call LoruSON.ParseArrayMap [a=1,b=2],[c=3]");
				Assert.Equal("[[a=1,b=2],[c=3]]", s.Call("LoruSON.SerializeArrayMap", "$"));

				s.Run("call EventQuest.EventKey overtakes");
				s.Run("call EventQuest.PointsToComplete 10");
				s.Run("call EventQuest.initEvent quest1");
				// 6 points are short of the 10 needed and give false; adding 12 reaches the target
				// and gives true.
				Assert.Equal(false, s.Call("EventQuest.addPoints", "6"));
				Assert.Equal(true, s.Call("EventQuest.addPoints", "12"));

				s.Wait(3);
				Assert.Equal("Spain", s.Call("CountryNames_like.GetCountryNameByCode", "es"));
				// An unknown code is expected to give an empty string.
				Assert.Equal(string.Empty, s.Call("CountryNames_like.GetCountryNameByCode", "xx"));
			}
		}

		[Fact]
		public void DragsTurnTheBikeAndOrbitTheGarageCameraAndATouchTintsAButton()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// goPlay is expected to bring up a CarController to look for after the wait.
				s.Call("UiPlay.goPlay");
				s.Wait(2);
				Transform bike = Object.FindObjectOfType<CarController>().transform;
				float yaw = bike.eulerAngles.y;
				s.Run("call UiMotoSelection.dragMoto 300,200");
				s.Run("call UiMotoSelection.dragMoto 260,200");
				// A 40-pixel drag to the left turns the bike by 20 degrees, half a degree per
				// pixel, compared to 3 decimal places.
				Assert.Equal(yaw + 20f, bike.eulerAngles.y, 3);

				DragMouseOrbit orbit = Object.FindObjectOfType<DragMouseOrbit>();
				Vector3 camera = orbit.transform.position;
				// A single-finger drag of 100 pixels must move the camera by more than one unit
				// while its distance stays at 4.
				foreach (string line in new[] { "touch began 640,360", "wait 0.02", "touch moved 740,360", "wait 0.02", "touch ended 740,360", "wait 0.5" })
					s.Run(line);
				Assert.True(Vector3.Distance(camera, orbit.transform.position) > 1f);
				Assert.Equal(4f, orbit.distance);
				// With auto rotation off and a wait to let the camera settle, any movement
				// measured afterwards comes only from the pinch.
				s.Call("UiMotoSelection.enableAutoRot", "false");
				s.Wait(5);
				camera = orbit.transform.position;
				// Two fingers spread from 80 to 280 pixels apart, and the camera distance is
				// expected to drop below 4.
				foreach (string line in new[] { "touch began 600,360 680,360", "wait 0.02", "touch moved 500,360 780,360", "wait 0.02", "touch ended 500,360 780,360" })
					s.Run(line);
				Assert.True(orbit.distance < 4f);
				// The pinch only brings the camera closer; it does not spin it.
				s.Wait(0.5f);
				Assert.True(Vector3.Distance(camera, orbit.transform.position) < 0.2f);

				SpriteRenderer paint = GameObject.Find("ButtonColor1").GetComponent<SpriteRenderer>();
				s.Run("touch began 560,80");
				s.Wait(0.1f);
				// While a touch rests on the colour button, its sprite is tinted mid grey; on
				// release it returns to white.
				Assert.Equal(new Color(0.5f, 0.5f, 0.5f), paint.color);
				s.Run("touch ended 560,80");
				s.Wait(0.1f);
				Assert.Equal(Color.white, paint.color);
			}
		}

		[Fact]
		public void TiltingThePhoneSteersTheBike()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				s.Call("GuiManager.LoadScene", "SceneInGame");
				s.Wait(3);
				// Holding W for two seconds gets the bike moving, so the tilt that follows has
				// something to steer.
				s.Run("key W down");
				s.Wait(2);
				Transform bike = ((GameObject)s.Call("Game.getPlayerBike")).transform;
				float x = bike.position.x;
				// A tilt of 0.2 on x must carry the bike more than one unit towards positive x
				// within half a second.
				s.Run("call Input.acceleration 0.2,0,0");
				s.Wait(0.5f);
				Assert.True(bike.position.x > x + 1f);
			}
		}
	}
}
