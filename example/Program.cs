// The example: starts the game at "warning scene" and reads the commands of README.md from standard input.
//   dotnet run --project example -- [--prefs FILE]
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];

		Host host = new Host(prefs);
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			try { Console.Write(host.Execute(line)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
			{
				Console.WriteLine("Bad command: " + line);
			}
			if (line == "quit") return 0;
		}
		host.Quit();
		return 0;
	}
}
