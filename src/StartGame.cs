/*
 * Prepares a run while the start screen is active and starts it when the screen is disabled.
 * Enabling resets the speed to the minimum, prefetches an interstitial and a video, and resets and
 * introduces Max. Disabling turns the collider off and calls GameManager.StartGame only if an
 * instance exists.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	void OnEnable()
	{
		collider.enabled = true;
		GameManager.Instance.ScrollingSpeed = GameManager.Instance.MinScrollingSpeed;

		AdCore.Instance.FetchInterstitial();
        AdCore.Instance.FetchVideo();

        Max.Instance.ResetMax();
        Max.Instance.IntroduceMax(1.75f);
	}

	void OnDisable()
	{
		collider.enabled = false;
		
		if(GameManager.DoesInstanceExist() != null)
		{
			GameManager.Instance.StartGame();
		}
	}
}
