// The host: starts the game on the saved data (GAME_DATA_PATH, else a folder in the user's local
// data), shows the splash and the menu, then plays the player's taps from standard input, one a
// line, printing the screen after each; "exit" or the end of the input ends the run.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main () {
		string dataPath = Environment.GetEnvironmentVariable ("GAME_DATA_PATH") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "WordGame");
		Scene scene = Scene.Load (dataPath);
		Engine.Frame (1 / 30f);
		Console.Write (scene.Screen ());
		Engine.Run (5);
		Console.Write (scene.Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "exit") {
			if (line.Trim () == string.Empty) {
				continue;
			}
			Console.WriteLine ("> " + line.Trim ());
			string refused = scene.Tap (line);
			if (refused != null) {
				Console.WriteLine (refused);
			}
			if (!line.Trim ().StartsWith ("wait ")) {
				Engine.Run (1.5f);
			}
			Console.Write (scene.Screen ());
		}
	}
}
