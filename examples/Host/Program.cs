// The start: lays the scene, runs the engine loop and reads typed lines from standard input.
// The saved progress is loaded from a file at start and saved at quit, as Unity does on its own.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		PlayerPrefs.Load (args.Length > 0 ? args [0] : "game.prefs");
		Host.Start ();
		Console.WriteLine ("Commands: tap NAME, wait SECONDS, back, screen, quit");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string argument = words.Length > 1 ? words [1].Trim () : "";
			float seconds;
			if (words [0] == "quit")
				break;
			else if (words [0] == "tap" && argument.Length > 0) {
				string error = Host.Tap (argument);
				if (error != null)
					Console.WriteLine (error);
			} else if (words [0] == "wait" && float.TryParse (argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Host.Wait (seconds);
			else if (words [0] == "back")
				Host.Back ();
			else if (words [0] == "screen")
				Console.Write (Host.Screen ());
			else
				Console.WriteLine ("unknown command: " + line.Trim ());
		}
		PlayerPrefs.Save ();
	}
}
