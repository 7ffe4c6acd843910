// Stands in for the Unity engine's services that src/ calls: Time, Input, Application, Debug,
// PlayerPrefs and Resources. Not the engine's own code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public enum KeyCode
	{
		H,
		M,
		Q
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();

		/// <summary>
		/// The key reads as pressed down during the next frame.
		/// </summary>
		public static void PressKey (KeyCode key)
		{
			pressed.Add (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}

		internal static void NextFrame ()
		{
			down = pressed;
			pressed = new HashSet<KeyCode> ();
		}

		internal static void Clear ()
		{
			down.Clear ();
			pressed.Clear ();
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// Kept in a plain text file, one key=value a line, read at first use and written by Save. The
	/// file is PLAYERPREFS_PATH, or playerprefs.txt in the working folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file = Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH") ?? "playerprefs.txt";
		static Dictionary<string, string> values;

		public static string path {
			get { return file; }
			set {
				file = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (file)) {
						foreach (string line in File.ReadAllLines (file)) {
							int eq = line.IndexOf ('=');
							if (eq > 0)
								values [line.Substring (0, eq)] = line.Substring (eq + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue)
		{
			string value;
			int result;
			return Values.TryGetValue (key, out value) && int.TryParse (value, out result) ? result : defaultValue;
		}

		public static string GetString (string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value.ToString ();
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
		}

		public static void Save ()
		{
			var lines = new List<string> ();
			foreach (var pair in Values)
				lines.Add (pair.Key + "=" + pair.Value);
			File.WriteAllLines (file, lines);
		}
	}

	/// <summary>
	/// Loads a text file from the Resources folder beside the program.
	/// </summary>
	public static class Resources
	{
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset (File.ReadAllText (file)) : null;
		}
	}
}
