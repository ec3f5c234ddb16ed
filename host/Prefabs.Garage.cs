// The garage's prefabs: the bikes ("Bikes/Moto<eBike>"), the riders ("Drivers/<eDriver>"), the icon
// lists ("SpriteLists"), the inner parts of the bike and rider screens, and the garage that the menu
// scene holds (its camera, background and coin labels).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>
		/// Five paints. Bike i gets Paints[i % 5] as its default, so bike 7 gets the third one.
		/// Colours built from three numbers are opaque.
		/// </summary>
		static readonly Color[] Paints = { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.1f, 0.1f), new Color(0.9f, 0.9f, 0.9f), new Color(0.9f, 0.75f, 0.1f) };

		static void RegisterGarage()
		{
			// PrefabsList loads bikes 0 to 17, two more than eBike names: they load as "Moto16" and "Moto17".
			for (int i = 0; i < 18; i++)
			{
				// A for loop has one shared variable i, so each factory copies it first; without
				// the copy, every factory would see the final 18.
				int n = i;
				Runtime.RegisterPrefab("Bikes/Moto" + (eBike)n, () => Bike(n));
			}
			// One prefab per rider, named after its eDriver value.
			foreach (eDriver driver in Enum.GetValues(typeof(eDriver)))
				Runtime.RegisterPrefab("Drivers/" + driver, () => Driver(driver));
			Runtime.RegisterPrefab("SpriteLists", Sprites);
		}

		/// <summary>
		/// Four levels that grow by a fixed step of the base: Factors(1, 0.05) gives 1, 1.05, 1.1
		/// and 1.15.
		/// </summary>
		static float[] Factors(float pBase, float pStep)
		{
			return new[] { pBase, pBase * (1 + pStep), pBase * (1 + 2 * pStep), pBase * (1 + 3 * pStep) };
		}

		/// <summary>A bike: later bikes are faster, steer and brake better and carry more nitro.</summary>
		static GameObject Bike(int i)
		{
			GameObject go = Build.Asset("Moto" + (eBike)i);
			CarController car = go.AddComponent<CarController>();
			Engine engine = new Engine();
			// Force and top RPM grow linearly with the index: bike 0 has 2500 and 7000, and bike
			// 17 has 5050 and 14650.
			Build.Set(engine, "_force", 2500f + 150f * i);
			Build.Set(engine, "_maxRPM", 7000f + 450f * i);
			Build.Set(engine, "upgradeFactors", Factors(1f, 0.05f));
			// Five gear ratios, from highest to lowest.
			engine.gearRatios = new[] { 20f, 14f, 11f, 9.5f, 8f };
			engine.minRPM = 2000f;
			Handling handling = new Handling();
			// Handling, brakes and nitro each start 3% higher per bike and grow by 10%, 10% and
			// 15% a level. Bike 10's handling is 1.3, 1.43, 1.56 and 1.69.
			Build.Set(handling, "upgradeFactors", Factors(1f + 0.03f * i, 0.1f));
			BreakSystem brakes = new BreakSystem();
			Build.Set(brakes, "upgradeFactors", Factors(1f + 0.03f * i, 0.1f));
			Nitro nitro = new Nitro();
			Build.Set(nitro, "upgradeFactors", Factors(1f + 0.03f * i, 0.15f));
			Build.Set(car, "_carType", (eBike)i);
			// Capping the index at 15 and dividing by 4 gives category 0 for bikes 0 to 3, up to 3
			// for bikes 12 to 17.
			Build.Set(car, "_bikeCategory", (eBikeCategory)(Math.Min(i, 15) / 4));
			Build.Set(car, "_engine", engine);
			Build.Set(car, "_handling", handling);
			Build.Set(car, "_breakSystem", brakes);
			Build.Set(car, "_nitro", nitro);
			CarAccesories accesories = go.AddComponent<CarAccesories>();
			accesories.DefaultColor = Paints[i % Paints.Length];
			// The list is filled from the array, so every bike offers all five paints in the same
			// order.
			accesories.PaintsColors = new List<Color>(Paints);
			go.AddComponent<Rigidbody>();
			go.AddComponent<AudioListener>();
			RaceParts(go);
			return go;
		}

		static GameObject Driver(eDriver driver)
		{
			GameObject go = Build.Asset(driver.ToString());
			CarDriver rider = go.AddComponent<CarDriver>();
			Build.Set(rider, "_driverType", driver);
			// Whether a rider is male comes only from the enum name starting with "DriverMale".
			Build.Set(rider, "_isMale", driver.ToString().StartsWith("DriverMale"));
			// The Animator is added to the rider's object and handed to its field in the same
			// step.
			Build.Set(rider, "_animator", go.AddComponent<Animator>());
			return go;
		}

		static GameObject Sprites()
		{
			GameObject go = Build.Asset("SpriteLists");
			SpriteLists lists = go.AddComponent<SpriteLists>();
			lists.BikeIcons = new List<sMotoImage>();
			lists.CharacterIcons = new List<sCharacterImage>();
			// One icon per named enum value, each a sprite named after the value, so the extra
			// bikes 16 and 17 have no icon.
			foreach (eBike bike in Enum.GetValues(typeof(eBike)))
				lists.BikeIcons.Add(new sMotoImage { type = bike, image = new Sprite { name = bike.ToString() } });
			foreach (eDriver driver in Enum.GetValues(typeof(eDriver)))
				lists.CharacterIcons.Add(new sCharacterImage { type = driver, image = new Sprite { name = driver.ToString() } });
			return go;
		}

		/// <summary>A child of the prefab carrying that component.</summary>
		static T Part<T>(string name, Transform parent) where T : Component
		{
			// The named child is created first, and then the component is added to it.
			return Build.Child(name, parent).AddComponent<T>();
		}

		static LevelBar Bar(string name, Transform parent)
		{
			// Each bar has three filled images, named after the bar plus the suffix, such as
			// "_levelSpeed_level", and set into the field with that suffix. Because they are
			// filled, `show` prints their fill.
			LevelBar bar = Part<LevelBar>(name, parent);
			foreach (string part in new[] { "_level", "_nextLevel", "_maxLevel" })
			{
				Image image = Part<Image>(name + part, bar.transform);
				image.type = Image.Type.Filled;
				Build.Set(bar, part, image);
			}
			return bar;
		}

		/// <summary>A scroll whose settling on a page calls the helper's method, as the inspector set it.</summary>
		static HorizontalScrollSnap Scroll<T>(string name, Transform parent, string field, Component screen, string method) where T : Component
		{
			HorizontalScrollSnap scroll = Part<HorizontalScrollSnap>(name, parent);
			// The helper sits on the scroll's own object and points back at the screen through the
			// named field. The persistent listener then calls its method when a swipe settles on a
			// page.
			T helper = scroll.gameObject.AddComponent<T>();
			Build.Set(helper, field, screen);
			scroll.OnSelectionChangeEndEvent.AddPersistentListener(helper, method);
			return scroll;
		}

		static void MotoSelection(GameObject gui)
		{
			UiMotoSelection screen = gui.GetComponent<UiMotoSelection>();
			UiMoto_UpgradesCoins coins = gui.AddComponent<UiMoto_UpgradesCoins>();
			// The ScrollMoto helper's _ums field points at this screen, and selectMoto runs each
			// time the bike scroll settles.
			Build.Set(screen, "_hsp", Scroll<ScrollMoto>("_hsp", gui.transform, "_ums", screen, "selectMoto"));
			Build.Set(screen, "_btnPrefab", Part<ButtonMoto>("_btnPrefab", gui.transform).gameObject);
			Build.Set(screen, "_levelSpeed", Bar("_levelSpeed", gui.transform));
			Build.Set(screen, "_levelHandling", Bar("_levelHandling", gui.transform));
			Build.Set(screen, "_levelBrake", Bar("_levelBrake", gui.transform));
			Build.Set(screen, "_levelNitro", Bar("_levelNitro", gui.transform));
			// The field takes the localisation component added to the text's object, not the Text
			// itself.
			Build.Set(screen, "_txtGetBike", Part<Text>("_txtGetBike", gui.transform).gameObject.AddComponent<Language.Components.StringLanguageSettings>());
			// Play and Back are labelled, so that `show` tells when the screen shows them.
			foreach (string button in new[] { "_btnPlay", "_btnBack" })
			{
				Text label = Part<Text>(button, gui.transform);
				// Dropping the first four characters turns "_btnPlay" into "Play" and "_btnBack"
				// into "Back".
				label.text = button.Substring(4);
				Build.Set(screen, button, label.gameObject);
			}
			GameObject buy = Build.Child("_btnBuy", gui.transform);
			Build.Set(screen, "_btnBuy", buy);
			// The buy buttons' price texts are their children, and they are given to the coins
			// component rather than to the screen.
			Build.Set(coins, "_txtBike", Part<Text>("_txtBike", buy.transform));
			GameObject buyCash = Build.Child("_btnBuyCash", gui.transform);
			Build.Set(screen, "_btnBuyCash", buyCash);
			Build.Set(coins, "_txtBikeCash", Part<Text>("_txtBikeCash", buyCash.transform));
			GameObject video = Build.Child("ButtonBuyBikeBuyVideo", gui.transform);
			// These two are public fields on the screen, so they are set directly.
			screen.ButtonBuyBikeBuyVideo = video;
			screen.watchVideoText = Part<Text>("watchVideoText", video.transform);

			UiMotoColors colors = Part<UiMotoColors>("_uiMotoColors", gui.transform);
			Build.Set(screen, "_uiMotoColors", colors);
			List<ButtonColor> buttons = new List<ButtonColor>();
			for (int i = 0; i < Paints.Length; i++)
			{
				ButtonColor button = Part<ButtonColor>("ButtonColor" + i, colors.transform);
				// Colour buttons sit 80 units apart, so button 3 is at x 240.
				button.transform.localPosition = new Vector3(80f * i, 0f, 0f);
				TouchEffect(button.gameObject);
				buttons.Add(button);
			}
			Build.Set(colors, "_buttons", buttons);
			colors.transform.localPosition = new Vector3(480f, 80f, 0f);
			Text paintPrice = Part<Text>("_txtPrice", colors.transform);
			Build.Set(colors, "_txtPrice", paintPrice.gameObject);
			// One price text serves both: the colour panel takes its object, and the coins
			// component takes the Text.
			Build.Set(coins, "_txtPaint", paintPrice);
		}

		/// <summary>A button that takes a tint while a finger touches it, as the GUI camera sees it.</summary>
		static void TouchEffect(GameObject button)
		{
			// The SpriteRenderer carries the tint that `show` prints while the button is touched.
			button.AddComponent<SpriteRenderer>();
			// The collider is 60 by 60 world units, which the GUI camera maps to 60 by 60 pixels.
			button.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
			ButtonEffect_like effect = button.AddComponent<ButtonEffect_like>();
			// The colour effect is switched on, with a mid grey as the tint.
			Build.Set(effect, "_ActivarEfectoColor", true);
			Build.Set(effect, "_Cambio_Color", new Color(0.5f, 0.5f, 0.5f));
		}

		static void CharacterSelection(GameObject gui)
		{
			UiCharacterSelection screen = gui.GetComponent<UiCharacterSelection>();
			// The male and female scrolls both report to selectCharacter on the same screen.
			Build.Set(screen, "_hspMale", Scroll<ScrollCharacter>("_hspMale", gui.transform, "_ucs", screen, "selectCharacter"));
			Build.Set(screen, "_hspFemale", Scroll<ScrollCharacter>("_hspFemale", gui.transform, "_ucs", screen, "selectCharacter"));
			Build.Set(screen, "_btnPrefab", Part<ButtonCharacter>("_btnPrefab", gui.transform).gameObject);
			Build.Set(screen, "_txtGetDriver", Part<Text>("_txtGetDriver", gui.transform).gameObject.AddComponent<Language.Components.StringLanguageSettings>());
			GameObject priceCoins = Build.Child("_priceCoins", gui.transform);
			Build.Set(screen, "_priceCoins", priceCoins);
			Build.Set(screen, "_textPrice", Part<Text>("_textPrice", priceCoins.transform));
			GameObject priceCash = Build.Child("_priceCash", gui.transform);
			Build.Set(screen, "_priceCash", priceCash);
			Build.Set(screen, "_textPriceCash", Part<Text>("_textPriceCash", priceCash.transform));
			GameObject video = Build.Child("_btnBuyVideo", gui.transform);
			Build.Set(screen, "_btnBuyVideo", video);
			Build.Set(screen, "_btnBuyVideoText", Part<Text>("_btnBuyVideoText", video.transform));
		}

		/// <summary>The choice's on and off marks, labelled so that `show` tells them apart.</summary>
		static void ControlSelection(GameObject gui)
		{
			UiControlSelection screen = gui.GetComponent<UiControlSelection>();
			// Each mark's label reads "on" or "off" from the end of its name, so "_imgTiltOn"
			// shows "on".
			foreach (string mark in new[] { "_imgTiltOn", "_imgTiltOff", "_imgButtonsOn", "_imgButtonsOff" })
			{
				Text label = Part<Text>(mark, gui.transform);
				label.text = mark.EndsWith("On") ? "on" : "off";
				Build.Set(screen, mark, label.gameObject);
			}
		}

		/// <summary>What the menu scene holds for the garage: its camera, the background stripes and the floating coin labels.</summary>
		public static void BuildGarage()
		{
			GameObject camera = Build.Object("Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<DragMouseOrbit>();
			camera.SetActive(true);

			// The camera that touched buttons are found by: a world unit a pixel, the screen's corner at the origin.
			GameObject guiCamera = Build.Object("GUI Camera");
			Camera orthographic = guiCamera.AddComponent<Camera>();
			orthographic.orthographic = true;
			// An orthographic size is half the view's height, so half the screen height makes one
			// world unit one pixel.
			orthographic.orthographicSize = UnityEngine.Screen.height / 2f;
			// Centring the camera puts the screen's bottom-left corner at the origin: a 1920 by
			// 1080 screen puts it at (960, 540, -5).
			guiCamera.transform.position = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, -5f);
			guiCamera.SetActive(true);

			GameObject background = Build.Object("GarageBackground");
			GarageBackground stripes = background.AddComponent<GarageBackground>();
			GameObject[] positions = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				positions[i] = Build.Child("Position" + i, background.transform);
				// The four stripe positions lie at x -6, -2, 2 and 6.
				positions[i].transform.position = new Vector3(-6f + 4f * i, 0f, 0f);
			}
			Build.Set(stripes, "_positions", positions);
			background.SetActive(true);

			GameObject canvas = Build.Object("CoinCanvas");
			UiCoinPool pool = canvas.AddComponent<UiCoinPool>();
			// Three coin labels, each with a text child and its own Animator.
			pool.coinBoosts = new UiCoinBoost[3];
			for (int i = 0; i < 3; i++)
			{
				UiCoinBoost boost = Part<UiCoinBoost>("CoinBoost" + i, canvas.transform);
				boost.text = Part<Text>("text", boost.transform).gameObject;
				boost.anim = boost.gameObject.AddComponent<Animator>();
				pool.coinBoosts[i] = boost;
			}
			canvas.SetActive(true);
		}
	}
}
