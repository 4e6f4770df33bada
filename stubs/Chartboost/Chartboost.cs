// Stand-in for the Chartboost ad SDK. HasAd says whether the network has an ad to give; a cache
// call answers from it, and a show plays the "ad" and sends the end-of-ad calls one second of game
// time later.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string mName;

		private CBLocation(string name)
		{
			mName = name;
		}

		public override string ToString()
		{
			return mName;
		}
	}

	public enum CBImpressionError
	{
		NoAdFound,
	}

	public static class Chartboost
	{
		public static bool HasAd = true;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>
		/// Answers at once, within the cache call, whereas the real SDK reports a cache or a
		/// failure later, after loading.
		/// </summary>
		private static void Cache(CBLocation location, Action<CBLocation> cached, Action<CBLocation, CBImpressionError> failed)
		{
			if (HasAd)
			{
				cached?.Invoke(location);
			}
			else
			{
				failed?.Invoke(location, CBImpressionError.NoAdFound);
			}
		}

		public static void cacheInterstitial(CBLocation location)
		{
			Cache(location, didCacheInterstitial, didFailToLoadInterstitial);
		}

		/// <summary>
		/// Ignores HasAd and whether anything was cached, and always closes a second later; the
		/// real SDK reports a failure when it has no ad to show.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("[Chartboost] showing an interstitial at " + location);
			Engine.After(1f, () =>
			{
				didCloseInterstitial?.Invoke(location);
				didDismissInterstitial?.Invoke(location);
			});
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			Cache(location, didCacheRewardedVideo, didFailToLoadRewardedVideo);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("[Chartboost] showing a rewarded video at " + location);
			Engine.After(1f, () =>
			{
				didCompleteRewardedVideo?.Invoke(location, 1);
				didCloseRewardedVideo?.Invoke(location);
				didDismissRewardedVideo?.Invoke(location);
			});
		}
	}
}
