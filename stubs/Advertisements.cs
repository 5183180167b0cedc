// Stand-in for Unity Ads, not the real ad service: an ad is ready once the service is initialized,
// and every video shown is watched to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool isReady() => isInitialized;
		public static bool IsReady() => isInitialized;

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("ad " + zoneId + " watched to its end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
