using System;
using System.IO;
using GamePlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
	/// <summary>
	/// One run of the game from the player on fresh prefs, in a fresh world; ends with the game's quit.
	/// </summary>
	public sealed class Game : IDisposable
	{
		readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		public Player Player { get; private set; }
		public string Screen { get; private set; }

		public Game(string savedPrefs = null)
		{
			Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
			if (savedPrefs != null) File.WriteAllText(prefs, savedPrefs);
			Start();
		}

		/// <summary>Starts the game (again) on the same prefs.</summary>
		public void Start()
		{
			if (Player != null && !Player.Quitted) Player.Do("quit");
			Player = new Player();
			Screen = Player.Screen();
		}

		public string Do(params string[] commands)
		{
			foreach (var command in commands) Screen = Player.Do(command);
			return Screen;
		}

		public void Dispose()
		{
			if (!Player.Quitted) Player.Do("quit");
			File.Delete(prefs);
		}
	}
}
