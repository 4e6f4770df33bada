using UnityEngine;

public class StartGame : MonoBehaviour
{
	/// <summary>
	/// Each return to the start screen resets the speed, prefetches ads and reintroduces the
	/// character.
	/// </summary>
	void OnEnable()
	{
		collider.enabled = true;
		SingletonMonoBehaviour<GameManager>.Instance.ScrollingSpeed = SingletonMonoBehaviour<GameManager>.Instance.MinScrollingSpeed;

		AdCore.Instance.FetchInterstitial();
        AdCore.Instance.FetchVideo();

        SingletonMonoBehaviour<Max>.Instance.ResetMax();
        SingletonMonoBehaviour<Max>.Instance.IntroduceMax(1.75f);
	}

	void OnDisable()
	{
		collider.enabled = false;
		
		// The existence check avoids starting the game while objects are torn down at shutdown.
		if(SingletonMonoBehaviour<GameManager>.DoesInstanceExist() != null)
		{
			SingletonMonoBehaviour<GameManager>.Instance.StartGame();
		}
	}
}
