using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example [-- LANGUAGE]: starts the game and reads commands, one a line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		SystemLanguage language = SystemLanguage.English;
		if (args.Length > 0 && !Enum.TryParse(args[0], true, out language))
		{
			Console.WriteLine("unknown language " + args[0]);
			return 1;
		}

		Host.Start(language);
		Console.WriteLine("ready: type commands (click, press, release, slide, wait, key, show)");

		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			// As the engine does, an exception in a script is logged and the game goes on
			try
			{
				Host.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + e);
			}
		}
		return 0;
	}
}
