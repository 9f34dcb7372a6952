using System;

/// <summary>
/// The start: `--prefs FILE` keeps PlayerPrefs in that file; then "Bootstrap" loads and the
/// player's commands are read from standard input, one a line (see Commands).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefsFile = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
			{
				prefsFile = args[++i];
			}
			else
			{
				Console.Error.WriteLine("usage: example [--prefs FILE] < commands");
				return 2;
			}
		}
		Commands.Start(prefsFile);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Commands.Execute(line))
			{
				break;
			}
		}
		return 0;
	}
}
