// The start: registers the scenes and prefabs, loads the first scene, then runs frames and the
// player's typed commands from standard input until `quit` or the end of input.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Setup.Boot();
			Commands commands = new Commands(Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!commands.Run(line)) break;
			}
			UnityEngine.PlayerPrefs.Save();
			return 0;
		}
	}
}
