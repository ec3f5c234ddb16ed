// Boots the game for a test as the start does, on a fresh prefs and data folder, and records the log.
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Session : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Log = new List<string>();
		/// <summary>What the start's commands printed.</summary>
		public readonly StringWriter Output = new StringWriter();
		readonly Commands _commands;

		public Session(bool boot = true, string prefsFolder = null)
		{
			Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsFolder ?? Path.Combine(Folder, "prefs"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Folder, "data"));
			Debug.logged += Log.Add;
			_commands = new Commands(Output);
			// The same traffic every run, so a test does not fail on the day a car happens to block it.
			UnityEngine.Random.InitState(1);
			if (boot) Setup.Boot();
			else Runtime.Reset(typeof(Main).Assembly);
		}

		public void Wait(float seconds) { Runtime.Run(seconds); }

		public object Call(string target, params string[] args) { return _commands.Call(target, args); }

		/// <summary>Runs a typed command line as the start does.</summary>
		public void Run(string line) { _commands.Run(line); }

		public void Dispose()
		{
			Debug.logged -= Log.Add;
			PlayerPrefs.Save();
			Runtime.Reset(typeof(Main).Assembly);
			Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG_URL", null);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
	}
}
