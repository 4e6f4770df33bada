/*
 * Switches away from the in-game panel, then 0.3 seconds later shows an interstitial ad if
 * AdTimeManager has flagged that it is time. The flag is cleared before the ad is shown, so each
 * setting of the flag produces at most one ad.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GameOverScreen : MonoBehaviour
{
	public SwitchPanel InGameSwitchPanel;
	
	public void Show()
	{
		InGameSwitchPanel.Switch();
		
		StartCoroutine(ShowAd());
	}
	
	private IEnumerator ShowAd()
	{
		yield return new WaitForSeconds(0.3f);
		if (AdTimeManager.TimeToShowAd)
		{
			AdTimeManager.TimeToShowAd = false;
			AdCore.Instance.ShowInterstitial();
		}		
	}
}
