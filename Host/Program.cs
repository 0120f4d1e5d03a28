using System;

/// <summary>
/// Starts the game on the engine stand-in: dotnet run --project Host -- [width height] [scene],
/// then reads the player's commands from standard input, one a line.
/// </summary>
public static class Program {

	public static int Main(string[] args) {
		int width = 768;
		int height = 1024;
		string scene = Scenes.Boot;
		int next = 0;
		if(args.Length >= 2 && int.TryParse(args[0], out width) && int.TryParse(args[1], out height)) {
			next = 2;
		}
		else {
			width = 768;
			height = 1024;
		}
		if(args.Length > next) {
			scene = args[next];
		}
		// The engine seeds its random numbers anew at each start.
		UnityEngine.Random.seed = Environment.TickCount;
		Session session = new Session(width, height, scene);
		string line;
		while((line = Console.ReadLine()) != null && session.Run(line)) {
		}
		return 0;
	}
}
