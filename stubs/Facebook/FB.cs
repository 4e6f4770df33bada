// Stand-in for the Facebook SDK: FB.Init, the compiled loader that hands FB its implementation,
// IFacebook, IOSFacebook, FBComponentFactory and the feed call. A feed post is printed.
using System;
using Facebook;
using UnityEngine;

public static class FB
{
	private static IFacebook sFacebook;
	private static Action sOnInitComplete;

	public static void Init(Action onInitComplete)
	{
		sOnInitComplete = onInitComplete;
		if (sFacebook != null)
		{
			CompleteInit();
		}
	}

	private static void CompleteInit()
	{
		Action onInitComplete = sOnInitComplete;
		sOnInitComplete = null;
		onInitComplete?.Invoke();
	}

	public static void Feed(string linkName = "", string linkDescription = "")
	{
		if (sFacebook == null)
		{
			Debug.Log("[Facebook] FB.Feed called before FB.Init completed");
			return;
		}
		sFacebook.Feed(linkName, linkDescription);
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			sFacebook = fb;
			CompleteInit();
		}
	}
}

namespace Facebook
{
	public interface IFacebook
	{
		void Feed(string linkName, string linkDescription);
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		public void Feed(string linkName, string linkDescription)
		{
			Debug.Log("[Facebook] feed post: " + linkName + " - " + linkDescription);
		}
	}

	public static class FBComponentFactory
	{
		// The SDK's components live on one object of their own.
		public static T GetComponent<T>() where T : MonoBehaviour, new()
		{
			GameObject go = GameObject.Find("FacebookSDK") ?? new GameObject("FacebookSDK");
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}
	}
}
