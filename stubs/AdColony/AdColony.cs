// Stand-in for the AdColony ad SDK. HasAd says whether the network has a video to give; a show
// plays the "video" and sends started, then finished, one second of game time later.
using System;
using UnityEngine;

public static class AdColony
{
	public static bool HasAd = true;

	public static event Action OnVideoStarted;
	public static event Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return HasAd;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		if (!HasAd)
		{
			return false;
		}
		Debug.Log("[AdColony] showing a video in zone " + zoneId);
		Engine.After(1f, () =>
		{
			OnVideoStarted?.Invoke();
			OnVideoFinished?.Invoke(true);
		});
		return true;
	}
}

// The kind of an AdColony zone; the scripts name the type only.
public enum ADCVideoZoneType
{
}
