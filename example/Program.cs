// Starts the game: builds the scene, then carries out the commands read from standard input, one
// a line, until the input ends.
using System;
using UnityEngine;

namespace Example
{
	static class Program
	{
		static void Main ()
		{
			Scene scene = Scene.Build ();
			string line;
			while ((line = Console.ReadLine ()) != null) {
				try {
					scene.Command (line, Console.Out);
				} catch (Exception e) {
					Console.WriteLine ("error: " + e.Message);
				}
			}
			// The engine saves PlayerPrefs when the game quits.
			PlayerPrefs.Save ();
		}
	}
}
