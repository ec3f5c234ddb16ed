/*
 * Checks start-up in a Session. Boot must end on the menu scene with only UiPlay open. A remote
 * config served by a local HttpListener must be applied and kept in the prefs folder for the next
 * start. With no config the defaults must hold. The two sessions of the remote-config test run in
 * order over one prefs folder.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootReachesTheMenuWithUiPlayOpen()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				Assert.Contains("iLoadMainMenu", s.Log);
				Assert.Equal("SceneMenu", SceneManager.GetActiveScene().name);
				Assert.Equal(new[] { "UiPlay" }, GuiManager.Instance.Guis.Select(g => g.name));
				Assert.NotNull(Main.Instance);
				Assert.NotNull(FirebaseManager.Instance);
			}
		}

		[Fact]
		public void RemoteConfigIsStoredAndReadBackOnTheNextStart()
		{
			using (HttpListener server = new HttpListener())
			{
				int port = 20000 + new System.Random().Next(20000);
				server.Prefixes.Add("http://127.0.0.1:" + port + "/");
				server.Start();
				// The config arrives after the first start has sent its segment, as it does when the fetch outlasts the first frames.
				ManualResetEventSlim segmentSent = new ManualResetEventSlim();
				ThreadPool.QueueUserWorkItem(_ =>
				{
					while (server.IsListening)
					{
						try
						{
							HttpListenerContext c = server.GetContext();
							// Each answer is held until the first session has logged its default
							// segment, or for at most 5 s, so the config can only arrive after
							// that segment was sent.
							segmentSent.Wait(5000);
							// The config sets quickmatch_opponents to 2 and the string
							// experiment_id to b, the values asserted below.
							byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/config"
								? "setprop#quickmatch_opponents#2#setstringprop#experiment_id#b" : "");
							// Any other path gets an empty body and a 404, so the second start's
							// fetch fails.
							c.Response.StatusCode = body.Length == 0 ? 404 : 200;
							c.Response.OutputStream.Write(body, 0, body.Length);
							c.Response.Close();
						}
						catch (Exception) { }
					}
				});
				string prefs;
				Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG_URL", "http://127.0.0.1:" + port + "/config");
				using (Session first = new Session())
				{
					prefs = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
					// Polls at most 1000 times, each time 0.02 s of game time plus 10 ms of real
					// time, until experiment_id reads b.
					for (int i = 0; i < 1000 && BxWrapper.Instance.GetStringProperty("experiment_id", "default") != "b"; i++)
					{
						if (first.Log.Contains("FirebaseAnalytics: SegmentId_default")) segmentSent.Set();
						first.Wait(0.02f);
						Thread.Sleep(10);
					}
					Assert.Equal(2, BxWrapper.Instance.GetIntProperty("quickmatch_opponents", 3));
					Assert.Equal(2, Configuration.Instance.GameMode.GetQuickmatchOpponentNumber());
				}
				Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG_URL", "http://127.0.0.1:" + port + "/missing");
				// Same prefs with a failing fetch: segment b and two opponents can only come from
				// the values the first start stored.
				using (Session second = new Session(prefsFolder: prefs))
				{
					second.Wait(3);
					Assert.Contains("FirebaseAnalytics: SegmentId_b", second.Log);
					Assert.Equal(2, BxWrapper.Instance.GetIntProperty("quickmatch_opponents", 3));
					Assert.Equal("SceneMenu", SceneManager.GetActiveScene().name);
				}
				server.Stop();
			}
		}

		[Fact]
		public void BootWithoutRemoteConfigKeepsTheDefaults()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				Assert.Contains("FirebaseAnalytics: SegmentId_default", s.Log);
				// 3 is the default passed in, so equality shows no opponent count was stored.
				Assert.Equal(3, BxWrapper.Instance.GetIntProperty("quickmatch_opponents", 3));
			}
		}
	}
}
