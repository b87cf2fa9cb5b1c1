/*
 * Reads options, creates the data directory, starts the host, then passes each input line to
 * Host.Run until "quit", end of input or the game ending.
 */
using System;
using System.IO;

// The start: options, then typed commands one a line until quit or the end of the input.
public static class Program
{
	public static int Main(string[] args)
	{
		bool viewer = false, lite = false;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pottery-data");
		for (int i = 0; i < args.Length; i++)
		{
			// Any unknown option, or "--data" given last with no directory after it, prints the
			// usage and exits with 1.
			if (args[i] == "--viewer") viewer = true;
			else if (args[i] == "--lite") lite = true;
			else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else { System.Console.Error.WriteLine("usage: Example [--viewer] [--lite] [--data DIR]"); return 1; }
		}
		Directory.CreateDirectory(data);
		Host.Start(data, viewer, lite);
		string line;
		// HasQuit is checked before reading, so a game that ends inside Run stops the loop without
		// waiting for another line.
		while (!UnityEngine.Player.HasQuit && (line = System.Console.ReadLine()) != null)
		{
			Host.Run(line);
			// The "quit" line has already been passed to Host.Run before the loop stops.
			if (line.Trim() == "quit") break;
		}
		if (UnityEngine.Player.HasQuit) System.Console.WriteLine("(the game has ended)");
		return 0;
	}
}
