// Stand-in for Unity's Time: a fixed step each frame, scaled by timeScale; Runtime advances it.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 0.02f;

		internal static bool inFixedStep;
		static float s_deltaTime;

		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : s_deltaTime; } internal set { s_deltaTime = value; } }

		public static float unscaledDeltaTime { get; internal set; }

		public static float fixedDeltaTime { get; set; } = FrameStep;

		public static float time { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float fixedTime { get; internal set; }

		internal static float levelLoadTime;

		public static int frameCount { get; internal set; }

		/// <summary>
		/// Puts every clock and the frame count back to their start values; Unity's Time has no
		/// such member.
		/// </summary>
		internal static void Reset()
		{
			timeScale = 1f;
			s_deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = levelLoadTime = 0f;
			fixedDeltaTime = FrameStep;
			frameCount = 0;
		}
	}
}
