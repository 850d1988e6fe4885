// The start: plays the engine's part. It registers the scenes, starts the stand-in server (or,
// with --offline, leaves the game without a network), loads the first scene and runs one typed
// command a line.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		StandInServer server = null;
		if (args.Contains("--offline")) StandInServer.Offline();
		else { server = new StandInServer(); server.UseAsProxy(); }
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Commands.Run(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
			{
				Player.Print("bad command: " + line);
			}
		}
		PlayerPrefs.Save();
		if (server != null) server.Dispose();
	}
}
