/*
 * Exercises road traffic during a run: spawning and removal, staying in lanes, braking behind
 * slower cars, oncoming lanes in two-way mode, crossing cars, crashes, overtake scoring and seeded
 * layouts. Most tests clear the road with RaceTests.NoTraffic and then set cars down with Place,
 * so only the cars a test places can affect the result. Ride starts a run and waits 2.5 seconds
 * before a test acts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TrafficTests
	{
		/// <summary>
		/// Centre x of each lane, 2.5 units apart, with index 0 furthest left; in two-way mode the
		/// tests expect lane 0 to carry oncoming cars.
		/// </summary>
		static readonly float[] Lanes = { -3.75f, -1.25f, 1.25f, 3.75f };

		/// <summary>
		/// Inactive cars are pooled and must be skipped, so only cars with getIsActive set are
		/// returned.
		/// </summary>
		static IACarController[] Cars() { return Object.FindObjectsOfType<IACarController>().Where(c => c.getIsActive()).ToArray(); }

		static CarController Bike() { return Object.FindObjectOfType<CarController>(); }

		static eGameState State(Session s) { return (eGameState)s.Call("Game.getGameState"); }

		/// <summary>Puts an idle car of the pool on the road, as the spawner does.</summary>
		static IACarController Place(int lane, float z)
		{
			// Takes the first idle sober car from the pool; First throws if every car is already
			// active.
			IACarController car = Object.FindObjectsOfType<IACarController>().First(c => !c.getIsActive() && !c.IsDrunkDriver);
			car.setLaneDisplacement(0f);
			car.setNumeroCarril(lane);
			car.setPosition(new Vector3(Lanes[lane], 0f, z));
			car.SetMultiLaneActions(true);
			car.setIsActive(true);
			car.setVelocity();
			return car;
		}

		static void Ride(Session s, eGameMode mode = eGameMode.OneWay, bool demoDone = true)
		{
			RaceTests.StartRun(s, demoDone, mode);
			s.Wait(2.5f);
		}

		[Fact]
		public void TrafficIsSpawnedAheadMovesOnItsLanesAndIsRemovedBehind()
		{
			using (Session s = new Session())
			{
				Ride(s);
				// A short press on A steers the bike off its starting line before W keeps the
				// throttle held.
				Input.SetKey(KeyCode.A, true);
				s.Wait(0.3f);
				Input.SetKey(KeyCode.A, false);
				Input.SetKey(KeyCode.W, true);
				s.Wait(6);
				IACarController[] cars = Cars();
				Assert.NotEmpty(cars);
				// Every active car must be within 0.6 of a lane centre.
				Assert.All(cars, c => Assert.Contains(Lanes, l => Mathf.Abs(c.transform.position.x - l) < 0.6f));
				IACarController ahead = cars.OrderBy(c => c.transform.position.z).Last();
				float z = ahead.transform.position.z;
				s.Wait(0.5f);
				// The leading car must cover more than 5 units in half a second, which is faster
				// than 10 units per second.
				Assert.True(ahead.transform.position.z > z + 5f);
				// No active car may stay more than 51 units behind the bike.
				Assert.DoesNotContain(Cars(), c => c.transform.position.z < Bike().transform.position.z - 51f);
			}
		}

		[Fact]
		public void ACarBrakesBehindASlowerCarInsteadOfRunningThroughIt()
		{
			using (Session s = new Session())
			{
				Ride(s);
				RaceTests.NoTraffic();
				// The slow car starts 65 units ahead of the fast one in the same lane 3; after 8
				// seconds the fast car must have passed z 25 and still be more than 4 units short
				// of the slow one.
				IACarController slow = Place(3, 70f);
				slow.setCollision();
				IACarController fast = Place(3, 5f);
				s.Wait(8);
				Assert.True(fast.transform.position.z > 25f);
				Assert.True(fast.transform.position.z < slow.transform.position.z - 4f);
				// The fast car's brake light being on shows that it slowed down instead of being
				// stopped by a crash.
				Assert.True(fast.transform.Find("BrakeLeft").gameObject.activeSelf);
			}
		}

		[Fact]
		public void TwoWayOncomingLanesCarryCarsTowardsTheBike()
		{
			using (Session s = new Session())
			{
				Ride(s, eGameMode.TwoWay);
				RaceTests.NoTraffic();
				IACarController oncoming = Place(0, 100f);
				IACarController same = Place(3, 100f);
				s.Wait(3);
				// Both cars start at z 100: the one in lane 0 must head back by more than 8 units
				// in 3 seconds, and the one in lane 3 must move forward by the same amount.
				Assert.False(oncoming.getForward());
				Assert.True(oncoming.transform.position.z < 92f);
				Assert.True(same.getForward());
				Assert.True(same.transform.position.z > 108f);
			}
		}

		[Fact]
		public void CrossingCarsCrossTheRoad()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// A fixed seed makes a crossing car appear; the loop below waits for it for up to
				// 60 half-second steps, which is 30 seconds.
				Random.InitState(3);
				Ride(s);
				Input.SetKey(KeyCode.W, true);
				IACarTransversal crossing = null;
				for (int i = 0; i < 60 && crossing == null; i++)
				{
					s.Wait(0.5f);
					crossing = Object.FindObjectOfType<IACarTransversal>();
				}
				Assert.NotNull(crossing);
				Vector3 before = crossing.transform.position;
				s.Wait(1);
				// Either axis counts, since how a crossing car's motion splits between x and z
				// depends on its heading.
				Assert.True(Mathf.Abs(crossing.transform.position.x - before.x) > 5f || Mathf.Abs(crossing.transform.position.z - before.z) > 3f);
			}
		}

		[Fact]
		public void ACrossingCarThatRunsIntoTheStoppedBikeStaysWhereItHitIt()
		{
			using (Session s = new Session())
			{
				Ride(s);
				RaceTests.NoTraffic();
				IACarTransversal crossing = Object.FindObjectOfType<IACarTransversal>();
				// The bike is placed in lane 1 at the crossing car's z, and the car is set 10
				// units back along its own forward, so it drives straight into the bike.
				Vector3 bike = new Vector3(Lanes[1], 0f, crossing.transform.position.z);
				Bike().transform.position = bike;
				crossing.transform.position = bike - crossing.transform.forward * 10f;
				s.Wait(2);
				Assert.True(Bike().Collided);
				float x = crossing.transform.position.x;
				s.Wait(1);
				// After the hit, the car's x must hold to one decimal place for a whole second.
				Assert.Equal(x, crossing.transform.position.x, 1);
			}
		}

		[Fact]
		public void AnOncomingCarChangesLaneOnlyWhenTheLaneBesideIsFree()
		{
			using (Session s = new Session())
			{
				Ride(s, eGameMode.TwoWay);
				RaceTests.NoTraffic();
				// A blocking car in lane 1 sits 6 units behind the test car in lane 0, so the lane
				// beside it is taken.
				Place(1, 94f).setCollision();
				IACarController car = Place(0, 100f);
				// The seed is set just before the automatic lane change so that the change gets a
				// fixed random draw.
				Random.InitState(2);
				car.setCambioCarrilAutomatico();
				s.Wait(3);
				// The car must still be in the centre of lane 0 to one decimal place.
				Assert.Equal(Lanes[0], car.transform.position.x, 1);
			}
		}

		[Fact]
		public void AtNightTheCarsLightsAreOn()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// Night mode is set before the run starts, so cars placed during the run come up
				// with their lights on.
				Configuration.Instance.Weather.setNightMode(true);
				Ride(s);
				IACarController car = Place(3, 40f);
				s.Wait(0.2f);
				Assert.True(car.transform.Find("XenonLeft").gameObject.activeSelf);
				Assert.True(car.transform.Find("BrakeLeft").gameObject.activeSelf);
			}
		}

		[Fact]
		public void RidingIntoACarCrashesTheBikeAndOffersTheRevive()
		{
			using (Session s = new Session())
			{
				Ride(s);
				RaceTests.NoTraffic();
				IACarController car = Place(2, 40f);
				car.setCollision();
				Input.SetKey(KeyCode.W, true);
				s.Wait(4);
				Assert.True(Bike().Collided);
				Assert.True(car.getPlayerCarCollision());
				Assert.Equal(eGameState.showrevive, State(s));
				// The crash must leave the game waiting for a revive, with UiFinishGame as the top
				// GUI.
				Assert.Equal("UiFinishGame", GuiManager.Instance.Guis.Last().name);
			}
		}

		[Fact]
		public void OvertakingACarThatDrivesTheBikesWayCountsForTheScoreAndAnOncomingOneDoesNot()
		{
			using (Session s = new Session())
			{
				Ride(s, eGameMode.TwoWay);
				RaceTests.NoTraffic();
				// An oncoming car that passes the bike must leave the overtake count at 0; a
				// same-direction car in lane 3 that the bike passes without a crash then adds 1.
				IACarController oncoming = Place(0, 20f);
				s.Wait(5);
				Assert.True(oncoming.transform.position.z < Bike().transform.position.z);
				Assert.Equal(0, ScoresManager.Instance.Overtakes);
				Place(3, 30f).setCollision();
				Input.SetKey(KeyCode.W, true);
				s.Wait(5);
				Assert.False(Bike().Collided);
				Assert.Equal(1, ScoresManager.Instance.Overtakes);
			}
		}

		[Fact]
		public void TheSameTrafficSeedLaysOutTheSameTrafficTwice()
		{
			using (Session s = new Session())
			{
				Ride(s);
				IACarSpawner spawner = Object.FindObjectOfType<IACarSpawner>();
				Vector3[] z = null;
				// Spawns a layout with the given seed and returns the type and position of each
				// car that became active during this call, sorted so the order of
				// FindObjectsOfType does not matter; as a side effect, z holds those cars'
				// positions ordered by z.
				string[] Layout(int seed)
				{
					IACarController[] before = Object.FindObjectsOfType<IACarController>();
					spawner.TrafficSeed = seed;
					spawner.Init(Bike(), eGameMode.Race, eRaceMode.RaceIA, eBikeCategory.gold);
					IACarController[] cars = Object.FindObjectsOfType<IACarController>().Where(c => c.getIsActive() && !before.Contains(c)).ToArray();
					z = cars.Select(c => c.transform.position).OrderBy(p => p.z).ToArray();
					string[] layout = cars.Select(c => c.Type + "@" + c.transform.position).OrderBy(t => t).ToArray();
					// The short wait lets the game run a frame before the next layout is taken.
					s.Wait(0.1f);
					return layout;
				}
				string[] first = Layout(7);
				Assert.Equal(first, Layout(7));
				// A different seed must give a different layout.
				Assert.NotEqual(first, Layout(8));
				// z comes from the last call, seed 8: the nearest car must be within 25 of z 85,
				// so between 60 and 110.
				Assert.Equal(60f + 25f, z[0].z, 25f);
				// The gap between cars next to each other along z must be between 25 and 50 units.
				Assert.All(z.Zip(z.Skip(1), (a, b) => b.z - a.z), gap => Assert.InRange(gap, 25f, 50f));
			}
		}
	}
}
