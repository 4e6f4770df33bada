using System;
using System.IO;

/// <summary>
/// The start: dotnet run --project host [-- SEED [SAVE_FOLDER]]. Reads one command a line from
/// standard input until quit or the end of input, and prints the screen's state after each.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
		string saveFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "save");
		Session session = new Session(seed, saveFolder);
		Console.WriteLine(session.Status());

		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim() != "")
			{
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(session.Run(line));
			}
		}
	}
}
