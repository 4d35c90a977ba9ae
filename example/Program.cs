// Host program (see README.md): `dotnet run --project example -- N` starts the game at scene N
// (default 0) and runs the commands read from standard input, one a line, until it ends.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine(Host.Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			Console.WriteLine(Host.Run(line));
		}
	}
}
