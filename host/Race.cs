// What the race camera would show, for the `show` command: Game's state and timer, the bike's speed,
// gear and place on the road, the next checkpoint, the race table with each rival and its label, and the
// traffic cars near the bike.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Race
	{
		/// <summary>How far ahead and behind the bike cars are listed, in metres.</summary>
		const float Near = 80f;

		/// <summary>
		/// Formats with the invariant culture, one decimal unless told otherwise.
		/// </summary>
		static string F(float v, string format = "F1") { return v.ToString(format, CultureInfo.InvariantCulture); }

		/// <summary>
		/// True only when the named direct child is itself active; Transform.Find with a plain name
		/// looks only among direct children.
		/// </summary>
		static bool Lit(IACarController car, string light)
		{
			Transform t = car.transform.Find(light);
			return t != null && t.gameObject.activeSelf;
		}

		/// <summary>
		/// Lines are produced lazily. With no Game there are none, and with no player bike only the
		/// header and camera lines appear.
		/// </summary>
		public static IEnumerable<string> Describe()
		{
			Game game = Object.FindObjectOfType<Game>();
			if (game == null) yield break;
			yield return "race " + game.getGameMode() + ", state " + game.getGameState() + ", timer " + F(game.Timer)
				+ (game.NightMode ? ", night" : ", day") + (WeatherController.Instance != null ? ", weather " + WeatherController.Instance.GetWeather() : "");
			CameraController camera = Object.FindObjectOfType<CameraController>();
			if (camera != null && camera._camaraActual != null) yield return "camera " + camera._camaraActual.Type;
			CarController bike = game.getPlayerBikeController();
			if (bike == null) yield break;
			Vector3 p = bike.transform.position;
			// currentGear counts from 0, so gear 0 prints as gear 1. Nitro is shown while its
			// force is above zero.
			yield return "bike " + bike.getCarType() + ": " + F(bike.Speedometer.KPH, "F0") + " km/h, gear " + (bike.Engine.currentGear + 1)
				+ ", rpm " + F(bike.Engine.RPM, "F0") + (bike.getNitro().NitroForce > 0f ? ", nitro" : "")
				+ ", x " + F(p.x, "F2") + ", z " + F(p.z) + (bike.Collided ? ", collided" : "") + (bike.Finish ? ", finish" : "");
			ScoresManager scores = ScoresManager.Instance;
			yield return "checkpoint at z " + F(game.Checkpoint.Position, "F0") + ", passed " + scores.Checkpoints
				+ ", distance " + F(scores.Distance, "F0") + " m, overtakes " + scores.Overtakes;
			// The rival rows appear only in race mode, and the AI level only for an AI race.
			if (game.getGameMode() == eGameMode.Race)
			{
				yield return "race " + game.getRaceMode() + (game.getRaceMode() == eRaceMode.RaceIA ? " level " + game._IARaceLevel : "") + ", place " + game.GetPlayerPosition()
					+ " of " + game.GetBikeRaceInfo().Count + (game.getFinishRace() ? ", finished in " + F(game.getFinishRaceTime(), "F2") + " s" : "") + (game.getWinRace() ? ", won" : "");
				// Every rival except the player, with its distance measured from the player's
				// bike.
				foreach (BikeRaceInfo row in game.GetBikeRaceInfo().Where(r => !r.IsPlayer))
					yield return "  " + row.Position + ". " + Rival(row.Bike, p);
			}
			GameObject roads = GameObject.Find("Roads");
			if (roads != null)
				yield return "road " + string.Join(", ", roads.GetComponentsInChildren<RoadTypeEnvironment>().Select(r => r.getEnvironment() + "@" + F(r.transform.position.z, "F0")));
			// Only active traffic within 80 m either side along z is listed, from furthest behind
			// to furthest ahead. A car at z 530 with the bike at 500 prints "30.0 m".
			foreach (IACarController car in Object.FindObjectsOfType<IACarController>()
				.Where(c => c.getIsActive() && Mathf.Abs(c.transform.position.z - p.z) < Near)
				.OrderBy(c => c.transform.position.z))
			{
				Vector3 c = car.transform.position;
				yield return "  car " + car.Type + (car.IsDrunkDriver ? " (drunk)" : "") + " at x " + F(c.x, "F2") + ", " + F(c.z - p.z) + " m"
					+ (car.getForward() ? ", same way" : ", oncoming") + (Lit(car, "XenonLeft") || Lit(car, "HeadLights") ? ", lights on" : "")
					+ (Lit(car, "BrakeLeft") ? ", brake lights" : "") + (car.getCollision() ? ", crashed" : "");
			}
			// Crossing cars use the same 80 m window, with no activity check.
			foreach (IACarTransversal crossing in Object.FindObjectsOfType<IACarTransversal>().Where(c => Mathf.Abs(c.transform.position.z - p.z) < Near))
			{
				Vector3 c = crossing.transform.position;
				yield return "  crossing car at x " + F(c.x, "F2") + ", " + F(c.z - p.z) + " m";
			}
		}

		/// <summary>An opponent: the AI bike or a ghost with its run's time, where it is, and its label's name and flag.</summary>
		static string Rival(CarController rival, Vector3 p)
		{
			GhostBikeController ghost = rival.GetComponent<GhostBikeController>();
			// Only AI rivals show their speed, and a ghost also shows its run's time.
			string line = rival.name + " " + rival.getCarType() + (rival.IA ? " (AI)" : "") + (ghost != null ? " (ghost of " + F(ghost.GetGhostBike().Time, "F2") + " s)" : "")
				+ (rival.IA ? ": " + F(rival.Speedometer.KPH, "F0") + " km/h" : "") + ", x " + F(rival.transform.position.x, "F2") + ", " + F(rival.transform.position.z - p.z) + " m";
			// The label whose _oponentBike field, read through Build.Get, is this rival's object.
			EnemyInfo label = Object.FindObjectsOfType<EnemyInfo>().FirstOrDefault(l => (GameObject)Build.Get(l, "_oponentBike") == rival.gameObject);
			if (label != null)
				line += ", label \"" + ((UnityEngine.UI.Text)Build.Get(label, "_name")).text + "\" " + ((UnityEngine.UI.Image)Build.Get(label, "_flag")).sprite?.name;
			return line;
		}
	}
}
