/*
 * Checks that player progress survives a save in one Session and a load in the next, that open,
 * load and save all report failure when nothing is saved or the save folder is gone, and that
 * LoruSON text round-trips nested maps and arrays. Each Session is disposed before the next one
 * starts, so the second session begins with fresh prefs. The callbacks set nullable flags, so a
 * callback that never runs leaves null and fails the assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlbeTix.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SavedGamesTests
	{
		[Fact]
		public void ProgressSavedIsRestoredIntoAFreshPrefsFile()
		{
			string data;
			bool? saved = null;
			using (Session s = new Session())
			{
				// Read inside the first session so the second session can set the same value again
				// before it starts using the save data.
				data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				s.Wait(3);
				Configuration config = Configuration.Instance;
				// 8000 coins minus the 5000 paid for the bike leaves the 3000 that the test checks
				// after loading.
				MyStore.Instance.GiveCoins(8000, eCurrency.coin1);
				MyStore.Instance.BuyCar(eBike.YamahaXmax, 5000, eCurrency.coin1, (TransactionVirtual t, bool ok) => { });
				MyStore.Instance.GiveAccesory(eBike.YamahaXmax, eAccesory.Speed, 1);
				config.Bike.SetAccesory(eBike.YamahaXmax, eAccesory.Speed, 1);
				config.Bike.SetCarColorRGB(eBike.YamahaXmax, new Color(0.5f, 0.25f, 1f));
				config.Bike.SetBike(eBike.YamahaXmax);
				config.Scores.setHighScore(1234.5f);
				config.SetAdsDisabled();
				config.Time.setTotalPlayedTime(TimeSpan.FromHours(2));
				Main.Instance.StoryMode.SetLevel(0);
				Main.Instance.StoryMode.SetLevelStateFinished();
				Main.Instance.SavedGames.Save(ok => saved = ok);
				// The wait gives the save callback time to run before the session is disposed.
				s.Wait(1);
			}
			Assert.True(saved);

			bool? opened = null, loaded = null;
			using (Session s = new Session())
			{
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
				s.Wait(3);
				// A zero balance here shows the fresh prefs hold nothing, so the values checked
				// after loading can only come from the saved game.
				Assert.Equal(0, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
				// The saved game is opened before it is loaded, and each step gets a wait so its
				// callback can run.
				Main.Instance.SavedGames.OpenSavedGame((ok, played, description) => opened = ok);
				s.Wait(1);
				Main.Instance.SavedGames.LoadSavedGame(ok => loaded = ok);
				s.Wait(1);
				Assert.True(opened);
				Assert.True(loaded);
				Configuration config = Configuration.Instance;
				Assert.Equal(3000, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
				Assert.Equal(1, MyStore.Instance.FindCar(eBike.YamahaXmax).stock);
				Assert.Equal(1, MyStore.Instance.FindAccesory(eBike.YamahaXmax, eAccesory.Speed, 1).stock);
				Assert.Equal(1, config.Bike.GetAccesory(eBike.YamahaXmax, eAccesory.Speed));
				Assert.Equal(new Color(0.5f, 0.25f, 1f), config.Bike.GetCarColorRGB(eBike.YamahaXmax));
				Assert.Equal(eBike.YamahaXmax, config.Bike.GetBike());
				Assert.Equal(1234.5f, config.Scores.getHighScore());
				Assert.False(config.GetAdsEnabled());
				// Checked with at least rather than equals, since played time may keep growing
				// while the session runs.
				Assert.True(config.Time.getTotalPlayedTime() >= TimeSpan.FromHours(2));
				Assert.Equal(eStoryLevelState.finished, config.GameMode.GetStoryModeLevelState(0));
				// Only level 0 was finished, yet level 1 is expected to be available after the
				// load.
				Assert.Equal(eStoryLevelState.available, config.GameMode.GetStoryModeLevelState(1));
			}
		}

		[Fact]
		public void NothingSavedOrAFailedSaveReportsFailureAtOnce()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				bool? opened = null, loaded = null, saved = null;
				Main.Instance.SavedGames.OpenSavedGame((ok, played, description) => opened = ok);
				s.Wait(1);
				Main.Instance.SavedGames.LoadSavedGame(ok => loaded = ok);
				s.Wait(1);
				// Directory.Delete without recursion throws unless the folder exists and is empty,
				// so the test relies on nothing having been saved yet.
				Directory.Delete(Application.dataPath + "/SavedGames");
				Main.Instance.SavedGames.Save(ok => saved = ok);
				s.Wait(1);
				Assert.False(opened);
				Assert.False(loaded);
				Assert.False(saved);
			}
		}

		[Fact]
		public void LoruSONParsesBackAMapWithEscapedTextAnArrayAndAnArrayOfMaps()
		{
			// The name holds brackets, a comma and an equals sign, and the list holds a comma, so
			// the values must be encoded to survive being nested.
			string text = LoruSON.Encapsulate(new Dictionary<string, string>
			{
				{ "name", LoruSON.Encode("a[1],b=2") },
				{ "list", LoruSON.SerializeArray(new List<string> { "x", LoruSON.Encode("y,z") }) },
				{ "maps", LoruSON.SerializeArrayMap(new List<Dictionary<string, string>> { new Dictionary<string, string> { { "k", "1" }, { "l", "2" } }, new Dictionary<string, string> { { "m", "" } } }) },
			});

			Dictionary<string, string> map = LoruSON.Descapsulate(text);
			Assert.Equal("a[1],b=2", LoruSON.Decode(map["name"]));
			List<string> list = LoruSON.ParseArray(map["list"]);
			// The plain "x" is decoded as well and is expected to come back unchanged.
			Assert.Equal(new[] { "x", "y,z" }, list.ConvertAll(LoruSON.Decode));
			List<Dictionary<string, string>> maps = LoruSON.ParseArrayMap(map["maps"]);
			Assert.Equal(2, maps.Count);
			Assert.Equal("2", maps[0]["l"]);
			// An empty value must still parse back as a key with an empty string.
			Assert.Equal("", maps[1]["m"]);
		}
	}
}
