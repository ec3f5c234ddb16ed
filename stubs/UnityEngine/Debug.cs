// Stand-in for Unity's Debug: everything the game logs goes to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static event Action<string> logged;

		static void Write(string text)
		{
			Console.Out.WriteLine(text);
			logged?.Invoke(text);
		}

		public static void Log(object message) { Write(message?.ToString() ?? "Null"); }

		public static void LogError(object message) { Write("Error: " + message); }

		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		public static void LogException(Exception exception) { Write("Exception: " + exception); }

		/// <summary>
		/// Draws nothing in this stub; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
