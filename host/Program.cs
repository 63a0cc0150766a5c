using System;
using System.IO;

/// <summary>
/// Starts the game from the console: `dotnet run --project host [-- --save FOLDER]`, then one
/// command a line on standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string saveFolder = Path.Combine(AppContext.BaseDirectory, "save");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save")
			{
				saveFolder = args[i + 1];
			}
		}

		GameHost game = new GameHost(saveFolder);
		game.Boot();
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
