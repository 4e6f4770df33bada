// Stand-in for the Unity Ads SDK. HasAd says whether the network has an ad to give; readiness
// answers from it, and a show plays the "ad" and sends its result one second of game time later.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool HasAd = true;

		public static bool allowPrecache { get; set; }
		public static bool isSupported
		{
			get { return true; }
		}
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool isReady(string zoneId = null)
		{
			return isInitialized && HasAd;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("[Unity Ads] showing an ad in zone " + (zoneId ?? "default"));
			Engine.After(1f, () => options.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}
