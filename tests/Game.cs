using System;
using System.IO;
using Example;
using Heyzap;
using UnityEngine;
using Xunit;

// The game's singletons and the engine stand-in are static, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Builds the scene as the start does, on a PlayerPrefs file of its own and seeded randomness.
/// </summary>
static class Game
{
	public static void NewPrefs ()
	{
		PlayerPrefs.path = Path.GetTempFileName ();
	}

	/// <summary>
	/// keepPrefs keeps what the test saved before; noVideo leaves the ad network without video.
	/// </summary>
	public static Scene Start (bool keepPrefs = false, bool noVideo = false)
	{
		if (!keepPrefs)
			NewPrefs ();
		Engine.Reset ();
		UnityEngine.Random.InitState (7);
		HeyzapAds.noVideo = noVideo;
		Scene scene = Scene.Build ();
		scene.Frames (1);
		return scene;
	}

	public static Scene Round (bool isRewarded = false)
	{
		Scene scene = Start ();
		GameManager.instance.StartGame (isRewarded);
		return scene;
	}

	public static Player Player { get { return GameManager.instance.myPlayer; } }

	public static GUiManager Gui { get { return GameManager.instance.guiManager; } }

	/// <summary>
	/// Removes the food around a point, so that only what a test puts there can be eaten.
	/// </summary>
	public static void ClearFood (Vector2 around)
	{
		for (int x = (int)around.x - 3; x <= (int)around.x + 3; x++)
			for (int y = (int)around.y - 3; y <= (int)around.y + 3; y++)
				CollisionSystem.instance.map [y * 100 + x].RemoveAll (c => c.isStatic);
	}

	public static string Log (Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}
}
