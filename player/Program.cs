// The start: stands in for the Unity player. Reads one command a line and prints the screen after each.
using System;

namespace GamePlayer
{
	static class Program
	{
		static void Main()
		{
			var player = new Player();
			Console.WriteLine(player.Screen());
			string line;
			while (!player.Quitted && (line = Console.ReadLine()) != null)
				if (line.Trim() != "") Console.WriteLine(player.Do(line));
			if (!player.Quitted) player.Do("quit");
		}
	}
}
