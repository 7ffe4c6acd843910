// Stands in for the Heyzap ad SDK: a rewarded video loads at Fetch and plays to the end at Show;
// an interstitial is a log line. No ad network is reached. Not the SDK's own code.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		/// <summary>
		/// Set by a test: the ad network then has no video to give.
		/// </summary>
		public static bool noVideo;

		public static void Start (string publisherId, int flags)
		{
			HZIncentivizedAd.loaded = false;
		}

		public static void ShowMediationTestSuite ()
		{
			Debug.Log ("Heyzap mediation test suite");
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);

		static AdDisplayListener listener;
		internal static bool loaded;

		public static void SetDisplayListener (AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static bool IsAvailable ()
		{
			return loaded;
		}

		public static void Fetch ()
		{
			if (HeyzapAds.noVideo)
				return;
			loaded = true;
			Tell ("available");
		}

		/// <summary>
		/// The video is watched to the end, then the next one is loaded.
		/// </summary>
		public static void Show ()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log ("Heyzap rewarded video shown");
			Tell ("incentivized_result_complete");
			Fetch ();
		}

		static void Tell (string adState)
		{
			if (listener != null)
				listener (adState, "");
		}
	}

	public static class HZInterstitialAd
	{
		public static void Show ()
		{
			Debug.Log ("Heyzap interstitial shown");
		}
	}
}
