// A fresh world for each test: a new data folder (PlayerPrefs, photos, the server stand-in's files)
// and the start run on it. The game keeps static singletons, so the tests run one at a time.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestWorld
{
	/// Starts the game (level 0, or the web viewer) on a new empty data folder; returns that folder.
	public static string Start(bool viewer = false, bool lite = false)
	{
		Player.AssetsPath = Path.Combine(Repo(), "Assets"); // the build output may sit outside the repo
		string dir = Path.Combine(Path.GetTempPath(), "pottery-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Restart(dir, viewer, lite);
		return dir;
	}

	/// Starts the game again on the data folder of an earlier start: the phone's storage kept over a restart.
	/// A start that prints an exception fails the test.
	public static void Restart(string dir, bool viewer = false, bool lite = false)
	{
		TextWriter old = Player.Out;
		StringWriter printed = new StringWriter();
		Player.Out = printed;
		try { Host.Start(dir, viewer, lite); }
		finally { Player.Out = old; }
		Assert.DoesNotContain("[exception]", printed.ToString());
	}

	static string Repo([CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(file));
	}
}
