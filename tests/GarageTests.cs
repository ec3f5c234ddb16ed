/*
 * Drives the garage screens of booted Sessions: browsing bikes, buying with coins or real money,
 * upgrades, paint, riders, the first-purchase tutorial and the control choice. Garage boots, gives
 * coins and opens the bike screen. Tests that need a restart pass the session's prefs folder to a
 * new Session, so saved purchases and choices are read back. Coins reads the stock of the first
 * coin currency, checked against the prices shown on screen.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
	public class GarageTests
	{
		static int Coins { get { return MyStore.Instance.FindCurrency(eCurrency.coin1).stock; } }

		static string[] Screens { get { return GuiManager.Instance.Guis.Select(g => g.name).ToArray(); } }

		/// <summary>Boots, gives the coins and opens the bike garage from the menu's Play.</summary>
		static Session Garage(int coins, string prefs = null)
		{
			Session s = new Session(prefsFolder: prefs);
			s.Wait(3);
			// Coins are given after boot and before the garage opens, so the garage starts with
			// that stock.
			MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
			s.Call("UiPlay.goPlay");
			s.Wait(2);
			return s;
		}

		static string Text(string name)
		{
			// First throws if no label of that name is found.
			return Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
		}

		[Fact]
		public void BrowsingTheBikesShowsEachOnesNamePriceAndBars()
		{
			using (Session s = Garage(0))
			{
				Assert.Equal(new[] { "UiMotoSelection" }, Screens);
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				// One step right selects the second bike, priced 5,000. Its speed bar is kept for
				// the comparison below.
				Assert.Equal("YamahaXmax", Object.FindObjectOfType<HorizontalScrollSnap>().GetChildrenSelected().name);
				Assert.Equal("5,000", Text("_txtBike"));
				Image speed = Object.FindObjectsOfType<Image>().First(i => i.name == "_levelSpeed_level");
				float xmax = speed.fillAmount;
				s.Call("HorizontalScrollSnap.PreviousScreen");
				s.Wait(0.5f);
				Assert.Equal(eBike.Vespa, Configuration.Instance.Bike.LastViewedBike);
				// Stepping back records the first bike as last viewed and shows its speed bar,
				// lower but not empty.
				Assert.True(speed.fillAmount > 0f && speed.fillAmount < xmax);
			}
		}

		[Fact]
		public void BuyingABikeTakesItsPriceAndKeepsItOwnedAndSelectedAfterARestart()
		{
			string prefs;
			using (Session s = Garage(20000))
			{
				// The prefs folder sits inside the session folder and is handed to the next
				// session to read saved state back.
				prefs = Path.Combine(s.Folder, "prefs");
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				s.Call("UiMotoSelection.goBuyMoto");
				s.Call("UIGenericPopUp.goYes");
				s.Wait(0.5f);
				// 20000 less the 5000 price leaves 15000, and the stock is the same after the
				// restart.
				Assert.Equal(15000, Coins);
			}
			using (Session s = new Session(prefsFolder: prefs))
			{
				s.Wait(3);
				Assert.True(MyStore.Instance.FindCar(eBike.YamahaXmax).IsBought());
				Assert.Equal(eBike.YamahaXmax, Configuration.Instance.Bike.GetBike());
				Assert.Equal(15000, Coins);
			}
		}

		[Fact]
		public void WithoutEnoughCoinsNothingIsBoughtAndThePopupSaysSo()
		{
			// 4999 is one coin short of the 5000 price.
			using (Session s = Garage(4999))
			{
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				s.Call("UiMotoSelection.goBuyMoto");
				Assert.Equal(new[] { "UiMotoSelection", "UiGenericPopUp" }, Screens);
				Assert.Equal(LanguageKey("txtInsufficientCoins"), Text("_title"));
				s.Call("UIGenericPopUp.goNo");
				Assert.Equal(4999, Coins);
				Assert.False(MyStore.Instance.FindCar(eBike.YamahaXmax).IsBought());
				// An upgrade short of coins is refused the same way.
				Configuration.Instance.Bike.SetAccesory(eBike.Vespa, eAccesory.Speed, 2);
				s.Call("HorizontalScrollSnap.PreviousScreen");
				s.Wait(0.5f);
				// With speed already at level 2 on the first bike, the next upgrade costs 5000, as
				// the upgrades test shows, which is more than 4999, so nothing changes.
				s.Call("UiMotoSelection.goBuyUpgradeSpeed");
				Assert.Equal(2, Configuration.Instance.Bike.GetAccesory(eBike.Vespa, eAccesory.Speed));
				Assert.Equal(4999, Coins);
			}
		}

		[Fact]
		public void TheShownBikeTurnsByItselfAndBikesScrolledPastLeaveTheShowroom()
		{
			using (Session s = Garage(0))
			{
				GameObject vespa = Object.FindObjectOfType<CarController>().gameObject;
				float yaw = vespa.transform.eulerAngles.y;
				s.Wait(1);
				// The shown bike turns by itself: its yaw changes within a second, and stops
				// changing once auto-rotation is switched off.
				Assert.NotEqual(yaw, vespa.transform.eulerAngles.y);
				s.Call("UiMotoSelection.enableAutoRot", "false");
				yaw = vespa.transform.eulerAngles.y;
				s.Wait(1);
				Assert.Equal(yaw, vespa.transform.eulerAngles.y);
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(3);
				Assert.False(vespa.activeSelf);
			}
		}

		[Fact]
		public void TheTutorialLeadsFromTheBikeToTheRiderAndEndsWhenThePlayerCanPlay()
		{
			string prefs;
			using (Session s = Garage(3000))
			{
				prefs = Path.Combine(s.Folder, "prefs");
				// No back button is shown while the tutorial runs. Buying the first bike with 3000
				// coins leads it on to the rider.
				Assert.Null(GameObject.Find("_btnBack"));
				s.Call("UiMotoSelection.goBuyMoto");
				s.Call("UIGenericPopUp.goYes");
				s.Wait(0.5f);
				Assert.Equal(LanguageKey("txtTutorialBuyCharacter"), Text("_description"));
			}
			using (Session s = Garage(0, prefs))
			{
				// The next start opens on the rider screen, where the tutorial left off.
				Assert.Equal(new[] { "UiCharacterSelection" }, Screens);
				s.Call("_hspMale/HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				s.Call("UiCharacterSelection.goBuyDriver");
				s.Call("UIGenericPopUp.goYes");
				s.Wait(0.5f);
				Assert.Equal(LanguageKey("txtTutorialCanPlay"), Text("_description"));
				s.Call("UIGenericPopUp.goYes");
				s.Wait(2);
				Assert.Equal(new[] { "UiMenuMap" }, Screens);
			}
			using (Session s = Garage(0, prefs))
			{
				// Once the tutorial has ended the garage offers both play and back, and Escape
				// returns to UiPlay.
				Assert.NotNull(GameObject.Find("_btnPlay"));
				Assert.NotNull(GameObject.Find("_btnBack"));
				Input.SetKey(KeyCode.Escape, true);
				s.Wait(2);
				Assert.Equal(new[] { "UiPlay" }, Screens);
			}
		}

		static string LanguageKey(string key) { return Language.LanguageSettings.GetString(key); }

		[Fact]
		public void UpgradesRiseALevelForTheirPriceAndStopAtTheLast()
		{
			using (Session s = Garage(10000))
			{
				CarController vespa = Object.FindObjectsOfType<CarController>().First(c => c.getCarType() == eBike.Vespa);
				float speed = vespa.getSpeedLevel();
				// Four presses with 10000 coins: the first three cost 1000, 2500 and 5000, leaving
				// 1500. The fourth, at level 3, costs nothing and raises nothing.
				for (int i = 0; i < 4; i++)
				{
					s.Call("UiMotoSelection.goBuyUpgradeSpeed");
					s.Wait(0.1f);
				}
				Assert.Equal(3, Configuration.Instance.Bike.GetAccesory(eBike.Vespa, eAccesory.Speed));
				Assert.Equal(10000 - 1000 - 2500 - 5000, Coins);
				Assert.Equal(vespa.getMaxSpeedLevel(), vespa.getSpeedLevel());
				Assert.True(vespa.getSpeedLevel() > speed);
				// At the last level the speed price label is no longer shown.
				Assert.False(Object.FindObjectsOfType<Text>().Any(t => t.name == "_txtSpeed"));
			}
		}

		[Fact]
		public void PaintingABikeKeepsItsColour()
		{
			using (Session s = Garage(1000))
			{
				// The third colour costs 500, so 1000 leaves 500, and the saved colour matches the
				// button's paint.
				s.Call("UiMotoColors.selectButton", "ButtonColor3");
				Assert.Equal("500", Text("_txtPrice"));
				s.Call("UiMotoColors.buyPaint");
				Assert.Equal(500, Coins);
				Color paint = Object.FindObjectsOfType<ButtonColor>().First(b => b.name == "ButtonColor3").PaintColor;
				Assert.True(paint == Configuration.Instance.Bike.GetCarColorRGB(eBike.Vespa));
			}
		}

		[Fact]
		public void ARealMoneyPurchaseAnswersUnpaidAndGivesNothing()
		{
			using (Session s = Garage(0))
			{
				s.Call("HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				// A cash purchase answers with an error popup, and neither the bike nor any in-app
				// purchase is recorded.
				s.Call("UiMotoSelection.goBuyMotoCash");
				Assert.Equal(new[] { "UiMotoSelection", "UiGenericPopUp" }, Screens);
				Assert.Equal(LanguageKey("txtError"), Text("_title"));
				Assert.False(MyStore.Instance.FindCar(eBike.YamahaXmax).IsBought());
				Assert.False(MyStore.Instance.GetIapBought());
			}
		}

		[Fact]
		public void ARiderIsBrowsedBoughtAndSelected()
		{
			using (Session s = Garage(3000))
			{
				s.Call("UiMotoSelection.goCharacter");
				s.Wait(1);
				Assert.Equal(new[] { "UiCharacterSelection" }, Screens);
				s.Call("_hspMale/HorizontalScrollSnap.NextScreen");
				s.Wait(0.5f);
				// The second male rider costs 2500, leaving 500 of 3000, and buying him also
				// selects him.
				Assert.Equal("2500", Text("_textPrice"));
				s.Call("UiCharacterSelection.goBuyDriver");
				s.Call("UIGenericPopUp.goYes");
				Assert.Equal(500, Coins);
				Assert.True(MyStore.Instance.FindDriver(eDriver.DriverMale2).IsBought());
				Assert.Equal(eDriver.DriverMale2, Configuration.Instance.getDriverType());
			}
		}

		[Fact]
		public void AVideoRiderIsUnlockedByItsFifthVideoAndACoinRiderShowsItsPriceAfterIt()
		{
			using (Session s = Garage(0))
			{
				s.Call("UiMotoSelection.goCharacter");
				s.Wait(1);
				s.Call("UiCharacterSelection.instantiateCharacter", "DriverFemale16");
				// A video rider shows how many of its five videos have been watched, while a coin
				// rider shows its 2500 price.
				Assert.Equal("0/5", Text("_btnBuyVideoText"));
				s.Call("UiCharacterSelection.instantiateCharacter", "DriverFemale2");
				Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "_textPrice" && t.text == "2500");

				s.Call("UiCharacterSelection.instantiateCharacter", "DriverFemale16");
				// Five video buys, one per video, unlock the rider, and the play button appears.
				for (int i = 0; i < 5; i++)
				{
					s.Call("UiCharacterSelection.ButtonBuyCharacterVideo");
					s.Wait(0.1f);
				}
				Assert.True(MyStore.Instance.FindDriver(eDriver.DriverFemale16).IsBought());
				Assert.NotNull(GameObject.Find("_btnPlay"));
			}
		}

		[Fact]
		public void TheControlChoiceIsKept()
		{
			string prefs;
			using (Session s = new Session())
			{
				prefs = Path.Combine(s.Folder, "prefs");
				s.Wait(3);
				s.Call("UiPlay.goTutorial");
				s.Wait(0.1f);
				// Choosing buttons and closing the control screen skips the controls tutorial, and
				// the choice is read back after a restart.
				s.Call("UiControlSelection.SelectButtons");
				s.Call("UiControlSelection.Close");
				s.Wait(0.1f);
				Assert.DoesNotContain("UiTutorialControls", Screens);
			}
			using (Session s = new Session(prefsFolder: prefs))
			{
				s.Wait(3);
				Assert.Equal(eControls.Buttons, Configuration.Instance.getControls());
				s.Call("UiPlay.goTutorial");
				s.Wait(0.1f);
				Assert.Equal("on", Text("_imgButtonsOn"));
			}
		}
	}
}
