/*
 * Checks Engine.ShiftGears on an engine built without booting the game. The engine has limits of
 * 8000 and 3000 rpm, four gear ratios from 12 down to 4.5 and a wheel ratio of 1.9, with the
 * private fields set through Build.Set.
 */
using Host;
using Xunit;

namespace Game.Tests
{
	public class EngineTests
	{
		static Engine NewEngine()
		{
			Engine engine = new Engine();
			Build.Set(engine, "_maxRPM", 8000f);
			Build.Set(engine, "_force", 100f);
			engine.minRPM = 3000f;
			engine.gearRatios = new[] { 12f, 8f, 6f, 4.5f };
			engine.WheelRatio = 1.9f;
			return engine;
		}

		[Fact]
		public void ShiftsUpAtTheRpmLimitAndDownBelowTheMinimum()
		{
			using (new Session(boot: false))
			{
				int shifts = 0;
				GameMessenger.AddListener(GameMessageType.shiftGear, () => shifts++);
				Engine engine = NewEngine();
				float speed = 25f;

				// At speed 25 in gear 0 the rpm reaches the limit, and one call moves up to gear
				// 1, where it is back under the limit.
				engine.RPM = engine.CalcEngineRPM(0, speed);
				Assert.True(engine.RPM >= engine.maxRPM);
				engine.ShiftGears(speed);
				Assert.Equal(1, engine.currentGear);
				Assert.True(engine.CalcEngineRPM(1, speed) < engine.maxRPM);

				speed = 12f;
				engine.currentGear = 3;
				engine.RPM = engine.CalcEngineRPM(3, speed);
				Assert.True(engine.RPM <= engine.minRPM);
				// From gear 3 below the minimum, one call drops straight to gear 1, skipping 2.
				// Each call raises a single shiftGear message, which gives 2 in all.
				engine.ShiftGears(speed);
				Assert.Equal(1, engine.currentGear);
				Assert.Equal(2, shifts);
			}
		}

		[Fact]
		public void KeepsTheGearWhenNoGearFitsAndBetweenTheLimits()
		{
			using (new Session(boot: false))
			{
				Engine engine = NewEngine();
				engine.currentGear = 3;
				// At speed 200 no gear fits, so gear 3 is kept. At 5000 rpm, between the limits,
				// gear 2 is kept.
				engine.RPM = engine.CalcEngineRPM(3, 200f);
				engine.ShiftGears(200f);
				Assert.Equal(3, engine.currentGear);

				engine.currentGear = 2;
				engine.RPM = 5000f;
				engine.ShiftGears(20f);
				Assert.Equal(2, engine.currentGear);
			}
		}
	}
}
