// Stand-in for the AudioController audio package: it plays nothing and keeps what is playing,
// the music, and the category volumes.
using System.Collections.Generic;

public static class AudioController
{
	private static readonly HashSet<string> sPlaying = new HashSet<string>();
	private static readonly Dictionary<string, float> sVolumes = new Dictionary<string, float>();
	private static bool sMusicEnabled = true;

	public static string CurrentMusic { get; private set; }

	public static bool IsPlaying(string audioId)
	{
		return sPlaying.Contains(audioId);
	}

	public static void Play(string audioId)
	{
		// Play only records the id, so IsPlaying stays true until Stop; in the real package, a
		// sound that ends stops playing.
		sPlaying.Add(audioId);
	}

	public static void Stop(string audioId)
	{
		sPlaying.Remove(audioId);
	}

	public static void PlayMusic(string audioId)
	{
		if (sMusicEnabled)
		{
			CurrentMusic = audioId;
		}
	}

	public static void StopMusic()
	{
		CurrentMusic = null;
	}

	public static void EnableMusic(bool enabled)
	{
		sMusicEnabled = enabled;
		if (!enabled)
		{
			StopMusic();
		}
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		sVolumes[category] = volume;
	}

	public static float GetCategoryVolume(string category)
	{
		return sVolumes.TryGetValue(category, out float volume) ? volume : 1f;
	}
}
