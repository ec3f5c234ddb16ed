// The race's prefabs: what a bike carries on the road, the road segments ("Road_<eRoadType>"), the
// traffic cars and the drunk driver that PrefabsList's inspector fields point at, the opponents' label
// and the country flags it shows ("Flags/p_<code>").
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>Layers of the traffic cars' colliders, the bikes and the road triggers.</summary>
		public const int TrafficLayer = 8, BikeLayer = 9, RoadLayer = 10;

		/// <summary>What the traffic rays look for: traffic cars and bikes.</summary>
		public const int TrafficMask = (1 << TrafficLayer) | (1 << BikeLayer);

		/// <summary>A bike on the road: its box collider carries the tag and layer the traffic looks for, its
		/// rigidbody moves it along the road without gravity, and its rider has the hand target its IK finds.</summary>
		static void RaceParts(GameObject bike)
		{
			bike.tag = "MotoCollider";
			bike.layer = BikeLayer;
			bike.GetComponent<Rigidbody>().useGravity = false;
			BoxCollider box = bike.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0.7f, 0f);
			box.size = new Vector3(0.7f, 1.4f, 2.1f);
			CarController controller = bike.GetComponent<CarController>();
			Build.Set(controller, "_collider", box);
			Transform fps = Build.Child("CameraFPSTarget", bike.transform).transform;
			fps.localPosition = new Vector3(0f, 1.3f, 0.3f);
			Build.Set(controller, "_cameraFPSTarget", fps);
			GameObject rider = Build.Child("Rider", bike.transform);
			rider.AddComponent<Animator>();
			rider.AddComponent<IKCtrl>();
			rider.AddComponent<LimbStretchHack>();
			Build.Child("posManoDer", rider.transform);
		}

		static void WireRace(PrefabsList prefabs)
		{
			Build.Set(prefabs, "_Roads", Enum.GetValues(typeof(eRoadType)).Cast<eRoadType>().Select(Road).ToArray());
			Build.Set(prefabs, "IACars", Enum.GetValues(typeof(eIAcar)).Cast<eIAcar>().Select(t => TrafficCar(t, false)).ToArray());
			Build.Set(prefabs, "_DrunkDriver", TrafficCar(eIAcar.Sedan, true));
		}

		/// <summary>Roads with a crossing street, where a car shuttles across the road.</summary>
		static readonly eRoadType[] CrossedRoads = { eRoadType.ciudad, eRoadType.campo, eRoadType.bosque, eRoadType.tokio };

		static readonly eRoadType[] LitRoads = { eRoadType.canyon_tunnel, eRoadType.canyon_tunnelA, eRoadType.canyon_tunnelB, eRoadType.ciudad, eRoadType.tokio };

		/// <summary>A 200 m road segment from its pivot on, with the trigger that tells the cars on it
		/// its light-probe offset and whether their lights go on.</summary>
		static GameObject Road(eRoadType type)
		{
			GameObject road = Build.Asset("Road_" + type);
			Build.Set(road.AddComponent<RoadTypeEnvironment>(), "environment", type);
			road.AddComponent<LightmapBase_old>();
			Build.Child("Lightmaps", road.transform).AddComponent<LightmapsNight>();
			GameObject zone = Build.Child("LightProbeZone", road.transform);
			zone.tag = "RoadLPFix";
			zone.layer = RoadLayer;
			BoxCollider box = zone.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 1f, 100f);
			box.size = new Vector3(12f, 2f, 196f);
			zone.AddComponent<RoadLightProbeFix>().TurnLightsOn = Array.IndexOf(LitRoads, type) >= 0;
			if (Array.IndexOf(CrossedRoads, type) >= 0)
			{
				GameObject crossing = Build.Child("CrossingCar", road.transform);
				crossing.transform.localPosition = new Vector3(50f, 0f, 100f);
				crossing.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
				crossing.tag = "IACarCollider";
				crossing.layer = TrafficLayer;
				BoxCollider car = crossing.AddComponent<BoxCollider>();
				car.center = new Vector3(0f, 0.75f, 0f);
				car.size = new Vector3(1.8f, 1.5f, 4.4f);
				crossing.AddComponent<IACarTransversal>();
			}
			return road;
		}

		/// <summary>A traffic car: its controller with its lights and wheels, the engine sound, the shadow,
		/// and the collider child the bike and the other cars run into, sized by the car's type.</summary>
		static GameObject TrafficCar(eIAcar type, bool drunk)
		{
			int index = (int)type;
			Vector3 size = index >= 11 && index <= 13 ? new Vector3(2.4f, 3.2f, 9f) : index >= 6 && index <= 10 ? new Vector3(2f, 2.2f, 5.2f) : new Vector3(1.8f, 1.5f, 4.4f);
			GameObject car = Build.Asset(drunk ? "DrunkDriver" : "IACar" + type);
			car.AddComponent<AudioSource>().enabled = false;
			IACarController controller = car.AddComponent<IACarController>();
			Build.Set(controller, "_type", type);
			Build.Set(controller, "m_mask", (LayerMask)TrafficMask);
			Build.Set(controller, "_isDrunkDriver", drunk);
			IACarLight lights = new IACarLight();
			lights.TurnLeft = Build.Child("TurnLeft", car.transform);
			lights.TurnRight = Build.Child("TurnRight", car.transform);
			lights.XenonLeft = Build.Child("XenonLeft", car.transform);
			lights.XenonRight = Build.Child("XenonRight", car.transform);
			lights.BrakeLeft = Build.Child("BrakeLeft", car.transform);
			lights.BrakeRight = Build.Child("BrakeRight", car.transform);
			// Turn and brake lights are off until the car's light code turns them on.
			foreach (GameObject light in new[] { lights.TurnLeft, lights.TurnRight, lights.BrakeLeft, lights.BrakeRight })
				light.SetActive(false);
			Build.Set(controller, "_lights", lights);
			Build.Set(controller, "_wheels", Enumerable.Range(0, 4).Select(i => Build.Child("Wheel" + i, car.transform)).ToArray());
			if (drunk) car.AddComponent<IADrunkDriver>();
			GameObject headLights = Build.Child("HeadLights", car.transform);
			headLights.SetActive(false);
			Build.Set(car.AddComponent<CarLights_like>(), "_lights", new[] { headLights });
			Build.Child("Shadow", car.transform).AddComponent<CarShadowController>();
			GameObject collider = Build.Child("Collider", car.transform);
			collider.tag = "IACarCollider";
			collider.layer = TrafficLayer;
			BoxCollider box = collider.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, size.y * 0.5f, 0f);
			box.size = size;
			collider.AddComponent<IACarCollider>();
			collider.AddComponent<LightProbeFix>();
			return car;
		}

		/// <summary>The label over an opponent: its views, flag and name are blank placeholders; it shows the
		/// detailed view up to 30 m ahead and shrinks it to nothing at 150 m.</summary>
		public static GameObject EnemyInfo()
		{
			GameObject label = Build.Asset("EnemyInfo");
			EnemyInfo info = label.AddComponent<EnemyInfo>();
			Build.Set(info, "_scaleDistance", 30f);
			Build.Set(info, "_viewDistance", 150f);
			return label;
		}

		/// <summary>A flag for each country code the game lists, and the default one: a blank image named as its prefab.</summary>
		static void RegisterFlags()
		{
			string codes = File.ReadAllText(Path.Combine(Resources.Folder, "CountryNames", "CountryCodes.json"));
			foreach (string code in Regex.Matches(codes, "\"Code\":\"(\\w+)\"").Select(m => m.Groups[1].Value).Append("default"))
			{
				Runtime.RegisterPrefab("Flags/p_" + code, () =>
				{
					GameObject flag = Build.Asset("p_" + code);
					flag.AddComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = "p_" + code };
					return flag;
				});
			}
		}
	}
}
