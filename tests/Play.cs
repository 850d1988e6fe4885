using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes and commands in this process, from a fresh start each time.</summary>
static class Play
{
	static StandInServer server;

	/// <summary>A fresh engine, fresh game statics, a fresh server and fresh saved data (unless sameData).</summary>
	static void Fresh(bool online, bool sameData)
	{
		Player.Reset();
		ConnectedSheepCounter.count = 0;
		LevelManager.id = 0;
		LevelManager.levelJSON = LoadLevelsEvent._JsonMsg = LoadLevelsEvent._levelJSONLocation = LoadLevelsEvent.continentID = "";
		typeof(SheepOffline).GetField("alive", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		if (!sameData) Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		server?.Dispose();
		server = null;
		if (online) { server = new StandInServer(); server.UseAsProxy(); }
		else StandInServer.Offline();
		Player.Out = new StringWriter();
	}

	/// <summary>The example's start after a fresh one; returns what the start printed.</summary>
	public static string Start(bool online = true, Action beforeStart = null, bool sameData = false)
	{
		Fresh(online, sameData);
		beforeStart?.Invoke();
		Scenes.Start();
		return Player.Out.ToString();
	}

	/// <summary>A fresh start on a scene of the test's own, for the parts that no example scene holds.</summary>
	public static string Scene(Action build)
	{
		Fresh(true, false);
		Player.RegisterScene("Parts", build);
		Player.LoadScene("Parts");
		Player.Frame();
		return Player.Out.ToString();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		Player.Out = output;
		foreach (string c in commands) Commands.Run(c);
		return output.ToString();
	}

	/// <summary>The board part of show: the rows, top first.</summary>
	public static string Board() { return string.Join("\n", Run("show").Split('\n').TakeWhile(l => !l.StartsWith("hub")).Select(l => l.TrimEnd('\r'))); }

	/// <summary>A level file from a picture, top row first: . empty, s sheep, I internet, # wall, v virus sheep.</summary>
	public static string Level(int hubs, int wifis, int antivirus, params string[] rows)
	{
		string grid = string.Join(",", rows.Select(r => "[" + string.Join(",", r.Select(c => ".sI#v".IndexOf(c))) + "]"));
		return "{\"data\": {\"id\": 90, \"name\": \"test\", \"gridcols\": " + rows[0].Length + ", \"gridrows\": " + rows.Length
			+ ", \"wirelimit\": 30, \"hublimit\": " + hubs + ", \"wifilimit\": " + wifis + ", \"avhublimit\": " + antivirus + ", \"grid\": [" + grid + "]}}";
	}

	/// <summary>Opens the Game scene on the given level, as LevelSelectButton hands one over.</summary>
	public static void Game(string level)
	{
		LevelManager.levelJSON = level;
		Run("scene Game");
	}
}
