// Stand-in for the Chartboost SDK: no ad server. An ad is ready once cached; a shown ad is printed and
// spent until cached again.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLocation { Startup, MainMenu, GameOver, LevelComplete, Achievements }

	public static class Chartboost
	{
		internal static readonly HashSet<string> cached = new HashSet<string> ();

		public static bool hasInterstitial (CBLocation location) => cached.Contains ("interstitial at " + location);
		public static void cacheInterstitial (CBLocation location) => cached.Add ("interstitial at " + location);
		public static void showInterstitial (CBLocation location) => Show ("interstitial at " + location);
		public static bool hasRewardedVideo (CBLocation location) => cached.Contains ("rewarded video at " + location);
		public static void cacheRewardedVideo (CBLocation location) => cached.Add ("rewarded video at " + location);
		public static void showRewardedVideo (CBLocation location) => Show ("rewarded video at " + location);

		static void Show (string ad)
		{
			if (cached.Remove (ad))
				Debug.Log ("Chartboost shows " + ad);
		}
	}
}
