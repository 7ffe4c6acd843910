// Stands in for the GameAnalytics SDK's GameAnalytics class: each event it is given is logged,
// nothing is sent anywhere. Not the SDK's own code.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent (string eventName)
		{
			Debug.Log ("GameAnalytics design " + eventName);
		}

		public static void NewDesignEvent (string eventName, float eventValue)
		{
			Debug.Log ("GameAnalytics design " + eventName + " " + eventValue);
		}

		public static void NewProgressionEvent (GAProgressionStatus progressionStatus, string progression01, int score = 0)
		{
			Debug.Log ("GameAnalytics progression " + progressionStatus + " " + progression01 + " " + score);
		}

		public static void NewResourceEvent (GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Debug.Log ("GameAnalytics resource " + flowType + " " + amount + " " + currency + " " + itemType + ":" + itemId);
		}
	}
}
