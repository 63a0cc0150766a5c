using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game from the console: `dotnet run --project host [-- --save FOLDER] [--platform NAME]`,
/// then one command a line on standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string saveFolder = Path.Combine(AppContext.BaseDirectory, "save");
		RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save")
			{
				saveFolder = args[i + 1];
			}
			if (args[i] == "--platform")
			{
				platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
			}
		}

		GameHost game = new GameHost(saveFolder);
		// As the engine does at each launch, the random numbers start from a new seed.
		game.Boot(Environment.TickCount, platform);
		Console.WriteLine(game.Show());

		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string answer = game.Command(line);
			if (answer.Length > 0)
			{
				Console.WriteLine(answer);
			}
		}
		return 0;
	}
}
