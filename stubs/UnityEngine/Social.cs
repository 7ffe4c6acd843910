// Stands in for the Unity engine's Social API and the platform's game services behind it. The
// sign-in service is not rebuilt: the local user is signed in at once, and a leaderboard shown is
// a log line. Not the engine's own code.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser ();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope
	{
		Today,
		Week,
		AllTime
	}

	public class LocalUser
	{
		public void Authenticate (Action<bool> callback)
		{
			Debug.Log ("Social: local user signed in");
			callback (true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowLeaderboardUI (string leaderboardID, TimeScope timeScope)
		{
			Debug.Log ("Game services leaderboard " + leaderboardID + " " + timeScope);
		}
	}
}
