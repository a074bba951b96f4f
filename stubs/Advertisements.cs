// Stand-in for the Unity Ads SDK: no ad server. Ready once initialized; a shown ad is printed and
// reports Finished to its callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		internal static bool initialized;
		// A shown ad has ended by the time Show returns.
		public static bool isShowing => false;

		public static void Initialize (string gameId)
		{
			if (!initialized)
				Debug.Log ("Unity Ads initialized for " + gameId);
			initialized = true;
		}

		public static bool IsReady (string placementId = null) => initialized;

		public static void Show (string placementId = "video", ShowOptions options = null)
		{
			Debug.Log ("Unity Ads shows " + placementId);
			options?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}
